/*
 * Contract for a report view that receives a FlowDocument factory to display or is cleared.
 */
using System;
using System.Windows.Documents;

namespace Pelronix.Wpf.Master.Modules.Reports
{
    public interface IReportsBrowser
    {
        void SetReportFactory(Func<FlowDocument> reportFactory);
        void Clear();
    }
}
