/*
 * Declares the group-report factory: it builds a FlowDocument for group results and accepts
 * generators, with no CanGenerate check.
 */
using System.Windows.Documents;
using Pelronix.Data;

namespace Pelronix.Tests.Reports.Wpf
{
    /// <summary>
    /// Отчёты по результатам групп тестов
    /// </summary>
    public interface ITestsGroupReportsFactory
    {
        FlowDocument CreateReport(ReportInfo reportInfo, TestGroupResults results);
        void SetReportGenerator(ITestsGroupReportGenerator generator);
    }
}
