/*
 * Repository contract for testees with typed overloads of the IRepository members. It also offers
 * lookup by id, a Get overload taking a removed flag and a separate photo store.
 */
using System.Collections.Generic;
using Pelronix.Data.Entities;

namespace Pelronix.Data.Repositories
{
    public interface ITesteesRepository : IRepository
    {
        /// <summary> Фотографии тестируемых </summary>
        ITesteesPhotoRepository Photos { get; }

        void Add(Testee item);

        IEnumerable<Testee> Get();

        Testee GetById(int id);

        IEnumerable<Testee> Get(bool removed);

        void Remove(Testee item);

        void Update(Testee item);
    }
}
