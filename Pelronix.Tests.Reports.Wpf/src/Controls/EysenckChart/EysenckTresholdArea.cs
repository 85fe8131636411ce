using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.Controls.EysenckChart
{
    /// <summary>
    /// Область типа темперамента на круге Айзенка в баллах шкал:
    /// X - левая граница по шкале E, Y - верхняя граница по шкале N (ось N направлена вверх).
    /// </summary>
    public class EysenckTresholdArea
    {
        public EysenckTresholdArea(string title, Brush fill, int x, int y, int width, int height)
        {
            Title = title;
            Fill = fill;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public string Title { get; }
        public Brush Fill { get; }
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public class EysenckTresholdAreasCollection : Collection<EysenckTresholdArea>
    {
    }
}
