using System;
using System.IO;
using System.Linq;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories.Sqlite;
using Pelronix.Data.Repositories.Sqlite.Zenrorel;
using Xunit;

namespace Pelronix.UnitTests
{
    public class DatabaseTests
    {
        [Fact]
        public void ZenrorelDatabaseIsSeeded()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var db = new ZenrorelDatabase(Path.Combine(dir, "Data.db"));
            db.Open();
            var users = new UsersRepository(db.Data).Get().ToList();
            Assert.Single(users);
            Assert.Equal("123", users[0].Password);
        }
    }
}
