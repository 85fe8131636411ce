using System.Collections.ObjectModel;
using System.Windows;

using Prism.Mvvm;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    ///     !Viewmodel<br/>
    ///     
    ///     Панель инструментов испытуемых: кнопки команд модуля и элементы, добавленные другими модулями
    /// </summary>
    public class TesteesToolbarViewModel : BindableBase, ITesteesToolbar
    {
        /// <summary>
        ///     Элементы, добавленные другими модулями
        /// </summary>
        public ObservableCollection<FrameworkElement> Elements { get; } = new ObservableCollection<FrameworkElement>();

        public void AddElement(FrameworkElement toolbarElement)
        {
            Elements.Add(toolbarElement);
        }
    }
}
