/*
 * Backs a single-choice list of goals or conclusions whose first entry is a fixed placeholder
 * meaning automatic generation. Selection is driven by each item's IsSelected flag: turning one
 * item on turns the others off and makes it SelectedMessage, and turning an item off clears
 * SelectedMessage. Call SetMessages before SetSelectedMessage, because the latter searches the
 * list that SetMessages builds and subscribes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Prism.Mvvm;
using Pelronix.Data;
using Pelronix.Data.Entities;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    /// <summary>
    /// Управление выбором заключения или цели
    /// </summary>
    public class MessageSelectionViewModel : BindableBase
    {
        private MessageViewModel _selectedMessage;
        private bool _canChanged = true;

        /// <summary>
        /// Placeholder entry with no entity; it is always placed first in Messages, and
        /// IsSelectionValid treats it as no real choice.
        /// </summary>
        public MessageViewModel UnselectMessage { get; } = new MessageViewModel("Сформировать автоматически");

        public ObservableCollection<MessageViewModel> Messages { get; } = new ObservableCollection<MessageViewModel>();

        public MessageSelectionViewModel()
        {
        }

        /// <summary>
        /// выбранная запись
        /// </summary>
        public MessageViewModel SelectedMessage
        {
            get => _selectedMessage;
            set => SetProperty(ref _selectedMessage, value);
        }

        /// <summary>
        /// выбранное сообщение является валидным
        /// </summary>
        public bool IsSelectionValid => SelectedMessage != null && (SelectedMessage != UnselectMessage);

        /// <summary>
        /// Формируемый экспертный заключения можно изменить. 
        /// Если не выбрана входящая папка, для печатной формы заключения должен быть выбран номер бланка
        /// </summary>
        public bool CanChanged
        {
            get => _canChanged;
            set => SetProperty(ref _canChanged, value);
        }

        public void SetMessages(IEnumerable<ReportMessage> entities)
        {
            MessageViewModel[] messages = entities.Select(e => new MessageViewModel(e)).ToArray();

            foreach (var message in Messages)
                message.PropertyChanged -= onMessagePropertyChanged;
            Messages.Clear();
            Messages.Add(UnselectMessage);
            Messages.AddRange(messages);

            // Subscribed after filling, so the selection made below already goes through
            // onMessagePropertyChanged.
            foreach (var message in Messages)
                message.PropertyChanged += onMessagePropertyChanged;

            // Starts with the placeholder chosen; through the handler this makes it
            // SelectedMessage.
            UnselectMessage.IsSelected = true;
        }

        public void SetSelectedMessage(ReportMessage entitie)
        {
            // The placeholder is skipped because its Entitie is null; a message not found in the
            // list is appended so it can still be marked as chosen.
            MessageViewModel messageViewModel = Messages.FirstOrDefault(m => m != UnselectMessage && m.Entitie.Id == entitie.Id);
            if (messageViewModel == null)
            {
                messageViewModel = new MessageViewModel(entitie);
                messageViewModel.PropertyChanged += onMessagePropertyChanged;
                Messages.Add(messageViewModel);
            }
            messageViewModel.IsSelected = true;
        }

        private void onMessagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(MessageViewModel.IsSelected))
                return;

            MessageViewModel messageViewModel = sender as MessageViewModel;
            if (messageViewModel == null)
                return;

            if (!messageViewModel.IsSelected)
            {
                SelectedMessage = null;
                return;
            }

            // The assignment after this loop must stay last: turning the others off re-enters this
            // handler, which sets SelectedMessage to null each time. Example: with the placeholder
            // selected the user picks B; the placeholder turns off and nulls the selection, then
            // SelectedMessage becomes B.
            foreach (MessageViewModel vm in Messages)
                if (vm != messageViewModel)
                    vm.IsSelected = false;

            SelectedMessage = messageViewModel;
        }
    }
}
