namespace Pelronix.Tests.Reports.Wpf.Controls.SmirnovChart
{
    /// <summary>
    /// Уровни шкал темперамента (Смирнов): от -2 до 2, знак указывает полюс шкалы
    /// </summary>
    public class SmirnovChartViewModel
    {
        public int Extraversion { get; set; }
        public int Rigidity { get; set; }
        public int Emotional { get; set; }
        public int Reaction { get; set; }
        public int Activity { get; set; }
    }
}
