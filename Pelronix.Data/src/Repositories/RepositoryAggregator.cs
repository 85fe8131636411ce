/*
 * Routes Add, Remove and Update to the first added repository whose EntitieTypes lists the
 * entity's exact runtime type. It re-raises each child's DataChanged with itself as sender, and
 * EntitieTypes is the union of all children's types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelronix.Data.Repositories
{
    public class RepositoryAggregator : IRepository
    {
        private List<IRepository> _repositories = new List<IRepository>();
        private HashSet<Type> _entitieTypes = new HashSet<Type>();

        public event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        public RepositoryAggregator()
        {
        }

        /// <summary>
        /// Null until the first AddRepository call, and rebuilt on each call after that.
        /// </summary>
        public IEnumerable<Type> EntitieTypes { get; private set; }

        public RepositoryAggregator AddRepository(IRepository repository)
        {          
            foreach (var type in repository.EntitieTypes)
            {
                _entitieTypes.Add(type);
            }

            // A fresh array each time, so callers holding an earlier snapshot do not see types
            // added later.
            EntitieTypes = _entitieTypes.ToArray();

            // The sender becomes the aggregator, and the event args pass through unchanged.
            repository.DataChanged += (o, e) =>
            {
                DataChanged?.Invoke(this, e);
            };
            _repositories.Add(repository);
            // Returns this so that calls can be chained.
            return this;
        }
        public void AddRepositories(IEnumerable<IRepository> repositories)
        {
            foreach (var repository in repositories)
            {
                AddRepository(repository);
            }
        }
        public void Add(object entitie)
        {
            var repository = getRepository(entitie.GetType());
            repository.Add(entitie);
        }
        public void Remove(object entitie)
        {
            var repository = getRepository(entitie.GetType());
            repository.Remove(entitie);
        }
        public void Update(object entitie)
        {
            var repository = getRepository(entitie.GetType());
            repository.Update(entitie);
        }

        private IRepository getRepository(Type entitieType)
        {
            // Matching is by exact type, so an entity whose base class alone is listed is not
            // found. First throws InvalidOperationException when no repository matches, and the
            // order of addition decides between repositories that list the same type.
            return _repositories.First(r => r.EntitieTypes.Any(t => t == entitieType));
        }
    }
}
