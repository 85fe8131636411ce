/*
 * Repository contract that pins two testees together by id, removes a pin and reads a pin as a
 * nullable id.
 */
using Pelronix.Data.Entities;

namespace Pelronix.Data.Repositories
{
    public interface IPinnedTesteesRepository : IRepository
    {
        void SetPin(int testeeId1, int testeeId2);

        void RemovePin(int testeeId);

        int? GetTesteePin(int testeeId);
    }
}
