/*
 * Exercises the Zenrorel data layer on real database files: seeding and reopening the data and
 * photo databases, and the repositories for testees, photos, users, results and report texts along
 * with their DataChanged events. It also covers the pin store, the aggregator that routes entities
 * by type, entity and command serialization, backup rotation, and how the SQLite mapper orders
 * tables, assigns keys and stores column types. Each test works in its own temporary folder, so
 * tests share no files. Repositories are created directly over db.Data or db.Photos after Open,
 * and assertions read data back through the same database or a freshly reopened one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using Pelronix.Data.Commands;
using Pelronix.Data.Entities;
using MetroTestee = Pelronix.Data.Entities.Metro.MetroTestee;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Repositories;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Pelronix.Data.SqliteMapper;
using Pelronix.Tests;
using Xunit;
using DataTestResults = Pelronix.Data.Entities.TestResults;

namespace Pelronix.UnitTests
{
    // Слой данных (001, 006, 007) так, как его собирает ZenrorelBootstrapper.CreateDataLayer
    public class DataLayerTests
    {
        private static string newFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "pelronix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Passing a folder lets a test reopen the same files; null creates a fresh folder.
        /// </summary>
        private static ZenrorelDatabase openDatabase(string folder = null)
        {
            var db = new ZenrorelDatabase(Path.Combine(folder ?? newFolder(), "Data.db"));
            db.Open();
            return db;
        }

        /// <summary>
        /// These values are chosen to test round trips: a registration date that carries a time of
        /// day, an apostrophe in PersonnalNumber, and a non-default marital status.
        /// </summary>
        private static ZenrorelTestee newTestee(string name) => new ZenrorelTestee
        {
            FullName = name,
            BirthDate = new DateTime(1980, 5, 17),
            RegistrationDate = new DateTime(2020, 1, 2, 3, 4, 5),
            ProfessionId = 5,
            TrafficId = 2,
            Column = "6А",
            TC = "ТЧ-2",
            VulnerablePVK = "",
            PersonnalNumber = "O'Neil",
            MartialStatus = MaritalStatus.Married,
        };

        [Fact]
        public void DatabasePairIsSeededOnceAndReopened()
        {
            var folder = newFolder();
            var db = openDatabase(folder);
            // A new database is seeded with a version row and a single administrator whose login
            // fields are checked here.
            Assert.Equal("ZENROREL-2020", db.Data.Get<StorageInfo>().Single().Version);
            var admin = new UsersRepository(db.Data).Get().Single();
            Assert.Equal(("Администратор", "admin", "123"), (admin.FullName, admin.Role, admin.Password));
            new ZenrorelTesteesRepository(db.Data, null).Add(newTestee("Иванов Иван Иванович"));
            // Both connections are closed before the same folder is opened again.
            db.Data.Close();
            db.Photos.Close();

            var reopened = openDatabase(folder);
            // Reopening seeds nothing a second time: there is still one version row and one user,
            // the testee persists, and the photo database has its TesteesPhoto table.
            Assert.Single(reopened.Data.Get<StorageInfo>());
            Assert.Single(new UsersRepository(reopened.Data).Get());
            Assert.Equal("Иванов Иван Иванович", new ZenrorelTesteesRepository(reopened.Data, null).Get().Single().FullName);
            Assert.True(reopened.Photos.MasterTable.ContainsTable("TesteesPhoto"));
        }

        [Fact]
        public void TesteesAreAddedUpdatedArchivedAndRaiseDataChanged()
        {
            var db = openDatabase();
            ITesteesRepository testees = new ZenrorelTesteesRepository(db.Data, new TesteesPhotoRepository(db.Photos));
            var events = new List<RepositoryDataChangedEventArgs>();
            testees.DataChanged += (o, e) => events.Add(e);

            var first = newTestee("Петров Петр");
            testees.Add(first);
            ((IRepository)testees).Add(newTestee("Сидоров Сидор"));
            // Ids start at 1 and follow insertion order.
            Assert.Equal(new[] { 1, 2 }, testees.Get().Select(t => t.Id));

            // Archiving is a flag change saved by Update rather than a deletion.
            first.Removed = true;
            first.RemoveDate = new DateTime(2021, 3, 4);
            testees.Update(first);

            Assert.Equal("Add Add Update", string.Join(" ", events.Select(e => e.Operation)));
            // The event carries the caller's own instance, not a copy read back from the database.
            Assert.Same(first, events[2].Entity);
            // Get(false) returns active testees and Get(true) archived ones. The archived row
            // brings back its time of day, RemoveDate, the apostrophe, the marital status and a
            // PVK group that was never set.
            Assert.Equal("Сидоров Сидор", testees.Get(false).Single().FullName);
            var archived = (ZenrorelTestee)testees.Get(true).Single();
            Assert.Equal((first.BirthDate, first.RegistrationDate, first.RemoveDate, "O'Neil", MaritalStatus.Married, (int?)null),
                         (archived.BirthDate, archived.RegistrationDate, archived.RemoveDate, archived.PersonnalNumber, archived.MartialStatus, archived.PVKGroup));
            // The short name is the surname followed by the first initial: "Петров Петр" becomes
            // "Петров П.".
            Assert.Equal("Петров П.", testees.GetById(first.Id).GetShortName());
            // Testees cannot be deleted, only archived.
            Assert.Throws<InvalidOperationException>(() => testees.Remove(first));
        }

        [Fact]
        public void PhotoIsStoredByTesteeId()
        {
            var db = openDatabase();
            var photos = new ZenrorelTesteesRepository(db.Data, new TesteesPhotoRepository(db.Photos)).Photos;
            photos.SetImageData(5, new byte[] { 1, 2, 3 });
            photos.SetImageData(3, new byte[] { 4 });
            // Writing id 5 a second time replaces its data; reading id 7, which was never written,
            // gives null rather than an empty array.
            photos.SetImageData(5, new byte[] { 9, 8 });

            Assert.Equal(new byte[] { 9, 8 }, photos.GetImageData(5));
            Assert.Equal(new byte[] { 4 }, photos.GetImageData(3));
            Assert.Null(photos.GetImageData(7));
        }

        [Fact]
        public void UsersAreAddedAndArchived()
        {
            var db = openDatabase();
            IUsersRepository users = new UsersRepository(db.Data);
            var psycho = new User { FullName = "Психолог", Role = UserRoles.Psycho, Password = "p", RegistrationDate = DateTime.Today };
            users.Add(psycho);
            // The seeded administrator holds Id 1, so the first added user receives 2.
            Assert.Equal(2, psycho.Id);
            psycho.Removed = true;
            ((IRepository)users).Update(psycho);

            Assert.Equal(UserRoles.Admin, users.Get(false).Single().Role);
            Assert.Equal(psycho.FullName, users.Get(true).Single().FullName);
            // Users cannot be deleted either, and an empty FullName is rejected when adding.
            Assert.Throws<InvalidOperationException>(() => ((IRepository)users).Remove(psycho));
            Assert.Throws<ArgumentException>(() => users.Add(new User { FullName = "", Role = UserRoles.Psycho, Password = "p" }));
        }

        [Fact]
        public void GroupsAndResultsAreStoredAndReadBack()
        {
            var db = openDatabase();
            var testee = newTestee("Козлов");
            new ZenrorelTesteesRepository(db.Data, null).Add(testee);
            ITestResultsRepository results = new TestResultsRepository(db.Data);
            // The testing date includes a time of day, which the assertion checks survives
            // storage.
            var group = new TestGroup { GroupKey = "G1", TesteeId = testee.Id, UserId = 1, TestingDate = new DateTime(2022, 2, 3, 10, 11, 12) };
            results.Add(group);
            var data = new Pelronix.Tests.TestResults(TestType.Концентрация_внимания_КВ) { BeginTime = new DateTime(2022, 2, 3) }
                .AddValue(new TestResultValue(Metadata.Tests.Концентрация_внимания_КВ.Keys.Result1, 42));
            results.Add(new DataTestResults { TestGroupId = group.Id, TestType = data.Test, Data = data });

            var storedGroup = results.GetGroups(testee.Id).Single();
            Assert.Equal(("G1", group.TestingDate), (storedGroup.GroupKey, storedGroup.TestingDate));
            var stored = results.GetGroupResults(storedGroup.Id).Single();
            // The value stored under the key comes back as an int, read through the key indexer.
            Assert.Equal(42, stored.Data[Metadata.Tests.Концентрация_внимания_КВ.Keys.Result1].Int);
            Assert.Equal(TestType.Концентрация_внимания_КВ, results.GetTestResults(stored.Id).Data.Test);
            // Stored results cannot be updated.
            Assert.Throws<NotSupportedException>(() => ((IRepository)results).Update(stored));
        }

        [Fact]
        public void ReportMessagesAreMappedToGroups()
        {
            var db = openDatabase();
            var testee = newTestee("Орлов");
            new ZenrorelTesteesRepository(db.Data, null).Add(testee);
            var group = new TestGroup { GroupKey = "G1", TesteeId = testee.Id, UserId = 1, TestingDate = DateTime.Today };
            new TestResultsRepository(db.Data).Add(group);
            IReportMessagesRepository messages = new ReportMessagesRepository(db.Data);
            var goal = new ReportMessage { Text = "Цель", MessageType = ReportMessageType.Goal };
            var conclusion = new ReportMessage { Text = "Заключение", MessageType = ReportMessageType.Conclusion };
            messages.Add(goal);
            ((IRepository)messages).Add(conclusion);
            var mapping = new ReportMessageMapping { MessageId = goal.Id, TestGroupId = group.Id };
            // The goal is mapped to the group first; the test later moves the mapping to the
            // conclusion.
            messages.Add(mapping);
            var operations = new List<RepositoryDataChangedOperation>();
            // The subscription comes after the adds, so only the later operations are recorded.
            messages.DataChanged += (o, e) => operations.Add(e.Operation);

            mapping.MessageId = conclusion.Id;
            ((IRepository)messages).Update(mapping);
            conclusion.Text = "Итог";
            ((IRepository)messages).Update(conclusion);

            // The group now yields the conclusion under its new text.
            Assert.Equal("Итог", messages.GetMessages(group.Id).Single().Text);
            // Both texts are still stored, whatever the mapping.
            Assert.Equal(2, messages.GetMessages().Count());
            messages.ClearMappings(group.Id);
            Assert.Empty(messages.GetMessages(group.Id));
            messages.Remove(goal);
            // The two updates are followed by one Remove from ClearMappings (one mapping existed)
            // and one from removing the goal.
            Assert.Equal("Update Update Remove Remove", string.Join(" ", operations));
        }

        [Fact]
        public void PinnedPairIsOnePerTestee()
        {
            var pins = new PinnedTesteesRepository(Path.Combine(newFolder(), "Data.Compatibility.db"));
            pins.Open();
            pins.SetPin(1, 2);
            // Each testee keeps a single pair: pinning 2 to 3 replaces its pair with 1, so 1 ends
            // up unpinned, and the pair can be looked up from either side.
            pins.SetPin(2, 3);

            Assert.Null(pins.GetTesteePin(1));
            Assert.Equal(3, pins.GetTesteePin(2));
            Assert.Equal(2, pins.GetTesteePin(3));
            pins.RemovePin(3);
            // Removing by 3 also clears the pin as seen from 2.
            Assert.Null(pins.GetTesteePin(2));
        }

        [Fact]
        public void AggregatorRoutesByEntityTypeAndRaisesEvents()
        {
            var db = openDatabase();
            var repositories = new UpdkRepositories(new ZenrorelTesteesRepository(db.Data, null), new TestResultsRepository(db.Data), new UsersRepository(db.Data));
            var aggregator = new RepositoryAggregator();
            aggregator.AddRepositories(repositories.All);
            var changed = new List<object>();
            aggregator.DataChanged += (o, e) => changed.Add(e.Entity);

            var testee = newTestee("Волков");
            var user = new User { FullName = "Оператор", Role = UserRoles.Psycho, Password = "1" };
            // The testee and user are added before the group, because the group uses the ids those
            // adds assign.
            aggregator.Add(testee);
            aggregator.Add(user);
            aggregator.Add(new TestGroup { GroupKey = "G2", TesteeId = testee.Id, UserId = user.Id, TestingDate = DateTime.Today });
            testee.FullName = "Волков В.";
            aggregator.Update(testee);

            // The types come from the three repositories; results contribute both groups and
            // result rows, and the order is ignored.
            Assert.Equal(new[] { typeof(User), typeof(ZenrorelTestee), typeof(TestGroup), typeof(DataTestResults) }.OrderBy(t => t.FullName), aggregator.EntitieTypes.OrderBy(t => t.FullName));
            // Three adds and one update make four events.
            Assert.Equal(4, changed.Count);
            Assert.Equal("Волков В.", repositories.Testees.GetById(testee.Id).FullName);
            Assert.Single(repositories.Results.GetGroups(testee.Id));
            // MetroTestee has no repository in the aggregator, so adding one throws.
            Assert.Throws<InvalidOperationException>(() => aggregator.Add(new MetroTestee()));
        }

        [Fact]
        public void EntitiesAndCommandsSurviveSerialization()
        {
            var testee = newTestee("Зайцев");
            testee.Id = 7;
            var back = (ZenrorelTestee)EntitieSerializer.Deserialize(EntitieSerializer.Serialize(testee));
            Assert.Equal((7, "Зайцев", testee.BirthDate, MaritalStatus.Married), (back.Id, back.FullName, back.BirthDate, back.MartialStatus));

            // A mixed array comes back with each element's concrete type intact.
            var many = (object[])EntitieSerializer.Deserialize(EntitieSerializer.Serialize(new object[]
                { new User { FullName = "U" }, new MetroTestee { FullName = "M" }, new TesteePinPair { TesteeId1 = 1, TesteeId2 = 2 }, new ReportMessageMapping { MessageId = 3 } }));
            Assert.Equal(new[] { typeof(User), typeof(MetroTestee), typeof(TesteePinPair), typeof(ReportMessageMapping) }, many.Select(e => e.GetType()));

            // The operation travels as a string, and Payload holds the serialized entity.
            var command = (EntitieCudCommand)CommandSerializer.Deserialize(CommandSerializer.Serialize(
                EntitieCudCommand.Create(testee, RepositoryDataChangedOperation.Update.ToString())));
            Assert.Equal((CommandNames.EntitieCud, "Update"), (command.CommandName, command.Operation));
            Assert.Equal("Зайцев", ((ZenrorelTestee)EntitieSerializer.Deserialize(command.Payload)).FullName);
            // A command with any other name comes back as the base UpdkCommand.
            var other = CommandSerializer.Deserialize(CommandSerializer.Serialize(new UpdkCommand { CommandName = "Ping" }));
            Assert.Equal(typeof(UpdkCommand), other.GetType());
        }

        [Fact]
        public void BackupKeepsFiveNewestCopiesOfEachDatabase()
        {
            var dbFolder = newFolder();
            var backupFolder = newFolder();
            File.WriteAllText(Path.Combine(dbFolder, "Data.db"), "data");
            File.WriteAllText(Path.Combine(dbFolder, "Data.Photos.db"), "photos");
            // Six dated Data copies and a single Photos copy already exist before the backup runs.
            for (int day = 1; day <= 6; day++)
                File.WriteAllText(Path.Combine(backupFolder, $"Data-2020-01-0{day}.db"), "");
            File.WriteAllText(Path.Combine(backupFolder, "Data.Photos-2020-01-01.db"), "");

            Backup.Create(dbFolder, backupFolder);

            // Names use today's local date in yyyy-MM-dd form.
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            var kept = Directory.GetFiles(backupFolder).Select(Path.GetFileName).OrderBy(f => f);
            // Data goes from six old copies plus today's to seven, and the two oldest are dropped,
            // leaving five. Photos has one old copy plus today's, still within the limit, and its
            // "Data.Photos-" names are counted apart from the "Data-" names.
            Assert.Equal(new[] { "Data-2020-01-03.db", "Data-2020-01-04.db", "Data-2020-01-05.db", "Data-2020-01-06.db", $"Data-{today}.db",
                                 "Data.Photos-2020-01-01.db", $"Data.Photos-{today}.db" }.OrderBy(f => f), kept);
            // Today's copy holds the source file's content.
            Assert.Equal("data", File.ReadAllText(Path.Combine(backupFolder, $"Data-{today}.db")));
        }

        #region Маппер: порядок таблиц, ключи, типы колонок

        /// <summary>
        /// An identity key plus long, double, float and short columns, used to check numeric round
        /// trips.
        /// </summary>
        public class Parent { [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)] public int Id { get; set; } public long Ticks { get; set; } public double Ratio { get; set; } public float Level { get; set; } public short Code { get; set; } }
        /// <summary>
        /// Child refers to Middle and Middle refers to Parent, forming a chain of three tables.
        /// </summary>
        public class Child { [Key] public int Id { get; set; } [ForeignKey(nameof(Middle))] public int MiddleId { get; set; } public Middle Middle { get; set; } }
        public class Middle { [Key] public int Id { get; set; } [ForeignKey(nameof(Parent))] public int ParentId { get; set; } public Parent Parent { get; set; } }
        /// <summary>
        /// Loop and LoopBack refer to each other, making a real cycle.
        /// </summary>
        public class Loop { [Key] public int Id { get; set; } [ForeignKey(nameof(Back))] public int BackId { get; set; } public LoopBack Back { get; set; } }
        /// <summary>
        /// A long identity key and a Column attribute that has an Order but no name.
        /// </summary>
        public class Note { [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)] public long Id { get; set; } [Column(Order = 1)] public string Text { get; set; } }
        public class LoopBack { [Key] public int Id { get; set; } [ForeignKey(nameof(Loop))] public int LoopId { get; set; } public Loop Loop { get; set; } }

        [Fact]
        public void SchemaPutsParentsFirstAndRejectsRealCycles()
        {
            // Entities are added out of order, and Build sorts them parent first into table names
            // that take an "s" suffix.
            var schema = new SqliteSchema(Path.Combine(newFolder(), "m.db")).AddEntitie<Child>().AddEntitie<Parent>().AddEntitie<Middle>();
            schema.Build();
            Assert.Equal(new[] { "Parents", "Middles", "Childs" }, schema.Tables.Select(t => t.Name));

            var cyclic = new SqliteSchema("c.db").AddEntitie<Loop>().AddEntitie<LoopBack>();
            // The cycle is rejected when Build runs, not when the entities are added.
            Assert.Throws<ArgumentOutOfRangeException>(() => cyclic.Build());
        }

        [Fact]
        public void InsertSetsTheRowIdAndNumericColumnsRoundTrip()
        {
            var db = new SqliteDatabase(new SqliteSchema(Path.Combine(newFolder(), "m.db")).AddEntitie<Parent>());
            db.Open();
            var high = new Parent { Id = 10 };
            var low = new Parent { Id = 3, Ticks = 1L << 40, Ratio = 0.1, Level = 2.5f, Code = -7 };
            var next = new Parent();
            db.Insert(high);
            db.Insert(low);
            db.Insert(next);

            // Explicit ids 10 and 3 are kept, and the Parent left at 0 receives 11, one past the
            // highest id present.
            Assert.Equal((10, 3, 11), (high.Id, low.Id, next.Id));
            var read = db.GetById<Parent>(3);
            // 1L << 40 lies beyond the int range, yet it comes back intact, as do the double,
            // float and negative short.
            Assert.Equal((1L << 40, 0.1, 2.5f, (short)-7), (read.Ticks, read.Ratio, read.Level, read.Code));
        }

        [Fact]
        public void LongIdentityKeyAndColumnWithoutNameRoundTrip()
        {
            var db = new SqliteDatabase(new SqliteSchema(Path.Combine(newFolder(), "m.db")).AddEntitie<Note>());
            db.Open();
            var note = new Note { Text = "Запись" };
            db.Insert(note);

            // The first row of a long identity key is given 1.
            Assert.Equal(1L, note.Id);
            Assert.Equal("Запись", db.GetById<Note>(1).Text);
        }

        #endregion
    }
}
