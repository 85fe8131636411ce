/*
 * Stores one photo per testee in the photos database, keyed by the testee's id, and raises
 * DataChanged after each write.
 */
using System;
using Pelronix.Data.Entities;
using Pelronix.Data.SqliteMapper;

namespace Pelronix.Data.Repositories.Sqlite
{
    public class TesteesPhotoRepository : ITesteesPhotoRepository
    {
        private SqliteDatabase _database;

        public TesteesPhotoRepository(SqliteDatabase database)
        {
            this._database = database;
        }

        public event EventHandler<RepositoryDataChangedEventArgs> DataChanged;

        public byte[] GetImageData(int testeeId)
        {
            var photo = this._database.GetById<Photo>(testeeId);
            // Null when the testee has no photo row.
            return photo?.ImageData;
        }

        public void SetImageData(int testeeId, byte[] imageData)
        {
            var photo = this._database.GetById<Photo>(testeeId);
            // Starts as Add and becomes Update only when a row already exists, so the event names
            // the operation actually performed.
            var operation = RepositoryDataChangedOperation.Add;
            if (photo == null)
            {
                // The photo row's Id is the testee id itself, which is how GetImageData finds it.
                photo = new Photo()
                {
                    Id = testeeId,
                    ImageData = imageData
                };
                this._database.Insert<Photo>(photo);
            }
            else
            {
                photo.ImageData = imageData;
                this._database.Update(photo);
                operation = RepositoryDataChangedOperation.Update;
            }
            this.DataChanged?.Invoke(this, new RepositoryDataChangedEventArgs(photo, operation));
        }
    }
}
