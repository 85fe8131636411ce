/*
 * Reads and stores raw image bytes keyed by testee id, and it does not extend IRepository.
 */
using Pelronix.Data.Entities;

namespace Pelronix.Data.Repositories
{
    public interface ITesteesPhotoRepository
    {

        byte[] GetImageData(int testeeId);

        void SetImageData(int testeeId, byte[] imageData);
    }
}
