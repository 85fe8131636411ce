/*
 * Code-behind for the user list of the administrator's tab; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Administration.Views
{
    public partial class UserSelectionView : UserControl
    {
        public UserSelectionView()
        {
            InitializeComponent();
        }
    }
}
