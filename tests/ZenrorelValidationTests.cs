/*
 * Tests the PVK validator on group 272G1 apart from the rest of the system. A nested tree factory
 * supplies only that group and its six tests. Group builds results for all six tests or only the
 * first two, and can add results that break the norms. Validator adds the ПВ-ПУ bounds to the
 * group's rule set, and the facts read the failed tests, professional group, next date and
 * conclusion it returns. The last fact separately checks that every test type has metadata and
 * that results holding an exception survive serialization.
 */
using System;
using System.Linq;
using Pelronix.Data;
using Pelronix.Data.Validation;
using Pelronix.Data.Validation.Zenrorel;
using Pelronix.Tests;
using Xunit;

namespace Pelronix.UnitTests
{
    public class ZenrorelValidationTests
    {
        private const TestType PvPu = TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ;
        /// <summary>
        /// One date for every result, so next examination dates can be checked as whole-year
        /// offsets from it.
        /// </summary>
        private static readonly DateTime Date = new DateTime(2024, 3, 1);

        /// <summary> Дерево с группой 272G1 в составе дерева Зенрорел (002 ZenrorelTestingTreeFactory). </summary>
        private class TreeFactory : ITestingTreeFactory
        {
            /// <summary>
            /// These six tests make a complete group; Group drops to two of them to make it
            /// incomplete.
            /// </summary>
            private readonly TestingTree _tree = new TestingTree("Зенрорел").AddNode(
                new TestingTreeGroupNode("272G1", "Психофизиологическое обследование РЛБ (у. 272)")
                    .AddTest(TestType.Reveality2305).AddTest(TestType.PsyMin1Tab432).AddTest(TestType.Psyh231)
                    .AddTest(TestType.Memory2309).AddTest(TestType.ProfIndex272).AddTest(TestType.ProfQuality272));

            public TestingTreeMetadata GetMetadata() => new TestingTreeMetadata();
            public TestingTree GetTestingTree() => _tree;
            /// <summary>
            /// Every testee maps to 272G1 whatever its profession or traffic.
            /// </summary>
            public TestingTreeGroupNode GetTestingTreeNode(Data.Entities.Testee testee) => _tree.GetNode("272G1");
        }

        private static TestResults Results(TestType test, params string[] keys)
        {
            var results = new TestResults(test) { BeginTime = Date, EndTime = Date };
            // Each key gets the value 1; with no keys, one Результат value keeps the result from
            // being empty.
            foreach (var key in keys.DefaultIfEmpty("Результат"))
                results.AddValue(new TestResultValue(key, 1));
            return results;
        }

        private static TestGroupResults Group(bool closed, bool failing)
        {
            var tests = new[] { TestType.Reveality2305, TestType.PsyMin1Tab432, TestType.Psyh231,
                TestType.Memory2309, TestType.ProfIndex272, TestType.ProfQuality272 }
                .Take(closed ? 6 : 2).Select(t => Results(t)).ToList();
            if (failing)
            {
                // ПВ-ПУ выше границ и КН = 0 (все баллы ИОЛ на нижней ступени)
                tests.Add(Results(PvPu, "Время переключения внимания", "Помехоустойчивость"));
                var addiction = Results(TestType.Аддикция_и_аддиктивное_поведение);
                addiction.AddValue(new TestResultValue("Уровень проявления аддикции (УП)", 100));
                addiction.AddValue(new TestResultValue("Степень выраженности аддикции (СВ)", 9));
                tests.Add(addiction);
                tests.Add(Results(TestType.Адаптивность, "Адаптивные способности (в стэнах)",
                    "Нервно-психическая устойчивость (в стэнах)", "Коммуникативные особенности (в стэнах)",
                    "Моральная нормативность (в стэнах)"));
                tests.Add(Results(TestType.Тест_Уровень_субъективного_контроля_УСК, "Общая интернальность",
                    "Интернальность в области достижений", "Интернальность в ситуации неудачи",
                    "Интернальность в области производственных отношений"));
            }
            return new TestGroupResults { GroupKey = "272G1", TestingDate = Date, TestResults = tests };
        }

        private static PvkValidator Validator()
        {
            // Границ ПВ-ПУ в коде нет: тест задаёт их сам в наборе правил группы
            var validator = new PvkValidator(new TreeFactory());
            // Each rule requires the named value to be <= 0, so any value of 1 fails it.
            validator.GetValidator("272G1").AddRule(new TestValidation(PvPu)
                .AddRule("Время переключения внимания", 0, "<=")
                .AddRule("Помехоустойчивость", 0, "<="));
            return validator;
        }

        [Fact]
        public void ClosedGroupWithFailuresGetsSecondGroup()
        {
            var results = Validator().Validate(Group(closed: true, failing: true), null);

            // ПВ and ПУ fail on the added bounds and КН on the other scores: three failures, which
            // give group 2 and a new examination after one year.
            Assert.Equal("ПВ, ПУ, КН", results.FailedTestsString);
            Assert.Equal(3, results.FailedTestsCount);
            Assert.Equal(2, results.ProfessionalGroup);
            Assert.Equal(Date.AddYears(1), results.NextExaminationDate);
            Assert.StartsWith("Показатели профессионально-важных качеств ниже нормы", results.Conclusion);
        }

        [Fact]
        public void ClosedGroupInNormGetsFirstGroup()
        {
            var results = Validator().Validate(Group(closed: true, failing: false), null);

            Assert.Equal(0, results.FailedTestsCount);
            // A complete group with no failures gives group 1 and a new examination after two
            // years.
            Assert.Equal(1, results.ProfessionalGroup);
            Assert.Equal(Date.AddYears(2), results.NextExaminationDate);
            Assert.StartsWith("Профессионально-важные качества в норме", results.Conclusion);
        }

        [Fact]
        public void IncompleteGroupGetsNoProfessionalGroup()
        {
            var validator = Validator();
            var results = validator.Validate(Group(closed: false, failing: true), null);

            // An incomplete group still lists its failures, but gets no group, no next date and
            // only a conclusion that the testing was incomplete.
            Assert.Equal("ПВ, ПУ, КН", results.FailedTestsString);
            Assert.Null(results.ProfessionalGroup);
            Assert.Null(results.NextExaminationDate);
            Assert.Equal("Тестирование проведено не в полном объеме", results.Conclusion);

            var dynControl = Group(closed: true, failing: false);
            dynControl.GroupKey = "DynControl";
            // A group key with no rule set gives null instead of results.
            Assert.Null(validator.Validate(dynControl, null));
        }

        [Fact]
        public void CustomerTestHasMetadataAndItsResultsRoundTrip()
        {
            // Every TestType except Undefined must have metadata.
            var missing = Enum.GetValues(typeof(TestType)).Cast<TestType>()
                .Where(t => t != TestType.Undefined && !Metadata.ContainsInfo(t));
            Assert.Empty(missing);

            var info = Metadata.GetTestInfo(TestType.React);
            Assert.Equal("Психомоторная реакция", info.TestName);
            // React records no result keys and needs external devices, unlike FinalSurvey and the
            // sociometric survey.
            Assert.Empty(info.ResultKeys);
            Assert.True(info.UseExternalDevices);
            // For ReactVnim2303 the test name equals the enum member's name.
            Assert.Equal("ReactVnim2303", Metadata.GetTestName(TestType.ReactVnim2303));
            Assert.False(Metadata.GetTestInfo(TestType.FinalSurvey).UseExternalDevices);
            Assert.False(Metadata.GetTestInfo(TestType.Социометрический_опрос).UseExternalDevices);

            // The exception is stored as a result value under ErrorKey, which is what the round
            // trip reads back.
            var results = new TestResults(TestType.React) { BeginTime = Date, EndTime = Date.AddMinutes(5) }
                .AddException(new Exception("Пульт не подключен"));
            var back = TestResultsSerializer.Deserialize(TestResultsSerializer.Serialize(results));

            Assert.Equal(TestType.React, back.Test);
            Assert.Equal(results.EndTime, back.EndTime);
            Assert.True(back.ContainsException);
            Assert.Equal("Пульт не подключен", back[TestResults.ErrorKey].String);
        }
    }
}
