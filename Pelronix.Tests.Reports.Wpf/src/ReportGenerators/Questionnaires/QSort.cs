/*
 * Builds the Q-sort questionnaire report. There are six scales in three opposed pairs, each drawn
 * as a bar out of 20, plus a string of flag characters stored under the Флаги key. The flag string
 * drives both interpretation passes: its first three characters mark a conflict inside a pair, and
 * positions 3 to 8 mark an unreliable result on one scale each. CreateInterpretations yields the
 * pair-conflict section first, then the per-scale sections, an optional warning, an optional
 * no-tendency section and a closing remark.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class QSort : QuestionnaireReportGenerator
  {
    /// <summary>
    /// Used both as the bar maximum and in the "(value/20)" label built in createScale.
    /// </summary>
    private const int MaxScaleValue = 20;

    /// <summary>
    /// Position of each scale's validity flag in the flag string. Флаги itself has no entry, so
    /// lookups must skip it.
    /// </summary>
    private Dictionary<string, int> _flagIndex = new Dictionary<string, int>
    {
      [ScaleKeys.Зависимость] = 3,
      [ScaleKeys.Независимость] = 4,
      [ScaleKeys.Общительность] = 5,
      [ScaleKeys.Необщительность] = 6,
      [ScaleKeys.Боротьба] = 7,
      [ScaleKeys.Неборотьба] = 8
    };

    public QSort()
    {
      TestType = TestType.Q_Сортировка;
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
      yield return checkTendentionsPairs(results);

      foreach (var section in getInterpretations(results))
        yield return section;
    }

    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {   
      // Each opposed pair shares one colour so the chart reads as three pairs.
      chartData.AddData(createScale(results[ScaleKeys.Зависимость],       Brushes.Yellow));
      chartData.AddData(createScale(results[ScaleKeys.Независимость],     Brushes.Yellow));

      chartData.AddData(createScale(results[ScaleKeys.Общительность],     Brushes.LimeGreen));
      chartData.AddData(createScale(results[ScaleKeys.Необщительность],   Brushes.LimeGreen));

      chartData.AddData(createScale(results[ScaleKeys.Боротьба],          Brushes.DeepSkyBlue));
      chartData.AddData(createScale(results[ScaleKeys.Неборотьба],        Brushes.DeepSkyBlue));
    }

    private Section checkTendentionsPairs(TestResults results)
    {
      // Returns an empty Section when none of the first three flag characters is '1'. Otherwise it
      // returns the TendentionsPairs resource bound to the joined pair names.
      var hasFlag = new List<string>();
      var flags = getFlagsString(results);

      if (flags[0] == '1') hasFlag.Add(ScaleKeys.Зависимость + "-" + ScaleKeys.Независимость);
      if (flags[1] == '1') hasFlag.Add(ScaleKeys.Общительность + "-" + ScaleKeys.Необщительность);
      if (flags[2] == '1') hasFlag.Add(ScaleKeys.Боротьба + "-" + ScaleKeys.Неборотьба);

      if (hasFlag.Count == 0) return new Section();

      var section = Resources.Value["TendentionsPairs"] as Section;
      // Appends ", " after each name and then trims it from the end: flags "101000000" give
      // "Зависимость-Независимость, Принятие «борьбы»-Избегание «борьбы»".
      section.DataContext = hasFlag.Aggregate(string.Empty, (acc, v) => acc + v + ", ").TrimEnd(' ', ',');
      return section;
    }

    private IEnumerable<Section> getInterpretations(TestResults results)
    {
      var flags = getFlagsString(results);

      var hasTestWarning = false;

      // Флаги is excluded because it holds the flag string rather than a score and has no
      // _flagIndex entry.
      foreach (var key in GetScaleKeys().Where(k => k != ScaleKeys.Флаги))
      {
        // A score of 10 or more counts as an expressed tendency. The scale's section appears when
        // the score passes, when its flag is set, or both.
        var passedScale = results[key].Int >= 10;
        var failedTestValidity = flags[_flagIndex[key]] == '1';

        hasTestWarning |= failedTestValidity;

        if (!(passedScale || failedTestValidity)) continue;

        var section = Resources.Value[key + "-Title"] as Section;

        if (passedScale) section.Blocks.Add(Resources.Value[key] as Paragraph);
        if (failedTestValidity) section.Blocks.Add(Resources.Value["ScaleWarning"] as Paragraph);

        yield return section;
      }

      // The general warning follows all scale sections and appears once if any scale flag was set.
      if (hasTestWarning) yield return Resources.Value["Warning"] as Section;

      // Both conditions must hold: every score is below 10 and all nine flag characters are '0'.
      var passedTest = results.Values.Where(v => v.Key != ScaleKeys.Флаги).All(v => v.Int < 10);
      var failedTest = flags == "000000000";

      // Тест не выявил тенденций ни по одной из личностных шкал.
      if (passedTest && failedTest) yield return Resources.Value["TestingFaild"] as Section;

      // Remark closes the sequence in every case.
      yield return Resources.Value["Remark"] as Section;
    }


    private string getFlagsString(TestResults results)
    {
      return results[ScaleKeys.Флаги].String;
    }

    private BarChartDataGridData createScale(TestResultValue resultValue, Brush foreground)
    {
      // For a value of 12 the label is "(12/20)".
      string formatMethod(int v) => $"({v}/{MaxScaleValue})";

      var intValue = resultValue.Int;

      return new BarChartDataGridData
      {
        Name = resultValue.Key,
        Value = intValue,
        Maximum = MaxScaleValue,
        ValueFormat = formatMethod(intValue),
        Foreground = foreground
      };
    }

    protected class ScaleKeys
    {
      public static readonly string Зависимость        = "Зависимость";
      public static readonly string Независимость      = "Независимость";
      public static readonly string Общительность      = "Общительность";
      public static readonly string Необщительность    = "Необщительность";
      public static readonly string Боротьба           = "Принятие «борьбы»";
      public static readonly string Неборотьба         = "Избегание «борьбы»";
      public static readonly string Флаги              = "Внутренняя конфликтность и нерешительность";
    }
  }
}
