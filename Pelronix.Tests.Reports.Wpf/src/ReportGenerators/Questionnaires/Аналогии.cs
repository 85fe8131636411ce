/*
 * Report generator for Методика_Аналогии with one verbal-intelligence scale scored out of 30,
 * classified into three ranges and shown with Russian range names, without a bar chart.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;
using static Pelronix.Tests.Metadata.Tests.Методика_Аналогии;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

internal class Аналогии : QuestionnaireReportGenerator
{
    public Аналогии()
    {
        TestType = TestType.Методика_Аналогии;
    }

    /// <summary>
    /// Left empty, so the chart is hidden; the interpretation block is still produced.
    /// </summary>
    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
        // нет шкал
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
        return GetScaleKeys<Keys>();
    }

    /// <summary>
    /// A score of 12 gives "Низкий (12/30)", 13–16 gives "Средний" and 17 or more gives "Высокий".
    /// </summary>
    protected override QuestionnaireMetadata CreateMetadata()
    {
        return new QuestionnaireMetadata
        {
            Max = new Dictionary<string, int>
            {
                [Keys.VerbalIntelligence] = 30,
            },
            NormalityLow = new Dictionary<string, int>
            {
                [Keys.VerbalIntelligence] = 13,
            },
            NormalityHigh = new Dictionary<string, int>
            {
                [Keys.VerbalIntelligence] = 16,
            },
            NormalityAliases = new Dictionary<string, string>
            {
                [ReportStrings.NormalityLow] = "Низкий",
                [ReportStrings.NormalityNormal] = "Средний",
                [ReportStrings.NormalityHigh] = "Высокий",
            },
        };
    }
}
