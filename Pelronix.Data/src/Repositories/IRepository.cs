/*
 * Base repository contract with untyped add, update and remove, the entity types it handles and a
 * change event.
 */
using System;
using System.Collections.Generic;

namespace Pelronix.Data.Repositories
{
    public interface IRepository
    {
        event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        IEnumerable<Type> EntitieTypes { get; }

        void Add(object entitie);

        void Update(object entitie);

        void Remove(object entitie);
    }

    /// <summary>
    /// Names the three kinds of change a repository can report.
    /// </summary>
    public enum RepositoryDataChangedOperation
    { 
        Add,
        Update,
        Remove
    }
}
