/*
 * Checks the testing plan from three sides. The controller and view models build the plan from
 * tree groups, with a parameter generator registered for KV only. The workplace view model runs a
 * plan through a client proxy and reports progress. A listener saves each finished test into a
 * fresh SQLite database: Saving signs in, subscribes the listener to its own event aggregator, and
 * lets tests publish start, complete and disconnect events. The tests then inspect stored groups,
 * testee-under-test flags and error messages. The shared two-group plan lists KV in both groups,
 * which shows how one run is used by every group containing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Pelronix.Network.Local;
using Pelronix.Network.Local.Master;
using Pelronix.Tests;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Events;
using Pelronix.Wpf.Master.Modules.LocalNetwork.ViewModels;
using Pelronix.Wpf.Master.Modules.Testees;
using Pelronix.Wpf.Master.Modules.Testees.EventListeners;
using Pelronix.Wpf.Master.Modules.TestingPlan;
using Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels;
using Xunit;
using TestingPlanViewModel = Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels.TestingPlanViewModel;

namespace Pelronix.UnitTests
{
    // План испытаний (012 TestingPlan) и его выполнение на рабочем месте (012 LocalNetwork)
    public class TestingPlanTests
    {
        private const TestType EPFS = TestType.Готовность_к_тестированию_ЭПФС;
        private const TestType KV = TestType.Концентрация_внимания_КВ;
        private const TestType OG = TestType.Оценка_глазомера_ОГ;

        private static readonly ZenrorelTestee Testee = new ZenrorelTestee { Id = 7, FullName = "Иванов" };

        private class TreeFactory : ITestingTreeFactory
        {
            /// <summary>
            /// A2 adds its tests with the optional flag set, so they join the plan only when
            /// selected.
            /// </summary>
            public TestingTreeGroupNode Node = new TestingTreeGroupNode("N1", "N1")
                .AddNode(new TestingTreeGroupNode("A1", "A1").AddTest(EPFS).AddTest(KV))
                .AddNode(new TestingTreeGroupNode("A2", "A2").AddTest(OG, true).AddTest(KV, true));

            public TestingTreeMetadata GetMetadata() => new TestingTreeMetadata();
            public TestingTree GetTestingTree() => null;
            public TestingTreeGroupNode GetTestingTreeNode(Testee testee) => Node;
        }

        private class Generator : ITestParametersGenerator
        {
            public TestParameter[] CreateTestParameters(Testee testee, TestType test) => new[] { new TestParameter("Testee", testee.FullName) };
        }

        // Контроллер и модели, как их собирает TestingPlanModule
        private static (TestingPlanController controller, TestingPlanViewModel views, TreeFactory tree) newPlan()
        {
            var parameters = new TestsParametersFactory();
            parameters.Register(KV, new Generator());
            var views = new TestingPlanViewModel(new TestingPlanTesteeInfoViewModel(), new TestingPlanTreeViewModel(), new TestingPlanTestsSelectionViewModel());
            var tree = new TreeFactory();
            return (new TestingPlanController(views, tree, parameters), views, tree);
        }

        /// <summary>
        /// Picks a group under the single root node and runs the append command, as a user
        /// selecting a node would.
        /// </summary>
        private static void append(TestingPlanViewModel views, string key)
        {
            var tree = (TestingPlanTreeViewModel)views.TestsTree;
            tree.SelectedNode = tree.Nodes.Single().GetNode(key);
            tree.AppendSelectedNodeCommand.Execute();
        }

        [Fact]
        public void PlanIsBuiltFromAppendedGroupsWithTheirParameters()
        {
            var (controller, views, factory) = newPlan();
            var tree = (TestingPlanTreeViewModel)views.TestsTree;
            var tests = (TestingPlanTestsSelectionViewModel)views.Tests;

            // Setting the testee fills the tree with that testee's node; until a node is selected,
            // the append command cannot run.
            controller.TesteeInfo = new TesteeShortInfo(Testee);
            Assert.Same(factory.Node, tree.Nodes.Single());
            Assert.False(tree.AppendSelectedNodeCommand.CanExecute());

            // Appending A1 twice still counts two selected tests, and A2 later becomes the second
            // group, so a group already appended is not added again.
            append(views, "A1");
            append(views, "A1");
            Assert.True(controller.ContainTests);
            Assert.Equal(2, tests.SelectedTestsCount);

            // Необязательные испытания - только отмеченные
            append(views, "A2");
            // Right after A2 is appended none of its optional tests is selected, so the plan still
            // holds only A1.
            Assert.Equal(new[] { "A1" }, controller.GetTestingPlan().TestsGroups.Select(g => g.GroupKey));
            tests.TestsGroups[1].Tests.First().IsSelected = true;
            Assert.Equal(3, tests.SelectedTestsCount);

            var plan = controller.GetTestingPlan();
            Assert.Equal(new[] { "A1", "A2" }, plan.TestsGroups.Select(g => g.GroupKey));
            Assert.Equal(new[] { EPFS, KV, OG }, plan.TestsGroups.SelectMany(g => g.Tests).Select(t => t.TestType).ToArray());
            // KV, the last test of A1, is the only test with a registered generator, so it carries
            // the testee's name and EPFS keeps null parameters.
            Assert.Equal(Testee.FullName, plan.TestsGroups.First().Tests.Last().Parameters.Single().StringValue);
            Assert.Null(plan.TestsGroups.First().Tests.First().Parameters);
        }

        [Fact]
        public void ClearedPlanStartsAgainForTheSameTestee()
        {
            var (controller, views, _) = newPlan();
            var info = new TesteeShortInfo(Testee);
            controller.TesteeInfo = info;
            append(views, "A1");

            // Clear drops the testee, the view's source data and the tests; setting the same info
            // again rebuilds the tree.
            controller.Clear();
            Assert.Null(controller.TesteeInfo);
            Assert.Null(views.TesteeInfo.SourceData);
            Assert.False(controller.ContainTests);

            controller.TesteeInfo = info;
            Assert.NotNull(((TestingPlanTreeViewModel)views.TestsTree).Nodes);
            Assert.Same(info, views.TesteeInfo.SourceData);
        }

        /// <summary>
        /// KV is in both groups, so the plan lists three entries but two distinct tests.
        /// </summary>
        private static TestingPlan twoGroupsSharingATest() => new TestingPlan()
            .AddTestsGroup(new TestGroupRun { GroupKey = "G1" }.AddTest(new TestRun(EPFS)).AddTest(new TestRun(KV)))
            .AddTestsGroup(new TestGroupRun { GroupKey = "G2" }.AddTest(new TestRun(KV)));

        // Прокси вне контекста синхронизации теста: события из пула потоков
        private static WorkplaceViewModel newWorkplace() =>
            new WorkplaceViewModel(Task.Run(() => new UpdkClientProxy("РМ 1", "127.0.0.1")).Result);

        [Fact]
        public void WorkplaceRunsEachTestOfThePlanOnceWithProgress()
        {
            var workplace = newWorkplace();
            var started = new List<(TestType test, int complete)>();
            var completed = new List<TestType>();
            WorkplaceViewModel.TestingPlanCompleteEventArgs end = null;
            var done = new ManualResetEventSlim();
            // Records the completed count at each start, showing that progress advances only after
            // a test finishes.
            workplace.TestStarted += (s, e) => started.Add((e.TestRun.TestType, workplace.Progress.CompleteTestsCount));
            workplace.TestComplete += (s, e) => completed.Add(e.Results.Test);
            workplace.TestingPlanComplete += (s, e) => { end = e; done.Set(); };
            var info = new TesteeShortInfo(Testee);

            workplace.RunTesting(info, twoGroupsSharingATest());
            Assert.True(workplace.IsBusy);
            // The total is 2 although the plan lists three entries, since the KV shared by G1 and
            // G2 runs once.
            Assert.Equal(2, workplace.Progress.TotalTestsCount);
            Assert.Equal(Metadata.GetTestName(EPFS), workplace.Progress.CurrentTestTitle);
            Assert.Equal(Metadata.GetTestName(KV), workplace.Progress.NextTestTitle);
            // The run goes on in the background, so the test waits for the event that
            // TestingPlanComplete sets.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));

            Assert.Equal(new[] { (EPFS, 0), (KV, 1) }, started);
            Assert.Equal(new[] { EPFS, KV }, completed.ToArray());
            Assert.Null(end.ErrorTest);
            Assert.False(workplace.IsBusy);
            // Every entry is marked complete, including the KV in G2 that was not run separately.
            Assert.All(workplace.TestingPlan.TestsGroups.SelectMany(g => g.Tests), t => Assert.True(t.IsComplete));

            // Отчеты испытуемого доступны и после плана
            TesteeShortInfo reports = null;
            workplace.ShowTesteeReports += (s, e) => reports = e.Testee;
            workplace.ShowTesteeReportsCommand.Execute();
            Assert.Same(info, reports);

            // Тот же план, запущенный снова, проходит заново
            started.Clear();
            done.Reset();
            // The plan handed back in the completion event runs again from zero, so completion
            // flags from the first run make no test skip.
            workplace.RunTesting(info, end.TestingPlan);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { (EPFS, 0), (KV, 1) }, started);
        }

        [Fact]
        public void BreakingEndsThePlanAtOnceAndOnlyWhileBusy()
        {
            var workplace = newWorkplace();
            var ends = 0;
            workplace.TestingPlanComplete += (s, e) => ends++;
            // The break command is disabled while idle and enabled as soon as a plan runs.
            Assert.False(workplace.BreakTestCommand.CanExecute());

            workplace.RunTesting(new TesteeShortInfo(Testee), twoGroupsSharingATest());
            Assert.True(workplace.BreakTestCommand.CanExecute());
            // Breaking twice, through the command and directly, raises TestingPlanComplete once
            // and ends the busy state without waiting for the proxy.
            workplace.BreakTestCommand.Execute();
            workplace.BreakTesting();

            Assert.Equal(1, ends);
            Assert.False(workplace.IsBusy);
        }

        /// <summary>
        /// Records SetTesteeUnderTest calls by testee id, so tests can check when a testee is
        /// marked busy or free; the other members are stubs.
        /// </summary>
        private class Selection : ITesteeSelection
        {
            public readonly Dictionary<int, bool> UnderTest = new Dictionary<int, bool>();
            public event PropertyChangedEventHandler PropertyChanged;
            public Testee SelectedTestee { get; set; }
            public bool IsSelectedTesteeBusy { get; }
            public TesteeShortInfo GetSelectedTesteeShortInfo() => null;
            public IEnumerable<TesteeShortInfo> GetAllTesteesShortInfo() => null;
            public void SetTesteeUnderTest(int testeeId, bool isUnderTest) => UnderTest[testeeId] = isUnderTest;
        }

        private class Updater : ITesteeDataUpdater
        {
            public readonly List<TestGroupInfo> Groups = new List<TestGroupInfo>();
            public void UpdateTesteeData(TestGroupInfo group) => Groups.Add(group);
        }

        private class Messages : IInteractionService
        {
            /// <summary>
            /// Collects error messages instead of showing them, so tests can count them.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            public IInteractionService Register<TInteraction, TView>() where TView : new() => this;
            public void ShowInteractionModel(object interaction, Action onClosed, bool isModal = true) { }
            public void ShowErrorMessage(string message, object owner = null, bool isModal = true) => Errors.Add(message);
        }

        // Сохранение результатов, как его собирает TesteesModule, над БД
        private class Saving
        {
            public readonly EventAggregator Events = new EventAggregator();
            public readonly Selection Selection = new Selection();
            public readonly Updater Updater = new Updater();
            public readonly Messages Messages = new Messages();
            public readonly ITestResultsRepository Results;
            public readonly ZenrorelTestee Testee = new ZenrorelTestee { FullName = "Петров", BirthDate = new DateTime(1980, 5, 17), RegistrationDate = DateTime.Today };
            public readonly WorkplaceInfo Workplace = new WorkplaceInfo("РМ 1", "127.0.0.1", true, ErrorFlags.None);

            public Saving()
            {
                // Each instance uses a new folder under the temp path, so tests never share a
                // database file.
                var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pelronix-" + Guid.NewGuid().ToString("N")));
                var db = new ZenrorelDatabase(Path.Combine(folder.FullName, "Data.db"));
                db.Open();
                new ZenrorelTesteesRepository(db.Data, null).Add(Testee);
                Results = new TestResultsRepository(db.Data);
                var authorization = new AuthorizationManager(new UsersRepository(db.Data));
                authorization.SignIn("Администратор", "123");

                new TestStartStopListener(Selection, new TestResultsSaveStrategy(Results, authorization), Updater, Messages).Subscribe(Events);
            }

            public TesteeShortInfo Start(TestingPlan plan)
            {
                var info = new TesteeShortInfo(Testee);
                // Publishes the start of the plan, then the start of its first test, as at the
                // beginning of a session on a workplace.
                Events.GetEvent<StartTestingEvent>().Publish(new StartTestingEventData { TestingInfo = new TestingInfo(Workplace, info, plan) });
                Events.GetEvent<TestStartedEvent>().Publish(new TestStartedEventData(new TestStartedInfo(info, plan.TestsGroups.First().Tests.First(), Workplace)));
                return info;
            }

            public void Complete(TesteeShortInfo info, TestType test, bool failed = false)
            {
                // The begin time is fixed; with failed set, the error key marks the results as a
                // failed run.
                var results = new Pelronix.Tests.TestResults(test) { BeginTime = new DateTime(2024, 3, 4, 10, 0, 0) };
                if (failed)
                    results.AddValue(new TestResultValue(Pelronix.Tests.TestResults.ErrorKey, "сбой"));
                Events.GetEvent<TestCompleteEvent>().Publish(new TestCompleteEventData(info, results, Workplace));
            }

            /// <summary>
            /// Reads back each stored group of the testee with the test types of its results.
            /// </summary>
            public IEnumerable<(string group, TestType[] tests)> Stored() => Results.GetGroups(Testee.Id)
                .Select(g => (g.GroupKey, Results.GetGroupResults(g.Id).Select(r => r.TestType).ToArray())).ToArray();
        }

        [Fact]
        public void ResultsAreSavedPerTestAndEachGroupOnceWhenComplete()
        {
            var saving = new Saving();
            var info = saving.Start(twoGroupsSharingATest());
            // Starting the plan marks the testee as under test.
            Assert.True(saving.Selection.UnderTest[saving.Testee.Id]);

            saving.Complete(info, EPFS);
            // OG is not in the plan and is marked failed, so nothing is stored for it; only EPFS
            // reaches G1, and no group is complete yet.
            saving.Complete(info, OG, failed: true);
            Assert.Equal(new[] { ("G1", new[] { EPFS }) }, saving.Stored());
            Assert.Empty(saving.Updater.Groups);

            // Один прогон теста сохраняется в каждую группу плана, где он есть
            saving.Complete(info, KV);
            // The KV result completes both groups, so each is passed to the updater once, G1 with
            // both of its results.
            Assert.Equal(new[] { ("G1", new[] { EPFS, KV }), ("G2", new[] { KV }) }, saving.Stored());
            Assert.Equal(new[] { "G1", "G2" }, saving.Updater.Groups.Select(g => g.TestGroup.GroupKey));
            Assert.Equal(new[] { EPFS, KV }, saving.Updater.Groups.First().TestResults.Select(r => r.Test).ToArray());
            Assert.Empty(saving.Messages.Errors);
        }

        [Fact]
        public void ATestTwiceInAGroupCompletesItWithOneRun()
        {
            var saving = new Saving();
            // KV listed twice in one group is satisfied by one result, so the group is stored and
            // updated once.
            var info = saving.Start(new TestingPlan().AddTestsGroup(new TestGroupRun { GroupKey = "G1" }.AddTest(new TestRun(KV)).AddTest(new TestRun(KV))));

            saving.Complete(info, KV);
            Assert.Equal(new[] { ("G1", new[] { KV }) }, saving.Stored());
            Assert.Equal("G1", saving.Updater.Groups.Single().TestGroup.GroupKey);
        }

        [Fact]
        public void TestingIsResetOnlyForTheTesteeWhoseTestingEnded()
        {
            var saving = new Saving();
            var info = saving.Start(twoGroupsSharingATest());

            // Отключение свободного рабочего места не называет испытуемого
            saving.Events.GetEvent<WorkplaceDisconnectedEvent>().Publish(new WorkplaceDisconnectedEventData { Workplace = saving.Workplace });
            // After a disconnect that names no testee, the session goes on: the testee stays under
            // test and EPFS is saved.
            saving.Complete(info, EPFS);
            Assert.True(saving.Selection.UnderTest[saving.Testee.Id]);
            Assert.Single(saving.Stored());

            // A disconnect naming the testee ends the session: the flag is cleared, and a later KV
            // result is not saved but produces one error message.
            saving.Events.GetEvent<WorkplaceDisconnectedEvent>().Publish(new WorkplaceDisconnectedEventData { Workplace = saving.Workplace, Testee = saving.Testee });
            Assert.False(saving.Selection.UnderTest[saving.Testee.Id]);
            saving.Complete(info, KV);
            Assert.Single(saving.Messages.Errors);
            Assert.Equal(new[] { EPFS }, saving.Stored().Single().tests);

            // Завершение нового плана тоже сбрасывает
            info = saving.Start(twoGroupsSharingATest());
            // A plan-complete event also clears the flag, even with a null plan in the testing
            // info.
            saving.Events.GetEvent<TestingPlanCompleteEvent>().Publish(new TestingPlanCompleteEventData(new TestingInfo(saving.Workplace, info, null), null));
            Assert.False(saving.Selection.UnderTest[saving.Testee.Id]);
        }
    }
}
