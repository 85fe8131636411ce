/*
 * Defines the AutoPro variant of the data store. Its schema lists the tables and indexes for the
 * main database file, and the initializer it installs fills a new database with a storage info row
 * and an administrator user. Database.Open builds the schema through CreateDataSchema. When
 * auto-initialization is on, Open also hands this initializer to the SqliteDatabase before opening
 * it.
 */
using System;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.AutoPro;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite.AutoPro
{
    public class AutoProDatabase : Database
    {
        public AutoProDatabase(string dbPath) : base(dbPath)
        {
            // Set after the base constructor has run, and Open runs later and reads it then.
            // Replacing it before Open swaps the initializer handed to the data database.
            DatabaseInitializer = new AutoProDatabaseInitializer();
        }

        protected override SqliteSchema CreateDataSchema()
        {
            // TesteeId and TestGroupId are the columns TestResultsRepository filters on, so those
            // lookups use these indexes.
            return new SqliteSchema(DataPath)
                .AddEntitie<StorageInfo>()
                .AddEntitie<AutoProTestee>()
                .AddEntitie<User>()
                .AddEntitie<TestGroup>()
                .AddEntitie<TestResults>()
                .AddIndex<TestGroup>(nameof(TestGroup.TesteeId))
                .AddIndex<TestGroup>(nameof(TestGroup.UserId))
                .AddIndex<TestResults>(nameof(TestResults.TestGroupId));
        }
    }

    public class AutoProDatabaseInitializer : ISqliteDatabaseInitializer
    {
        private SqliteDatabase _database;

        public AutoProDatabaseInitializer()
        {
        }

        public void SeedData(SqliteDatabase database)
        {
            // Both seed methods read the database from this field, so it must be assigned before
            // they run.
            this._database = database;

            seedStorageInfo();

            seedUsers();
        }

        private void seedStorageInfo()
        {
            this._database.Insert(new StorageInfo
            {
                Version = "AUTO-PRO-7.0-2021",
                Date = DateTime.Now,
            });
        }

        private void seedUsers()
        {
            // Creates one administrator account whose RegistrationDate is the moment seeding ran.
            this._database.Insert(new User
            {
                FullName = "Администратор",
                Role = UserRoles.Admin,
                RegistrationDate = DateTime.Now,
                Password = "123"
            });
        }

        private void addTestee(string fullName, string driveCategory,
            string trafficType)
        {
        }
    }
}
