/*
 * Stores application users in one SqliteDatabase, following the same pattern as the testee
 * repository. Reads, inserts and updates go directly to the database, and inserts and updates
 * raise DataChanged. The untyped IRepository members forward to the typed ones, and Remove always
 * throws.
 */
using System;
using System.Collections.Generic;
using Pelronix.Data.Entities;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite
{
    public class UsersRepository : IUsersRepository
    {
        private SqliteDatabase _database;

        public UsersRepository(SqliteDatabase database)
        {
            this._database = database;
        }

        public event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        IEnumerable<Type> IRepository.EntitieTypes { get { yield return typeof(User); } }

        public void Add(User item)
        {
            this._database.Insert(item);
            // Raised only after Insert returns, so an insert that throws sends no event.
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(item, RepositoryDataChangedOperation.Add));
        }

        public IEnumerable<User> Get()
        {
            return this._database.Get<User>();
        }

        public IEnumerable<User> Get(bool removed)
        {
            // Removed is compared as 1 or 0, so Get(false) uses the filter Removed = 0.
            var val = removed ? "1" : "0";
            return this._database.Get<User>($"Removed = {val}");
        }

        public User GetById(int id)
        {
            return this._database.GetById<User>(id);
        }

        public void Remove(User item)
        {
            // Users cannot be deleted here, and the IRepository path throws too.
            throw new InvalidOperationException();
        }

        public void Update(User item)
        {
            this._database.Update(item);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(item, RepositoryDataChangedOperation.Update));
        }

        void IRepository.Add(object entitie)
        {
            // A non-User object arrives as null.
            this.Add(entitie as User);
        }

        void IRepository.Update(object entitie)
        {
            this.Update(entitie as User);
        }

        void IRepository.Remove(object entitie)
        {
            this.Remove(entitie as User);
        }
    }
}
