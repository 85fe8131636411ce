/*
 * Builds the Cattell questionnaire report from two parallel integer arrays, raw scores and stens,
 * and from two space-separated strings naming the high and low factors. The chart gets a Баллы
 * group of green bars out of 26 and a Стены group of bars out of 10, coloured by whether the
 * factor is listed as high or low. Interpretations are resource blocks looked up by factor label
 * plus '+' or '-'.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  /// <summary>
  /// Отчет по тесту Кеттелла
  /// </summary>
  internal class Кеттелл : QuestionnaireReportGenerator
  {
    private class ScaleKeys
    {
      public readonly static string Высокие = "Высокие";
      public readonly static string Низкие = "Низкие";
      public readonly static string Баллы = "Баллы";
      public readonly static string Стены = "Стены";
    }
    /// <summary>
    /// Factor labels by array position: entry i labels element i of both result arrays, so those
    /// arrays may hold at most 16 elements or the chart loops run past this list.
    /// </summary>
    private string[] _scaleNames = new string[] {
      "A",
      "B",
      "C",
      "E",
      "F",
      "G",
      "H",
      "I",
      "L",
      "M",
      "N",
      "O",
      "Q1",
      "Q2",
      "Q3",
      "Q4",
    };

    public Кеттелл()
    {
      TestType = TestType.Тест_Кетелла;
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      return new QuestionnaireMetadata();
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
      return GetScaleKeys<ScaleKeys>();
    }

    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
      chartData.AddData(BarChartScalesFactory.CreateSeparator("Баллы"));
      int[] scores = normalizeResultArray(results[ScaleKeys.Баллы].IntArray);
      for (int i = 0; i < scores.Length; i++)
      {
        chartData.AddData(createScoreScale(_scaleNames[i], scores[i]));
      }
      chartData.AddData(BarChartScalesFactory.CreateSeparator("Стены"));
      int[] stens = normalizeResultArray(results[ScaleKeys.Стены].IntArray);
      string highScores = results[ScaleKeys.Высокие].String;
      string lowScores = results[ScaleKeys.Низкие].String;
      for (int i = 0; i < stens.Length; i++)
      {
        chartData.AddData(createStenScale(_scaleNames[i], stens[i], highScores, lowScores));
      }
    }

    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      // Each high token becomes a key such as "Q1+"; tokens with no matching resource, including
      // empty ones from repeated spaces, are skipped, and all high blocks come before the low
      // ones.
      string[] highTraits = results[ScaleKeys.Высокие].String.Split(' ');
      foreach (string trait in highTraits)
      {
        string key = trait.Trim() + '+';
        if (Resources.Value.Contains(key))
        {
          yield return Resources.Value[key] as Block;
        }
      }

      string[] lowTraits = results[ScaleKeys.Низкие].String.Split(' ');
      foreach (string trait in lowTraits)
      {
        string key = trait.Trim() + '-';
        if (Resources.Value.Contains(key))
        {
          yield return Resources.Value[key] as Block;
        }
      }
    }

    /// <summary>
    /// Removes i*100 from the element at index i, so 7, 112, 205 become 7, 12, 5.
    /// </summary>
    private int[] normalizeResultArray(int[] source)
    {
      int[] result = new int[source.Length];
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = source[i] - (i * 100);
      }
      return result;
    }

    private BarChartDataGridData createStenScale(string title, int value, string highScores, string lowScores)
    {
      // Matching is by substring of the high and low strings, and high wins: a title found in both
      // is drawn red.
      Brush foreground = Brushes.Gray;
      if (highScores.Contains(title))
      {
        foreground = Brushes.Red;
      }
      else if (lowScores.Contains(title))
      {
        foreground = Brushes.DeepSkyBlue;
      }
      return createScale(title, value, 10, foreground);
    }

    private BarChartDataGridData createScoreScale(string title, int value)
    {
      return createScale(title, value, 26, Brushes.LimeGreen);
    }

    private BarChartDataGridData createScale(string title, int value, int max, Brush foreground)
    {
      // ValueFormat shows value over maximum, so value 7 with max 10 gives (7/10).
      return new BarChartDataGridData()
      {
        Name = title,
        Value = value,
        Maximum = max,
        ValueFormat = string.Format("({0}/{1})", value, max),
        Foreground = foreground,
      };
    }
  }
}
