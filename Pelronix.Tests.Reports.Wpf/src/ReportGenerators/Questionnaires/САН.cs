/*
 * Builds the САН report from three float scales plus a histogram entry. Every result value other
 * than the histogram becomes an interpretation section chosen by its level, followed by a closing
 * Remark section. The three named scales are drawn as blue bars that share one maximum.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  /// <summary>
  /// Отчет по тесту САН
  /// </summary>
  internal class САН : QuestionnaireReportGenerator
  {
    private class ScaleKeys
    {
      public readonly static string Самочувствие = "Самочувствие";
      public readonly static string Активность = "Активность";
      public readonly static string Настроение = "Настроение";
      public readonly static string Гистограмма = "Гистограмма";
    }

    public САН()
    {
      TestType = TestType.Опросник_САН;
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      return new QuestionnaireMetadata();
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
      return GetScaleKeys<ScaleKeys>();
    }

    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      // Any non-histogram value in the results is interpreted here, not just the three named
      // scales.
      IEnumerable<TestResultValue> values = results.Values.Where(v => v.Key != ScaleKeys.Гистограмма);
      foreach (TestResultValue value in values)
      {
        float v = value.Float;
        // Levels are above 5.5 for 3, 5 to 5.5 for 2, 4 up to 5 for 1 and below 4 for 0; for
        // example Настроение at 5.2 yields the key Настроение-2.
        int risk = 0;
        if (v > 5.5)
        {
          risk = 3;
        }
        else if (v >= 5)
        {
          risk = 2;
        }
        else if (v >= 4)
        {
          risk = 1;
        }
        string key = string.Format("{0}-{1}", value.Key, risk);
        yield return Resources.Value[key] as Section;
      }
      yield return Resources.Value["Remark"] as Section;
    }

    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
      chartData.AddData(BarChartScalesFactory.CreateSeparator("Основные шкалы"));
      chartData.AddRange(createBaseScales(results));
    }

    private IEnumerable<BarChartDataGridData> createBaseScales(TestResults results)
    {
      // The largest non-histogram value is the common Maximum, so the highest scale fills its bar;
      // for example 4.0, 5.0 and 6.0 give a max of 6.0. Max throws on an empty sequence, so at
      // least one such value is required.
      float max = results.Values.Where(v => v.Key != ScaleKeys.Гистограмма).Select(v => v.Float).Max();
      Brush foreground = Brushes.DeepSkyBlue;
      yield return createScale(ScaleKeys.Самочувствие, results[ScaleKeys.Самочувствие].Float, max, "f1", foreground);
      yield return createScale(ScaleKeys.Активность, results[ScaleKeys.Активность].Float, max, "f1", foreground);
      yield return createScale(ScaleKeys.Настроение, results[ScaleKeys.Настроение].Float, max, "f1", foreground);
    }

    private IEnumerable<BarChartDataGridData> createFreqScales(TestResults results)
    {
      int[] data = results[ScaleKeys.Гистограмма].IntArray;
      int max = data.Max();
      for (int i = 1; i < data.Length; i++)
      {
        yield return createScale("Вариант " + i, data[i], max, "f0", Brushes.LimeGreen);
      }
    }

    private BarChartDataGridData createScale(string title, double value, double max, string formatter, Brush foreground)
    {
      return new BarChartDataGridData()
      {
        Name = title,
        Value = value,
        Maximum = max,
        ValueFormat = '(' + value.ToString(formatter) + ')',
        Foreground = foreground,
      };
    }
  }
}
