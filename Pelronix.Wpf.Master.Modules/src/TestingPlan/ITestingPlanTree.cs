using System;
using System.ComponentModel;
using Pelronix.Data;

namespace Pelronix.Wpf.Master.Modules.TestingPlan
{
    /// <summary>
    /// Дерево тестов для выбора пользователем.
    /// </summary>
    public interface ITestingPlanTree : INotifyPropertyChanged
    {
        /// <summary>
        /// Когда требуется добавить выбранный для тестирования узел.
        /// </summary>
        event EventHandler AppendSelectedNode;

        /// <summary>
        /// Выбранный пользователем для запуска узел группы тестов.
        /// </summary>
        TestingTreeGroupNode SelectedNode { get; }


        /// <summary>
        /// Устанавливает данные о тестах для отображения в дереве.
        /// </summary>
        /// <param name="testingTree">Корневой узел группы тестов.</param>
        void SetTestingTree(TestingTreeGroupNode testingTree);

        /// <summary>
        /// Очищает состояние, отправляя все подписанные на соответствующее событие интерфейсы
        /// в их изначальное состояние.
        /// </summary>
        void Clear();
    }
}
