using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    /// <summary>
    /// Обеспечивает обновление данных на соответствующем экране
    /// в соответствии с указанной тестовой группой.
    /// </summary>
    public interface ITesteeDataUpdater
    {
        /// <summary>
        /// Обновляет данные на соответствующем экране.
        /// </summary>
        /// <param name="group">Указанная тестовая группа.</param>
        void UpdateTesteeData(TestGroupInfo group);
    }
}
