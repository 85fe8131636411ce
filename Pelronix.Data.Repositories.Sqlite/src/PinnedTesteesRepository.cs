/*
 * Keeps pairs of pinned testees in their own SQLite file, which Open must open before any other
 * call. SetPin first clears any pair either testee belongs to, then stores the new pair. As long
 * as pairs are written through SetPin, a testee sits in at most one pair. Lookups find a pair by
 * matching either column, and every insert, update or delete raises DataChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Data.Entities;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite
{
    public class PinnedTesteesRepository : IPinnedTesteesRepository
    {
        private string _dbPath;
        private SqliteDatabase _database;

        public PinnedTesteesRepository(string dbPath)
        {
            this._dbPath = dbPath;
        }

        public event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        public IEnumerable<Type> EntitieTypes
        {
            get
            {
                yield return typeof(TesteePinPair);
            }
        }

        public void Open()
        {
            var schema = new SqliteSchema(this._dbPath)
                .AddEntitie<TesteePinPair>();
            this._database = new SqliteDatabase(schema);
            this._database.Open();
        }

        public void SetPin(int testeeId1, int testeeId2)
        {
            // Example: with pair (1,2) stored, SetPin(2,3) deletes (1,2) and adds (2,3), leaving 1
            // unpinned.
            this.RemovePin(testeeId1);
            this.RemovePin(testeeId2);

            // Added through the explicit IRepository member, which does the insert and raises
            // DataChanged.
            var pinPair = new TesteePinPair
            {
                TesteeId1 = testeeId1,
                TesteeId2 = testeeId2,
            };
            ((IRepository)this).Add(pinPair);
        }

        public void RemovePin(int testeeId)
        {
            var pinPair = GetPinPair(testeeId);
            // With no pair, nothing is deleted and no event is raised.
            if (pinPair != null) ((IRepository)this).Remove(pinPair);
        }

        public int? GetTesteePin(int testeeId)
        {
            var pairPin = GetPinPair(testeeId);
            // Returns the other member of the pair: for pair (5,9), GetTesteePin(9) gives 5 and
            // GetTesteePin(5) gives 9. The result is null when the testee has no pair.
            return pairPin == null ? default(int?) : (pairPin.TesteeId1 == testeeId ? pairPin.TesteeId2 : pairPin.TesteeId1);
        }

        void IRepository.Add(object entitie)
        {
            this._database.Insert<TesteePinPair>(entitie as TesteePinPair);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(entitie, RepositoryDataChangedOperation.Add));
        }

        void IRepository.Remove(object entitie)
        {
            this._database.Delete<TesteePinPair>(entitie as TesteePinPair);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(entitie, RepositoryDataChangedOperation.Remove));
        }

        void IRepository.Update(object entitie)
        {
            this._database.Update<TesteePinPair>(entitie as TesteePinPair);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(entitie, RepositoryDataChangedOperation.Update));
        }

        public TesteePinPair GetPinPair(int testeeId)
        {
            var filter = $"TesteeId1 = {testeeId} or TesteeId2 = {testeeId}";
            // FirstOrDefault yields null when no row matches, and the first match if several do.
            return this._database.Get<TesteePinPair>(filter).FirstOrDefault();
        }
    }
}
