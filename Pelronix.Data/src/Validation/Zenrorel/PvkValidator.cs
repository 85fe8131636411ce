using System.Collections.Generic;
using System.Linq;
using Pelronix.Data.Entities.Zenrorel;

namespace Pelronix.Data.Validation.Zenrorel
{
    /// <summary>
    /// Класс обеспечивает проверку результатов тестирования для Зенрорел.
    /// Границы норм тестов заказчика в коде не заданы, поэтому наборы правил групп пусты:
    /// невыполненными считаются только ПВ и ПУ (по правилам теста ПВ-ПУ, если они добавлены
    /// в набор группы) и КН (граница задана в <see cref="IOL"/>), см. <see cref="ZenrorelValidationResults"/>.
    /// </summary>
    public class PvkValidator
    {
        private ITestingTreeFactory _testingTreeFactory;
        private List<TestGroupValidation> _groupRules = new List<TestGroupValidation>();

        public PvkValidator(ITestingTreeFactory testingTreeFactory)
        {
            _testingTreeFactory = testingTreeFactory;
            createValidationRules();
        }

        /// <summary> Возвращает признак существования возможности проверки указанной группы тестов.  </summary>
        public bool CanValidate(string groupKey)
        {
            return _groupRules.Any(g => g.GroupKey == groupKey);
        }
        /// <summary>
        /// Проверяет группу тестов и возвращает результаты проверки.
        /// </summary>
        public ZenrorelValidationResults Validate(TestGroupResults groupResults, ZenrorelTestee testee)
        {
            if (!CanValidate(groupResults.GroupKey))
                return null;

            var validator = GetValidator(groupResults.GroupKey);
            var validationResults = new ZenrorelValidationResults(validator.Validate(groupResults));
            bool isClosed = groupResults.IsTestGroupClosed(_testingTreeFactory);
            updateProfessionalGroup(validationResults, isClosed);
            return validationResults;
        }

        private void updateProfessionalGroup(ZenrorelValidationResults validationResults, bool isClosed)
        {
            if (!isClosed)
            {
                validationResults.ProfessionalGroup = null;
                validationResults.NextExaminationDate = null;
                validationResults.Conclusion = "Тестирование проведено не в полном объеме";
            }
            else if (validationResults.FailedTestsCount == 0)
            {
                validationResults.ProfessionalGroup = 1;
                validationResults.NextExaminationDate = validationResults.ExaminationDate.AddYears(2);
                validationResults.Conclusion = "Профессионально-важные качества в норме."
                    + " Переосвидетельствование через 2 года.";
            }
            else
            {
                validationResults.ProfessionalGroup = 2;
                validationResults.NextExaminationDate = validationResults.ExaminationDate.AddYears(1);
                validationResults.Conclusion = "Показатели профессионально-важных качеств ниже нормы."
                    + " Переосвидетельствование через 1 год.";
            }
        }

        /// <summary> Возвращает объект способный проверить указанную группу тестов. </summary>
        public TestGroupValidation GetValidator(string groupKey)
        {
            return _groupRules.FirstOrDefault(v => v.GroupKey == groupKey);
        }
        #region Helpers
        private void createValidationRules()
        {
            var groupKeys = new[]
            {
                "G1", "G2", "G3", "G4", "G5", "G6", "G7", "G8", "G9", "G10", "G11", "G12", "G27", "G28", "G31", "G32",
                "272G1", "272G2", "272G3", "272G3-1", "272G4", "272G4-1",
                "957G1", "957G2", "957G3", "957G4", "957G5"
            };

            foreach (var groupKey in groupKeys)
                _groupRules.Add(new TestGroupValidation(groupKey));
        }
        #endregion
    }
}
