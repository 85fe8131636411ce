/*
 * Code-behind for a WPF user control with one bindable ItemsSource dependency property that holds
 * a BarChartDataGridDataCollection. The constructor only builds the XAML-defined visual tree, so
 * anything the control shows comes from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid
{
    /// <summary>
    /// Interaction logic for BarChartDataGridControl.xaml
    /// </summary>
    public partial class BarChartDataGridControl : UserControl
    {
        public BarChartDataGridControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the default value is null and setting the property runs
        /// no change callback.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(BarChartDataGridDataCollection), typeof(BarChartDataGridControl));

        /// <summary>
        /// Строки гистограммы
        /// </summary>
        public BarChartDataGridDataCollection ItemsSource
        {
            get { return (BarChartDataGridDataCollection)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
