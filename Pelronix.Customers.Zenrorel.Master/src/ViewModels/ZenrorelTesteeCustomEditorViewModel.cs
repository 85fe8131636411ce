using System.Collections.Generic;
using Pelronix.Data;
using Pelronix.Wpf.Master.Modules.Testees.ViewModels;

namespace Pelronix.Customers.Zenrorel.Master.ViewModels
{
    /// <summary>
    /// Редактор профессиональных данных работника: профессия и тип движения из метаданных
    /// дерева тестирования, колонна и ТЧ.
    /// </summary>
    public class ZenrorelTesteeCustomEditorViewModel : TesteeRailroadEditorViewModel
    {
        public ZenrorelTesteeCustomEditorViewModel(ITestingTreeFactory testingTreeFactory)
            : base((Dictionary<int, string>)testingTreeFactory.GetMetadata().GetProperty("ProfessionTypes"),
                   (Dictionary<int, string>)testingTreeFactory.GetMetadata().GetProperty("TrafficTypes"))
        {
        }

        /// <summary>
        /// Профессия и тип движения должны быть выбраны из списков: по ним выбирается группа тестов.
        /// </summary>
        protected override bool IsProfessionTrafficPairValid()
        {
            return SelectedProfession != null && SelectedTraffic != null;
        }
    }
}
