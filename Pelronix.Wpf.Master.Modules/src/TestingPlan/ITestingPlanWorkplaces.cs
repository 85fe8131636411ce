using System.Collections.Generic;
using System.ComponentModel;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.TestingPlan
{
    /// <summary>
    /// Предоставляет информацию о компьютерах в локальной сети.
    /// </summary>
    public interface ITestingPlanWorkplaces : INotifyPropertyChanged
    {
        /// <summary>
        /// Выбранное пользователем рабочее место, с которого будет запущено тестирование.
        /// </summary>
        WorkplaceInfo SelectedWorkplace { get; }


        /// <summary>
        /// Устанавливает данные о рабочих местах в локальной сети для отображения в интерфейсе.
        /// </summary>
        /// <param name="workplaces">Коллекция рабочих мест для установки данных.</param>
        void SetWorkplaces(IEnumerable<WorkplaceInfo> workplaces);
    }
}
