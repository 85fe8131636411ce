/*
 * Code-behind for a markup-defined user control; nothing runs here beyond InitializeComponent.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Views
{
    /// <summary>
    /// Логика взаимодействия для SelectReportMessagesView.xaml
    /// </summary>
    public partial class SelectReportMessagesView : UserControl
    {
        public SelectReportMessagesView()
        {
            InitializeComponent();
        }
    }
}
