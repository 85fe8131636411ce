using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Testees.Views
{
    /// <summary>
    /// Страница испытуемых: панель инструментов и список.
    /// </summary>
    public partial class TesteesView : UserControl
    {
        public TesteesView()
        {
            InitializeComponent();
        }
    }
}
