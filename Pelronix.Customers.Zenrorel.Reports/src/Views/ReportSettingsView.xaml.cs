/*
 * Code-behind for the settings user control; its constructor only loads the markup-defined layout.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Views
{
    /// <summary>
    /// Логика взаимодействия для ReportSettingsView.xaml
    /// </summary>
    public partial class ReportSettingsView : UserControl
    {
        public ReportSettingsView()
        {
            InitializeComponent();
        }
    }
}
