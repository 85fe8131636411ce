/*
 * The testees toolbar button that shows the compatibility of the selected testee (command
 * "ShowCompatibility").
 */
using System.Windows.Controls;
using Pelronix.Wpf.Commands;

namespace Pelronix.Wpf.Master.Modules.Compatibility.Views
{
    public class NavigationToolbarButton : Button
    {
        public NavigationToolbarButton()
        {
            Content = "Совместимость";
            Command = CommandManager.Current.GetCommand("ShowCompatibility");
        }
    }
}
