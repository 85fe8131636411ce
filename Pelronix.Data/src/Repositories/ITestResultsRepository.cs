/*
 * Repository contract for test groups and results. Groups are listed by testee id and results by
 * group id, and single items are fetched by their own ids. It adds typed Add overloads.
 */
using System.Collections.Generic;
using Pelronix.Data.Entities;

namespace Pelronix.Data.Repositories
{
    public interface ITestResultsRepository : IRepository
    {
        IEnumerable<TestGroup> GetGroups(int testeeId);

        TestGroup GetGroup(int groupId);

        IEnumerable<TestResults> GetGroupResults(int groupId);
        
        TestResults GetTestResults(int testId);

        void Add(TestGroup testGroup);

        void Add(TestResults testResults);

    }
}
