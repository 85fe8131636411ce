/*
 * Code-behind for the message editor view; its constructor only calls InitializeComponent to build
 * the markup-defined control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Interactions.Views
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
