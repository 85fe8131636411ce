/*
 * Report generator for the КОПС assessment with four scales in four-range mode. Two of the scales
 * are marked as sub scales, so interpretations list Operability and SelfConcept before them. The
 * chart override groups the same scales under a base heading and a control heading instead of the
 * default base and optional headings.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;
using static Pelronix.Tests.Metadata.Tests.Комплексная_оценка_психологического_состояния_КОПС;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

internal class КОПС : QuestionnaireReportGenerator
{
    public КОПС()
    {
        TestType = TestType.Комплексная_оценка_психологического_состояния_КОПС;
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
        return GetScaleKeys<Keys>();
    }

    /// <summary>
    /// Adds exactly these four keys in this order, without reading the key arrays built by the base
    /// class.
    /// </summary>
    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
        // base
        chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.BaseScales));
        AddBarChartScale(Keys.Operability, results, chartData);
        AddBarChartScale(Keys.SelfConcept, results, chartData);
        // controll
        chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.ControlScales));
        AddBarChartScale(Keys.SocialDesirability, results, chartData);
        AddBarChartScale(Keys.Atypically, results, chartData);
    }

    /// <summary>
    /// For Operability, a score below 115 is "Низкий", 115–135 is "Ниже среднего", 136–190 is
    /// "Средний" and 191 or more is "Высокий". SocialDesirability has all three bounds at 29, so it
    /// is low below 29 and high from 29. Atypically has low and medium at 16, so it is low below
    /// 16, medium from 16 to 24 and high from 25, and it never lands in the normal band.
    /// </summary>
    protected override QuestionnaireMetadata CreateMetadata()
    {
        return new QuestionnaireMetadata
        {
            ValueDifferentiation = QuestionnaireMetadata.ValueDifferentiationType.FourRanges,
            Max = new Dictionary<string, int>
            {
                [Keys.Operability] = 220,
                [Keys.SelfConcept] = 145,
                [Keys.SocialDesirability] = 45,
                [Keys.Atypically] = 83,

            },
            NormalityLow = new Dictionary<string, int>
            {
                [Keys.Operability] = 115,
                [Keys.SelfConcept] = 76,
                [Keys.SocialDesirability] = 29,
                [Keys.Atypically] = 16,
            },
            NormalityMedium = new Dictionary<string, int>
            {
                [Keys.Operability] = 136,
                [Keys.SelfConcept] = 86,
                [Keys.SocialDesirability] = 29,
                [Keys.Atypically] = 16,
            },
            NormalityHigh = new Dictionary<string, int>
            {
                [Keys.Operability] = 191,
                [Keys.SelfConcept] = 116,
                [Keys.SocialDesirability] = 29,
                [Keys.Atypically] = 25,
            },
            NormalityAliases = new Dictionary<string, string>
            {
                [ReportStrings.TendentionLow] = "Низкий",
                [ReportStrings.TendentionNormal] = "Ниже среднего",
                [ReportStrings.TendentionMedium] = "Средний",
                [ReportStrings.TendentionHigh] = "Высокий",
            },
            SubScales = new Dictionary<string, bool>
            {
                [Keys.SocialDesirability] = true,
                [Keys.Atypically] = true,
            }
        };
    }
}
