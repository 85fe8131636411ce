using System.Collections.ObjectModel;
using System.Windows;

namespace Pelronix.Tests.Reports.Wpf.Controls.EysenckChart
{
    /// <summary>
    /// Точки испытуемых на круге Айзенка: X - баллы по шкале E, Y - по шкале N
    /// </summary>
    public class EysenckDataPointsCollection : Collection<Point>
    {
        public void Add(int e, int n)
        {
            Add(new Point(e, n));
        }
    }
}
