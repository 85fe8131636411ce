/*
 * Writes the PVK outcome back to the testee record after a test group is saved. UpdateTesteeData
 * converts the saved group info into group results and validates them with PvkValidator against
 * the testee. When validation returns a result, it records the examination date and the examining
 * user, sets the PVK group, the next examination date and the failed tests, and updates the testee
 * repository. Any exception is logged and swallowed, so callers never see a failed update.
 */
using Pelronix.Data;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories;
using Pelronix.Data.Validation.Zenrorel;
using Pelronix.Wpf;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.Testees;

namespace Pelronix.Customers.Zenrorel.Master
{
    public class ZenrorelPvkUpdater : ITesteeDataUpdater
    {
        private IAuthorizationManager _authorizationManager;
        private UpdkRepositories _updkRepositories;
        private PvkValidator _validator;

        public ZenrorelPvkUpdater(ITestingTreeFactory testingTreeFactory, IAuthorizationManager authorizationManager, UpdkRepositories updkRepositories)
        {
            _validator = new PvkValidator(testingTreeFactory);
            _updkRepositories = updkRepositories;
            _authorizationManager = authorizationManager;
        }

        public void UpdateTesteeData(TestGroupInfo savedGroupInfo)
        {
            try
            {
                TestGroupResults groupResults = savedGroupInfo.ToTestGroupResults();

                ZenrorelTestee testee = savedGroupInfo.Testee as ZenrorelTestee;

                ZenrorelValidationResults results = _validator.Validate(groupResults, testee);

                // A null result means there is nothing to record, and the testee is left
                // unchanged.
                if (results is null)
                    return;

                AppLog.Current.Info($"Обновление группы ПВК. Испытуемый {savedGroupInfo.Testee.Id}, группа тестов {savedGroupInfo.TestGroup.GroupKey}");

                //Обновляем запись о группе ПВК для этого тестируемого
                testee.ExaminationDate = savedGroupInfo.TestingDate;
                // The examining user is whoever is authorized at the moment of the update.
                testee.ExaminationUserId = _authorizationManager.AuthorizedUser.Id;

                testee.PVKGroup = results.ProfessionalGroup;
                testee.NextExaminationDate = results.NextExaminationDate;
                testee.VulnerablePVK = results.FailedTestsString;
                _updkRepositories.Testees.Update(testee);
            }
            catch(System.Exception ex)
            {
                // Only the location and the exception message are logged, not the stack trace.
                AppLog.Current.Error("ZenrorelPvkUpdater.UpdateTesteeData");
                AppLog.Current.Error(ex.Message);
            }
        }
    }
}
