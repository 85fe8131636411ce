/*
 * Tests the master application's assets: turning a test group into its results, saving the
 * configuration file, the settings dialog's file-name check, sign-in against the seeded users
 * table, and the testee list view model. Files go into fresh temp folders, and the sign-in test
 * relies on the administrator account seeded into a new database.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Pelronix.Tests;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Interactions;
using Pelronix.Wpf.Master.Assets.ViewModels;
using Xunit;

namespace Pelronix.UnitTests
{
    public class MasterAssetsTests
    {
        static string newFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void TestGroupInfoGivesGroupResults()
        {
            var group = new TestGroupRun { GroupKey = "G1", GroupTitle = "Группа" }.AddTest(new TestRun(TestType.Распределение_внимания_РВ));
            var results = new[] { new Pelronix.Tests.TestResults(TestType.Распределение_внимания_РВ) };
            var date = new DateTime(2024, 5, 6);

            // The group result takes key, title and date from the info and holds the same results
            // instance, not a copy.
            TestGroupResults groupResults = new TestGroupInfo(new ZenrorelTestee(), group, results, date).ToTestGroupResults();

            Assert.Equal("G1", groupResults.GroupKey);
            Assert.Equal("Группа", groupResults.GroupTitle);
            Assert.Equal(date, groupResults.TestingDate);
            Assert.Same(results[0], groupResults.TestResults.Single());
        }

        [Fact]
        public void ConfigurationIsSavedAndReadBackKeepingOtherSections()
        {
            var file = Path.Combine(newFolder(), "Master.config");
            // The file declares only the nodes section, so "Data.db" is the value used when no
            // data connection is set.
            File.WriteAllText(file,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" +
                "<section name=\"NodesConfigSection\" type=\"Pelronix.Network.NeuronMQ.ConfigurationSections.NodeConfigurationSection, Pelronix.Network.NeuronMQ\"/>" +
                "</configSections><NodesConfigSection><Nodes><Node Name=\"N1\" ServiceIp=\"127.0.0.1:27040\" SendTimeout=\"10\" OpenTimeout=\"10\"/></Nodes></NodesConfigSection></configuration>");

            var configuration = new MasterConfiguration(file);
            Assert.Equal("Data.db", configuration.DataConnection);

            configuration.DataConnection = "Other.db";
            // A fresh read sees the new value and the hand-written node entry is still in the
            // file, so saving keeps other sections.
            configuration.Save();

            Assert.Equal("Other.db", new MasterConfiguration(file).DataConnection);
            Assert.Contains("ServiceIp=\"127.0.0.1:27040\"", File.ReadAllText(file));
        }

        [Fact]
        public void SettingsDialogAcceptsOnlyDbFileName()
        {
            // The path is never written, so the configuration starts from a missing file, and its
            // default passes the accept check.
            var configuration = new MasterConfiguration(Path.Combine(newFolder(), "Master.config"));
            var interaction = new ChangeSettingsInteraction();
            interaction.InteractionData.SetupData(configuration);
            ICommand accept = interaction.AcceptCommand;
            Assert.True(accept.CanExecute(null));

            // Rejected in turn: a name without the .db extension, an empty name, and a name with a
            // relative directory part.
            foreach (var wrong in new[] { "Data", "", "../Data.db" })
            {
                interaction.InteractionData.DataConnection = wrong;
                Assert.False(accept.CanExecute(null));
            }

            interaction.InteractionData.DataConnection = "New.db";
            Assert.True(accept.CanExecute(null));
            interaction.InteractionData.UpdateConfiguration(configuration);
            Assert.Equal("New.db", configuration.DataConnection);
        }

        [Fact]
        public void SignInAcceptsSeededUserOnlyWithItsPassword()
        {
            var db = new ZenrorelDatabase(Path.Combine(newFolder(), "Data.db"));
            db.Open();
            var users = new UsersRepository(db.Data);
            var manager = new AuthorizationManager(users);

            // A wrong password fails and leaves AuthorizedUser null; the right one signs in as the
            // seeded administrator.
            Assert.False(manager.SignIn("Администратор", "321"));
            Assert.Null(manager.AuthorizedUser);

            Assert.True(manager.SignIn("Администратор", "123"));
            Assert.Equal("Администратор", manager.AuthorizedUser.FullName);

            // A user marked Removed is refused even with the correct password.
            var archived = new User { FullName = "Психолог", Role = UserRoles.Psycho, Password = "1", Removed = true };
            users.Add(archived);
            Assert.False(new AuthorizationManager(users).SignIn("Психолог", "1"));
        }

        class Rows : TesteeCollectionViewModel<TesteeCollectionRowViewModel>
        {
            protected override TesteeCollectionRowViewModel CreateTesteeViewModel(Testee testee) => new TesteeCollectionRowViewModel(testee);
        }

        [Fact]
        public void TesteeCollectionFollowsAddedUpdatedAndRemovedTestees()
        {
            var first = new ZenrorelTestee { Id = 1, FullName = "Иванов" };
            var rows = new Rows();
            rows.SetTestees(new[] { first, new ZenrorelTestee { Id = 2, FullName = "Петров" } });
            rows.SelectedRow = rows.Testees[0];

            // A testee with a listed Id replaces that row in place, keeping first position with
            // its new name, while Id 3 is appended.
            rows.AddTestee(new ZenrorelTestee { Id = 1, FullName = "Иванов И." });
            rows.AddTestee(new ZenrorelTestee { Id = 3, FullName = "Сидоров" });
            Assert.Equal(new[] { "Иванов И.", "Петров", "Сидоров" }, rows.Testees.Select(r => r.FullName));

            // Removal gets the original Id 1 object though the row now holds its replacement; that
            // row was selected, so the selection clears.
            rows.RemoveTestee(first);
            Assert.Null(rows.SelectedRow);
            Assert.Equal(new[] { 2, 3 }, rows.Testees.Select(r => r.SourceData.Id));
        }
    }
}
