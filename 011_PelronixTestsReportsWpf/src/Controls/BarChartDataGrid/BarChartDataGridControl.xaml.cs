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
    }
}
