using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Views
{
    /// <summary>
    /// Редактор испытуемого: фотография и вложенные редакторы.
    /// </summary>
    public partial class TesteeEditorControllerView : UserControl
    {
        public TesteeEditorControllerView()
        {
            InitializeComponent();
        }
    }
}
