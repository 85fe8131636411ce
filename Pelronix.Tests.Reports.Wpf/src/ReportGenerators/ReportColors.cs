/*
 * Shared brushes for report scale bars: a default, one per normality level and one per tendency
 * level, paired by name with the texts in ReportStrings.
 */
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators
{
    static class ReportColors
    {
        public static readonly Brush DefaultScale = new SolidColorBrush(Colors.LimeGreen);


        public static readonly Brush NormalityLow = new SolidColorBrush(Colors.Blue);
        public static readonly Brush NormalityNormal = new SolidColorBrush(Colors.Gray);
        public static readonly Brush NormalityHigh = new SolidColorBrush(Colors.Red);

        /// <summary>
        /// Tendency levels reuse the normality colours for low, normal and high, and add yellow for
        /// the medium level.
        /// </summary>
        public static readonly Brush TendentionLow = new SolidColorBrush(Colors.Blue);
        public static readonly Brush TendentionNormal = new SolidColorBrush(Colors.Gray);
        public static readonly Brush TendentionMedium = new SolidColorBrush(Colors.Yellow);
        public static readonly Brush TendentionHigh = new SolidColorBrush(Colors.Red);            
    }
}
