/*
 * Generic testee store over one SqliteDatabase, where reads, inserts and updates go straight to
 * the table of TTestee. Each insert or update raises DataChanged with the item and operation once
 * the database call returns. The untyped IRepository members forward to the typed ones, and the
 * photo repository is only held and exposed.
 */
using System;
using System.Collections.Generic;
using Pelronix.Data.Entities;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite
{
    public class GenericTesteesRepository<TTestee> : ITesteesRepository
        where TTestee : Testee, new()
    {
        private SqliteDatabase _database;

        public GenericTesteesRepository(SqliteDatabase database, ITesteesPhotoRepository photoRepository)
        {
            this._database = database;
            this.Photos = photoRepository;
        }

        public ITesteesPhotoRepository Photos { get; }

        public event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        IEnumerable<Type> IRepository.EntitieTypes { get { yield return typeof(TTestee); } }

        public IEnumerable<Testee> Get()
        {
            return this._database.Get<TTestee>();
        }

        public IEnumerable<Testee> Get(bool removed)
        {
            // Removed is compared as 1 or 0, so Get(true) uses the filter Removed = 1.
            var val = removed ? "1" : "0";
            return this._database.Get<TTestee>($"Removed = {val}");
        }

        public Testee GetById(int id)
        {
            return this._database.GetById<TTestee>(id);
        }

        public void Add(Testee item)
        {
            // The cast throws InvalidCastException when item is a Testee of another subtype. The
            // event is raised only after Insert returns.
            this._database.Insert((TTestee)item);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(item, RepositoryDataChangedOperation.Add));
        }

        public void Update(Testee item)
        {
            this._database.Update((TTestee)item);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(item, RepositoryDataChangedOperation.Update));
        }

        public void Remove(Testee item)
        {
            // Testees cannot be deleted through this repository; every call, including through
            // IRepository.Remove, throws.
            throw new InvalidOperationException();
        }

        void IRepository.Add(object entitie)
        {
            // An object that is not a Testee arrives here as null.
            this.Add(entitie as Testee);
        }

        void IRepository.Update(object entitie)
        {
            this.Update(entitie as Testee);
        }

        void IRepository.Remove(object entitie)
        {
            this.Remove(entitie as Testee);
        }
    }
}
