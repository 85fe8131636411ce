/*
 * Bundles a testee, the saved group run, its results and the testing date, and converts them to
 * the TestGroupResults form.
 */
using System;
using Pelronix.Data;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Сохраненная группа тестов испытуемого со всеми результатами.
    /// </summary>
    public class TestGroupInfo
    {
        public TestGroupInfo(Testee testee, TestGroupRun testGroup, Pelronix.Tests.TestResults[] testResults, DateTime testingDate)
        {
            Testee = testee;
            TestGroup = testGroup;
            TestResults = testResults;
            TestingDate = testingDate;
        }

        public Testee Testee { get; }

        public TestGroupRun TestGroup { get; }

        public Pelronix.Tests.TestResults[] TestResults { get; }

        public DateTime TestingDate { get; }

        /// <summary>
        /// Результаты группы в виде, который принимают проверка ПВК и отчеты.
        /// </summary>
        public TestGroupResults ToTestGroupResults()
        {
            // Each call builds a new object. Key and title come from TestGroup, while the date is
            // the one passed to the constructor.
            return new TestGroupResults
            {
                GroupKey = TestGroup.GroupKey,
                GroupTitle = TestGroup.GroupTitle,
                TestingDate = TestingDate,
                TestResults = TestResults
            };
        }
    }
}
