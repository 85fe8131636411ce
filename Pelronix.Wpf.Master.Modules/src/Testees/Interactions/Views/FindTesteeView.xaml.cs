/*
 * Code-behind of the testee search dialog view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Interactions.Views
{
    /// <summary>
    /// Диалог поиска испытуемого.
    /// </summary>
    public partial class FindTesteeView : UserControl
    {
        public FindTesteeView()
        {
            InitializeComponent();
        }
    }
}
