/*
 * Contract for the controller that builds a testing plan for one testee. It takes the testee's
 * short info, reports whether any tests are included, returns the plan the user assembled, and
 * resets its subscribers through Clear.
 */
using System.ComponentModel;
using Pelronix.Data;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.TestingPlan
{
    /// <summary>
    /// Контроллер плана тестирования.
    /// </summary>
    public interface ITestingPlanController : INotifyPropertyChanged
    {
        /// <summary>
        /// Краткая информация об испытуемом для создания плана тестирования.
        /// </summary>
        TesteeShortInfo TesteeInfo { get; set; }

        bool ContainTests { get; }


        /// <summary>
        /// Возвращает экземпляр плана тестирования, сформированного пользователем.
        /// </summary>
        /// <returns>Экземпляр плана тестирования.</returns>
        Data.TestingPlan GetTestingPlan();

        /// <summary>
        /// Очищает состояние, отправляя все подписанные на соответствующее событие интерфейсы
        /// в их изначальное состояние.
        /// </summary>
        void Clear();
    }
}
