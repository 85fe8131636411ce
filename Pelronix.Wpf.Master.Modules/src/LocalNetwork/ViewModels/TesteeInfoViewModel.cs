/*
 * Exposes a testee's full name for binding, copied from the short info assigned as the source.
 */
using Prism.Mvvm;

using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.ViewModels
{
    /// <summary>
    /// Испытуемый, тестируемый на рабочем месте
    /// </summary>
    public class TesteeInfoViewModel : BindableBase
    {
        //// Поля
        private TesteeShortInfo _sourceData;
        private string _fullName;

        //// Свойства
        public TesteeShortInfo SourceData
        {
            get => _sourceData;
            set
            {
                if (SetProperty(ref _sourceData, value))
                {
                    // The name is copied only when the source changes, and a null source clears
                    // it. A later edit to FullName is overwritten at the next change of the
                    // source.
                    FullName = value?.FullName;
                }
            }
        }

        public string FullName { get => _fullName; set => SetProperty(ref _fullName, value); }
    }
}
