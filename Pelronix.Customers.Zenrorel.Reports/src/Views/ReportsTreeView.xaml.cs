/*
 * Code-behind for the custom reports-tree user control; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Views
{
    /// <summary>
    /// Логика взаимодействия для ReportsTreeView.xaml
    /// </summary>
    public partial class ReportsTreeView : UserControl
    {
        public ReportsTreeView()
        {
            InitializeComponent();
        }
    }
}
