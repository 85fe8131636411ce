using System.Windows.Controls;

namespace Pelronix.Tests.Reports.Wpf.Views
{
    /// <summary>
    /// Шапка отчёта по тесту, для которого отчёт не предусмотрен
    /// </summary>
    public partial class UnknownReportHeader : UserControl
    {
        public UnknownReportHeader()
        {
            InitializeComponent();
        }
    }
}
