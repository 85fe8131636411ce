/*
 * Holds the per-scale scoring tables of one questionnaire and turns a TestResultValue into a score
 * text, a range tag, display names and a bar brush, with every table keyed by the result's Key.
 * GetNormalityRang and GetScaleBrush both dispatch on ValueDifferentiation and read the same
 * thresholds, so a scale's text tag and its color come from the same range. A scale is classified
 * only if its key is in NormalityLow. NormalityLow must be non-null for the range methods, and
 * NormalityHigh, plus NormalityMedium in four-range mode, must hold every key that NormalityLow
 * holds.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;

using System.Windows.Media;

internal class QuestionnaireMetadata
{
    /// <summary>
    /// ThreeRanges is 0, the default, so metadata that never sets ValueDifferentiation is
    /// classified into low, normal and high.
    /// </summary>
    public enum ValueDifferentiationType
    {
        ThreeRanges = 0,
        FourRanges = 1
    }

    public ValueDifferentiationType ValueDifferentiation { get; set; }

    /// <summary>
    /// Missing entries fall back to the raw key in GetResultName.
    /// </summary>
    public Dictionary<string, string>? KeysAliases { get; set; }

    /// <summary>
    /// Keyed by the ReportStrings range tag, not by scale key; a tag with no alias is shown
    /// unchanged by GetNormalityName.
    /// </summary>
    public Dictionary<string, string>? NormalityAliases { get; set; }

    /// <summary>
    /// A scale missing here gets no denominator in FormatValue, and its own value is used as the
    /// maximum in GetMaxValue.
    /// </summary>
    public Dictionary<string, int>? Max { get; set; }

    public Dictionary<string, int>? NormalityLow { get; set; }

    public Dictionary<string, int>? NormalityHigh { get; set; }

    public Dictionary<string, int>? NormalityMedium { get; set; }

    /// <summary>
    /// Keyed by ReportStrings range tag and consulted only in three-range mode through getBrush.
    /// </summary>
    public Dictionary<string, System.Windows.Media.Brush>? NormalityBrushes { get; set; }

    /// <summary>
    /// Only membership matters; the bool value is never read.
    /// </summary>
    public Dictionary<string, bool>? SubScales { get; set; }

    public bool IsSubScale(string key)
    {
        return SubScales != null && SubScales.ContainsKey(key);
    }

    public bool IsMainScale(string key)
    {
        return !IsSubScale(key);
    }

    /// <summary>
    /// For example, Int 14 with Max 30 gives "(14/30)", and without a Max entry it gives "(14)".
    /// </summary>
    public string FormatValue(TestResultValue result)
    {
        return Max == null || !Max.ContainsKey(result.Key) ? $"({result.Int})" : $"({result.Int}/{Max[result.Key]})";
    }

    public int GetMaxValue(TestResultValue result)
    {
        return Max == null || !Max.ContainsKey(result.Key) ? result.Int : Max[result.Key];
    }

    public string GetResultName(TestResultValue result)
    {
        return KeysAliases == null || !KeysAliases.ContainsKey(result.Key) ? result.Key : KeysAliases[result.Key];
    }

    public string GetNormalityRang(TestResultValue result)
    {
        // Any value other than ThreeRanges takes the four-range path.
        return ValueDifferentiation != ValueDifferentiationType.ThreeRanges ? getNormalityRangFourRanges(result) : getNormalityRangThreeRanges(result);
    }

    public string GetNormalityName(string normality)
    {
        return NormalityAliases == null || !NormalityAliases.ContainsKey(normality) ? normality : NormalityAliases[normality];
    }

    public System.Windows.Media.Brush GetScaleBrush(TestResultValue result)
    {
        return ValueDifferentiation != ValueDifferentiationType.ThreeRanges ? getScaleBrushFourRanges(result) : getScaleBrushThreeRanges(result);
    }

    /// <summary>
    /// The low and high bounds are inclusive in the normal band; with low 13 and high 16, a score
    /// of 12 is low, 13 through 16 is normal and 17 is high.
    /// </summary>
    private System.Windows.Media.Brush getScaleBrushThreeRanges(TestResultValue result)
    {
        string key = result.Key;
        if (!NormalityLow.ContainsKey(key))
        {
            return ReportColors.DefaultScale;
        }

        int low = NormalityLow[key];
        int high = NormalityHigh[key];
        if (result.Int < low)
        {
            return getBrush(ReportStrings.NormalityLow, ReportColors.NormalityLow);
        }

        if (result.Int >= low && result.Int <= high)
        {
            return getBrush(ReportStrings.NormalityNormal, ReportColors.NormalityNormal);
        }

        return getBrush(ReportStrings.NormalityHigh, ReportColors.NormalityHigh);
    }

    /// <summary>
    /// Lets NormalityBrushes override the default color for a range tag.
    /// </summary>
    private System.Windows.Media.Brush getBrush(string normalityTag, System.Windows.Media.Brush defaultBrush)
    {
        return NormalityBrushes == null || !NormalityBrushes.ContainsKey(normalityTag) ? defaultBrush : NormalityBrushes[normalityTag];
    }

    /// <summary>
    /// The lower bound of each band is inclusive and the upper bound exclusive; with 16, 26 and 32,
    /// a score of 15 is low, 16–25 normal, 26–31 medium and 32 or more high. Colors here are fixed
    /// ReportColors, and NormalityBrushes is ignored.
    /// </summary>
    private System.Windows.Media.Brush getScaleBrushFourRanges(TestResultValue result)
    {
        string key = result.Key;
        if (!NormalityLow.ContainsKey(key))
        {
            return ReportColors.DefaultScale;
        }

        int low = NormalityLow[key];
        int medium = NormalityMedium[key];
        int high = NormalityHigh[key];
        if (result.Int < low)
        {
            return ReportColors.TendentionLow;
        }

        if (result.Int >= low && result.Int < medium)
        {
            return ReportColors.TendentionNormal;
        }

        if (result.Int >= medium && result.Int < high)
        {
            return ReportColors.TendentionMedium;
        }

        return ReportColors.TendentionHigh;
    }

    /// <summary>
    /// Uses the same bands as getScaleBrushThreeRanges but returns the tag text, or an empty string
    /// for an unclassified scale.
    /// </summary>
    private string getNormalityRangThreeRanges(TestResultValue result)
    {
        string key = result.Key;
        if (!NormalityLow.ContainsKey(key))
        {
            return string.Empty;
        }

        int low = NormalityLow[key];
        int high = NormalityHigh[key];
        if (result.Int < low)
        {
            return ReportStrings.NormalityLow;
        }

        if (result.Int >= low && result.Int <= high)
        {
            return ReportStrings.NormalityNormal;
        }

        return ReportStrings.NormalityHigh;
    }

    /// <summary>
    /// Uses the same bands as getScaleBrushFourRanges and returns the tag text.
    /// </summary>
    private string getNormalityRangFourRanges(TestResultValue result)
    {
        string key = result.Key;
        if (!NormalityLow.ContainsKey(key))
        {
            return string.Empty;
        }

        int low = NormalityLow[key];
        int medium = NormalityMedium[key];
        int high = NormalityHigh[key];
        if (result.Int < low)
        {
            return ReportStrings.TendentionLow;
        }

        if (result.Int >= low && result.Int < medium)
        {
            return ReportStrings.TendentionNormal;
        }

        if (result.Int >= medium && result.Int < high)
        {
            return ReportStrings.TendentionMedium;
        }

        return ReportStrings.TendentionHigh;
    }
}
