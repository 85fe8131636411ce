/*
 * Draws the Eysenck chart directly in OnRender. It frames a plot area, then draws optional colored
 * threshold rectangles with centered titles, dashed middle lines and black dots for the points.
 * Everything is mapped from a 0..26 score square onto the plot. Areas and points are clipped to
 * the plot, while tick labels and axis titles are drawn outside it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.Controls.EysenckChart
{
    /// <summary>
    /// Круг Айзенка: по горизонтали шкала E (экстраверсия/интроверсия), по вертикали шкала N (нейротизм),
    /// цветные области типов темперамента и точки испытуемых
    /// </summary>
    public class EysenckChartControl : FrameworkElement
    {
        #region Dependency properties
        /// <summary>
        /// AffectsRender makes assigning a new collection run OnRender again.
        /// </summary>
        public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(nameof(Points),
            typeof(EysenckDataPointsCollection), typeof(EysenckChartControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TresholdsProperty = DependencyProperty.Register(nameof(Tresholds),
            typeof(EysenckTresholdAreasCollection), typeof(EysenckChartControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public EysenckDataPointsCollection Points
        {
            get { return (EysenckDataPointsCollection)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        public EysenckTresholdAreasCollection Tresholds
        {
            get { return (EysenckTresholdAreasCollection)GetValue(TresholdsProperty); }
            set { SetValue(TresholdsProperty, value); }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Both axes span 0..26; for example, on a 260-pixel-wide plot one point is 10 pixels.
        /// </summary>
        private const double ScaleMaximum = 26;   // области типов доходят до 26 баллов
        /// <summary>
        /// Score 12 on each axis is where the dashed lines split the square into quadrants.
        /// </summary>
        private const double ScaleMiddle = 12;
        /// <summary>
        /// Space left of and below the plot for tick labels and axis titles; the other sides get 5
        /// pixels.
        /// </summary>
        private const double AxisMargin = 30;

        protected override void OnRender(DrawingContext dc)
        {
            // For example, a 300×200 control gives a plot at (30, 5) that is 265×165.
            var plot = new Rect(AxisMargin, 5, ActualWidth - AxisMargin - 5, ActualHeight - AxisMargin - 5);
            // A control too small for the margins draws nothing at all.
            if (plot.Width <= 0 || plot.Height <= 0)
                return;
            // Screen y grows downward, so n is subtracted from the bottom edge. With the 265×165
            // plot at (30, 5), score (13, 13) maps to (162.5, 87.5).
            Point toScreen(double e, double n) =>
                new Point(plot.Left + e / ScaleMaximum * plot.Width, plot.Bottom - n / ScaleMaximum * plot.Height);

            dc.DrawRectangle(Brushes.White, new Pen(Brushes.Black, 1), plot);
            // The clip is popped before the axis labels, which lie outside the plot.
            dc.PushClip(new RectangleGeometry(plot));
            if (Tresholds != null)
            {
                foreach (var area in Tresholds)
                {
                    // An area's X and Y are its top-left corner in score units and its height
                    // extends downward, so the opposite corner is (X + Width, Y − Height); Rect
                    // orders the two points itself.
                    var rect = new Rect(toScreen(area.X, area.Y), toScreen(area.X + area.Width, area.Y - area.Height));
                    dc.DrawRectangle(area.Fill, null, rect);
                    var title = createText(area.Title, 11);
                    // The title is centered in its rectangle and can spill past it when it is
                    // wider.
                    dc.DrawText(title, new Point(rect.Left + (rect.Width - title.Width) / 2, rect.Top + (rect.Height - title.Height) / 2));
                }
            }
            var middlePen = new Pen(Brushes.Gray, 1) { DashStyle = DashStyles.Dash };
            dc.DrawLine(middlePen, toScreen(ScaleMiddle, 0), toScreen(ScaleMiddle, ScaleMaximum));
            dc.DrawLine(middlePen, toScreen(0, ScaleMiddle), toScreen(ScaleMaximum, ScaleMiddle));
            if (Points != null)
            {
                foreach (var point in Points)
                    dc.DrawEllipse(Brushes.Black, null, toScreen(point.X, point.Y), 4, 4);
            }
            dc.Pop();

            // Tick labels every 4 points from 0 to 24; 26 gets no label.
            for (int value = 0; value <= 24; value += 4)
            {
                var label = createText(value.ToString(), 10);
                var x = toScreen(value, 0);
                dc.DrawText(label, new Point(x.X - label.Width / 2, plot.Bottom + 2));
                var y = toScreen(0, value);
                // The same label serves both axes: below the x tick and to the left of the y tick.
                dc.DrawText(label, new Point(plot.Left - label.Width - 3, y.Y - label.Height / 2));
            }
            var eTitle = createText("Экстраверсия/Интроверсия (E)", 11);
            dc.DrawText(eTitle, new Point(plot.Left + (plot.Width - eTitle.Width) / 2, plot.Bottom + 14));
            var nTitle = createText("Нейротизм (N)", 11);
            // Rotating by −90° about (0, anchor) stands the N title upright along the left edge.
            // The anchor is placed half the text width below the plot center, so the rotated text
            // is centered on the plot height.
            dc.PushTransform(new RotateTransform(-90, 0, plot.Top + (plot.Height + nTitle.Width) / 2));
            dc.DrawText(nTitle, new Point(0, plot.Top + (plot.Height + nTitle.Width) / 2));
            dc.Pop();
        }

        private FormattedText createText(string text, double size)
        {
            // Each label is rebuilt on every render in Segoe UI at the element's DPI scale, so
            // text keeps its size on high-DPI screens.
            return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), size, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
        #endregion
    }
}
