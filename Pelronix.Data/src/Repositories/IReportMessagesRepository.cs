/*
 * Repository contract for report messages and their mappings. Its typed overloads sit beside the
 * object-based members inherited from IRepository. Messages are read per test group id or all at
 * once, mappings are read per group, and ClearMappings acts on one group.
 */
using System.Collections.Generic;
using Pelronix.Data.Entities;

namespace Pelronix.Data.Repositories
{
    public interface IReportMessagesRepository : IRepository
    {
        void Add(ReportMessage message);
        void Add(ReportMessageMapping mapping);
        IEnumerable<ReportMessage> GetMessages(int testGroupId);
        IEnumerable<ReportMessage> GetMessages();
        IEnumerable<ReportMessageMapping> GetMappings(int testGroupId);
        void ClearMappings(int testGroupId);
        void Update(ReportMessage message);
        void Remove(ReportMessage message);
        void Remove(ReportMessageMapping mapping);
    }
}
