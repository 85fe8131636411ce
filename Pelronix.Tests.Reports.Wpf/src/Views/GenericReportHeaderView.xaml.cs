using System.Windows.Controls;

namespace Pelronix.Tests.Reports.Wpf.Views
{
    /// <summary>
    /// Шапка отчёта: организация, название теста, сведения об испытуемом (GenericReportTemplateViewModel)
    /// </summary>
    public partial class GenericReportHeaderView : UserControl
    {
        public GenericReportHeaderView()
        {
            InitializeComponent();
        }
    }
}
