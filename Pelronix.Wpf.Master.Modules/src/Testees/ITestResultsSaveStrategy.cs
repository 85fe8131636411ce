using System;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Tests;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    /// <summary>
    /// Представляет объект обработки данных тестирования перед их сохранением в соответствии с получеными
    /// от Updk.CLI данными.
    /// </summary>
    public interface ITestResultsSaveStrategy
    {
        /// <summary>
        /// Когда тестирование по определённой тестовой группе окончено, и результаты
        /// сохранены в базе данных.
        /// </summary>
        event EventHandler<TestGroupInfo> TestGroupSaved;

        /// <summary>
        /// Устанавливает данные об испытуемом и состоит тестирования.
        /// </summary>
        /// <param name="testee">Испытуемый.</param>
        /// <param name="testingPlan">План тестирования.</param>
        void InitializeData(Testee testee, Data.TestingPlan testingPlan);

        /// <summary>
        /// Сохраняет результаты тестирования в базу данных.
        /// </summary>
        /// <param name="testee">Испытуемый.</param>
        /// <param name="testResults">Результаты последней тестовой группы.</param>
        void SaveResults(Testee testee, Pelronix.Tests.TestResults testResults);

        /// <summary>
        /// Обрабатывает завершение тестирования.
        /// </summary>
        /// <param name="testee">Испытуемый.</param>
        void TestingComplete(Testee testee);
    }
}
