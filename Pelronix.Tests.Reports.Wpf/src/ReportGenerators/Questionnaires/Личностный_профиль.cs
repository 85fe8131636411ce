/*
 * Report generator for the Личностный профиль questionnaire with five scales in three-range mode.
 * Activity, SocialDesirability and Atypically are sub scales, so interpretations put
 * Responsibility and EmotionalEndurance first. The chart override splits the scales into three
 * headed groups: base, optional for Activity, and control.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;
using static Pelronix.Tests.Metadata.Tests.Опросник_Личностный_профиль_ЛП;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

internal class Личностный_профиль : QuestionnaireReportGenerator
{
    public Личностный_профиль()
    {
        TestType = TestType.Опросник_Личностный_профиль_ЛП;
    }
    protected override IEnumerable<string> GetScaleKeys()
    {
        return GetScaleKeys<Keys>();
    }

    /// <summary>
    /// Lists keys explicitly, so the chart's grouping can differ from the main and sub split that
    /// the interpretations use.
    /// </summary>
    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
        // base
        chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.BaseScales));
        AddBarChartScale(Keys.Responsibility, results, chartData);
        AddBarChartScale(Keys.EmotionalEndurance, results, chartData);
        // optional
        chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.OptionalScales));
        AddBarChartScale(Keys.Activity, results, chartData);
        // controll
        chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.ControlScales));
        AddBarChartScale(Keys.SocialDesirability, results, chartData);
        AddBarChartScale(Keys.Atypically, results, chartData);
    }

    /// <summary>
    /// For EmotionalEndurance, a score below 40 is "Низкий", 40–48 is "Средний" and 49 or more is
    /// "Высокий". SocialDesirability has low and high both at 28, so only exactly 28 is "Средний",
    /// below 28 is low and above 28 is high.
    /// </summary>
    protected override QuestionnaireMetadata CreateMetadata()
    {
        return new QuestionnaireMetadata
        {
            Max = new Dictionary<string, int>
            {
                [Keys.Activity] = 54,
                [Keys.Responsibility] = 48,
                [Keys.EmotionalEndurance] = 87,
                [Keys.SocialDesirability] = 33,
                [Keys.Atypically] = 69,

            },
            NormalityLow = new Dictionary<string, int>
            {
                [Keys.Activity] = 23,
                [Keys.Responsibility] = 21,
                [Keys.EmotionalEndurance] = 40,
                [Keys.SocialDesirability] = 28,
                [Keys.Atypically] = 16,
            },
            NormalityHigh = new Dictionary<string, int>
            {
                [Keys.Activity] = 27,
                [Keys.Responsibility] = 25,
                [Keys.EmotionalEndurance] = 48,
                [Keys.SocialDesirability] = 28,
                [Keys.Atypically] = 24,
            },
            NormalityAliases = new Dictionary<string, string>
            {
                [ReportStrings.NormalityLow] = "Низкий",
                [ReportStrings.NormalityNormal] = "Средний",
                [ReportStrings.NormalityHigh] = "Высокий",
            },
            SubScales = new Dictionary<string, bool>
            {
                [Keys.Activity] = true,
                [Keys.SocialDesirability] = true,
                [Keys.Atypically] = true,
            }
        };
    }
}
