using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf
{
    /// <summary>
    /// Генератор отчёта по результатам одного теста
    /// </summary>
    public interface ITestReportGenerator
    {
        TestType TestType { get; }
        FlowDocument CreateReport(ReportInfo headerInfo, TestResults results);
    }
}
