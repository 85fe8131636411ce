/*
 * Stores report messages and the mappings that attach them to test groups, both in one
 * SqliteDatabase. Messages for a group are read by loading its mappings and fetching each mapped
 * message by id. Every insert, update and delete raises DataChanged with the entity and operation.
 * The untyped IRepository members pick the typed overload by checking the object's runtime type.
 */
using System;
using System.Collections.Generic;
using Pelronix.Data.Entities;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite
{
    public class ReportMessagesRepository : IReportMessagesRepository
    {
        private SqliteDatabase _database;

        public ReportMessagesRepository(SqliteDatabase database)
        {
            this._database = database;
        }

        public event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        public IEnumerable<Type> EntitieTypes
        {
            get
            {
                yield return typeof(ReportMessage);
                yield return typeof(ReportMessageMapping);
            }
        }

        public void Add(ReportMessage message)
        {
            this._database.Insert(message);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(message, RepositoryDataChangedOperation.Add));
        }

        public void Add(ReportMessageMapping mapping)
        {
            this._database.Insert(mapping);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(mapping, RepositoryDataChangedOperation.Add));
        }

        public IEnumerable<ReportMessage> GetMessages(int testGroupId)
        {
            // An iterator: nothing is queried until the result is enumerated, and then one GetById
            // runs per mapping. Example: a group mapped to messages 4 and 7 yields message 4 then
            // message 7, in the order the mappings come back.
            var mappings = this.GetMappings(testGroupId);
            if (mappings != null)
            {
                foreach (var item in mappings)
                {
                    yield return this._database.GetById<ReportMessage>(item.MessageId);
                }
            }
        }

        public IEnumerable<ReportMessage> GetMessages()
        {
            return this._database.Get<ReportMessage>();
        }

        public IEnumerable<ReportMessageMapping> GetMappings(int testGroupId)
        {
            return this._database.Get<ReportMessageMapping>($"TestGroupId = {testGroupId}");
        }

        /// <summary>
        /// Only the mapping rows are deleted; the messages themselves stay and can still be read
        /// through GetMessages(). Each deleted mapping raises its own Remove event.
        /// </summary>
        public void ClearMappings(int testGroupId)
        {
            var mappings = this.GetMappings(testGroupId);
            if (mappings != null)
            {
                foreach (var item in mappings)
                {
                    this.Remove(item);
                }
            }
        }

        public void Update(ReportMessage message)
        {
            this._database.Update(message);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(message, RepositoryDataChangedOperation.Update));
        }

        public void Remove(ReportMessage message)
        {
            this._database.Delete(message);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(message, RepositoryDataChangedOperation.Remove));
        }

        public void Remove(ReportMessageMapping mapping)
        {
            this._database.Delete(mapping);
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(mapping, RepositoryDataChangedOperation.Remove));
        }

        void IRepository.Add(object entitie)
        {
            // Objects of any other type are ignored, with no error and no event.
            if (entitie is ReportMessage)
            {
                this.Add(entitie as ReportMessage);
                return;
            }
            if (entitie is ReportMessageMapping)
            {
                this.Add(entitie as ReportMessageMapping);
            }
        }

        void IRepository.Remove(object entitie)
        {
            // As with Add, objects of other types are ignored.
            if (entitie is ReportMessage)
            {
                this.Remove(entitie as ReportMessage);
                return;
            }
            if (entitie is ReportMessageMapping)
            {
                this.Remove(entitie as ReportMessageMapping);
            }
        }

        void IRepository.Update(object entitie)
        {
            // Mappings have no public Update overload, so their update and event are done here
            // inline.
            if (entitie is ReportMessageMapping)
            {
                this._database.Update(entitie as ReportMessageMapping);
                this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(entitie, RepositoryDataChangedOperation.Update));
                return;
            }
            // Anything that is not a mapping is treated as a message, so an object of another type
            // reaches Update as null.
            this.Update(entitie as ReportMessage);
        }
    }
}
