/*
 * Fixes GenericTesteesRepository to MetroTestee; all behaviour, including the refused Remove,
 * comes from the base class.
 */
using Pelronix.Data.Entities.Metro;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite.Metro
{
    public class MetroTesteesRepository : GenericTesteesRepository<MetroTestee>
    {
        public MetroTesteesRepository(SqliteDatabase database, ITesteesPhotoRepository photoRepository) : base(database, photoRepository)
        {
        }
    }
}
