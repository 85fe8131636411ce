/*
 * Wraps a user profile editor in a confirmation dialog model whose accept command is enabled only
 * while the editor reports no validation errors, and the editor's HasErrors change notifications
 * trigger the re-check.
 */
using System.ComponentModel;
using Pelronix.Data.Entities;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Modules.Administration.ViewModels;

namespace Pelronix.Wpf.Master.Modules.Administration.Interaction
{
    public class ChangeUserProfileInteraction : ConfirmationInteraction
    {
        public UserProfileEditorViewModel InteractionData { get;} = new UserProfileEditorViewModel();

        public ChangeUserProfileInteraction()
        {
            InteractionData.PropertyChanged += onInteractionDataChanged;
        }

        protected override bool CanConfirm()
        {
            return !InteractionData.HasErrors;
        }

        private void onInteractionDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(InteractionData.HasErrors))
            {
                // Without this, the accept button would keep the enabled state it had before the
                // last validation change.
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
