using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.Views
{
    /// <summary>
    /// Рабочие места испытуемых в локальной сети
    /// </summary>
    public partial class WorkplacesView : UserControl
    {
        public WorkplacesView()
        {
            InitializeComponent();
        }
    }
}
