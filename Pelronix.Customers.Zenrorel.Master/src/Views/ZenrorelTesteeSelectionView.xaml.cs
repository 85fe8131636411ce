/*
 * Code-behind for the testee list view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Master.Views
{
    /// <summary>
    /// Список испытуемых.
    /// </summary>
    public partial class ZenrorelTesteeSelectionView : UserControl
    {
        public ZenrorelTesteeSelectionView()
        {
            InitializeComponent();
        }
    }
}
