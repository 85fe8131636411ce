/*
 * Builds the addiction questionnaire report with its own template: a summary of two overall
 * results, a bar chart of main and optional scales, and a section for each scale at risk.
 * CreateReport stores the report info and fills the view model. On first use it creates the
 * metadata and splits the scale keys into main and sub lists. It then joins header,
 * interpretations and footer into one document. The two overall keys, Уровень_проявления_аддикции
 * and Степень_выраженности_аддикции, are kept out of the scales and interpretations and are read
 * only for the summary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using Pelronix.Tests.Reports.Wpf.Views;
using AddictionTest = Pelronix.Tests.Metadata.Tests.Аддикция_и_аддиктивное_поведение;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class Аддикция_и_аддиктивное_поведение : QuestionnaireReportGenerator
  {
    /// <summary>
    /// Filled in CreateReport together with Metadata and read by FillBarChart. They stay null until
    /// the first report is created.
    /// </summary>
    private string[] _mainScaleKeys;
    private string[] _subScaleKeys;

    public Аддикция_и_аддиктивное_поведение()
    {
      TestType = TestType.Аддикция_и_аддиктивное_поведение;
    }

    /// <inheritdoc />
    public override FlowDocument CreateReport(ReportInfo reportInfo, TestResults results)
    {
      CurrentReportInfo = reportInfo;

      var viewModel = new Аддикция_и_аддиктивное_поведение_ReportTemplateViewModel
      {
        Title = GetTestName(results.Test),
        TestDate = results.BeginTime,
        UserName = reportInfo.UserName,
        OrganizationTitle = reportInfo.OrganizationTitle,
      };

      // Metadata and the key arrays are built once per instance. FillBarChart below reads the
      // arrays, so this block must run before it.
      if (Metadata == null)
      {
        Metadata = CreateMetadata();
        var keys = GetScaleKeys();
        _mainScaleKeys = keys.Where(k => Metadata.IsMainScale(k)).ToArray();
        _subScaleKeys = keys.Where(k => Metadata.IsSubScale(k)).ToArray();
      }

      viewModel.TesteeInfo.SetInfo(reportInfo);

      viewModel.SummaryResults = GetAddictionViewModel(results);
      
      FillBarChart(results, viewModel.BarChartData);
      // The chart is shown only if FillBarChart added at least one item.
      viewModel.IsBarChartVisible = viewModel.BarChartData.Items.Count != 0;
      
      var header = CreateHeader(new Аддикция_и_аддиктивное_поведение_ReportTemplate());
      var interpretations = CreateInterpretations(results).ToArray();
      var footer = CreateFooter(new GenericReportFooterView());

      // Runs after header, interpretations and footer are created and just before the document is
      // built.
      UpdateHeaderViewModel(viewModel);

      var content = header.Append(interpretations).Append(footer);

      return CreateDocument(viewModel, content);
    }

    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
      // Each group gets a separator heading only when it has keys, so an empty group leaves no
      // stray heading.
      if (_mainScaleKeys.Length != 0)
      {
        chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.BaseScales));

        foreach (var key in _mainScaleKeys)
          AddBarChartScale(key, results, chartData);
      }

      if (_subScaleKeys.Length != 0)
      {
        chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.OptionalScales));
        foreach (var key in _subScaleKeys)
          AddBarChartScale(key, results, chartData);
      }
    }

    /// <summary>
    /// Summary passed to the template through SummaryResults. It holds the two overall scores and
    /// the resource texts chosen for them.
    /// </summary>
    private class AddictionModel
    {
      public int Score { get; set; }
      public string AddictionText { get; set; }
      public int AddictionLevel { get; set; }
      public string AddictionLevelText { get; set; }
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      // Every scale has low bound 5 and high bound 6, matching the risk threshold of 6 used in
      // CreateInterpretations. Maxima are 12 or 15 per scale.
      return new QuestionnaireMetadata
      {
        Max = new Dictionary<string, int>
        {
          [AddictionTest.Keys.Изменение_толерантности] = 12,
          [AddictionTest.Keys.Синдром_отмены] = 15,
          [AddictionTest.Keys.Потеря_контроля] = 15,
          [AddictionTest.Keys.Неудачные_попытки_воздержаться] = 12,
          [AddictionTest.Keys.Употребление_несмотря_на] = 15,
          [AddictionTest.Keys.Отрицание_своей_зависимости] = 12,
          [AddictionTest.Keys.Резкие_изменения_в_образе_жизни] = 15
        },
        NormalityLow = new Dictionary<string, int>
        {
          [AddictionTest.Keys.Изменение_толерантности] = 5,
          [AddictionTest.Keys.Синдром_отмены] = 5,
          [AddictionTest.Keys.Потеря_контроля] = 5,
          [AddictionTest.Keys.Неудачные_попытки_воздержаться] = 5,
          [AddictionTest.Keys.Употребление_несмотря_на] = 5,
          [AddictionTest.Keys.Отрицание_своей_зависимости] = 5,
          [AddictionTest.Keys.Резкие_изменения_в_образе_жизни] = 5
        },
        NormalityHigh = new Dictionary<string, int>
        {
          [AddictionTest.Keys.Изменение_толерантности] = 6,
          [AddictionTest.Keys.Синдром_отмены] = 6,
          [AddictionTest.Keys.Потеря_контроля] = 6,
          [AddictionTest.Keys.Неудачные_попытки_воздержаться] = 6,
          [AddictionTest.Keys.Употребление_несмотря_на] = 6,
          [AddictionTest.Keys.Отрицание_своей_зависимости] = 6,
          [AddictionTest.Keys.Резкие_изменения_в_образе_жизни] = 6
        }
      };
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
      return GetScaleKeys<AddictionTest.Keys>().Where(w => w != AddictionTest.Keys.Уровень_проявления_аддикции && w != AddictionTest.Keys.Степень_выраженности_аддикции);
    }

    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      // Results are walked in their own order, not in the order of GetScaleKeys. Each scale
      // scoring 6 or more yields its resource block with the score as DataContext.
      var interpretations = results.Values.Where(w => w.Key != AddictionTest.Keys.Уровень_проявления_аддикции && w.Key != AddictionTest.Keys.Степень_выраженности_аддикции);

      foreach (var interpretation in interpretations)
      {
        if (interpretation.Int >= 6) // если больше 5, значит есть риск зависимости
        {
          var block = ((Block)Resources.Value[interpretation.Key]);
          block.DataContext = interpretation.Int;
          yield return block;
        }
      }

      // The ps section always closes the interpretations, even when no scale reached the
      // threshold.
      yield return getPS();
    }

    private AddictionModel GetAddictionViewModel(TestResults results)
    {
      var score = results[AddictionTest.Keys.Уровень_проявления_аддикции].Int;
      var level = results[AddictionTest.Keys.Степень_выраженности_аддикции].Int;
      return new AddictionModel
      {
        Score = score,
        AddictionLevel = level,
        AddictionText = GetAddictionText(score),
        AddictionLevelText = GetAddictionLevelText(level)
      };
    }

    /// <summary>
    /// Score bands 0–30, 31–50, 51–70 and above 70 map to Addiction_1 through Addiction_4. A score
    /// of 45 gives Addiction_2, and a negative score gives an empty string.
    /// </summary>
    private string GetAddictionText(int addiction)
    {
      if (addiction >= 0 && addiction <= 30)
        return (string)Resources.Value["Addiction_1"];

      if (addiction > 30 && addiction <= 50)
        return (string)Resources.Value["Addiction_2"];

      if (addiction > 50 && addiction <= 70)
        return (string)Resources.Value["Addiction_3"];

      if (addiction > 70)
        return (string)Resources.Value["Addiction_4"];

      return "";
    }

    private string GetAddictionLevelText(int addictionLevel)
    {
      // Only levels 0 to 4 map to a resource such as Addiction_Level_2; any other level yields an
      // empty string.
      if (addictionLevel < 0 || addictionLevel > 4)
        return "";

      return (string)Resources.Value[$"Addiction_Level_{addictionLevel}"];
    }

    private Block getPS()
    {
      const string key = "ps";
      return Resources.Value[key] as Section;
    }
  }
}
