/*
 * Removes the selected message from the editor's selected list, or hides it when it is locked.
 * CanExecute needs a selected list with a selected message that is valid. Handlers on the editor
 * and on Goals and Conclusions refresh that state when the list or its selection changes. An
 * unlocked message is deleted through the repository, while a locked one gets CanBeSet false and
 * is updated instead. In both cases the repository's change event lets EditReportMessagesCommand
 * drop the message from the editor.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Pelronix.Data.Repositories;

using Pelronix.Wpf;
using Pelronix.Wpf.Commands;

using Pelronix.Customers.Zenrorel.Reports.ViewModels;

namespace Pelronix.Customers.Zenrorel.Reports.Commands
{
    public class RemoveReportMessageCommand : CommandBase
    {
        private IReportMessagesRepository _messagesRepository;
        private EditReportMessagesViewModel _editorViewModel;

        public RemoveReportMessageCommand(IReportMessagesRepository messagesRepository, 
                                          EditReportMessagesViewModel editorViewModel) 
            : base()
        {
            _messagesRepository = messagesRepository;
            _editorViewModel = editorViewModel;

            _editorViewModel.PropertyChanged += new PropertyChangedEventHandler(onEditorPropertyChanged);
            _editorViewModel.Goals.PropertyChanged += new PropertyChangedEventHandler(onMessagesEditorPropertyChanged);
            _editorViewModel.Conclusions.PropertyChanged += new PropertyChangedEventHandler(onMessagesEditorPropertyChanged);
        }   

        public override bool CanExecute(object parameter)
        {
            return _editorViewModel.SelectedViewModel != null &&
                   _editorViewModel.SelectedViewModel.SelectedMessage != null &&
                   _editorViewModel.SelectedViewModel.SelectedMessage.IsValid;
        }

        public override void Execute(object parameter)
        {
            // The guard repeats CanExecute, so a direct call without a valid selection does
            // nothing.
            if (!CanExecute(null))
                return;

            try
            {
                // The editor keeps the copies it loaded when first opened; the stored row tells
                // whether the message has been locked since.
                var selectedMessage = _editorViewModel.SelectedViewModel.SelectedMessage.Entitie;
                var reportMessage = _messagesRepository.GetMessages().FirstOrDefault(m => m.Id == selectedMessage.Id) ?? selectedMessage;

                // Locked is set by SelectReportMessagesCommand once a message is attached to a
                // test group. Such a message stays in storage with its mappings, and only CanBeSet
                // is cleared, so it can no longer be offered.
                if (!reportMessage.Locked)
                {
                    _messagesRepository.Remove(reportMessage);
                }
                else
                {
                    reportMessage.CanBeSet = false;
                    _messagesRepository.Update(reportMessage);
                }
            }
            catch (Exception exc)
            {
                AppLog.Current.Error("RemoveReportMessageCommand");
                AppLog.Current.Error(exc.Message);
            }
        }

        void onEditorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditReportMessagesViewModel.SelectedViewModel))
                RaiseCanExecuteChanged();
        }

        void onMessagesEditorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedMessage matters here, because CanExecute ignores the typed text.
            if (e.PropertyName == nameof(EditMessagesViewModel.SelectedMessage))
                RaiseCanExecuteChanged();
        }
    }
}
