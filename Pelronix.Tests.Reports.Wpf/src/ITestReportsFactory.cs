/*
 * Declares the per-test report factory: it checks a test type, builds a FlowDocument and replaces
 * generators.
 */
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf
{
    /// <summary>
    /// Отчёты по результатам отдельных тестов
    /// </summary>
    public interface ITestReportsFactory
    {
        bool CanGenerate(TestType test);
        FlowDocument CreateReport(ReportInfo reportInfo, TestResults results);
        void SetReportGenerator(ITestReportGenerator generator);
    }
}
