/*
 * Configures the adaptability questionnaire report through metadata alone and leaves report
 * assembly to the base generator. Four sten-scored scales, each with a maximum of 10, are split
 * into three ranges. Each scale has its own low and high bounds, and every scale and range has a
 * Russian display name and each range a colour.
 */
using System.Collections.Generic;
using System.Windows.Media;
using AdaptabilityTest = Pelronix.Tests.Metadata.Tests.Адаптивность;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class Адаптивность : QuestionnaireReportGenerator
  {
    public Адаптивность()
    {
      TestType = TestType.Адаптивность;
    }

    /// <summary>
    /// The four scales are yielded in this fixed order. Each key here has matching entries in every
    /// per-scale dictionary of CreateMetadata.
    /// </summary>
    protected override IEnumerable<string> GetScaleKeys()
    {
      yield return AdaptabilityTest.Keys.Neuropsychic_resistance_stens;
      yield return AdaptabilityTest.Keys.Communicative_features_stens;
      yield return AdaptabilityTest.Keys.Moral_normativity_stens;
      yield return AdaptabilityTest.Keys.Adaptive_abilities_stens;
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      // Three scales share bounds 4 and 6, while adaptive abilities uses 3 and 4, a narrower
      // middle band. Ranges are blue for low, gray for the middle and red for high, keyed by the
      // same ReportStrings names as their text aliases.
      return new QuestionnaireMetadata
      {
        ValueDifferentiation = QuestionnaireMetadata.ValueDifferentiationType.ThreeRanges,
        Max = new Dictionary<string, int>
        {
          [AdaptabilityTest.Keys.Neuropsychic_resistance_stens] = 10,
          [AdaptabilityTest.Keys.Communicative_features_stens] = 10,
          [AdaptabilityTest.Keys.Moral_normativity_stens] = 10,
          [AdaptabilityTest.Keys.Adaptive_abilities_stens] = 10
        },
        NormalityLow = new Dictionary<string, int>
        {
          [AdaptabilityTest.Keys.Neuropsychic_resistance_stens] = 4,
          [AdaptabilityTest.Keys.Communicative_features_stens] = 4,
          [AdaptabilityTest.Keys.Moral_normativity_stens] = 4,
          [AdaptabilityTest.Keys.Adaptive_abilities_stens] = 3
        },
        NormalityHigh = new Dictionary<string, int>
        {
          [AdaptabilityTest.Keys.Neuropsychic_resistance_stens] = 6,
          [AdaptabilityTest.Keys.Communicative_features_stens] = 6,
          [AdaptabilityTest.Keys.Moral_normativity_stens] = 6,
          [AdaptabilityTest.Keys.Adaptive_abilities_stens] = 4
        },
        NormalityAliases = new Dictionary<string, string>
        {
          [ReportStrings.NormalityLow] = "Низкий",
          [ReportStrings.NormalityNormal] = "Средний",
          [ReportStrings.NormalityHigh] = "Высокий"
        },
        KeysAliases = new Dictionary<string, string>
        {
          [AdaptabilityTest.Keys.Neuropsychic_resistance_stens] = "Нервно-психическая устойчивость",
          [AdaptabilityTest.Keys.Communicative_features_stens] = "Коммуникативные особенности",
          [AdaptabilityTest.Keys.Moral_normativity_stens] = "Моральная нормативность",
          [AdaptabilityTest.Keys.Adaptive_abilities_stens] = "Адаптивные способности"
        },
        NormalityBrushes = new Dictionary<string, Brush>
        {
          [ReportStrings.NormalityLow] = Brushes.Blue,
          [ReportStrings.NormalityNormal] = Brushes.Gray,
          [ReportStrings.NormalityHigh] = Brushes.Red
        }
      };
    }
  }
}
