/*
 * Adapts the compatibility view model so that a testee is compared with testees of the paired
 * profession. When the testee has no group, it shows a notice and an empty table instead.
 */
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.Compatibility;
using Pelronix.Wpf.Master.Modules.Compatibility.ViewModels;

namespace Pelronix.Customers.Zenrorel.Compatibility.ViewModels
{
    public class ZenrorelCompatibilityViewModel : CompatibilityViewModel
    {
        public ZenrorelCompatibilityViewModel(UpdkRepositories updkRepositories, IPinnedTesteesRepository pinnedTesteesRepository) 
            : base(updkRepositories, pinnedTesteesRepository)
        {
        }

        public override void SetTestee(TesteeShortInfo testeeInfo)
        {
            var testee = testeeInfo.Entitie as ZenrorelTestee;

            // The base setup runs first, so for a testee without a group the notice, the cleared
            // table and IsEmpty below overwrite whatever the base prepared.
            base.SetTestee(testeeInfo);

            if (!testee.PVKGroup.HasValue)
            {
                TesteeInfo.Message = "Группа не присвоена. Совместимость недоступна";
                CompatibilityTable.Clear();
                IsEmpty = true;
                return;
            }

            // A machinist is compared against assistants and anyone else against machinists,
            // following GetTargetProfessionId.
            var targetProfessionId = CompatibilityCondition.GetTargetProfessionId(testee.ProfessionId);

            var comparisonData = LoadCompatibilityComparisonData(testee, targetProfessionId);

            CompatibilityTable.SetData(comparisonData);

            // IsEmpty follows the loaded row count, so a grouped testee with no comparison rows is
            // still shown as empty.
            IsEmpty = CompatibilityTable.ItemsCount == 0;
        }
    }
}
