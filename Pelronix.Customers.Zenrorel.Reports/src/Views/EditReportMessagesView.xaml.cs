/*
 * Code-behind for a user control defined in markup; InitializeComponent in the constructor builds
 * its content.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Views
{
    /// <summary>
    /// Логика взаимодействия для EditReportMessagesView.xaml
    /// </summary>
    public partial class EditReportMessagesView : UserControl
    {
        public EditReportMessagesView()
        {
            InitializeComponent();
        }
    }
}
