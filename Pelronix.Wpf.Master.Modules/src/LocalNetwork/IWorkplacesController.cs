using System.Collections.Generic;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork
{
    /// <summary>
    /// Контроллер компьютеров в локальной сети для проверки.
    /// </summary>
    public interface IWorkplacesController
    {
        /// <summary>
        /// Возвращает информацию о компьютерах.
        /// </summary>
        IEnumerable<WorkplaceInfo> GetWorkplacesInfo();

        /// <summary>
        /// Запускает процесс проверки на CLI и предоставляет информацию о компьютере приложению-проверке.
        /// </summary>
        /// <param name="testingInfo">Информация о запущенном CLI.</param>
        void RunTesting(TestingInfo testingInfo);
    }
}
