using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Network.Local;
using Pelronix.Network.Local.Master;
using Pelronix.Tests;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.LocalNetwork.ViewModels;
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

        private static readonly ZenrorelTestee Testee = new ZenrorelTestee { Id = 7, FullName = "Иванов Иван Иванович" };

        private class TreeFactory : ITestingTreeFactory
        {
            public TestingTreeGroupNode Node = new TestingTreeGroupNode("N1", "Машинист")
                .AddNode(new TestingTreeGroupNode("A1", "Группа А1").AddTest(EPFS).AddTest(KV))
                .AddNode(new TestingTreeGroupNode("A2", "Группа А2").AddTest(OG, true).AddTest(KV, true));

            public TestingTreeMetadata GetMetadata() => new TestingTreeMetadata();
            public TestingTree GetTestingTree() => null;
            public TestingTreeGroupNode GetTestingTreeNode(Testee testee) => Node;
        }

        private class Generator : ITestParametersGenerator
        {
            public TestParameter[] CreateTestParameters(Testee testee, TestType test) => new[] { new TestParameter("Testee", testee.FullName) };
        }

        // Контроллер со своими моделями представлений, как их собирает TestingPlanModule
        private static (TestingPlanController controller, TestingPlanViewModel views, TreeFactory tree) newPlan()
        {
            var parameters = new TestsParametersFactory();
            parameters.Register(KV, new Generator());
            var views = new TestingPlanViewModel(new TestingPlanTesteeInfoViewModel(), new TestingPlanTreeViewModel(), new TestingPlanTestsSelectionViewModel());
            var tree = new TreeFactory();
            return (new TestingPlanController(views, tree, parameters), views, tree);
        }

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

            var info = new TesteeShortInfo(Testee);
            controller.TesteeInfo = info;
            Assert.Same(info, views.TesteeInfo.SourceData);
            Assert.Same(factory.Node, tree.Nodes.Single());
            Assert.False(tree.AppendSelectedNodeCommand.CanExecute());

            append(views, "A1");
            append(views, "A1");
            Assert.True(controller.ContainTests);
            Assert.Equal(2, tests.SelectedTestsCount);

            // Необязательные испытания группы входят в план, только когда их отметили
            append(views, "A2");
            Assert.Equal(new[] { "A1" }, controller.GetTestingPlan().TestsGroups.Select(g => g.GroupKey));
            tests.TestsGroups[1].Tests.First().IsSelected = true;
            Assert.Equal(3, tests.SelectedTestsCount);

            var plan = controller.GetTestingPlan();
            Assert.Equal(new[] { "A1", "A2" }, plan.TestsGroups.Select(g => g.GroupKey));
            Assert.Equal("Группа А2", plan.TestsGroups.Last().GroupTitle);
            Assert.Equal(new[] { EPFS, KV, OG }, plan.TestsGroups.SelectMany(g => g.Tests).Select(t => t.TestType).ToArray());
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

            controller.Clear();
            Assert.Null(controller.TesteeInfo);
            Assert.Null(views.TesteeInfo.SourceData);
            Assert.Null(((TestingPlanTreeViewModel)views.TestsTree).Nodes);
            Assert.False(controller.ContainTests);

            controller.TesteeInfo = info;
            Assert.NotNull(((TestingPlanTreeViewModel)views.TestsTree).Nodes);
            Assert.Same(info, views.TesteeInfo.SourceData);
        }

        [Fact]
        public void EachRequestForWorkplacesStartsTheChoiceAgain()
        {
            var workplaces = new TestingPlanWorkplacesViewModel();
            var picked = new List<WorkplaceInfo>();
            workplaces.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ITestingPlanWorkplaces.SelectedWorkplace) && workplaces.SelectedWorkplace != null)
                    picked.Add(workplaces.SelectedWorkplace);
            };
            var workplace = new WorkplaceInfo("РМ 1", "127.0.0.1", false, ErrorFlags.None);

            workplaces.SetWorkplaces(new[] { workplace });
            workplaces.SelectedWorkplace = workplace;
            Assert.False(workplaces.IsOpen);
            workplaces.SetWorkplaces(new[] { workplace });
            workplaces.SelectedWorkplace = workplace;
            Assert.Equal(2, picked.Count);

            workplaces.SetWorkplaces(null);
            Assert.Null(workplaces.SelectedWorkplace);
            Assert.True(workplaces.IsOpen);
        }

        private static TestingPlan twoGroupsSharingATest() => new TestingPlan()
            .AddTestsGroup(new TestGroupRun { GroupKey = "G1" }.AddTest(new TestRun(EPFS)).AddTest(new TestRun(KV)))
            .AddTestsGroup(new TestGroupRun { GroupKey = "G2" }.AddTest(new TestRun(KV)));

        // Прокси создается вне контекста синхронизации теста: его события приходят из пула потоков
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
            workplace.TestStarted += (s, e) => started.Add((e.TestRun.TestType, workplace.Progress.CompleteTestsCount));
            workplace.TestComplete += (s, e) => completed.Add(e.Results.Test);
            workplace.TestingPlanComplete += (s, e) => { end = e; done.Set(); };
            var info = new TesteeShortInfo(Testee);

            workplace.RunTesting(info, twoGroupsSharingATest());
            Assert.True(workplace.IsBusy);
            Assert.Equal(2, workplace.Progress.TotalTestsCount);
            Assert.Equal(Metadata.GetTestName(EPFS), workplace.Progress.CurrentTestTitle);
            Assert.Equal(Metadata.GetTestName(KV), workplace.Progress.NextTestTitle);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));

            Assert.Equal(new[] { (EPFS, 0), (KV, 1) }, started);
            Assert.Equal(new[] { EPFS, KV }, completed.ToArray());
            Assert.Null(end.ErrorTest);
            Assert.Same(info, end.Testee);
            Assert.False(workplace.IsBusy);
            Assert.All(workplace.TestingPlan.TestsGroups.SelectMany(g => g.Tests), t => Assert.True(t.IsComplete));

            // Отчеты испытуемого доступны и после плана
            TesteeShortInfo reports = null;
            workplace.ShowTesteeReports += (s, e) => reports = e.Testee;
            workplace.ShowTesteeReportsCommand.Execute();
            Assert.Same(info, reports);
        }

        [Fact]
        public void BreakingEndsThePlanAtOnceAndOnlyWhileBusy()
        {
            var workplace = newWorkplace();
            var ends = 0;
            workplace.TestingPlanComplete += (s, e) => ends++;
            Assert.False(workplace.BreakTestCommand.CanExecute());

            workplace.RunTesting(new TesteeShortInfo(Testee), twoGroupsSharingATest());
            Assert.True(workplace.BreakTestCommand.CanExecute());
            workplace.BreakTestCommand.Execute();
            workplace.BreakTesting();

            Assert.Equal(1, ends);
            Assert.False(workplace.IsBusy);
            Assert.Equal(0, workplace.Progress.TotalTestsCount);
        }
    }
}
