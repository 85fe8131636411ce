using System.Collections.Generic;
using System.ComponentModel;
using Pelronix.Data;

namespace Pelronix.Wpf.Master.Modules.TestingPlan
{
    /// <summary>
    /// Выбранные поьзователем тесты для запуска.
    /// </summary>
    public interface ITestingPlanTestsSelection : INotifyPropertyChanged
    {
        /// <summary>
        /// Количество выбранных тестов.
        /// </summary>
        int SelectedTestsCount { get; }


        /// <summary>
        /// Добавляет новый выбранный тест.
        /// </summary>
        /// <param name="node">Выбранный телестовый узел.</param>
        void AppendTestsGroup(TestingTreeGroupNode node);

        /// <summary>
        /// Возвращает коллекцию с данными о выбранных тестах.
        /// </summary>
        /// <returns>Коллекция с данными о выбранных для запуска тестах.</returns>
        IEnumerable<TestGroupRun> GetSelectedTests();

        /// <summary>
        /// Очищает состояние, отправляя все подписанные на соответствующее событие интерфейсы
        /// в их изначальное состояние.
        /// </summary>
        void Clear();
    }
}
