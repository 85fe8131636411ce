/*
 * Builds an ordered plan of test runs: a TestingPlan holds groups, and each TestGroupRun holds its
 * TestRun items in the order they were added. Both Add methods return their receiver so calls can
 * be chained. The lists are exposed only as read-only sequences and counts.
 */
using System.Collections.Generic;

namespace Pelronix.Data
{
    public class TestGroupRun
    {
        private List<TestRun> _tests = new List<TestRun>();

        public string GroupKey { get; set; }

        public string GroupTitle { get; set; }

        public IEnumerable<TestRun> Tests => _tests;

        public int TestsCount => _tests.Count;
        
        public TestGroupRun AddTest(TestRun testRunInfo)
        {
            _tests.Add(testRunInfo);
            return this;
        }
    }

    public class TestingPlan
    {
        private List<TestGroupRun> _testsGroups = new List<TestGroupRun>();

        public IEnumerable<TestGroupRun> TestsGroups => _testsGroups;

        public int GroupsCount => _testsGroups.Count;
        
        public TestingPlan AddTestsGroup(TestGroupRun testsGroup)
        {
            _testsGroups.Add(testsGroup);
            return this;
        }
    }
}
