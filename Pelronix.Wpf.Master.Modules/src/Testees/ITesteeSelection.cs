using System.Collections.Generic;
using System.ComponentModel;
using Pelronix.Data.Entities;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    /// <summary>
    /// Представляет интерфейс предоставления информации о выбранном пользователем испытуемом.
    /// </summary>
    public interface ITesteeSelection : INotifyPropertyChanged
    {
        /// <summary>
        /// Выбранный испытуемый.
        /// </summary>
        Testee SelectedTestee { get; set; }

        /// <summary>
        /// Если выбранный испытульмый проходит тестирование на одном из CLI.
        /// </summary>
        bool IsSelectedTesteeBusy { get; }


        /// <summary>
        /// Возвращает информацию об испытуемом.
        /// </summary>
        /// <returns>Информация об испытуемом.</returns>
        TesteeShortInfo GetSelectedTesteeShortInfo();

        /// <summary>
        /// Возвращает информацию обо всех испытуемых.
        /// </summary>
        /// <returns>Информация обо всех испытуемых.</returns>
        IEnumerable<TesteeShortInfo> GetAllTesteesShortInfo();

        /// <summary>
        /// Устанавливает данные об испытуемом, проходящем тестирование.
        /// </summary>
        /// <param name="testeeId">Идентификатор испытуемого.</param>
        /// <param name="isUnderTest">Проходит ли в данный момент испытуемый тестирование на CLI.</param>
        void SetTesteeUnderTest(int testeeId, bool isUnderTest);
    }
}
