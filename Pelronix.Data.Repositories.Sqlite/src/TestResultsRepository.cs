/*
 * Stores test groups and their per-test results in one SqliteDatabase. Groups are looked up by
 * testee, and results by group, through filter strings on TesteeId and TestGroupId, the columns
 * the schemas index. Entries are insert-only here: inserts raise DataChanged, while updates and
 * removals through IRepository throw.
 */
using System;
using System.Collections.Generic;
using Pelronix.Data.Entities;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite
{
    public class TestResultsRepository : ITestResultsRepository
    {
        private SqliteDatabase _database;

        public TestResultsRepository(SqliteDatabase database)
        {
            this._database = database;
        }

        public event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        IEnumerable<Type> IRepository.EntitieTypes
        {
            get
            {
                yield return typeof(TestGroup);
                yield return typeof(TestResults);
            }
        }

        public void Add(TestGroup testGroup)
        {
            this._database.Insert(testGroup);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(testGroup, RepositoryDataChangedOperation.Add));
        }

        public void Add(TestResults testResults)
        {
            this._database.Insert(testResults);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(testResults, RepositoryDataChangedOperation.Add));
        }

        public IEnumerable<TestGroup> GetGroups(int testeeId)
        {
            // Example: GetGroups(12) passes the filter TesteeId = 12.
            return this._database.Get<TestGroup>($"TesteeId = {testeeId}");
        }

        public TestGroup GetGroup(int groupId)
        {
            return this._database.GetById<TestGroup>(groupId);
        }

        public IEnumerable<TestResults> GetGroupResults(int groupId)
        {
            return this._database.Get<TestResults>($"TestGroupId = {groupId}");
        }

        public TestResults GetTestResults(int testId)
        {
            // testId is the primary key of the TestResults row, not a test group id.
            return this._database.GetById<TestResults>(testId);
        }

        void IRepository.Add(object entitie)
        {
            // Dispatch is by runtime type; an object that is neither a group nor results is
            // ignored without an event.
            if (entitie is TestGroup)
            {
                this.Add(entitie as TestGroup);
                return;
            }
            if (entitie is TestResults)
            {
                this.Add(entitie as TestResults);
                return;
            }
        }

        void IRepository.Update(object entitie)
        {
            // Groups and results cannot be changed or deleted through this repository.
            throw new NotSupportedException();
        }

        void IRepository.Remove(object entitie)
        {
            throw new NotSupportedException();
        }
    }
}
