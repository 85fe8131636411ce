/*
 * Fixes GenericTesteesRepository to ZenrorelTestee; all behaviour, including the refused Remove,
 * comes from the base class.
 */
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite.Zenrorel
{
    public class ZenrorelTesteesRepository : GenericTesteesRepository<ZenrorelTestee>
    {
        public ZenrorelTesteesRepository(SqliteDatabase database, ITesteesPhotoRepository photoRepository) : base(database, photoRepository)
        {
        }
    }
}
