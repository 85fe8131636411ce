/*
 * Covers the testing tree, per-test parameter generators and rule-based validation of group
 * results, plus the validators built on it. A small tree factory supplies node N1 with groups A1
 * and A2, each holding the same two tests, and an old group holding one test. The results and
 * group helpers build TestGroupResults for a given group key on one fixed testing date. Rule tests
 * compare values against thresholds through an operator string. The Metro tests derive a
 * professional group and next examination date from error and row counts. The Zenrorel tests
 * derive a coefficient and per-key flags, and PvkTable counts results below the norm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Metro;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Validation;
using Pelronix.Data.Validation.Zenrorel;
using Pelronix.Tests;
using Xunit;
using MetroPvkValidator = Pelronix.Data.Validation.Metro.PvkValidator;
using KV = Pelronix.Tests.Metadata.Tests.Концентрация_внимания_КВ.Keys;
using PVPU = Pelronix.Tests.Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys;

namespace Pelronix.UnitTests
{
    // Дерево тестирования, план и проверка результатов (006)
    public class TestingAndValidationTests
    {
        private const TestType EPFS = TestType.Готовность_к_тестированию_ЭПФС;
        private const TestType KVTest = TestType.Концентрация_внимания_КВ;
        private const TestType OG = TestType.Оценка_глазомера_ОГ;
        private const TestType PvPu = TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ;

        private class TreeFactory : ITestingTreeFactory
        {
            /// <summary>
            /// The old group is added with AddOldNode; TreeFindsNodesIncludingOldOnes shows GetNode
            /// finds it while Nodes lists only N1.
            /// </summary>
            public TestingTree Tree = new TestingTree("Дерево")
                .AddNode(new TestingTreeGroupNode("N1", "Узел")
                    .AddNode(new TestingTreeGroupNode("A1", "Группа А1").AddTest(EPFS).AddTest(KVTest))
                    .AddNode(new TestingTreeGroupNode("A2", "Группа А2").AddTest(EPFS).AddTest(KVTest)))
                .AddOldNode(new TestingTreeGroupNode("272G3", "Старая группа").AddTest(OG));

            public TestingTreeMetadata GetMetadata() => new TestingTreeMetadata();
            public TestingTree GetTestingTree() => Tree;
            /// <summary>
            /// Ignores the testee and hands out N1, so every testee gets the same groups.
            /// </summary>
            public TestingTreeGroupNode GetTestingTreeNode(Testee testee) => Tree.GetNode("N1");
        }

        private class Generator : ITestParametersGenerator
        {
            /// <summary>
            /// Produces one parameter holding the testee's full name; it is registered for a single
            /// test, which lets the plan test tell registered tests from unregistered ones.
            /// </summary>
            public TestParameter[] CreateTestParameters(Testee testee, TestType test) => new[] { new TestParameter("Testee", testee.FullName) };
        }

        /// <summary>
        /// Values keep the type written at the call site (int, float or string), which matters to
        /// the rule checks that parse them.
        /// </summary>
        private static Pelronix.Tests.TestResults results(TestType test, params (string key, object value)[] values)
        {
            var r = new Pelronix.Tests.TestResults(test);
            foreach (var v in values)
                r.AddValue(new TestResultValue(v.key, v.value));
            return r;
        }

        /// <summary>
        /// Every next examination date expected in the Metro tests counts from this fixed testing
        /// date.
        /// </summary>
        private static TestGroupResults group(string key, params Pelronix.Tests.TestResults[] tests) =>
            new TestGroupResults { GroupKey = key, TestingDate = new DateTime(2023, 4, 5), TestResults = tests };

        [Fact]
        public void TreeFindsNodesIncludingOldOnes()
        {
            var tree = new TreeFactory().Tree;
            Assert.Equal("Группа А2", tree.GetNode("A2").Title);
            Assert.Equal(OG, tree.GetNode("272G3").Tests.Single().Test);
            Assert.Null(tree.GetNode("G9"));
            Assert.Equal(new[] { "N1" }, tree.Nodes.Select(n => n.Key));
        }

        [Fact]
        public void CommonNodesSplitTestsByExternalDevices()
        {
            // Common nodes are expected to hold every test with metadata except the ones passed
            // in; PT takes the tests using external devices, LT the rest, and all are optional.
            var nodes = TestingTree.CreateCommonNodes(new[] { KVTest }).ToArray();
            var pt = nodes.Single(n => n.Key == "PT").Tests.ToArray();
            var lt = nodes.Single(n => n.Key == "LT").Tests.ToArray();

            Assert.All(pt, t => Assert.True(Metadata.GetTestInfo(t.Test).UseExternalDevices));
            Assert.All(lt, t => Assert.False(Metadata.GetTestInfo(t.Test).UseExternalDevices));
            Assert.All(pt.Concat(lt), t => Assert.True(t.IsOptional));
            var expected = Enum.GetValues(typeof(TestType)).Cast<TestType>().Where(t => Metadata.ContainsInfo(t) && t != KVTest);
            Assert.Equal(expected.OrderBy(t => t), pt.Concat(lt).Select(t => t.Test).OrderBy(t => t));
            Assert.Contains(lt, t => t.Test == TestType.Опрос_совместимости);
        }

        [Fact]
        public void PlanGetsParametersFromRegisteredGenerators()
        {
            var factory = new TestsParametersFactory();
            factory.Register(KVTest, new Generator());
            var testee = new ZenrorelTestee { FullName = "Иванов" };
            var run = new TestGroupRun { GroupKey = "A1", GroupTitle = "Группа А1" };
            // Only A1's tests are added, in tree order, so the test without a generator comes
            // first and keeps null Parameters.
            foreach (var node in new TreeFactory().GetTestingTreeNode(testee).GetNode("A1").Tests)
                run.AddTest(new TestRun(node.Test));
            foreach (var test in run.Tests)
                test.Parameters = factory.CreateTestParameters(testee, test.TestType);
            var plan = new TestingPlan().AddTestsGroup(run);

            var tests = plan.TestsGroups.Single().Tests.ToArray();
            Assert.Null(tests[0].Parameters);
            Assert.Equal("Иванов", tests[1].Parameters.Single().StringValue);
        }

        [Fact]
        public void GroupRulesReportFailedTestsAndValues()
        {
            // Each rule pairs a result key with a threshold and the comparison a passing value
            // must satisfy.
            var validation = new TestGroupValidation("A1").AddRules(
                new TestValidation(KVTest).AddRule(KV.Result2, 30, ">=").AddRule(KV.Result5, 5, "<"),
                new TestValidation(OG).AddRule("Средний процент соотношения линий", 16, "<="),
                new TestValidation(EPFS).AddRule("Общее количество ошибок", 4, ">"));
            // Traced: KV 30 >= 30 passes and 5 < 5 fails; OG 16.5 <= 16 fails; EPFS 5 > 4 passes.
            // That gives two failed tests, listed as КВ and ОГ-1, and naming KV in
            // GetFailedTestsString leaves it out.
            var result = validation.Validate(group("A1",
                results(KVTest, (KV.Result2, 30), (KV.Result5, 5)),
                results(OG, ("Средний процент соотношения линий", 16.5f)),
                results(EPFS, ("Общее количество ошибок", 5))));

            Assert.Equal(2, result.FailedTestsCount);
            Assert.True(result.IsFailedResult(KVTest, KV.Result5));
            Assert.False(result.IsFailedResult(KVTest, KV.Result2));
            Assert.False(result.IsFailedTest(EPFS));
            Assert.Equal("КВ, ОГ-1", result.GetFailedTestsString());
            Assert.Equal("ОГ-1", result.GetFailedTestsString(KVTest));
            // A value that is not a number, and an unknown operator such as ==, make validation
            // throw InvalidOperationException instead of counting as a failure.
            Assert.Throws<InvalidOperationException>(() => validation.Validate(group("A1", results(KVTest, (KV.Result2, "тридцать")))));
            Assert.Throws<InvalidOperationException>(() => new TestValidation(KVTest).AddRule(KV.Result2, 1, "==").Validate(results(KVTest, (KV.Result2, 1))));
        }

        #region Metro PvkValidator

        /// <summary>
        /// A null kvRows leaves the KV results out, so the group looks like an incomplete session;
        /// otherwise KV gets the given row count and zero errors.
        /// </summary>
        private static TestGroupValidationResults validateMetro(string key, int epfsErrors, int? kvRows)
        {
            var tests = new List<Pelronix.Tests.TestResults> { results(EPFS, ("Общее количество ошибок", epfsErrors)) };
            if (kvRows.HasValue)
                tests.Add(results(KVTest, ("Количество просмотренных строк", kvRows.Value), ("Допущено ошибок", 0)));
            return new MetroPvkValidator(new TreeFactory()).Validate(group(key, tests.ToArray()), new MetroTestee());
        }

        [Fact]
        public void MetroValidatorGivesProfessionalGroupAndNextDate()
        {
            // Nine errors with 30 rows give group 1 and a next examination two years after
            // testing. Zero errors with 29 rows drop to group 2 with a one-year interval, so in
            // these cases the row count decides.
            var good = validateMetro("A1", epfsErrors: 9, kvRows: 30);
            Assert.Equal((1, new DateTime(2025, 4, 5)), (good.ProfessionalGroup, good.NextExaminationDate));
            Assert.StartsWith("Профессионально-важные качества в норме", good.Conclusion);

            var weak = validateMetro("A1", epfsErrors: 0, kvRows: 29);
            Assert.Equal((2, new DateTime(2024, 4, 5)), (weak.ProfessionalGroup, weak.NextExaminationDate));

            // Without KV there is no group or date and the conclusion reports incomplete testing;
            // a key with no Metro rules, such as G1, yields null.
            var partial = validateMetro("A1", epfsErrors: 0, kvRows: null);
            Assert.Equal(((int?)null, (DateTime?)null, "Тестирование проведено не в полном объеме"), (partial.ProfessionalGroup, partial.NextExaminationDate, partial.Conclusion));
            Assert.Null(validateMetro("G1", 0, 30));
        }

        [Fact]
        public void MetroValidatorA2GivesConclusionOnly()
        {
            // For A2 only a conclusion is given: 30 rows read as sufficient, 10 as a declining
            // tendency. A missing KV gives an empty conclusion rather than A1's incomplete
            // message.
            var sufficient = validateMetro("A2", epfsErrors: 0, kvRows: 30);
            Assert.Equal(((int?)null, "Достаточные функциональные возможности организма"), (sufficient.ProfessionalGroup, sufficient.Conclusion));
            Assert.StartsWith("Тенденция к снижению", validateMetro("A2", epfsErrors: 0, kvRows: 10).Conclusion);
            Assert.Equal(string.Empty, validateMetro("A2", epfsErrors: 0, kvRows: null).Conclusion);
        }

        #endregion

        #region Zenrorel results

        /// <summary>
        /// Only the communicative-features sten varies, so the coefficient moves with sten alone:
        /// the test expects 4 stens to give 1.3 and 3 stens 1.25.
        /// </summary>
        private static Pelronix.Tests.TestResults[] iolResults(int sten)
        {
            // КН = сумма десяти оценок / 10; при 10 стэнах (и УП 30, СВ 0) каждая оценка 3 балла, при 1 - 0 баллов
            return new[]
            {
                results(TestType.Аддикция_и_аддиктивное_поведение, ("Уровень проявления аддикции (УП)", 30), ("Степень выраженности аддикции (СВ)", 0)),
                results(TestType.Адаптивность, ("Адаптивные способности (в стэнах)", 10), ("Нервно-психическая устойчивость (в стэнах)", 10),
                                               ("Коммуникативные особенности (в стэнах)", sten), ("Моральная нормативность (в стэнах)", 1)),
                results(TestType.Тест_Уровень_субъективного_контроля_УСК, ("Общая интернальность", 1), ("Интернальность в области достижений", 1),
                                               ("Интернальность в ситуации неудачи", 1), ("Интернальность в области производственных отношений", 1)),
            };
        }

        [Fact]
        public void IolCoefficientUnder13Fails()
        {
            // A validation with no rules leaves the coefficient as the only thing that can fail:
            // 1.3 is in the norm, while 1.25 fails and puts КН in the failed list.
            var empty = new TestGroupValidation("G1");
            var norma = new ZenrorelValidationResults(empty.Validate(group("G1", iolResults(sten: 4))));
            Assert.Equal((1.3, true, 0, ""), (norma.IolValue.Value, norma.IsIolNorma.Value, norma.FailedTestsCount, norma.FailedTestsString));

            var low = new ZenrorelValidationResults(empty.Validate(group("G1", iolResults(sten: 3))));
            Assert.Equal((1.25, false, 1, "КН"), (low.IolValue.Value, low.IsIolNorma.Value, low.FailedTestsCount, low.FailedTestsString));

            // Dropping the third test leaves the coefficient uncomputed, so its value and norm
            // flag stay null.
            var none = new ZenrorelValidationResults(empty.Validate(group("G1", iolResults(4).Take(2).ToArray())));
            Assert.Equal(((double?)null, (bool?)null, false), (none.IolValue, none.IsIolNorma, none.ContainsPvPu));
        }

        [Fact]
        public void PvPuFlagsDependOnGroupKeys()
        {
            // The validation's own key is not compared with the results' key; the same rules run
            // on G1 and on the old group.
            var validation = new TestGroupValidation("any").AddRules(
                new TestValidation(PvPu).AddRule(PVPU.Result5, 2, "<=").AddRule(PVPU.Result10, 1, ">="),
                new TestValidation(KVTest).AddRule(KV.Result2, 30, ">="));
            // PVPU values 5 and 0 break both of its rules, and KV 10 breaks its rule.
            var tests = new[] { results(PvPu, (PVPU.Result5, 5), (PVPU.Result10, 0)), results(KVTest, (KV.Result2, 10)) };

            // For G1 both flags are false and counted separately, giving three. For old group
            // 272G3 the PV flag is still false but only ПУ is counted, giving two.
            var g1 = new ZenrorelValidationResults(validation.Validate(group("G1", tests)));
            Assert.Equal((true, false, false, 3, "КВ, ПВ, ПУ"), (g1.ContainsPvPu, g1.IsPvNorma.Value, g1.IsPuNorma.Value, g1.FailedTestsCount, g1.FailedTestsString));

            var old = new ZenrorelValidationResults(validation.Validate(group("272G3", tests)));
            Assert.Equal((true, false, 2, "КВ, ПУ"), (old.IsPvNorma.Value, old.IsPuNorma.Value, old.FailedTestsCount, old.FailedTestsString));
        }

        #endregion

        [Fact]
        public void PvkTableCountsSubnormalTests()
        {
            // OG is marked ignoreInPvk, so it still gets its own subnormal score but adds nothing
            // to the group's score.
            var table = new PvkTable
            {
                GroupRules = new List<PvkGroupRules>
                {
                    new PvkGroupRules("A1", new List<PvkTestRules>
                    {
                        new PvkTestRules(KVTest).AddGreaterThenRule("Строки", KV.Result2, 30).AddLessThenRule("Ошибки", KV.Result5, 5),
                        new PvkTestRules(OG, ignoreInPvk: true).AddLessThenRule("Глазомер", "Средний процент соотношения линий", 16),
                    })
                }
            };
            // Traced: 29 rows against a GreaterThen limit of 30 is subnormal, while 5 errors at a
            // LessThen limit of 5 is not. OG's 20.5 against 16 is subnormal but ignored, so the
            // group's score is 1.
            var res = table.ValidateTestGroup(group("A1",
                results(KVTest, (KV.Result2, 29), (KV.Result5, 5)),
                results(OG, ("Средний процент соотношения линий", 20.5f)),
                results(EPFS, ("Общее количество ошибок", 50))));

            Assert.Equal(1, res.SubnormalScore);
            Assert.Equal("Строки=29", string.Join(";", res[KVTest].SubnormalResults.Select(r => r.RuleTitle + "=" + r.Value)));
            Assert.Equal(1, res[OG].SubnormalScore);
            // Tests without rules, such as EPFS here, are left out of the result; a group without
            // rules yields null, and an empty table validates no group.
            Assert.False(res.ContainsResults(EPFS));
            Assert.Null(table.ValidateTestGroup(group("B1")));
            Assert.False(new PvkTable().CanValidateTestGroup("A1"));
        }
    }
}
