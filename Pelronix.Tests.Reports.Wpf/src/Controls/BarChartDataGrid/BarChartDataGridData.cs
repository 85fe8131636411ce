using System.Windows;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid
{
    /// <summary>
    /// Строка гистограммы: название шкалы, полоса Value/Maximum и подпись значения.
    /// Строка с IsBarVisible = false - заголовок группы шкал (только название).
    /// </summary>
    public class BarChartDataGridData
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public double Maximum { get; set; }
        public string ValueFormat { get; set; }
        public Brush Foreground { get; set; }
        public string BarTitle { get; set; }
        public bool IsBarVisible { get; set; } = true;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
    }
}
