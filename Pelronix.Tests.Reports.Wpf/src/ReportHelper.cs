/*
 * Page setup and wrapping blocks shared by all reports, with millimetres converted to 96-dpi
 * pixels. CreateBlankDocument gives an empty A4 FlowDocument with fixed margins and one full-width
 * column. CreateHeader measures and arranges a view to the printable width and wraps it in a
 * BlockUIContainer. CreateFooter anchors a view at the bottom centre of the page through a Figure
 * inside a Paragraph.
 */
using System.Windows;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf
{
    public static class ReportHelper
    {
        #region Poperties
        #endregion

        #region Methods
        public static FlowDocument CreateBlankDocument()
        {
            // 96 / 25.4 ≈ 3.78 pixels per millimetre, so A4 at 210 × 297 mm becomes about 793.7 ×
            // 1122.5 pixels, with 75.6-pixel side and 56.7-pixel top and bottom padding.
            const double scale = 96.0/25.4; // миллиметры -> пиксели (96 dpi)
            const double pageWidth = 210 * scale;
            const double pageHeight = 297 * scale;
            const double pageLeftMargin = 20*scale;
            const double pageTopBottomMargin = 15*scale;

            var document = new FlowDocument();
            document.Foreground = System.Windows.Media.Brushes.Black;
            document.Background = System.Windows.Media.Brushes.White;
            document.PageWidth = pageWidth;
            document.PageHeight = pageHeight;
            document.PagePadding = new Thickness(pageLeftMargin, pageTopBottomMargin, pageLeftMargin, pageTopBottomMargin);
            // One column spanning the space between the paddings, 793.7 − 2 × 75.6 ≈ 642.5 pixels,
            // so the text does not split into several narrow columns.
            document.ColumnWidth = document.PageWidth - document.PagePadding.Left - document.PagePadding.Right;

            return document;
        }

        public static Block CreateHeader(UIElement header)
        {
            const double scale = 96.0/25.4;
            const double pageWidth = 210 * scale;
            const double pageLeftMargin = 20 * scale;

            // The width equals the document's column width (about 642.5 pixels) and the height is
            // unbounded, so the view takes its natural height before being placed in the document.
            header.Measure(new Size(pageWidth - pageLeftMargin * 2, double.PositiveInfinity));
            header.Arrange(new Rect(header.DesiredSize));
            header.UpdateLayout();
            return new BlockUIContainer(header);
        }

        public static Block CreateFooter(UIElement footer)
        {
            const double scale = 96.0/25.4; // миллиметры -> пиксели (96 dpi)
            const double pageBottomMargin = 10 * scale;

            // The 10 mm bottom padding (about 37.8 pixels) lifts the footer off the bottom edge of
            // the page area.
            return new Paragraph(
                new Figure(new BlockUIContainer(footer))
                {
                    HorizontalAnchor = FigureHorizontalAnchor.PageCenter,
                    VerticalAnchor = FigureVerticalAnchor.PageBottom,
                    Padding = new Thickness(0, 0, 0, pageBottomMargin),
                });
        }
        #endregion

        #region Events  
        #endregion

        #region Implementation
        private const double Scale = 96.0 / 25.4; // миллиметры -> пиксели (96 dpi)
        #endregion
    }
}
