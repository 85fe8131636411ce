/*
 * Report generator for the Элерс achievement-motivation test with a single Motivation scale scored
 * out of 32, four-range mode and Russian range names; its chart is left empty, so only the
 * interpretation is shown.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;
using static Pelronix.Tests.Metadata.Tests.Диагностики_мотивации_к_достижению_успеха_Элерса_МДУ;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

internal class МДУ_Элерс : QuestionnaireReportGenerator
{
    public МДУ_Элерс()
    {
        TestType = TestType.Диагностики_мотивации_к_достижению_успеха_Элерса_МДУ;
    }
    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
        // нет шкал
    }
    protected override IEnumerable<string> GetScaleKeys()
    {
        return GetScaleKeys<Keys>();
    }

    /// <summary>
    /// A score below 11 is "Низкий", 11–16 is "Средний", 17–20 is "Умеренно высокий" and 21 or more
    /// is "Слишком высокий"; 18, for example, gives "Умеренно высокий (18/32)".
    /// </summary>
    protected override QuestionnaireMetadata CreateMetadata()
    {
        return new QuestionnaireMetadata
        {
            ValueDifferentiation = QuestionnaireMetadata.ValueDifferentiationType.FourRanges,
            NormalityAliases = new Dictionary<string, string>
            {
                [ReportStrings.TendentionLow] = "Низкий",
                [ReportStrings.TendentionNormal] = "Средний",
                [ReportStrings.TendentionMedium] = "Умеренно высокий",
                [ReportStrings.TendentionHigh] = "Слишком высокий",
            },
            Max = new Dictionary<string, int>
            {
                [Keys.Motivation] = 32,
            },
            NormalityLow = new Dictionary<string, int>
            {
                [Keys.Motivation] = 11
            },
            NormalityMedium = new Dictionary<string, int>
            {
                [Keys.Motivation] = 17
            },
            NormalityHigh = new Dictionary<string, int>
            {
                [Keys.Motivation] = 21
            },
        };
    }
}
