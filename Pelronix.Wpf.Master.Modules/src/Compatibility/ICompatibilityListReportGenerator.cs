/*
 * Contract for building the compatibility list report as a WPF FlowDocument.
 */
using System.Windows.Documents;

namespace Pelronix.Wpf.Master.Modules.Compatibility
{
    public interface ICompatibilityListReportGenerator
    {
        FlowDocument CreateReport();
    }
}
