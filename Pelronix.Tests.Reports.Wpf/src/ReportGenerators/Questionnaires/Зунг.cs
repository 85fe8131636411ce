/*
 * Reports the single Баллы score as a number section plus one of four level sections, with no bar
 * chart and no interpretation title.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using Pelronix.Tests.Reports.Wpf.ViewModels;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class Зунг : QuestionnaireReportGenerator
  {
    public Зунг()
    {
      TestType = TestType.Тест_Зунга;
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      return new QuestionnaireMetadata();
    }

    /// <summary>
    /// Left empty, so this report adds no scale bars.
    /// </summary>
    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
      return GetScaleKeys<ScaleKeys>();
    }

    /// <summary>
    /// Only hides the interpretation title; nothing else in the header model is changed.
    /// </summary>
    protected override void UpdateHeaderViewModel(QuestionnaireReportTemplateViewModel viewModel)
    {
      viewModel.IsInterpretetaionTitleVisible = false;
    }

    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      var value = results[ScaleKeys.Score].Int;

      var resource = Resources.Value["Score"] as Section;
      resource.DataContext = value;
      yield return resource;

      // Bands: 70 and above is Level - 4, 60–69 is Level - 3, 50–59 is Level - 2, and anything
      // lower is Level - 1. A score of 65 gives Level - 3.
      var level = "Level - 1";
      if (value >= 70) level = "Level - 4";
      else if (value >= 60) level = "Level - 3";
      else if (value >= 50) level = "Level - 2";

      yield return Resources.Value[level] as Block;
    }

    private class ScaleKeys
    {
      public static readonly string Score = "Баллы";
    }
  }
}
