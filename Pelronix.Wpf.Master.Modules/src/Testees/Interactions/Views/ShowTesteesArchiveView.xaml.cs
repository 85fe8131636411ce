/*
 * Code-behind of the testee archive window view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Interactions.Views
{
    /// <summary>
    /// Окно архива испытуемых.
    /// </summary>
    public partial class ShowTesteesArchiveView : UserControl
    {
        public ShowTesteesArchiveView()
        {
            InitializeComponent();
        }
    }
}
