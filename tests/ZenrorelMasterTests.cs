/*
 * Tests the testee register without a UI. It covers how the testing-tree factory picks a node and
 * merges custom groups, and how the PVK updater writes validation outcomes back to a stored
 * testee. It also covers the personnel, custom and common editor view models and their messages,
 * the register and archive lists as the repository changes, and user deactivation with sign-in.
 * Facts that need a database each call openDatabase, which creates a SQLite file in a new
 * temporary folder, so they share no rows. The helpers testee and results build minimal entities
 * and test results for these facts.
 */
using System;
using System.IO;
using System.Linq;
using Pelronix.Customers.Zenrorel.Master;
using Pelronix.Customers.Zenrorel.Master.ViewModels;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Pelronix.Tests;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Modules.Administration.Commands;
using Pelronix.Wpf.Master.Modules.Administration.ViewModels;
using Pelronix.Wpf.Master.Modules.Testees.ViewModels;
using Xunit;

namespace Pelronix.UnitTests
{
    // Реестр испытуемых Зенрорел (002) и то, на чем он стоит без WPF
    public class ZenrorelMasterTests
    {
        /// <summary>
        /// Only the profession and traffic ids vary, because those two ids are what the tree
        /// factory picks a node by.
        /// </summary>
        private static ZenrorelTestee testee(int professionId, int trafficId) =>
            new ZenrorelTestee { FullName = "Иванов Иван Иванович", ProfessionId = professionId, TrafficId = trafficId };

        /// <summary>
        /// In these rows professions 5, 6, 9, 10, 16, 17 and 24 pick their node with traffic 0 or
        /// 1, while for professions 1 to 4 the traffic id decides. Profession 1 with traffic 0 and
        /// the pair 25/12 both end at the node keyed Empty.
        /// </summary>
        [Theory]
        [InlineData(5, 1, "N8")]
        [InlineData(6, 1, "N9")]
        [InlineData(9, 0, "TN1")]
        [InlineData(10, 0, "TN2")]
        [InlineData(16, 0, "TN3")]
        [InlineData(17, 0, "TN4")]
        [InlineData(24, 0, "TN5")]
        [InlineData(1, 1, "N1")]
        [InlineData(2, 4, "N7")]
        [InlineData(3, 5, "N4")]
        [InlineData(4, 8, "N11")]
        [InlineData(1, 9, "N10")]
        [InlineData(1, 11, "N13")]
        [InlineData(1, 0, "Empty")]
        [InlineData(25, 12, "Empty")]
        public void TreeNodeIsChosenByProfessionThenTraffic(int professionId, int trafficId, string nodeKey)
        {
            Assert.Equal(nodeKey, new ZenrorelTestingTreeFactory().GetTestingTreeNode(testee(professionId, trafficId)).Key);
        }

        [Fact]
        public void CustomGroupGoesOnlyToTheTesteesTheHookPicks()
        {
            var factory = new ZenrorelTestingTreeFactory();
            // The same factory object is used through its hook interface to install custom groups
            // and the per-testee preview handler.
            ITestingTreeFactoryHook hook = factory;
            hook.SetCustomGroups(new[] { new TestingTreeGroupNode("CP", "Совместимость").AddTest(TestType.Опрос_совместимости) });
            // The handler runs on node lookup. Setting CustomGroupKeys attaches the named custom
            // groups to the node returned for that testee.
            hook.NodePreview += (o, e) =>
            {
                if (((ZenrorelTestee)e.Testee).ProfessionId == 1)
                    e.CustomGroupKeys = new[] { "CP" };
            };

            var picked = factory.GetTestingTreeNode(testee(1, 1));
            var other = factory.GetTestingTreeNode(testee(2, 1));

            // Both testees land on N1, but only the profession-1 testee gets CP. The node still
            // holds its own subgroup SN1.
            Assert.Equal("N1", picked.Key);
            Assert.NotNull(picked.GetNode("CP"));
            Assert.NotNull(picked.GetNode("SN1"));
            Assert.Equal("N1", other.Key);
            Assert.Null(other.GetNode("CP"));
            // The shared tree is left unchanged: under N1 there is no CP, but CP is listed under
            // Custom and is also found by key from the root.
            Assert.Null(factory.GetTestingTree().GetNode("N1").GetNode("CP"));
            Assert.NotNull(factory.GetTestingTree().GetNode("Custom").GetNode("CP"));
            Assert.NotNull(factory.GetTestingTree().GetNode("CP"));
        }

        private static ZenrorelDatabase openDatabase()
        {
            // A GUID-named folder per call gives each fact its own database file.
            var folder = Path.Combine(Path.GetTempPath(), "pelronix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var db = new ZenrorelDatabase(Path.Combine(folder, "Zenrorel.db"));
            db.Open();
            return db;
        }

        private static Pelronix.Tests.TestResults results(TestType test, DateTime date, params (string key, int value)[] values)
        {
            var results = new Pelronix.Tests.TestResults(test) { BeginTime = date, EndTime = date };
            // With no values given, one Результат value of 1 is added, so every result carries at
            // least one value.
            foreach (var (key, value) in values.DefaultIfEmpty(("Результат", 1)))
                results.AddValue(new TestResultValue(key, value));
            return results;
        }

        [Fact]
        public void PvkUpdaterWritesGroupDatesAndFailedTestsIntoTheTestee()
        {
            var db = openDatabase();
            var users = new UsersRepository(db.Data);
            var repositories = new UpdkRepositories(new ZenrorelTesteesRepository(db.Data, new TesteesPhotoRepository(db.Photos)),
                new TestResultsRepository(db.Data), users);
            // The updater records who examined the testee, so a user must be signed in first.
            // ExaminationUserId is compared with this user at the end.
            var authorization = new AuthorizationManager(users);
            Assert.True(authorization.SignIn("Администратор", "123"));
            var treeFactory = new ZenrorelTestingTreeFactory();
            var updater = new ZenrorelPvkUpdater(treeFactory, authorization, repositories);

            var worker = testee(1, 9);
            worker.Column = worker.TC = worker.PersonnalNumber = "1";
            repositories.Testees.Add(worker);
            var date = new DateTime(2024, 3, 1);

            // Группа не проверяется нормами (DynControl): испытуемый не меняется
            var dynControl = treeFactory.GetTestingTree().GetNode("DynControl");
            var run = new TestGroupRun { GroupKey = dynControl.Key, GroupTitle = dynControl.Title };
            updater.UpdateTesteeData(new TestGroupInfo(worker, run, dynControl.Tests.Select(t => results(t.Test, date)).ToArray(), date));
            // DynControl results go through the updater without changing the stored testee, so
            // PVKGroup stays null.
            Assert.Null(((ZenrorelTestee)repositories.Testees.GetById(worker.Id)).PVKGroup);

            // Закрытая группа 272G1 с КН ниже нормы (все баллы ИОЛ на нижней ступени)
            var group = treeFactory.GetTestingTree().GetNode("272G1");
            // Each test of 272G1 gets a default result, and three more tests are added whose
            // scores the comment above describes as КН below the norm.
            var groupResults = group.Tests.Select(t => results(t.Test, date)).Concat(new[]
            {
                results(TestType.Аддикция_и_аддиктивное_поведение, date, ("Уровень проявления аддикции (УП)", 100), ("Степень выраженности аддикции (СВ)", 9)),
                results(TestType.Адаптивность, date, ("Адаптивные способности (в стэнах)", 1), ("Нервно-психическая устойчивость (в стэнах)", 1),
                    ("Коммуникативные особенности (в стэнах)", 1), ("Моральная нормативность (в стэнах)", 1)),
                results(TestType.Тест_Уровень_субъективного_контроля_УСК, date, ("Общая интернальность", 1),
                    ("Интернальность в области достижений", 1), ("Интернальность в ситуации неудачи", 1),
                    ("Интернальность в области производственных отношений", 1))
            }).ToArray();
            run = new TestGroupRun { GroupKey = group.Key, GroupTitle = group.Title };
            updater.UpdateTesteeData(new TestGroupInfo(worker, run, groupResults, date));

            // Reads the testee back through a new repository with no photo repository, so the
            // asserts see what was stored, not the object in memory.
            var stored = (ZenrorelTestee)new ZenrorelTesteesRepository(db.Data, null).GetById(worker.Id);
            // The failing complete group gives group 2, the run date as the examination date, a
            // next date one year later, the signed-in user, and КН as the vulnerable quality.
            Assert.Equal(2, stored.PVKGroup);
            Assert.Equal(date, stored.ExaminationDate);
            Assert.Equal(date.AddYears(1), stored.NextExaminationDate);
            Assert.Equal(authorization.AuthorizedUser.Id, stored.ExaminationUserId);
            Assert.Equal("КН", stored.VulnerablePVK);

            // Ошибка (испытуемый не Зенрорел) записывается в журнал и не выходит наружу
            updater.UpdateTesteeData(new TestGroupInfo(new OtherTestee(), run, groupResults, date));
        }

        /// <summary>
        /// Its type differs from the testee type the updater expects; the fact passes only if
        /// updating it throws nothing out of UpdateTesteeData.
        /// </summary>
        private class OtherTestee : Testee
        {
        }

        [Fact]
        public void PersonnalEditorChecksNumberAndDatesAndWritesTheTestee()
        {
            var editor = new ZenrorelTesteePersonnalEditorViewModel();
            // SetData(null) starts a blank record, and the missing personnel number is the first
            // error reported.
            editor.SetData(null);
            Assert.True(editor.HasErrors);
            Assert.Equal("Не задан табельный номер", editor.LastError);

            // Padding is accepted here and trimmed on write, which the assert after UpdateEntitie
            // checks as "0042".
            editor.PersonnalNumber = " 0042 ";
            Assert.False(editor.HasErrors);
            // An employment date after today is an error.
            editor.EmploymentDate = DateTime.Today.AddDays(1);
            Assert.True(editor.HasErrors);
            editor.EmploymentDate = new DateTime(2010, 9, 1);
            editor.StartExperienceDate = new DateTime(2005, 6, 1);
            editor.MartialStatus = MaritalStatus.Married;
            editor.EducationGrade = EducationGrade.High;
            Assert.False(editor.HasErrors);

            var worker = new ZenrorelTestee();
            // Copies the trimmed number, both dates and both enum values into the given testee.
            editor.UpdateEntitie(worker);
            Assert.Equal(("0042", (DateTime?)new DateTime(2010, 9, 1), (DateTime?)new DateTime(2005, 6, 1), MaritalStatus.Married, EducationGrade.High),
                (worker.PersonnalNumber, worker.EmploymentDate, worker.StartExperienceDate, worker.MartialStatus, worker.EducationGrade));

            editor.SetData(new ZenrorelTestee { PersonnalNumber = "7" });
            // Unset dates load as null and unset education loads as NotSet.
            Assert.Equal(("7", (DateTime?)null, EducationGrade.NotSet), (editor.PersonnalNumber, editor.EmploymentDate, editor.EducationGrade));
        }

        [Fact]
        public void CustomEditorTakesProfessionAndTrafficFromTheTreeMetadata()
        {
            var editor = new ZenrorelTesteeCustomEditorViewModel(new ZenrorelTestingTreeFactory());
            // Both lists come from the tree metadata: 24 professions and 12 traffic types.
            Assert.Equal(24, editor.ProfessionTypes.Count());
            Assert.Equal(12, editor.TrafficTypes.Count());

            // Профессии нет в списке: сочетание неверно, сохранить нельзя
            editor.SetData(new ZenrorelTestee { ProfessionId = 0, TrafficId = 3, Column = "6А", TC = "2" });
            // Profession 0 is not in the list, so the pair is rejected even though Column and TC
            // are filled.
            Assert.True(editor.HasErrors);
            Assert.Equal("Некорректное сочетания профессии и типа движения", editor.LastError);

            // Profession 5 with the kept traffic 3 clears that error, and the empty TC becomes the
            // error reported next.
            editor.SelectedProfession = editor.ProfessionTypes.Single(p => p.Key == 5);
            editor.TC = "";
            Assert.Equal("Не задана ТЧ", editor.LastError);
            editor.TC = "ТЧ-7";
            Assert.False(editor.HasErrors);

            var worker = new ZenrorelTestee();
            editor.UpdateEntitie(worker);
            // The selected profession key, the traffic id loaded by SetData and both text fields
            // are written back.
            Assert.Equal((5, 3, "6А", "ТЧ-7"), (worker.ProfessionId, worker.TrafficId, worker.Column, worker.TC));
        }

        [Fact]
        public void CommonEditorTakesOnlyTheNewNameParts()
        {
            var editor = new TesteeCommonEditorViewModel();
            var worker = new ZenrorelTestee { FullName = "Петров Петр Петрович", BirthDate = new DateTime(1980, 1, 1) };
            editor.SetData(worker);
            // The second SetData replaces the values loaded from worker.
            editor.SetData(new ZenrorelTestee { FullName = "Сидоров Семен", BirthDate = new DateTime(1981, 1, 1) });
            Assert.False(editor.HasErrors);

            // UpdateEntitie writes to whatever entity it is given, so worker receives the name
            // from the second SetData.
            editor.UpdateEntitie(worker);
            Assert.Equal("Сидоров Семен", worker.FullName);

            editor.SetData(null);
            editor.LastName = "Алиев";
            editor.FirstName = "Рашид";
            editor.Patronymic = null;
            editor.UpdateEntitie(worker);
            // A null patronymic is left out, so only last and first name are joined with one
            // space.
            Assert.Equal("Алиев Рашид", worker.FullName);
        }

        [Fact]
        public void RegisterAndArchiveFollowTheRepository()
        {
            var db = openDatabase();
            ITesteesRepository testees = new ZenrorelTesteesRepository(db.Data, new TesteesPhotoRepository(db.Photos));
            // Both view models read the same repository, and an Update that toggles Removed moves
            // the testee between them with no call on the view models.
            var register = new ZenrorelTesteeSelectionViewModel(testees);
            var archive = new TesteeArchiveSelectionViewModel(testees);

            var worker = testee(5, 1);
            testees.Add(worker);
            register.SelectedTestee = worker;
            // Marks the testee as under test, which IsSelectedTesteeBusy then reports for the
            // selected testee.
            register.SetTesteeUnderTest(worker.Id, true);
            Assert.True(register.IsSelectedTesteeBusy);
            Assert.Equal("Иванов Иван Иванович", register.GetAllTesteesShortInfo().Single().FullName);

            worker.Removed = true;
            testees.Update(worker);
            // Removing the selected testee clears the selection and empties the register.
            Assert.Null(register.SelectedTestee);
            Assert.Empty(register.Testees);
            // The archive entry wraps the same object that was updated.
            Assert.Same(worker, archive.Testees.Single().SourceData);

            worker.Removed = false;
            testees.Update(worker);
            Assert.Empty(archive.Testees);
            register.SelectedTestee = worker;
            // After being restored, the testee can be selected again and its short info carries
            // the same id.
            Assert.Equal(worker.Id, register.GetSelectedTesteeShortInfo().Entitie.Id);
        }
        [Fact]
        public void UsersAreAddedAndDeactivatedButNotTheSignedInOne()
        {
            var users = new UsersRepository(openDatabase().Data);
            var authorization = new AuthorizationManager(users);
            // A new database already holds the account used here, and signing in makes it the
            // current user.
            authorization.SignIn("Администратор", "123");
            var list = new UserSelectionViewModel(users);
            var status = new ChangeUserStatusCommand(authorization, list, users);

            var editor = new UserProfileEditorViewModel();
            Assert.Equal("Не задано имя пользователя", editor.LastError);
            // Spaces around the name are trimmed, since the list lookup below finds the user by
            // the bare name.
            editor.FullName = " Психолог ";
            editor.Password = "1";
            Assert.False(editor.HasErrors);
            users.Add(editor.SourceData);

            list.SelectedUser = list.Users.Single(u => u.FullName == "Администратор");
            // The signed-in user cannot be deactivated.
            Assert.False(status.CanExecute(null));
            list.SelectedUser = list.Users.Single(u => u.FullName == "Психолог");
            // A new profile gets the Psycho role.
            Assert.Equal(UserRoles.Psycho, list.SelectedUser.Role);
            status.Execute(null);

            Assert.True(users.GetById(list.SelectedUser.Id).Removed);
            // Deactivation keeps the user in the list, which still has two entries, but marks it
            // Removed and blocks its sign-in.
            Assert.Equal(2, list.Users.Count);
            Assert.False(authorization.SignIn("Психолог", "1"));
        }
    }
}
