/*
 * Repository contract for users with typed add, update and remove, lookup by id, and listings with
 * or without a removed flag.
 */
using System.Collections.Generic;
using Pelronix.Data.Entities;

namespace Pelronix.Data.Repositories
{
    public interface IUsersRepository : IRepository
    {
        void Add(User item);

        IEnumerable<User> Get();

        User GetById(int id);

        IEnumerable<User> Get(bool removed);

        void Remove(User item);

        void Update(User item);
    }
}
