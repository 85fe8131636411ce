using System.Windows;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    /// <summary>
    /// Панель инструментов испытуемого.
    /// </summary>
    public interface ITesteesToolbar
    {
        /// <summary>
        /// Добавляет экземпляр FrameworkElement на панель инструментов.
        /// </summary>
        /// <param name="toolbarElement">Добавленный UI элемент.</param>
        void AddElement(FrameworkElement toolbarElement);
    }
}
