/*
 * Tests the Zenrorel compatibility module and its report texts as the modules connect them: which
 * employees qualify, the compatibility table for a selected testee, and linking and unlinking a
 * candidate through the pin store. It also covers the criteria that compare two candidates, the
 * parameters of the compatibility poll, and the editing, hiding and selecting of report texts
 * along with the choice of report type. Database tests each open their own database in a fresh
 * temporary folder, so no state passes from one test to another. Helpers build employees and Leary
 * and poll results and save them under one group; assertions then read everything back through the
 * view models and commands the UI uses.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Pelronix.Customers.Zenrorel.Compatibility;
using Pelronix.Customers.Zenrorel.Compatibility.ViewModels;
using Pelronix.Customers.Zenrorel.Reports.Commands;
using Pelronix.Customers.Zenrorel.Reports.ViewModels;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Pelronix.Tests;
using Pelronix.Tests.ResultParsers.Compatibility;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.Compatibility;
using Pelronix.Wpf.Master.Modules.Compatibility.Commands;
using Pelronix.Wpf.Master.Modules.Compatibility.ViewModels;
using Pelronix.Wpf.Master.Modules.Reports;
using Xunit;
using BaseReportsTree = Pelronix.Wpf.Master.Modules.Reports.ViewModels.ReportsTreeViewModel;
using LearyKeys = Pelronix.Tests.Metadata.Tests.Тест_Лири.Keys;
using TestResults = Pelronix.Tests.TestResults;

namespace Pelronix.UnitTests
{
    // Совместимость (004, 012 Compatibility) и тексты отчётов Зенрорел (005) так, как их связывают модули
    public class CompatibilityReportsTests
    {
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no dashes) makes the folder name unique, so each
        /// call yields a path no other test touches; the folder is left in place afterwards.
        /// </summary>
        private static string newFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pelronix-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Open is called before returning, so callers can build repositories over db.Data straight
        /// away.
        /// </summary>
        private static ZenrorelDatabase openDatabase()
        {
            var db = new ZenrorelDatabase(Path.Combine(newFolder(), "Data.db"));
            db.Open();
            return db;
        }

        /// <summary>
        /// Builds an unsaved testee. Profession and traffic ids pick the suitability case, pvkGroup
        /// null means no group assigned, and years puts EmploymentDate that many years before today
        /// for the experience criterion. Column becomes "К-" plus the name, which the table test
        /// reads back as ColumnNumber.
        /// </summary>
        private static ZenrorelTestee employee(string name, int profession, int traffic, int? pvkGroup = 1, int years = 5) => new ZenrorelTestee
        {
            FullName = name, BirthDate = new DateTime(1980, 1, 1), RegistrationDate = DateTime.Today, ProfessionId = profession, TrafficId = traffic,
            Column = "К-" + name, TC = "", VulnerablePVK = "", PersonnalNumber = "", PVKGroup = pvkGroup, EmploymentDate = DateTime.Today.AddYears(-years)
        };

        /// <summary>
        /// Factors 2 to 6 are fixed at 9, so only factor 1 differs between calls (10, 12, 13 and 9
        /// in these tests).
        /// </summary>
        private static TestResults leary(int factor1) => new TestResults(TestType.Тест_Лири)
            .AddValue(new TestResultValue(LearyKeys.Factor1, factor1)).AddValue(new TestResultValue(LearyKeys.Factor2, 9))
            .AddValue(new TestResultValue(LearyKeys.Factor3, 9)).AddValue(new TestResultValue(LearyKeys.Factor4, 9))
            .AddValue(new TestResultValue(LearyKeys.Factor5, 9)).AddValue(new TestResultValue(LearyKeys.Factor6, 9));

        /// <summary>
        /// The answers string holds result:id pairs, each ended by ';', for example
        /// "Agree:2;NoMatter:3;".
        /// </summary>
        private static TestResults poll(string answers) => new TestResults(TestType.Опрос_совместимости)
            .AddValue(new TestResultValue(Metadata.Tests.Опрос_совместимости.Keys.Compatibility, answers));

        /// <summary>
        /// The group is added first so it has an Id, and each result then takes that Id as
        /// TestGroupId. UserId 1 is the administrator the database seeds. With no tests passed, the
        /// group is saved empty, which the report-text test relies on.
        /// </summary>
        private static int saveResults(ITestResultsRepository results, Testee testee, params TestResults[] tests)
        {
            var group = new TestGroup { GroupKey = "CP", TesteeId = testee.Id, UserId = 1, TestingDate = DateTime.Today };
            results.Add(group);
            foreach (var test in tests)
                results.Add(new Pelronix.Data.Entities.TestResults { TestGroupId = group.Id, TestType = test.Test, Data = test });
            return group.Id;
        }

        [Fact]
        public void SuitableTesteesAreMachinistsAndAssistantsOnTrafficWithAssistants()
        {
            // Two suitable cases followed by three unsuitable ones: the same professions on other
            // traffic ids, and a third profession.
            Assert.True(CompatibilityCondition.IsSuitable(employee("М", 1, 1)));
            Assert.True(CompatibilityCondition.IsSuitable(employee("П", 2, 6)));
            Assert.False(CompatibilityCondition.IsSuitable(employee("М", 1, 2)));
            Assert.False(CompatibilityCondition.IsSuitable(employee("П", 2, 7)));
            Assert.False(CompatibilityCondition.IsSuitable(employee("Д", 5, 1)));
            // The target profession swaps machinist and assistant in both directions.
            Assert.Equal(CompatibilityCondition.Assistant, CompatibilityCondition.GetTargetProfessionId(CompatibilityCondition.Machinist));
            Assert.Equal(CompatibilityCondition.Machinist, CompatibilityCondition.GetTargetProfessionId(CompatibilityCondition.Assistant));
        }

        [Fact]
        public void CompatibilityOfTheSelectedTesteeIsShownAndACandidateLinkedAndUnlinked()
        {
            var db = openDatabase();
            var testees = new ZenrorelTesteesRepository(db.Data, null);
            var results = new TestResultsRepository(db.Data);
            var machinist = employee("Машинист", 1, 1);
            var best = employee("Лучший", 2, 1);
            // The candidates cover the cases the table filters: full data, no PVK group, other
            // traffic, archived, and a second employee of the selected testee's own profession.
            var noGroup = employee("Без группы", 2, 1, pvkGroup: null);
            var otherTraffic = employee("Другой вид движения", 2, 3);
            var archived = employee("В архиве", 2, 1);
            archived.Removed = true;
            foreach (var t in new[] { machinist, best, noGroup, otherTraffic, archived, employee("Машинист 2", 1, 1) })
                testees.Add(t);
            // The machinist agrees about best and is indifferent to noGroup; best answers NoMatter
            // about the machinist.
            saveResults(results, machinist, leary(10), poll($"Agree:{best.Id};NoMatter:{noGroup.Id};"));
            saveResults(results, best, leary(12), poll($"NoMatter:{machinist.Id};"));

            // Pins live in their own database file, separate from Data.db.
            var pins = new PinnedTesteesRepository(Path.Combine(newFolder(), "Data.Compatibility.db"));
            pins.Open();
            var viewModel = new ZenrorelCompatibilityViewModel(new UpdkRepositories(testees, results, new UsersRepository(db.Data)), pins);
            viewModel.SetTestee(new TesteeShortInfo(machinist));

            var rows = viewModel.GetCompatibilityInfo().ToArray();
            // Only these two appear, in this order; the other-traffic, archived and
            // second-machinist testees are not listed, while a missing PVK group still lists the
            // candidate.
            Assert.Equal(new[] { "Лучший", "Без группы" }, rows.Select(r => r.FullName));
            // The best candidate has all four criteria true with Score 4; the candidate without a
            // group has PVK false and Score 1.
            Assert.Equal((true, true, true, true, 4, "К-Лучший"),
                (rows[0].CompatibleByPvk, rows[0].CompatibleByExpirience, rows[0].CompatibleByLeary, rows[0].CompatibleBySociometric, rows[0].Score, rows[0].ColumnNumber));
            Assert.Equal((false, 1), (rows[1].CompatibleByPvk, rows[1].Score));
            Assert.False(viewModel.IsEmpty);

            var link = new LinkEmployeesCommand(viewModel, pins);
            var unlink = new UnlinkEmployeesCommand(viewModel, pins);
            // Linking needs a selected row, so it is disabled until one is chosen.
            Assert.False(link.CanExecute(null));
            viewModel.CompatibilityTable.SelectedItem = rows[0];
            Assert.True(link.CanExecute(null));
            link.Execute(null);
            Assert.Equal(best.Id, viewModel.AttachedTestee.Id);
            // The pin is stored as a pair, so looking up the candidate returns the machinist.
            Assert.Equal(machinist.Id, pins.GetTesteePin(best.Id));
            // Once a testee is attached, link is disabled and unlink enabled.
            Assert.False(link.CanExecute(null));
            Assert.True(unlink.CanExecute(null));
            unlink.Execute(null);
            Assert.Null(viewModel.AttachedTestee);
            // Unlinking clears both the attached testee and the stored pin seen from the
            // machinist's side.
            Assert.Null(pins.GetTesteePin(machinist.Id));

            var unassigned = employee("Новый", 2, 1, pvkGroup: null);
            testees.Add(unassigned);
            viewModel.SetTestee(new TesteeShortInfo(unassigned));
            // A testee without a PVK group gets this message instead of a table, and the view
            // model reports itself empty.
            Assert.Equal("Группа не присвоена. Совместимость недоступна", viewModel.TesteeInfo.Message);
            Assert.True(viewModel.IsEmpty);
            Assert.Empty(viewModel.GetCompatibilityInfo());
        }

        [Fact]
        public void CandidateComparisonNeedsExperienceLearyNormsAndNoRejection()
        {
            // The selected testee has zero years of service and Leary factor 1 of 12; its Id 1 is
            // what candidates' poll answers refer to.
            var testee = new CompatibilityGroupResults { Testee = employee("И", 1, 1, years: 0), Leary = leary(12), Poll = new AnswerInfo[0] };
            testee.Testee.Id = 1;
            // Every candidate gets Id 2, the id the testee's own poll answers refer to, and the
            // testee is passed first.
            Func<ZenrorelTestee, TestResults, AnswerInfo[], CompatibilityInfoViewModel> compare = (candidate, learyResults, answers) =>
            {
                candidate.Id = 2;
                return new CompatibilityInfoViewModel(testee, new CompatibilityGroupResults { Testee = candidate, Leary = learyResults, Poll = answers });
            };

            // Two novices: experience is false, Leary 12 against 13 is false, and the candidate
            // agreeing about id 1 with an empty testee poll makes sociometric true; Score is 2.
            var novices = compare(employee("К", 2, 1, years: 0), leary(13), new[] { new AnswerInfo(1, PollResult.Agree) });
            Assert.Equal((true, false, false, true, 2), (novices.CompatibleByPvk, novices.CompatibleByExpirience, novices.CompatibleByLeary, novices.CompatibleBySociometric, novices.Score));

            // Now the testee disagrees about candidate 2, so sociometric turns false even though
            // the candidate agrees; a null Leary gives Leary false, and one year against zero
            // still fails experience.
            testee.Poll = new[] { new AnswerInfo(2, PollResult.Disagree), new AnswerInfo(3, PollResult.Agree) };
            var rejected = compare(employee("К", 2, 1, years: 1), null, new[] { new AnswerInfo(1, PollResult.Agree) });
            Assert.Equal((true, false, false, 2), (rejected.CompatibleByExpirience, rejected.CompatibleByLeary, rejected.CompatibleBySociometric, rejected.Score));

            // A NoMatter answer from the testee combined with an empty candidate poll also fails
            // the sociometric criterion.
            testee.Poll = new[] { new AnswerInfo(2, PollResult.NoMatter) };
            Assert.False(compare(employee("К", 2, 1), leary(9), new AnswerInfo[0]).CompatibleBySociometric);
        }

        [Fact]
        public void CompatibilityPollNamesTheCandidatesOfTheTargetProfession()
        {
            var testees = new ZenrorelTesteesRepository(openDatabase().Data, null);
            // One assistant and two machinists on traffic 4, plus one machinist on traffic 5.
            var assistant = employee("Помощник", 2, 4);
            foreach (var t in new[] { assistant, employee("Машинист А", 1, 4), employee("Машинист Б", 1, 4), employee("Машинист В", 1, 5) })
                testees.Add(t);

            var parameters = new ZenrorelTestParametersGenerator(testees).CreateTestParameters(assistant, TestType.Опрос_совместимости);
            // The expected candidates are the two machinists on traffic 4, taken in the
            // repository's Get(false) order.
            var machinists = testees.Get(false).Where(t => t.FullName.StartsWith("Машинист ") && t.FullName != "Машинист В");

            Assert.Equal("Машинисты", parameters.Single(p => p.Key == "Title").StringValue);
            // Names joins "id - full name" entries with "; ".
            Assert.Equal(string.Join("; ", machinists.Select(t => $"{t.Id} - {t.FullName}")), parameters.Single(p => p.Key == "Names").StringValue);
            // For a machinist the poll is reversed and names the assistants.
            Assert.Equal("Помощники машинистов", new ZenrorelTestParametersGenerator(testees)
                .CreateTestParameters(machinists.First(), TestType.Опрос_совместимости).Single(p => p.Key == "Title").StringValue);
            // An employee who does not qualify gets null rather than an empty parameter list.
            Assert.Null(new ZenrorelTestParametersGenerator(testees).CreateTestParameters(employee("Д", 5, 1), TestType.Опрос_совместимости));
        }

        [Fact]
        public void ReportTextsAreAddedAndThoseInUseHiddenInsteadOfRemoved()
        {
            var db = openDatabase();
            IReportMessagesRepository messages = new ReportMessagesRepository(db.Data);
            var testee = employee("И", 1, 1);
            new ZenrorelTesteesRepository(db.Data, null).Add(testee);
            var groupId = saveResults(new TestResultsRepository(db.Data), testee);
            var editor = new EditReportMessagesViewModel();
            var add = new AddReportMessageCommand(messages, editor);
            var remove = new RemoveReportMessageCommand(messages, editor);

            editor.Conclusions.IsSelected = true;
            // The conclusions section is selected but no text has been entered, so adding is still
            // disabled.
            Assert.False(add.CanExecute(null));
            editor.Conclusions.EnteredText = "Годен";
            Assert.True(add.CanExecute(null));
            add.Execute(null);
            editor.Conclusions.EnteredText = "Годен с ограничениями";
            add.Execute(null);
            // Adding clears the input, ready for the next text.
            Assert.Equal(string.Empty, editor.Conclusions.EnteredText);
            var added = messages.GetMessages().Where(m => m.Text.StartsWith("Годен")).ToArray();
            // Both texts take the Conclusion type because that section was selected when they were
            // added.
            Assert.All(added, m => Assert.Equal(ReportMessageType.Conclusion, m.MessageType));

            // Тексты загружены в редактор, затем один из них выбран для группы (его свежая копия заблокирована)
            editor.SetMessages(added);
            var inUse = messages.GetMessages().Single(m => m.Id == added[1].Id);
            inUse.Locked = true;
            messages.Update(inUse);
            // The mapping ties the locked text to the saved group, so the text is in use.
            messages.Add(new ReportMessageMapping { MessageId = inUse.Id, TestGroupId = groupId });

            // Iterates over a copy, because each remove can change the Messages collection.
            foreach (var message in editor.Conclusions.Messages.ToArray())
            {
                editor.Conclusions.SelectedMessage = message;
                Assert.True(remove.CanExecute(null));
                remove.Execute(null);
            }

            // The unused text is deleted, while the one in use stays readable through its group
            // with CanBeSet false, hidden rather than removed.
            Assert.DoesNotContain(messages.GetMessages(), m => m.Id == added[0].Id);
            var hidden = messages.GetMessages(groupId).Single();
            Assert.Equal((added[1].Id, false), (hidden.Id, hidden.CanBeSet));
        }

        [Fact]
        public void SelectionDialogKeepsTheGroupsTextsEvenHidden()
        {
            var goal = new ReportMessage { Id = 1, Text = "Цель", MessageType = ReportMessageType.Goal };
            var hiddenConclusion = new ReportMessage { Id = 2, Text = "Скрытое", MessageType = ReportMessageType.Conclusion, Locked = true, CanBeSet = false };
            var selection = new SelectReportMessagesViewModel();

            selection.SetMessages(new[] { goal, hiddenConclusion });
            // Goals start with an automatic entry ahead of the stored texts.
            Assert.Equal(new[] { "Сформировать автоматически", "Цель" }, selection.Goals.Messages.Select(m => m.Text));
            Assert.Single(selection.Conclusions.Messages);
            // MessageSelected is already true right after SetMessages, before any selection is
            // made.
            Assert.True(selection.MessageSelected);

            // Only the hidden conclusion is in the selection, so conclusions select it while goals
            // stay on their UnselectMessage entry.
            selection.SetSelectedMessages(new[] { hiddenConclusion });
            Assert.Same(hiddenConclusion, selection.Conclusions.SelectedMessage.Entitie);
            Assert.False(selection.Conclusions.UnselectMessage.IsSelected);
            Assert.Same(selection.Goals.UnselectMessage, selection.Goals.SelectedMessage);
        }

        /// <summary>
        /// Stands in for the reports controller and counts UpdateReport calls, which the test uses
        /// to see whether a report type change triggered an update.
        /// </summary>
        private class Controller : IReportsController
        {
            public int Updates;
            public void ShowReports(TesteeShortInfo testee) { }
            public void UpdateReport() => Updates++;
            public UpdkRepositories DataRepositories { get; set; }
        }

        [Fact]
        public void ReportTypeIsChosenForGroupsWithATicketOnly()
        {
            var tree = new BaseReportsTree();
            var controller = new Controller();
            var settings = new ReportSettingsViewModel();
            // The result is not stored: the test depends only on the constructor connecting
            // settings, controller and tree.
            new Pelronix.Customers.Zenrorel.Reports.ViewModels.ReportsTreeViewModel(settings, controller, tree);
            // Id is the length of the key, so "G1" gets 2 and "272G1" gets 5; the test result's
            // TestGroupId of 2 therefore matches G1.
            Func<string, TestGroupReportsInfo> group = key => new TestGroupReportsInfo(new TestGroup { Id = key.Length, GroupKey = key }, key);
            var g1 = group("G1");
            g1.Tests.Add(new TestReportsInfo(new Pelronix.Data.Entities.TestResults { TestGroupId = 2, TestType = TestType.Тест_Лири }));
            tree.SetTestingResults(new[] { g1, group("272G1") });

            // Selecting G1 enables the settings, and changing the report type causes exactly one
            // update.
            tree.SelectNode(g1);
            Assert.True(settings.Enabled);
            settings.ReportType = ReportType.Brief;
            Assert.Equal(1, controller.Updates);

            // A test node's group becomes the selected results, yet the settings are disabled
            // there.
            tree.SelectNode(g1.Tests[0]);
            Assert.Same(g1, tree.SelectedResults.Group);
            Assert.False(settings.Enabled);
            tree.SelectNode(tree.TestsGroups[1]);
            Assert.False(settings.Enabled);
            // With settings disabled on the second group, a report type change triggers no update
            // and the count stays at 1.
            settings.ReportType = ReportType.Full;
            Assert.Equal(1, controller.Updates);
        }
    }
}
