/*
 * Code-behind of the testees toolbar view, whose constructor only loads the content defined in its
 * XAML.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Views
{
    /// <summary>
    /// Панель инструментов испытуемых.
    /// </summary>
    public partial class TesteesToolbarView : UserControl
    {
        public TesteesToolbarView()
        {
            InitializeComponent();
        }
    }
}
