/*
 * Picks the highest-scoring of six vocational-preference types and shows the interpretation
 * section stored under that type's name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class Голланд : QuestionnaireReportGenerator
  {
    /// <summary>
    /// Result key left out of the search for the highest score.
    /// </summary>
    private static readonly string _skipValue = "Интерпретация";

    public Голланд()
    {
      TestType = TestType.Опроснок_профессиональных_предпочтений_Голланд;
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
      return GetScaleKeys<ScaleKeys>();
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      // Each type is scored out of 14, and no low bounds are given.
      return new QuestionnaireMetadata
      {
        Max = new Dictionary<string, int>
        {
          [ScaleKeys.Type1] = 14,
          [ScaleKeys.Type2] = 14,
          [ScaleKeys.Type3] = 14,
          [ScaleKeys.Type4] = 14,
          [ScaleKeys.Type5] = 14,
          [ScaleKeys.Type6] = 14
        },
        NormalityLow = new Dictionary<string, int>()
      };
    }

    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      var max = results.Values.First();

      // The comparison is strict, so ties keep the earlier scale: scores 9, 12, 12 select the
      // first 12.
      foreach (var scale in results.Values.Where(v => v.Key != _skipValue))
      {
        if (scale.Int > max.Int) max = scale;
      }

      // The winning key doubles as the resource key of its interpretation section.
      var section = Resources.Value[max.Key] as Section;
      yield return section;
    }

    private class ScaleKeys
    {
      public static readonly string Type1 = "Реалистический тип";
      public static readonly string Type2 = "Интеллектуальный тип";
      public static readonly string Type3 = "Социальный тип";
      public static readonly string Type4 = "Конвенциальный тип";
      public static readonly string Type5 = "Предприимчивый тип";
      public static readonly string Type6 = "Артистический тип";
    }
  }
}
