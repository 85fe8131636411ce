using System.Windows.Controls;

namespace Pelronix.Tests.Reports.Wpf.Views
{
    /// <summary>
    /// Шапка отчёта по опроснику с гистограммой шкал (QuestionnaireReportTemplateViewModel)
    /// </summary>
    public partial class QuestionnaireReportTemplate : UserControl
    {
        public QuestionnaireReportTemplate()
        {
            InitializeComponent();
        }
    }
}
