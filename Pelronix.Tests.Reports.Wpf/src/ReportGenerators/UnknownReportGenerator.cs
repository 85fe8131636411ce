/*
 * Fallback generator for undefined tests: it ignores the report info and results, and returns a
 * document holding only the UnknownReportHeader view with a null data context.
 */
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Views;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators
{
    internal class UnknownReportGenerator : TestReportGenerator
    {
        public UnknownReportGenerator():base("UnknownReport")
        {
            TestType = TestType.Undefined;
        }

        public override FlowDocument CreateReport(ReportInfo headerInfo, TestResults results)
        {
            return CreateDocument<UnknownReportHeader>(null);
        }      
    }
}
