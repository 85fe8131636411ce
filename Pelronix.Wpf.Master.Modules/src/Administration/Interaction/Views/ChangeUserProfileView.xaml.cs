/*
 * Code-behind for the user profile dialog view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Administration.Interaction.Views
{
    public partial class ChangeUserProfileView : UserControl
    {
        public ChangeUserProfileView()
        {
            InitializeComponent();
        }
    }
}
