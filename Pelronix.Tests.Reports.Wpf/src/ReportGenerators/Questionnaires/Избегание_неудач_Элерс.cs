/*
 * Produces the interpretation part of the failure-avoidance questionnaire report from one integer
 * score. It yields the score section bound to that score, then one of four text blocks chosen by
 * score band.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  /// <summary>
  /// Отчет по тесту Избегания неудач Элерс
  /// </summary>
  internal class Избегание_неудач_Элерс : QuestionnaireReportGenerator
  {
    private class ScaleKeys
    {
      public readonly static string Scores = "Баллы";
    }

    public Избегание_неудач_Элерс()
    {
      TestType = TestType.Диагностики_мотивации_к_избеганию_неудач_Элерса_МИН;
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
    }

    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      int score = results[ScaleKeys.Scores].Int;
      Section srcScore = Resources.Value["Score"] as Section;
      // The score is passed as DataContext on the section instance taken from Resources before
      // that section is yielded.
      srcScore.DataContext = score;
      yield return srcScore;
      // Bands are above 20 for VeryHigh, 17 to 20 for High, 11 to 16 for Normal and 10 or less for
      // Low; for example 17 gives High and 21 gives VeryHigh.
      string remark = "Low";
      if (score > 20)
      {
        remark = "VeryHigh";
      }
      else if (score >= 17)
      {
        remark = "High";
      }
      else if (score >= 11)
      {
        remark = "Normal";
      }
      yield return Resources.Value[remark] as Block;
    }
  }
}
