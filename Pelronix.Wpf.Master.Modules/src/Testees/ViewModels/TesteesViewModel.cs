using Prism.Mvvm;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    ///     !Viewmodel<br/>
    ///     
    ///     Модель страницы испытуемых: список и панель инструментов заполняют регионы <see cref="RegionKeys"/>
    /// </summary>
    public class TesteesViewModel : BindableBase
    {
    }
}
