using System.Configuration;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Настройки рабочего места психолога, хранящиеся в разделе appSettings файла настроек.
    /// </summary>
    public class MasterConfiguration
    {
        private const string DataConnectionKey = "DataConnection";
        private const string DefaultDataConnection = "Data.db";

        private readonly string _fileName;

        /// <summary>
        /// Читает настройки из файла.
        /// </summary>
        /// <param name="fileName">Путь к файлу настроек.</param>
        public MasterConfiguration(string fileName)
        {
            _fileName = fileName;
            DataConnection = openConfiguration().AppSettings.Settings[DataConnectionKey]?.Value ?? DefaultDataConnection;
        }

        /// <summary> Имя файла БД в папке данных. </summary>
        public string DataConnection { get; set; }

        /// <summary>
        /// Записывает настройки в файл, остальные разделы файла сохраняются.
        /// </summary>
        public void Save()
        {
            var configuration = openConfiguration();
            var settings = configuration.AppSettings.Settings;
            settings.Remove(DataConnectionKey);
            settings.Add(DataConnectionKey, DataConnection);
            configuration.Save(ConfigurationSaveMode.Modified);
        }

        private Configuration openConfiguration()
        {
            return ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = _fileName }, ConfigurationUserLevel.None);
        }
    }
}
