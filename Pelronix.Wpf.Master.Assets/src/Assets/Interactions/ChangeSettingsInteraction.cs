using Pelronix.Wpf.Interactions;

namespace Pelronix.Wpf.Master.Assets.Interactions
{
    /// <summary>
    /// Диалог изменения настроек программы: подтвердить можно только настройки без ошибок.
    /// </summary>
    public class ChangeSettingsInteraction : ConfirmationInteraction
    {
        public ChangeSettingsInteraction()
        {
            InteractionData.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SettingsEditorViewModel.HasErrors))
                    AcceptCommand.RaiseCanExecuteChanged();
            };
        }

        /// <summary> Редактируемые настройки. </summary>
        public SettingsEditorViewModel InteractionData { get; } = new SettingsEditorViewModel();

        protected override bool CanConfirm()
        {
            return !InteractionData.HasErrors;
        }
    }
}
