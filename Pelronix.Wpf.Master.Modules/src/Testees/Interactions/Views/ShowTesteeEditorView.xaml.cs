/*
 * Code-behind of the testee editor dialog view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Interactions.Views
{
    /// <summary>
    /// Диалог редактора испытуемого.
    /// </summary>
    public partial class ShowTesteeEditorView : UserControl
    {
        public ShowTesteeEditorView()
        {
            InitializeComponent();
        }
    }
}
