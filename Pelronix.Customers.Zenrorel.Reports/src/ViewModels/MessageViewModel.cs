/*
 * Wraps one report message, or a bare text with no entity, for display together with a selection
 * flag that raises change notifications.
 */
using Prism.Mvvm;
using Pelronix.Data.Entities;

namespace Pelronix.Customers.Zenrorel.Reports.ViewModels
{
    public class MessageViewModel : BindableBase
    {
        private bool _isSelected;

        public MessageViewModel(string text)
        {
            Text = text;
        }

        public MessageViewModel(ReportMessage entitie)
        {
            Entitie = entitie;
            Text = entitie.Text;
        }

        public ReportMessage Entitie { get; set; }
        /// <summary>
        /// False for items made by the text-only constructor, so callers check it before reading
        /// Entitie.Id.
        /// </summary>
        public bool IsValid => Entitie != null;
        public string Text { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
