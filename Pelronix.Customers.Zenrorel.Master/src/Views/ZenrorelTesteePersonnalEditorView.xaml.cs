/*
 * Code-behind for the personnel-data editor view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Master.Views
{
    /// <summary>
    /// Редактор анкетных данных работника.
    /// </summary>
    public partial class ZenrorelTesteePersonnalEditorView : UserControl
    {
        public ZenrorelTesteePersonnalEditorView()
        {
            InitializeComponent();
        }
    }
}
