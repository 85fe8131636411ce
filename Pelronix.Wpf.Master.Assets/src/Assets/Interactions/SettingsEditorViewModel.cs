using System.IO;
using Pelronix.Wpf.Validation;

namespace Pelronix.Wpf.Master.Assets.Interactions
{
    /// <summary>
    /// Поля настроек программы в диалоге <see cref="ChangeSettingsInteraction"/>.
    /// </summary>
    public class SettingsEditorViewModel : ValidatedBindableBase
    {
        private string _dataConnection;

        public SettingsEditorViewModel()
        {
            // Из имени файла БД получаются имена других файлов заменой ".db".
            ErrorsContainer.AddValidationRule(nameof(DataConnection),
                () => !string.IsNullOrWhiteSpace(DataConnection) && DataConnection.EndsWith(".db")
                    && DataConnection.IndexOfAny(Path.GetInvalidFileNameChars()) < 0,
                "Имя файла БД должно оканчиваться на .db и не содержать папок");
        }

        /// <summary> Имя файла БД в папке данных. </summary>
        public string DataConnection
        {
            get { return _dataConnection; }
            set { SetProperty(ref _dataConnection, value); }
        }

        /// <summary>
        /// Заполняет поля из настроек.
        /// </summary>
        public void SetupData(MasterConfiguration configuration)
        {
            DataConnection = configuration.DataConnection;
        }

        /// <summary>
        /// Переносит поля в настройки.
        /// </summary>
        public void UpdateConfiguration(MasterConfiguration configuration)
        {
            configuration.DataConnection = DataConnection;
        }
    }
}
