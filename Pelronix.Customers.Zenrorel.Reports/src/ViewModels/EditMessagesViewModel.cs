/*
 * Holds an editable list of report messages of one type, goal or conclusion, together with the
 * text typed in the UI, the chosen message and whether its expander is open. Every property change
 * is raised through SetProperty, which lets a parent view model watch IsSelected. The list is
 * filled with SetMessages or AddMessage and shrunk by RemoveMessage, which also drops the
 * selection when it pointed at the removed item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using Pelronix.Data.Entities;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    /// <summary>
    /// Управление списком заключений и целей
    /// </summary>
    public class EditMessagesViewModel : BindableBase
    {
        private string _enteredText;
        private MessageViewModel _selectedMessage;
        private bool _isSelected;

        public ObservableCollection<MessageViewModel> Messages { get; } = new ObservableCollection<MessageViewModel>();

        public EditMessagesViewModel(ReportMessageType messageType)
        {
            MessageType = messageType;
        }

        /// <summary>
        /// Тип сообщения: заключение или цель
        /// </summary>
        public ReportMessageType MessageType { get; set; }

        /// <summary>
        /// текст, введённый из интерфейса программы
        /// </summary>
        public string EnteredText
        {
            get => _enteredText;
            set => SetProperty(ref _enteredText, value);
        }

        /// <summary>
        /// Выбранное заключение
        /// </summary>
        public MessageViewModel SelectedMessage
        {
            get => _selectedMessage;
            set => SetProperty(ref _selectedMessage, value);
        }

        /// <summary>
        /// Признак разложенного экспандера, скрывающего ListView заключений
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Очистить выбранное значение и введённый текст
        /// </summary>
        public void Clear()
        {
            // Messages are left untouched; only the selection and the typed text are reset, with
            // EnteredText becoming empty rather than null.
            SelectedMessage = null;
            EnteredText = string.Empty;
        }

        public void SetMessages(IEnumerable<MessageViewModel> messages)
        {
            // Replaces the whole list: old items are removed first, so calling it twice with the
            // same input does not duplicate entries.
            Messages.Clear();
            foreach (var message in messages)
                AddMessage(message);
        }

        public void AddMessage(MessageViewModel message)
        {
            Messages.Add(message);
        }

        public void RemoveMessage(int messageId)
        {
            // Items without an entity (IsValid false) are skipped, so their null Entitie is never
            // read; only the first item with this id is removed, and an unknown id changes
            // nothing.
            var message = Messages.FirstOrDefault(vm => vm.IsValid && vm.Entitie.Id == messageId);
            if (message != null)
            {
                Messages.Remove(message);
                if (SelectedMessage == message)
                    SelectedMessage = null;
            }
        }
    }
}
