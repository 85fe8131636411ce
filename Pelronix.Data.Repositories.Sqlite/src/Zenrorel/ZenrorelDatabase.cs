/*
 * Defines the Zenrorel variant of the data store, with the same tables and indexes as the Metro
 * variant, including report messages and their group mappings. Its initializer seeds a new
 * database with a storage info row tagged with the Zenrorel version string and a default
 * administrator user.
 */
using System;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite.Zenrorel
{
    public class ZenrorelDatabase : Database
    {
        public ZenrorelDatabase(string dbPath) : base(dbPath)
        {
            DatabaseInitializer = new ZenrorelDatabaseInitializer();
        }

        protected override SqliteSchema CreateDataSchema()
        {
            // The indexes on TestGroup.TesteeId, TestResults.TestGroupId and
            // ReportMessageMapping.TestGroupId match the filters used by TestResultsRepository and
            // ReportMessagesRepository.
            return new SqliteSchema(DataPath)
                .AddEntitie<StorageInfo>()
                .AddEntitie<ZenrorelTestee>()
                .AddEntitie<User>()
                .AddEntitie<TestGroup>()
                .AddEntitie<TestResults>()
                .AddEntitie<ReportMessage>()
                .AddEntitie<ReportMessageMapping>()
                .AddIndex<TestGroup>(nameof(TestGroup.TesteeId))
                .AddIndex<TestGroup>(nameof(TestGroup.UserId))
                .AddIndex<TestResults>(nameof(TestResults.TestGroupId))
                .AddIndex<ReportMessage>(nameof(ReportMessage.Id))
                .AddIndex<ReportMessageMapping>(nameof(ReportMessageMapping.TestGroupId));
        }
    }

    public class ZenrorelDatabaseInitializer : ISqliteDatabaseInitializer
    {
        private SqliteDatabase _database;

        public ZenrorelDatabaseInitializer()
        {
        }

        public void SeedData(SqliteDatabase database)
        {
            // Stored first because both seed methods insert through this field.
            this._database = database;

            // Each call inserts fresh rows, so calling SeedData twice yields two storage info rows
            // and two administrators.
            seedStorageInfo();

            seedUsers();
        }

        private void seedStorageInfo()
        {
            // Date records when seeding ran, in local time from DateTime.Now.
            this._database.Insert(new StorageInfo
            {
                Version = "ZENROREL-2020",
                Date = DateTime.Now,
            });
        }

        private void seedUsers()
        {
            // The seeded administrator's RegistrationDate is also the seeding time.
            this._database.Insert(new User
            {
                FullName = "Администратор",
                Role = UserRoles.Admin,
                RegistrationDate = DateTime.Now,
                Password = "123"
            });
        }

        private void addTestee(string fullName, string birthDate, int professionId, int trafficId,
            bool removed = false)
        {
            var testee = new ZenrorelTestee
            {
                FullName = fullName,
                BirthDate = DateTime.Parse(birthDate),
                ProfessionId = professionId,
                TrafficId = trafficId,
                RegistrationDate = DateTime.Parse("2000.01.01"),
                Column = "6А",
                TC = "2"
            };
            if (removed)
            {
                testee.Removed = true;
                testee.RemoveDate = DateTime.Now;
            }
            this._database.Insert(testee);
        }

        private void addReportMessage(string message, ReportMessageType messageType)
        {
            var msg = new ReportMessage
            {
                MessageType = messageType,
                Text = message,
                RegistrationDate = DateTime.Now,
            };
        }
    }
}
