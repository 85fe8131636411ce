/*
 * Builds the report for one questionnaire from a set of named integer scale results. The
 * constructor fixes the test type and lists the estimation-scale checks in the order they run.
 * CreateInterpretations calls each check and keeps the sections that apply, then appends one
 * resource section per base scale, chosen by the band its value falls in. FillBarChart draws the
 * L, F and K estimation scales under one separator and the ten base scales under another, each on
 * a 0–100 axis coloured by band. Interpretation texts come from Resources.Value, looked up by keys
 * built from scale names and thresholds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class MMPI: QuestionnaireReportGenerator
  {
    /// <summary>
    /// Result keys as they appear in TestResults; Reliability and Combination are excluded by
    /// IsBaseScale, and no chart bar or band check here reads them.
    /// </summary>
    private class ScaleKeys
    {
      static public readonly string L = "Шкала L";
      static public readonly string F = "Шкала F";
      static public readonly string K = "Шкала K";
      static public readonly string S1 = "Шкала 1";
      static public readonly string S2 = "Шкала 2";
      static public readonly string S3 = "Шкала 3";
      static public readonly string S4 = "Шкала 4";
      static public readonly string S5 = "Шкала 5";
      static public readonly string S6 = "Шкала 6";
      static public readonly string S7 = "Шкала 7";
      static public readonly string S8 = "Шкала 8";
      static public readonly string S9 = "Шкала 9";
      static public readonly string S0 = "Шкала 0";
      static public readonly string Reliability = "Достоверность";
      static public readonly string Combination = "Сочетание";
    }

    /// <summary>
    /// Upper end of every chart bar and the denominator shown in its label.
    /// </summary>
    private const int MaxScaleValue = 100;

    /// <summary>
    /// Chart label text, e.g. a value of 75 gives "(75/100)".
    /// </summary>
    private Func<int, string> FormatValue = (int v) => $"({v}/{MaxScaleValue})";

    /// <summary>
    /// Estimation-scale checks; each returns a section, or null when its condition does not hold.
    /// </summary>
    private List<Func<TestResults, Section>> _estimationScalesInterpretations;

    public MMPI()
    {
      TestType = TestType.Тест_MMPI_Березина;

      // Built here rather than in a field initializer because the entries are instance methods,
      // which C# field initializers cannot reference; the list order is the order of the sections
      // in the report.
      _estimationScalesInterpretations = new List<Func<TestResults, Section>>()
      {
        getInterpretationL,
        getInterpretationF,
        getInterpretationK,
        getInterpretationFK,
        getInterpretationLFK,
        getInterpretationLFKMean,
        getInterpretationLFKMax
      };
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
      return GetScaleKeys<ScaleKeys>();
    }

    protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
      // Estimation scales come first and are drawn black; base scales 1–9 and 0 follow, coloured
      // by band.
      chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.EstimationScales));
      chartData.AddData(createScale(results[ScaleKeys.L], true));
      chartData.AddData(createScale(results[ScaleKeys.F], true));
      chartData.AddData(createScale(results[ScaleKeys.K], true));

      chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.BaseScales));
      chartData.AddData(createScale(results[ScaleKeys.S1], false));
      chartData.AddData(createScale(results[ScaleKeys.S2], false));
      chartData.AddData(createScale(results[ScaleKeys.S3], false));
      chartData.AddData(createScale(results[ScaleKeys.S4], false));
      chartData.AddData(createScale(results[ScaleKeys.S5], false));
      chartData.AddData(createScale(results[ScaleKeys.S6], false));
      chartData.AddData(createScale(results[ScaleKeys.S7], false));
      chartData.AddData(createScale(results[ScaleKeys.S8], false));
      chartData.AddData(createScale(results[ScaleKeys.S9], false));
      chartData.AddData(createScale(results[ScaleKeys.S0], false));
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      return new QuestionnaireMetadata();
    }

    /// <summary>
    /// Null results from a check are dropped, so only checks whose conditions hold add a section;
    /// base-scale sections always follow them.
    /// </summary>
    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      var resultInterpretations = new List<Section>();

      foreach (var estimationScaleInterpretation in _estimationScalesInterpretations)
      {
        var interpretation = estimationScaleInterpretation(results);
        if (interpretation != null)
        {
          resultInterpretations.Add(interpretation);
        }
      }

      resultInterpretations.AddRange(getBaseScalesInterpretations(results));
      return resultInterpretations;
    }

    /// <summary>
    /// Walks results in the order Values yields them, so base-scale sections follow that order; a
    /// key with no entry in Resources.Value adds nothing.
    /// </summary>
    private IEnumerable<Section> getBaseScalesInterpretations(TestResults results)
    {
      foreach (var result in results.Values.Where(r => IsBaseScale(r)))
      {
        string resultKey = getInterpretationKey(result);
        if (Resources.Value.Contains(resultKey))
        {
          yield return Resources.Value[resultKey] as Section;
        }
      }
    }

    /// <summary>
    /// Builds the resource key from the scale number and its band: below 30 is L, above 70 is H,
    /// and 30 to 70 inclusive is N. For example Scale 7 at 75 gives "S7H" and Scale 3 at 50 gives
    /// "S3N".
    /// </summary>
    private string getInterpretationKey(TestResultValue result)
    {
      var value = result.Int;
      string valueKeySuffix = "N";

      // N - normal scale level
      // H - value greater then 70 points
      // L - value lower then 30 points
      if (value < 30)
      {
        valueKeySuffix = "L";
      }
      else if (value > 70)
      {
        valueKeySuffix = "H";
      }

      // Scale 5 has its own keys: the normal band yields an empty key, values below 25 or above 80
      // give "S5MF", and the rest take the band letter, so 27 gives "S5ML" and 75 gives "S5MH".
      if (result.Key == ScaleKeys.S5)
      {
        if (valueKeySuffix == "N") return string.Empty;

        if (value < 25 || value > 80) return "S5MF";

        string sex = "M";

        return "S5" + sex + valueKeySuffix;
      }

      // The number is the second space-separated word of the key, so this relies on keys of the
      // form "word number".
      return "S" + result.Key.Split(' ')[1] + valueKeySuffix;
    }

    /// <summary>
    /// L and F use the same two thresholds: above 80 picks the "80" text, 61 to 80 picks the "60"
    /// text, and 60 or below adds nothing.
    /// </summary>
    private Section getInterpretationL(TestResults testResults)
    {
      int lValue = testResults[ScaleKeys.L].Int;

      if (lValue > 80)
      {
        return Resources.Value["L80"] as Section;
      }
      else if (lValue > 60)
      {
        return Resources.Value["L60"] as Section;
      }

      return null;
    }

    private Section getInterpretationF(TestResults testResults)
    {
      int fValue = testResults[ScaleKeys.F].Int;

      if (fValue > 80)
      {
        return Resources.Value["F80"] as Section;
      }
      else if (fValue > 60)
      {
        return Resources.Value["F60"] as Section;
      }

      return null;
    }

    /// <summary>
    /// Ranges are tested from the top down, and 30 to 59 matches none of them, which yields null.
    /// For example 77 gives "K75", 25 gives "K20" and 15 gives "KL20".
    /// </summary>
    private Section getInterpretationK(TestResults testResults)
    {
      int kValue = testResults[ScaleKeys.K].Int;

      if (kValue > 80)
      {
        return Resources.Value["K80"] as Section;
      }
      else if (kValue >= 75 && kValue <= 80)
      {
        return Resources.Value["K75"] as Section;
      }
      else if (kValue >= 66 && kValue <= 74)
      {
        return Resources.Value["K66"] as Section;
      }
      else if (kValue >= 60 && kValue <= 65)
      {
        return Resources.Value["K60"] as Section;
      }
      else if (kValue >= 20 && kValue < 30)
      {
        return Resources.Value["K20"] as Section;
      }
      else if (kValue < 20)
      {
        return Resources.Value["KL20"] as Section;
      }

      return null;
    }

    /// <summary>
    /// Applies only when neither F nor K exceeds 70, and the difference F − K must fall outside
    /// −18..5. F 60 and K 50 give 10 and select "FK", while F 50 and K 55 give −5 and add nothing.
    /// </summary>
    private Section getInterpretationFK(TestResults testResults)
    {
      int fValue = testResults[ScaleKeys.F].Int;
      int kValue = testResults[ScaleKeys.K].Int;

      if (fValue > 70 || kValue > 70)
        return null;

      int delta = fValue - kValue;

      if (delta < -18 || delta > 5)
      {
        return Resources.Value["FK"] as Section;
      }

      return null;
    }

    /// <summary>
    /// Selected when L, F and K all lie in the 30–70 band, inclusive at both ends.
    /// </summary>
    private Section getInterpretationLFK(TestResults testResults)
    {
      int lValue = testResults[ScaleKeys.L].Int;
      int fValue = testResults[ScaleKeys.F].Int;
      int kValue = testResults[ScaleKeys.K].Int;

      if (lValue >= 30 && lValue <= 70 &&
        fValue >= 30 && fValue <= 70 &&
        kValue >= 30 && kValue <= 70)
      {
        return Resources.Value["LFK"] as Section;
      }

      return null;
    }

    /// <summary>
    /// Averages the base scales with integer division, so 55, 60 and 62 give a mean of 59; with no
    /// base-scale values the count is zero and the division throws. The section is chosen only when
    /// each of L, F and K exceeds that mean by more than 15.
    /// </summary>
    private Section getInterpretationLFKMean(TestResults testResults)
    {
      var results = testResults.Values.Where(r => IsBaseScale(r)).Select(r => r.Int);
      int mean = results.Sum() / results.Count();
      
      bool lIsLess = testResults[ScaleKeys.L].Int - mean > 15;
      bool fIsLess = testResults[ScaleKeys.F].Int - mean > 15;
      bool kIsLess = testResults[ScaleKeys.K].Int - mean > 15;

      if (lIsLess && fIsLess && kIsLess)
      {
        return Resources.Value["LFKMean"] as Section;
      }

      return null;
    }

    /// <summary>
    /// Requires L and F both above 80 and K outside 20–80, e.g. L 85, F 90, K 15.
    /// </summary>
    private Section getInterpretationLFKMax(TestResults testResults)
    {
      bool lIsMax = testResults[ScaleKeys.L].Int > 80;
      bool fIsMax = testResults[ScaleKeys.F].Int > 80;
      bool kIsExtremals = testResults[ScaleKeys.K].Int > 80 ||
        testResults[ScaleKeys.K].Int < 20;

      if (lIsMax && fIsMax && kIsExtremals)
      {
        return Resources.Value["LFKMax"] as Section;
      }

      return null;
    }

    /// <summary>
    /// Estimation scales stay black whatever their value; other scales are blue below 30, red above
    /// 70 and gray from 30 to 70.
    /// </summary>
    private BarChartDataGridData createScale(TestResultValue resultValue, bool isEstimationScale = false)
    {
      int value = resultValue.Int;

      return new BarChartDataGridData()
      {
        Name = resultValue.Key,
        Value = value,
        Maximum = MaxScaleValue,
        ValueFormat = FormatValue(value),
        Foreground =
          isEstimationScale ? Brushes.Black :   // Отметки шкал Lie, F и К, Correction, строятся с указанием числового значения без какого-либо графического выделения
          value < 30 ? Brushes.DeepSkyBlue :
          value > 70 ? Brushes.Red :
          Brushes.Gray,
      };
    }

    private bool IsEstimationResult(TestResultValue result)
    {
      return result.Key == ScaleKeys.L ||
        result.Key == ScaleKeys.F ||
        result.Key == ScaleKeys.K;
    }

    /// <summary>
    /// Any key other than L, F, K, Reliability and Combination counts as a base scale, so an extra
    /// key in the results would join both the mean and the interpretation walk.
    /// </summary>
    private bool IsBaseScale(TestResultValue result)
    {
      return IsEstimationResult(result) == false &&
        result.Key != ScaleKeys.Reliability &&
        result.Key != ScaleKeys.Combination;
    }
  }
}
