/*
 * Code-behind for the settings dialog view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Assets.Interactions.Views
{
    /// <summary>
    /// Представление диалога настроек.
    /// </summary>
    public partial class ChangeSettingsView : UserControl
    {
        public ChangeSettingsView()
        {
            InitializeComponent();
        }
    }
}
