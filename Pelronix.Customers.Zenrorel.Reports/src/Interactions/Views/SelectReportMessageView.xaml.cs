/*
 * Code-behind for the message selection view; its constructor only calls InitializeComponent to
 * build the markup-defined control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Interactions.Views
{
    /// <summary>
    /// Логика взаимодействия для SelectReportMessageView.xaml
    /// </summary>
    public partial class SelectReportMessageView : UserControl
    {
        public SelectReportMessageView()
        {
            InitializeComponent();
        }
    }
}
