using System.Windows.Documents;
using Pelronix.Data;

namespace Pelronix.Tests.Reports.Wpf
{
    /// <summary>
    /// Генератор отчёта по результатам группы тестов
    /// </summary>
    public interface ITestsGroupReportGenerator
    {
        bool CanGenerate(TestGroupResults results);
        FlowDocument CreateReport(ReportInfo headerInfo, TestGroupResults results);
    }
}
