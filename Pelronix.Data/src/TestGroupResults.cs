/*
 * Holds the recorded results of one test group run and decides whether the group is complete by
 * checking it against the node with the same key in a testing tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;

namespace Pelronix.Data
{
    public class TestGroupResults
    {
        public int GroupId { get; set; }

        public string GroupKey { get; set; }

        public string GroupTitle { get; set; }

        public DateTime TestingDate { get; set; }

        public IEnumerable<TestResults> TestResults { get; set; }

        /// <summary>
        /// Closed means every test listed under the group's tree node has a result with at least
        /// one value; optional tests count too, and a node with no tests is closed at once.
        /// Example: node lists A and B, results hold A with values and B with none, so the result
        /// is false.
        /// </summary>
        public bool IsTestGroupClosed(ITestingTreeFactory testingTreeFactory)
        {
            var groupNode = testingTreeFactory.GetTestingTree().GetNode(GroupKey);

            foreach(var testInfo in groupNode.Tests)
            {
                var testResult = TestResults.FirstOrDefault(t => t.Test == testInfo.Test);

                if (testResult == null || testResult.Values.Count == 0)
                    return false;
            }

            return true;
        }
    }
}
