/*
 * Read-only payload carrying the affected entity and the operation. RepositoryAggregator forwards
 * it unchanged when it re-raises DataChanged.
 */
namespace Pelronix.Data.Repositories
{
    public class RepositoryDataChangedEventArgs
    {
        public RepositoryDataChangedEventArgs(object entity, RepositoryDataChangedOperation operation)
        {
            Entity = entity;
            Operation = operation;
        }

        public object Entity { get; }
        public RepositoryDataChangedOperation Operation { get; }
    }
}
