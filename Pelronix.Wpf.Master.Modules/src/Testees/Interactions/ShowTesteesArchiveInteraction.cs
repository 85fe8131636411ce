using System.Windows;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Wpf.Master.Modules.Testees.Interactions
{
    /// <summary>
    /// Окно архива испытуемых.
    /// </summary>
    public class ShowTesteesArchiveInteraction : ConfirmationInteraction
    {
        private FrameworkElement _archiveView;

        /// <summary>
        /// Представление выбора испытуемого из архива.
        /// </summary>
        public FrameworkElement ArchiveView
        {
            get { return _archiveView; }
            set { SetProperty(ref _archiveView, value); }
        }
    }
}
