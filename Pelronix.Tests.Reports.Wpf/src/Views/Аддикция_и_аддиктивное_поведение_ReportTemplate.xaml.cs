using System.Windows.Controls;

namespace Pelronix.Tests.Reports.Wpf.Views
{
    /// <summary>
    /// Шапка отчёта по тесту «Аддикция и аддиктивное поведение» с итоговыми показателями (SummaryResults)
    /// </summary>
    public partial class Аддикция_и_аддиктивное_поведение_ReportTemplate : UserControl
    {
        public Аддикция_и_аддиктивное_поведение_ReportTemplate()
        {
            InitializeComponent();
        }
    }
}
