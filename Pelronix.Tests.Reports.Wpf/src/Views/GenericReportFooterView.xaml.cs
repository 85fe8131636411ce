using System.Windows.Controls;

namespace Pelronix.Tests.Reports.Wpf.Views
{
    /// <summary>
    /// Подписи под отчётом (UserName)
    /// </summary>
    public partial class GenericReportFooterView : UserControl
    {
        public GenericReportFooterView()
        {
            InitializeComponent();
        }
    }
}
