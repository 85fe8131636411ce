using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Рабочая область: вкладки психолога и администратора с регионами <see cref="RegionKeys"/>.
    /// </summary>
    public partial class WorkspacePage : UserControl
    {
        public WorkspacePage()
        {
            InitializeComponent();
        }
    }
}
