using System.ComponentModel;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    /// <summary>
    /// Предоставляет информацию об испытуемом для его редактирования или добавления в приложение-мастер.
    /// </summary>
    public interface ITesteeEditor : INotifyPropertyChanged
    {
        /// <summary>
        /// Заголовок.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Имеет ли текущее состояние редактора ошибки.
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Последняя внутренняя ошибка.
        /// </summary>
        string LastError { get; }


        /// <summary>
        /// Устанавливает данные об испытуемом.
        /// </summary>
        void SetData(Testee testee);

        /// <summary>
        /// Обновляет сущность об испытуемом на основе данных, хранящихся в интерфейсе.
        /// </summary>
        /// <param name="testee">Сущность об испытуемом, информацию которого необходимо обновить.</param>
        void UpdateEntitie(Testee testee);
    }
}
