/*
 * Defines the Metro variant of the data store. Its schema adds report message tables and their
 * group mappings to the tables the AutoPro variant has. Its initializer seeds a new database with
 * a storage info row tagged with the Metro version string and a default administrator user.
 */
using System;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Metro;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite.Metro
{
    public class MetroDatabase : Database
    {
        public MetroDatabase(string dbPath) : base(dbPath)
        {
            DatabaseInitializer = new MetroDatabaseInitializer();
        }

        protected override SqliteSchema CreateDataSchema()
        {
            // ReportMessageMapping is indexed on TestGroupId, the column
            // ReportMessagesRepository.GetMappings filters by. The TestGroup and TestResults
            // indexes serve the lookups in TestResultsRepository.
            return new SqliteSchema(DataPath)
                .AddEntitie<StorageInfo>()
                .AddEntitie<MetroTestee>()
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

    public class MetroDatabaseInitializer : ISqliteDatabaseInitializer
    {
        private SqliteDatabase _database;

        public MetroDatabaseInitializer()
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
                Version = "METRO-2022",
                Date = DateTime.Now,
            });
        }

        private void seedUsers()
        {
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
            var testee = new MetroTestee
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
    }
}
