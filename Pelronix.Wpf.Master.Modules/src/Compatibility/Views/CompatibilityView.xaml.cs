/*
 * Code-behind of the compatibility view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Compatibility.Views
{
    public partial class CompatibilityView : UserControl
    {
        public CompatibilityView()
        {
            InitializeComponent();
        }
    }
}
