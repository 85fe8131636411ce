/*
 * Code-behind for the professional-data editor view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Master.Views
{
    /// <summary>
    /// Редактор профессиональных данных работника.
    /// </summary>
    public partial class ZenrorelTesteeCustomEditorView : UserControl
    {
        public ZenrorelTesteeCustomEditorView()
        {
            InitializeComponent();
        }
    }
}
