/*
 * Pairs a goal editor and a conclusion editor and routes report messages to the right one by type.
 * It listens to both editors' property changes so that SelectedViewModel follows whichever
 * expander is open. Removal is sent to both editors, since only an id is given and it may sit in
 * either list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Prism.Mvvm;
using Pelronix.Data.Entities;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    /// <summary>
    /// Управление списком заключений и целей для экспертного заключения
    /// </summary>
    public class EditReportMessagesViewModel : BindableBase
    {
        private EditMessagesViewModel _selectedViewModel;

        public EditMessagesViewModel Goals { get; } = new EditMessagesViewModel(ReportMessageType.Goal);

        public EditMessagesViewModel Conclusions { get; } = new EditMessagesViewModel(ReportMessageType.Conclusion);

        public EditReportMessagesViewModel()
        {
            Goals.PropertyChanged += onEditMessagesViewPropertyChanged;
            Conclusions.PropertyChanged += onEditMessagesViewPropertyChanged;
        }

        public ICommand AddReportMessageCommand { get; set; }
        public ICommand RemoveReportMessageCommand { get; set; }

        public EditMessagesViewModel SelectedViewModel
        {
            get => _selectedViewModel;
            set => SetProperty(ref _selectedViewModel, value);
        }

        /// <summary>
        /// Очистить целей и заключений экспертных заключений
        /// </summary>
        public void Clear()
        {
            Goals.Clear();
            Conclusions.Clear();
        }

        public void SetMessages(IEnumerable<ReportMessage> messages)
        {
            // Appends to the existing lists; nothing is removed first.
            foreach (var message in messages)
                AddMessage(message);
        }

        public void AddMessage(ReportMessage message)
        {
            MessageViewModel messageViewModel = new MessageViewModel(message);
            // Any message type other than Goal lands in Conclusions.
            if (message.MessageType == ReportMessageType.Goal)
                Goals.AddMessage(messageViewModel);
            else
                Conclusions.AddMessage(messageViewModel);
        }

        public void RemoveMessage(int messageId)
        {
            Goals.RemoveMessage(messageId);
            Conclusions.RemoveMessage(messageId);
        }

        private void onEditMessagesViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditMessagesViewModel.IsSelected))
            {
                // Goals wins whenever it is open; otherwise Conclusions is chosen, even when
                // neither is open. Example: Goals.IsSelected false and Conclusions.IsSelected
                // false gives Conclusions.
                SelectedViewModel = Goals.IsSelected ? Goals : Conclusions;
            }
        }
    }
}
