/*
 * Checks a Metro testee's results for one test group against fixed indicator limits, then fills in
 * the professional group, next examination date and conclusion. The constructor builds the rules
 * once: the same eight per-test rule sets are given to each of the five group keys A1, B1, C1, D1
 * and A2. Validate looks up the group's TestGroupValidation and lets it mark the failed tests. It
 * then asks the results whether the group is closed and passes everything to
 * updateProfessionalGroup, which overwrites the outcome fields of the returned object. A group key
 * without rules yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;
using Pelronix.Data.Entities.Metro;

namespace Pelronix.Data.Validation.Metro
{
    /// <summary>
    /// Класс обеспечивает проверку результатов тестирвоания для Метро.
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
            // This is a linear search over the registered groups; keys are compared
            // case-sensitively with ==.
            return _groupRules.Any(g => g.GroupKey == groupKey);
        }
        /// <summary>
        /// Проверяет группу тестов и возвращает результаты проверки.
        /// </summary>
        public TestGroupValidationResults Validate(TestGroupResults groupResults, MetroTestee testee)
        {
            // This check guards GetValidator, which returns null for an unknown key.
            if (!CanValidate(groupResults.GroupKey))
                return null;

            var validator = GetValidator(groupResults.GroupKey);
            // The group validator marks which tests failed. The following steps only read its
            // FailedTests and overwrite the outcome fields.
            var validationResults = validator.Validate(groupResults);
            // Closure is decided from the results and the testing tree alone, not from the
            // validation outcome.
            bool isClosed = groupResults.IsTestGroupClosed(_testingTreeFactory);
            updateProfessionalGroup(groupResults, validationResults, testee, isClosed);
            return validationResults;
        }

        private void updateProfessionalGroup(TestGroupResults groupResults, TestGroupValidationResults validationResults, MetroTestee testee, bool isClosed)
        {
            string groupKey = validationResults.GroupKey;
            // The readiness test is left out of the count, so its failure alone does not lower the
            // professional group. For example, a closed A1 group where only that test failed still
            // counts 0 and gets group 1.
            int failedTestCount = validationResults.FailedTests.Where(r => r.Test != TestType.Готовность_к_тестированию_ЭПФС).Count();
            // Any group other than A2 that is not closed gets no group and no date, only the
            // incomplete-testing conclusion.
            if (groupKey != "A2" && !isClosed)
            {
                validationResults.ProfessionalGroup = null;
                validationResults.NextExaminationDate = null;
                validationResults.Conclusion = "Тестирование проведено не в полном объеме";
            }
            else if (groupKey == "A2")
            {
                // A2 never receives a professional group or a date, whether closed or not. Its
                // conclusion depends only on the readiness and concentration tests.
                validationResults.ProfessionalGroup = null;
                validationResults.NextExaminationDate = null;
                validationResults.Conclusion = string.Empty;
                bool isTestReadiness = groupResults.TestResults.Any(t => t.Test == TestType.Готовность_к_тестированию_ЭПФС);
                bool isTestReadiness_FailedTest = validationResults.IsFailedTest(TestType.Готовность_к_тестированию_ЭПФС);
                bool isTestConcentration = groupResults.TestResults.Any(t => t.Test == TestType.Концентрация_внимания_КВ);
                bool isTestConcentration_FailedTest = validationResults.IsFailedTest(TestType.Концентрация_внимания_КВ);

                // If both tests are present and neither failed, the conclusion is the
                // sufficient-capacity text. If at least one is present and at least one failed, it
                // is the declining-tendency advice. Any other case, such as only one test present
                // and passed, keeps the empty conclusion.
                if (isTestReadiness && isTestConcentration && !isTestReadiness_FailedTest && !isTestConcentration_FailedTest)
                    validationResults.Conclusion = "Достаточные функциональные возможности организма";
                else if ((isTestReadiness || isTestConcentration) && (isTestReadiness_FailedTest || isTestConcentration_FailedTest))
                    validationResults.Conclusion = "Тенденция к снижению функциональных возможностей " +
                        "организма.Медицинскому психологу рекомендовано: контроль за психофизиологическими" +
                        " показателями РЛБ и его текущим ФС";
            }
            else
            {
                // This branch covers a closed non-A2 group. No counted failures gives group 1 and
                // re-examination two years after ExaminationDate; any failure gives group 2 and
                // one year. For example, two failed tests give group 2.
                if (failedTestCount == 0)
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
        }

        /// <summary> Возвращает объект способный проверить указанную группу тестов. </summary>
        public TestGroupValidation GetValidator(string groupKey)
        {
            // Returns null for a key that has no rules.
            return _groupRules.FirstOrDefault(v => v.GroupKey == groupKey);
        }
        #region Helpers
        private void createValidationRules()
        {
            // Each rule names an indicator, a limit and a comparison string. For example, "Общее
            // количество ошибок" with 4 and "<=" reads as at most four errors.
            var test_1_3_5 = new TestValidation(TestType.Готовность_к_тестированию_ЭПФС)
                .AddRule("Общее количество ошибок", 4, "<=");

            // Rules with ">=" set a lower bound instead, here at least 30 rows viewed.
            var test_1_4_2 = new TestValidation(TestType.Концентрация_внимания_КВ)
                .AddRule("Количество просмотренных строк", 30, ">=")
                .AddRule("Допущено ошибок", 5, "<=");

            var test_1_4_3 = new TestValidation(TestType.Оценка_бдительности_ОБ)
                .AddRule("Среднеарифметическое время реагирования на красные сигналы", 0.78, "<=")
                .AddRule("Количество пропусков сигналов с предупреждением", 1, "<=")
                .AddRule("Показатель бдительности", 0.13, "<=")
                .AddRule("Общее количество пропусков", 3, "<=")
                .AddRule("Общее количество неправильных нажатий", 4, "<=");

            var test_1_5_0 = new TestValidation(TestType.Оценка_глазомера_ОГ)
                .AddRule("Средний процент соотношения линий", 16, "<=");

            var test_1_5_1 = new TestValidation(TestType.Эмоциональная_устойчивость_ЭУ)
                .AddRule("Количество ошибок без помехи (N1)", 3, "<=")
                .AddRule("Количество пропусков без помехи", 2, "<=")
                .AddRule("Среднеарифметическое время реагирования без помехи (ВР1)", 1.35, "<=")
                .AddRule("Количество ошибок с помехой (N2)", 6, "<=")
                .AddRule("Количество пропусков с помехой", 2, "<=")
                .AddRule("Среднеарифметическое время реагирования с помехой (ВР2)", 1.7, "<=")
                .AddRule("Разница среднеарифметических времен реагирования (ВР2 - ВР1)", 0.35, "<=")
                .AddRule("Разница количества ошибок с помехой и без помехи (N2 - N1)", 4, "<=");

            var test_1_5_2 = new TestValidation(TestType.Распределение_внимания_РВ)
                .AddRule("Среднее время реагирования в задании №1", 0.65, "<=")
                .AddRule("Количество правильных ответов на зрительные стимулы в задании №1", 17, ">=")
                .AddRule("Разница средних времен реагирования между заданием №2 и заданием №1", 0.19, "<=")
                .AddRule("Количество правильных ответов на слуховые стимулы в задании №2", 9, ">=")
                .AddRule("Количество ошибочных ответов на слуховые стимулы", 3, "<=")
                .AddRule("Разница количества правильных ответов на зрительные стимулы (№1 - №2)", 3, "<=")
                .AddRule("Количество реагирований при отсутствии сигнала в задании № 1 на зрительные стимулы", 5, "<=")
                .AddRule("Количество реагирований при отсутствии сигнала в задании № 2 на зрительные стимулы", 5, "<=");

            var test_2_2 = new TestValidation(TestType.Оценка_склонности_к_риску_ОСР)
                .AddRule("Количество баллов", 7, "<=");

            var test_2_3 = new TestValidation(TestType.Уровень_восприятия_скорости_и_расстояния_УВСР)
                .AddRule("Количество точных попаданий", 6, ">=");

            // Every group receives the same eight rule sets in the same order, so the groups
            // differ only in their key and in how updateProfessionalGroup treats the result.
            _groupRules.Add(new TestGroupValidation("A1")
                .AddRules(test_1_3_5, test_1_4_2, test_1_4_3, test_1_5_0, test_1_5_1, test_1_5_2, test_2_2, test_2_3));

            _groupRules.Add(new TestGroupValidation("B1")
              .AddRules(test_1_3_5, test_1_4_2, test_1_4_3, test_1_5_0, test_1_5_1, test_1_5_2, test_2_2, test_2_3));

            _groupRules.Add(new TestGroupValidation("C1")
              .AddRules(test_1_3_5, test_1_4_2, test_1_4_3, test_1_5_0, test_1_5_1, test_1_5_2, test_2_2, test_2_3));

            _groupRules.Add(new TestGroupValidation("D1")
              .AddRules(test_1_3_5, test_1_4_2, test_1_4_3, test_1_5_0, test_1_5_1, test_1_5_2, test_2_2, test_2_3));

            // A2 is checked against the full rule set too, though its conclusion looks at only two
            // of the tests.
            _groupRules.Add(new TestGroupValidation("A2")
           .AddRules(test_1_3_5, test_1_4_2, test_1_4_3, test_1_5_0, test_1_5_1, test_1_5_2, test_2_2, test_2_3));
        }
        #endregion
    }
}
