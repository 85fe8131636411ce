/*
 * Report generator for Методика_ДОРС with four scales classified into four ranges. KeysAliases
 * gives each scale a Russian index name, and NormalityAliases renames the four tendency tags. It
 * has no sub scales, so the default chart puts every scale under the base heading, and
 * interpretations follow GetScaleKeys order.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;

using System.Windows;
using static Pelronix.Tests.Metadata.Tests.Методика_ДОРС;

internal class ДОРС : QuestionnaireReportGenerator
{
    public ДОРС()
    {
        TestType = TestType.Методика_ДОРС;
    }
    protected override IEnumerable<string> GetScaleKeys()
    {
        return GetScaleKeys<Keys>();
    }

    /// <summary>
    /// For Monotonically, with bounds of 16, 26 and 31, a score below 16 is "Низкий", 16–25 is
    /// "Умеренный", 26–30 is "Выраженный" and 31 or more is "Высокий"; Fatigue's top band starts at
    /// 32.
    /// </summary>
    protected override QuestionnaireMetadata CreateMetadata()
    {
        return new QuestionnaireMetadata
        {
            ValueDifferentiation = QuestionnaireMetadata.ValueDifferentiationType.FourRanges,
            Max = new Dictionary<string, int>
            {
                [Keys.Fatigue] = 40,
                [Keys.Monotonically] = 36,
                [Keys.Satiation] = 40,
                [Keys.Stress] = 40,

            },
            NormalityLow = new Dictionary<string, int>
            {
                [Keys.Fatigue] = 16,
                [Keys.Monotonically] = 16,
                [Keys.Satiation] = 17,
                [Keys.Stress] = 17,
            },
            NormalityMedium = new Dictionary<string, int>
            {
                [Keys.Fatigue] = 26,
                [Keys.Monotonically] = 26,
                [Keys.Satiation] = 25,
                [Keys.Stress] = 25,
            },
            NormalityHigh = new Dictionary<string, int>
            {
                [Keys.Fatigue] = 32,
                [Keys.Monotonically] = 31,
                [Keys.Satiation] = 31,
                [Keys.Stress] = 31,
            },
            NormalityAliases = new Dictionary<string, string>
            {
                [ReportStrings.TendentionLow] = "Низкий",
                [ReportStrings.TendentionNormal] = "Умеренный",
                [ReportStrings.TendentionMedium] = "Выраженный",
                [ReportStrings.TendentionHigh] = "Высокий",
            },
            KeysAliases = new Dictionary<string, string>
            {
                [Keys.Fatigue] = "Индекс утомления",
                [Keys.Monotonically] = "Индекс монотонии",
                [Keys.Satiation] = "Индекс пресыщения",
                [Keys.Stress] = "Индекс стресса",
            }
        };
    }
}
