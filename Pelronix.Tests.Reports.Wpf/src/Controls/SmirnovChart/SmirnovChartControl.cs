/*
 * Draws a temperament profile from SmirnovChartViewModel: five fixed scale rows, each captioned
 * with its left and right pole, vertical grid lines for levels -2 to 2, and a black polyline with
 * dots through each scale's level. Every render rebuilds texts and points from the current Model,
 * ActualWidth and ActualHeight. Nothing is drawn when Model is null or the control is too small.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Pelronix.Tests.Reports.Wpf.Controls.SmirnovChart
{
    /// <summary>
    /// Профиль темперамента (Смирнов): по строке на шкалу, слева отрицательный полюс, справа положительный,
    /// точки уровней соединены ломаной
    /// </summary>
    public class SmirnovChartControl : FrameworkElement
    {
        #region Dependency properties
        /// <summary>
        /// AffectsRender makes a change of the Model value schedule a new OnRender.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(nameof(Model),
            typeof(SmirnovChartViewModel), typeof(SmirnovChartControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public SmirnovChartViewModel Model
        {
            get { return (SmirnovChartViewModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
        #endregion

        #region Implementation
        private const int MaxLevel = 2;
        private const double PoleWidth = 190;

        protected override void OnRender(DrawingContext dc)
        {
            if (Model == null)
                return;
            var scales = new[]
            {
                new { Negative = "Экстраверсия", Positive = "Интроверсия", Level = Model.Extraversion },
                new { Negative = "Ригидность", Positive = "Пластичность", Level = Model.Rigidity },
                new { Negative = "Эмоциональная возбудимость", Positive = "Эмоциональная устойчивость", Level = Model.Emotional },
                new { Negative = "Быстрота реакции", Positive = "Медлительность", Level = Model.Reaction },
                new { Negative = "Активность", Positive = "Пассивность", Level = Model.Activity },
            };
            // 20 pixels at the bottom are kept for the level numbers under the grid, and the rest
            // is split evenly among the five rows. The bar area lies between two 190-pixel caption
            // margins.
            double rowHeight = (ActualHeight - 20) / scales.Length;
            double left = PoleWidth, right = ActualWidth - PoleWidth;
            if (rowHeight <= 0 || right <= left)
                return;
            // Clamps the level to -2..2 and maps it linearly across the bar area. With width 580,
            // left is 190 and right is 390, so level 1 gives 190 + 3 * 200 / 4 = 340 and level 0
            // gives the midpoint 290.
            double toX(int level) => left + (Math.Max(-MaxLevel, Math.Min(MaxLevel, level)) + MaxLevel) * (right - left) / (2 * MaxLevel);

            var gridPen = new Pen(Brushes.Gray, 0.5);
            for (int level = -MaxLevel; level <= MaxLevel; level++)
            {
                dc.DrawLine(gridPen, new Point(toX(level), 0), new Point(toX(level), rowHeight * scales.Length));
                // Labels show the absolute level, so the axis reads 2 1 0 1 2 from left to right.
                var label = createText(Math.Abs(level).ToString());
                dc.DrawText(label, new Point(toX(level) - label.Width / 2, rowHeight * scales.Length + 2));
            }

            var profile = new PointCollection();
            for (int i = 0; i < scales.Length; i++)
            {
                double y = rowHeight * (i + 0.5);
                var negative = createText(scales[i].Negative);
                // The left caption is right-aligned to end 6 pixels before the bar area. Both
                // captions are centred on the row using the left caption's height.
                dc.DrawText(negative, new Point(left - negative.Width - 6, y - negative.Height / 2));
                dc.DrawText(createText(scales[i].Positive), new Point(right + 6, y - negative.Height / 2));
                profile.Add(new Point(toX(scales[i].Level), y));
            }

            var profilePen = new Pen(Brushes.Black, 1.5);
            // Segments join consecutive rows, so the polyline runs from the first scale at the top
            // to the last at the bottom.
            for (int i = 1; i < profile.Count; i++)
                dc.DrawLine(profilePen, profile[i - 1], profile[i]);
            foreach (var point in profile)
                dc.DrawEllipse(Brushes.Black, null, point, 4, 4);
        }

        private FormattedText createText(string text)
        {
            return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 12, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
        #endregion
    }
}
