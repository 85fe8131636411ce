/*
 * Main window code-behind; the decision whether to close is delegated to the view model.
 */
using System.ComponentModel;
using System.Windows;

namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Главное окно: страница входа, затем рабочая область.
    /// </summary>
    public partial class ShellWindow : Window
    {
        public ShellWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancel is set before base.OnClosing so that Closing event handlers already see the
            // decision. DataContext must be a ShellViewModel.
            e.Cancel = !((ShellViewModel)DataContext).CanClose();
            base.OnClosing(e);
        }
    }
}
