/*
 * Base for each product's storage, owning two SQLite files: the main data file and a photos file
 * derived from its name. Open builds both from the schemas, taking the data schema from the
 * subclass, and optionally attaches the initializer.
 */
using System.IO;
using Pelronix.Data.Entities;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite
{
    public abstract class Database
    {
        public Database(string dbPath)
        {
            this.DataPath = dbPath;
            // Example: data/auto.db gives data/auto.Photos.db in the same folder.
            this.PhotosPath = Path.Combine(Path.GetDirectoryName(dbPath), Path.GetFileNameWithoutExtension(dbPath) + ".Photos.db");
        }

        protected abstract SqliteSchema CreateDataSchema();

        public bool AutoinitializeDatabase { get; set; } = true;
        public string DataPath { get; }
        public string PhotosPath { get; }
        public ISqliteDatabaseInitializer DatabaseInitializer { get; set; }
        /// <summary>
        /// Data and Photos stay null until Open runs, so repositories built from them need Open
        /// called first.
        /// </summary>
        public SqliteDatabase Data { get; private set; }
        public SqliteDatabase Photos { get; private set; }

        public virtual void Open()
        {
            this.Data = new SqliteDatabase(CreateDataSchema());
            if (this.AutoinitializeDatabase)
            {
                // Assigned before Data.Open, so the initializer is in place when the file opens.
                // With auto-initialization off, no initializer is set.
                this.Data.Initializer = this.DatabaseInitializer;
            }
            this.Photos = new SqliteDatabase(this.CreatePhotosSchema());

            this.Data.Open();
            this.Photos.Open();
        }

        protected virtual SqliteSchema CreatePhotosSchema()
        {
            return new SqliteSchema(this.PhotosPath).AddEntitie<Photo>();
        }
    }
}
