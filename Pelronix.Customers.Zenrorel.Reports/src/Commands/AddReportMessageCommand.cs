/*
 * Adds a new report message from the text typed into the editor's currently selected list. Execute
 * reads that list's MessageType and EnteredText, stores a ReportMessage through the repository,
 * then clears the text. The visible list is not touched here: EditReportMessagesCommand adds the
 * entity when the repository reports the Add through DataChanged. Handlers on the editor and on
 * its Goals and Conclusions lists keep the enabled state in step with selection and typing.
 */
using System;
using System.ComponentModel;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf;
using Pelronix.Wpf.Commands;

using Pelronix.Customers.Zenrorel.Reports.ViewModels;

namespace Pelronix.Customers.Zenrorel.Reports.Commands
{
    public class AddReportMessageCommand : CommandBase
    {
        private IReportMessagesRepository _messagesRepository;
        private EditReportMessagesViewModel _editorViewModel;

        public AddReportMessageCommand(IReportMessagesRepository messagesRepository, 
                                       EditReportMessagesViewModel editorViewModel)
            : base()
        {
            _messagesRepository = messagesRepository;
            _editorViewModel = editorViewModel;

            // Listening to both lists as well as the editor lets CanExecute be re-evaluated
            // whether the user switches lists or edits the text in either one.
            _editorViewModel.PropertyChanged += new PropertyChangedEventHandler(onEditorPropertyChanged);
            _editorViewModel.Goals.PropertyChanged += new PropertyChangedEventHandler(onMessagesEditorPropertyChanged);
            _editorViewModel.Conclusions.PropertyChanged += new PropertyChangedEventHandler(onMessagesEditorPropertyChanged);
        }

        public override bool CanExecute(object parameter)
        {
            return _editorViewModel.SelectedViewModel != null && 
                   !string.IsNullOrEmpty(_editorViewModel.SelectedViewModel.EnteredText);
        }

        public override void Execute(object parameter)
        {
            // The guard repeats CanExecute, so a direct call with no selected list or empty text
            // adds nothing.
            if (!CanExecute(null))
                return;

            try
            {
                // The type comes from whichever list is selected, so one command serves both goals
                // and conclusions.
                var messageEntity = new ReportMessage()
                {
                    MessageType = _editorViewModel.SelectedViewModel.MessageType,
                    Text = _editorViewModel.SelectedViewModel.EnteredText
                };

                _messagesRepository.Add(messageEntity);

                // The text is cleared only after Add returns; if Add throws, the catch leaves the
                // typed text in place for another try.
                _editorViewModel.SelectedViewModel.EnteredText = string.Empty;
            }
            catch (Exception exc)
            {
                AppLog.Current.Error("AddReportMessageCommand");
                AppLog.Current.Error(exc.Message);
            }
        }

        void onEditorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditReportMessagesViewModel.SelectedViewModel))
                RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only EnteredText matters here, because CanExecute depends on the typed text alone;
        /// selection changes inside a list are ignored.
        /// </summary>
        void onMessagesEditorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditMessagesViewModel.EnteredText))
                RaiseCanExecuteChanged();
        }
    }
}
