/*
 * The testee whose compatibility is shown, and a message shown in place of the table.
 */
using Prism.Mvvm;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Compatibility.ViewModels
{
    /// <summary>
    /// Информация об испытуемом
    /// </summary>
    public class CompatibilityTesteeInfoViewModel : BindableBase
    {
        private TesteeShortInfo _sourceData;
        private string _message;

        public TesteeShortInfo SourceData
        {
            get => _sourceData;
            set => SetProperty(ref _sourceData, value);
        }

        /// <summary>
        /// Сообщение вместо таблицы совместимости
        /// </summary>
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }
    }
}
