/*
 * Opens the testee archive window, with the archive selection as the data context of a freshly
 * resolved view. When the window closes, the view's data context and the interaction's view
 * reference are cleared. The archive selection itself lives on for the next time the window opens.
 */
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Testees.Interactions;
using Pelronix.Wpf.Master.Modules.Testees;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    public class ShowArchiveCommand : CommandBase
    {
        private ITesteeArchiveSelection _archiveTesteeSelection;

        public ShowArchiveCommand(ITesteeArchiveSelection archiveTesteeSelection)
        {
            _archiveTesteeSelection = archiveTesteeSelection;
        }


        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            ShowTesteesArchiveInteraction interaction = new ShowTesteesArchiveInteraction();
            interaction.ArchiveView = ViewModelLocator.Current.ResolveView<ITesteeArchiveSelection>();
            // The same injected archive selection is bound each time, so its state, such as the
            // selected testee, carries over between openings.
            interaction.ArchiveView.DataContext = _archiveTesteeSelection;

            InteractionService.Current.ShowInteractionModel(interaction,
                () =>
                {
                    // Detaching the data context when the window closes stops the discarded view
                    // from staying bound to the long-lived archive selection.
                    interaction.ArchiveView.DataContext = null;
                    interaction.ArchiveView = null;
                });
        }
    }
}
