/*
 * Shows a search dialog over the short info of all testees. When the user picks one, it becomes
 * the current selection and the grid scrolls to it. Closing the dialog without a choice leaves the
 * selection as it was.
 */
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Testees.Interactions;


namespace Pelronix.Wpf.Master.Modules.Testees.Commands
{
    class FindTesteeCommand : CommandBase
    {
        private ITesteeSelection _testeesSelection;

        public FindTesteeCommand(ITesteeSelection testeeSelection)
        {
            _testeesSelection = testeeSelection;    
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            FindTesteeInteraction interaction = new FindTesteeInteraction();
            // The whole list is handed over when the dialog opens, so testees added while it is
            // open do not appear.
            interaction.SetData(_testeesSelection.GetAllTesteesShortInfo());

            InteractionService.Current.ShowInteractionModel(interaction,
                 () =>
                 {
                     if (interaction.SelectedTestee != null) 
                     {
                         // The selection must be set before scrolling, because
                         // ScrollToSelectedItem acts on whatever is selected at that moment.
                         _testeesSelection.SelectedTestee = interaction.SelectedTestee.Entitie;
                         TesteeSelectionGrid.ScrollToSelectedItem();
                     }
                 });
        }
    }
}
