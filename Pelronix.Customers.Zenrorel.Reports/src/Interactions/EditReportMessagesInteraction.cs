/*
 * Dialog interaction holding an optional report-message editor view model, raising change
 * notification when it is replaced, and always allowing confirmation whatever the editor contains.
 */
using Prism.Mvvm;
using Pelronix.Customers.Zenrorel.Reports.ViewModels;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Customers.Zenrorel.Reports.Interactions
{
    public class EditReportMessagesInteraction : ConfirmationInteraction
    {
        private EditReportMessagesViewModel? _editorViewModel = null;
        public EditReportMessagesViewModel? EditorViewModel
        {
            get => _editorViewModel;
            set => SetProperty(ref _editorViewModel, value);
        }

        protected override bool CanConfirm()
        {
            return true;
        }
    }
}
