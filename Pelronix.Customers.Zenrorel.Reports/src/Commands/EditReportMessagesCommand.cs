/*
 * Opens the modal editor for standard report messages and keeps one editor view model in step with
 * the repository. The view model is built lazily, loaded only with messages whose CanBeSet is
 * true, and wired to its add and remove commands; the same instance is reused on every opening
 * after Clear. Repository DataChanged events add new messages to it and drop removed or hidden
 * ones.
 */
using System;
using System.Linq;

using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;

using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Interactions;

using Pelronix.Customers.Zenrorel.Reports.Interactions;
using Pelronix.Customers.Zenrorel.Reports.ViewModels;

namespace Pelronix.Customers.Zenrorel.Reports.Commands
{
    public class EditReportMessagesCommand : CommandBase
    {
        private IReportMessagesRepository _messagesRepository;

        /// <summary>
        /// Lazy delays reading the repository until the editor is first shown or the first change
        /// event arrives, since the handler also touches Value.
        /// </summary>
        private Lazy<EditReportMessagesViewModel> _editorViewModel;

        public EditReportMessagesCommand(IReportMessagesRepository messagesRepository)
            : base()
        {
            _messagesRepository = messagesRepository;
            _messagesRepository.DataChanged += onMessagesRepositoryDataChanged;

            _editorViewModel = new Lazy<EditReportMessagesViewModel>(createMessagesViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var editMessagesInteraction = new EditReportMessagesInteraction();

            editMessagesInteraction.EditorViewModel = _editorViewModel.Value;
            // The instance is shared across openings, so Clear runs before each display to reset
            // what the previous session left.
            editMessagesInteraction.EditorViewModel.Clear();
            // The close callback only detaches the view model from the interaction; the instance
            // stays in the Lazy for the next opening.
            InteractionService.Current
                .ShowInteractionModel(editMessagesInteraction, () => editMessagesInteraction.EditorViewModel = null, true);
        }

        private EditReportMessagesViewModel createMessagesViewModel()
        {
            var viewModel = new EditReportMessagesViewModel();

            viewModel.SetMessages(_messagesRepository.GetMessages().Where(e => e.CanBeSet));
            viewModel.AddReportMessageCommand = new AddReportMessageCommand(_messagesRepository, viewModel);
            viewModel.RemoveReportMessageCommand = new RemoveReportMessageCommand(_messagesRepository, viewModel);

            return viewModel;
        }

        void onMessagesRepositoryDataChanged(object sender, RepositoryDataChangedEventArgs e)
        {
            var reportMessage = e.Entity as ReportMessage;
            if (reportMessage == null)
                return;

            if (e.Operation == RepositoryDataChangedOperation.Add)
            {
                _editorViewModel.Value.AddMessage(reportMessage);
                return;
            }

            // A removed message leaves the list, and so does an update that sets CanBeSet to
            // false, as RemoveReportMessageCommand does for a locked message. Other updates, such
            // as the Locked flag set by SelectReportMessagesCommand, keep the message in place.
            var removedItem =  e.Operation == RepositoryDataChangedOperation.Remove;
            var hiddenItem =  e.Operation == RepositoryDataChangedOperation.Update && !reportMessage.CanBeSet;

            if (removedItem || hiddenItem)
                _editorViewModel.Value.RemoveMessage(reportMessage.Id);
        }
    }
}
