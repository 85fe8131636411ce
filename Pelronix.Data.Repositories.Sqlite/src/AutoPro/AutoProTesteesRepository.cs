/*
 * Fixes GenericTesteesRepository to AutoProTestee; all behaviour, including the refused Remove,
 * comes from the base class.
 */
using Pelronix.Data.Entities.AutoPro;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite.AutoPro
{
    public class AutoProTesteesRepository : GenericTesteesRepository<AutoProTestee>
    {
        public AutoProTesteesRepository(SqliteDatabase database, ITesteesPhotoRepository photoRepository) : base(database, photoRepository)
        {
        }
    }
}
