/*
 * Tracks, per testee, which tests of each testing-plan group have results and stores each result
 * in the results repository as it arrives. InitializeData must run for a testee before
 * SaveResults, whose dictionary lookup throws otherwise, and TestingComplete drops that entry
 * again. The first result to reach a group creates the group entity, and each result becomes its
 * own entity linked to that group. When every slot of a group holds results, TestGroupSaved
 * reports the group.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Pelronix.Tests;
using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    public class TestResultsSaveStrategy : ITestResultsSaveStrategy
    {
        private ITestResultsRepository _resultsRepository;
        private IAuthorizationManager _authorizationManager;

        /// <summary>
        /// Progress per testee, keyed by testee Id; calling InitializeData again for the same Id
        /// replaces the earlier progress.
        /// </summary>
        private Dictionary<int, TestingProgressInfo> _resultsDictionary = new Dictionary<int, TestingProgressInfo>();

        /// <summary>
        /// Carries the Assets TestGroupInfo type, not the nested private class of the same name.
        /// </summary>
        public event EventHandler<Pelronix.Wpf.Master.Assets.TestGroupInfo> TestGroupSaved;

        public TestResultsSaveStrategy(ITestResultsRepository resultsRepository, IAuthorizationManager authorizationManager)
        {
            _resultsRepository = resultsRepository;
            _authorizationManager = authorizationManager;
        }

        public void InitializeData(Testee testee, Data.TestingPlan testingPlan)
        {
            _resultsDictionary[testee.Id] = new TestingProgressInfo
            {
                TestGroups = testingPlan.TestsGroups.Select(groupRun => new TestGroupInfo
                {
                    SourceData = groupRun,
                    Tests = groupRun.Tests.Select(t => new TestInfo(t.TestType)).ToArray()
                }).ToArray()
            };
        }

        public void SaveResults(Testee testee, Pelronix.Tests.TestResults testResults)
        {
            // Null or failed results are dropped without filling any slot, so this call cannot
            // make a group holding that test complete.
            if (testResults == null || testResults.ContainsException)
            {
                return;
            }

            // Every group that contains the test type gets the result: with groups [A, B, A] and
            // [A], one A result fills both A slots of the first group and completes the second.
            foreach(TestGroupInfo groupInfo in _resultsDictionary[testee.Id].TestGroups)
            {
                // Один прогон теста закрывает все его места в группе
                TestInfo[] tests = groupInfo.Tests.Where(t => t.Test == testResults.Test).ToArray();
                if (tests.Length != 0)
                {
                    Array.ForEach(tests, t => t.Results = testResults);

                    //  Проверяем, что группа тестов еще не сохранена

                    if (!groupInfo.Saved)
                    {
                        // The group entity is created on the first result that reaches the group,
                        // so its TestingDate is that result's BeginTime and later results reuse
                        // it.
                        groupInfo.GroupEntitie = saveTestGroup(testee, groupInfo, testResults.BeginTime);
                    }

                    // Сохраняем результаты тестов

                    saveTestResults(groupInfo.GroupEntitie, testResults);

                    // Если все тесты из группы выполнены, сигнализируем об этом

                    if (groupInfo.Complete && TestGroupSaved != null)
                    {
                        // Results are listed in the group's test order, one per slot, so a test
                        // that is repeated in the group appears repeatedly.
                        Pelronix.Tests.TestResults[] groupResultsCollection = groupInfo.Tests.Select(r => r.Results).ToArray();
                        Pelronix.Wpf.Master.Assets.TestGroupInfo evArgs = new Pelronix.Wpf.Master.Assets.TestGroupInfo(testee, groupInfo.SourceData, groupResultsCollection, groupInfo.GroupEntitie.TestingDate);

                        TestGroupSaved(this, evArgs);
                    }
                }
            }
        }

        public void TestingComplete(Testee testee)
        {
            _resultsDictionary.Remove(testee.Id);
        }

        private TestGroup saveTestGroup(Testee testee, TestGroupInfo groupInfo, DateTime testingDate)
        {
            TestGroup groupEntity = new TestGroup
            {
                GroupKey = groupInfo.SourceData.GroupKey,
                TestingDate = testingDate,
                TesteeId = testee.Id,
                UserId = _authorizationManager.AuthorizedUser.Id
            };

            _resultsRepository.Add(groupEntity);

            return groupEntity;
        }
        /// <summary>
        /// Each result gets its own entity, which keeps the test results object as Data and links
        /// to the group through group.Id.
        /// </summary>
        private Pelronix.Data.Entities.TestResults saveTestResults(TestGroup group, Pelronix.Tests.TestResults results)
        {
            Pelronix.Data.Entities.TestResults resultsEntity = new Pelronix.Data.Entities.TestResults
            {
                TestType = results.Test,
                TestGroupId = group.Id,
                Data = results
            };

            _resultsRepository.Add(resultsEntity);

            return resultsEntity;
        }

        //  Служебные классы для отслеживания процесса тестирования

        private class TestingProgressInfo
        {
            public IEnumerable<TestGroupInfo> TestGroups { get; set; }
        }
        private class TestGroupInfo
        {
            public TestGroupRun SourceData { get; set; }
            public TestGroup GroupEntitie { get; set; }
            public IEnumerable<TestInfo> Tests { get; set; }

            public bool Saved => GroupEntitie != null;
            /// <summary>
            /// True once every test slot holds results; All also returns true for a group without
            /// tests.
            /// </summary>
            public bool Complete => Tests.All(t => t.Finished);
        }
        private class TestInfo
        {
            public TestInfo(TestType test)
            {
                Test = test;
            }

            public TestType Test { get; set; }
            public Pelronix.Tests.TestResults Results { get; set; }
            public bool Finished => Results != null;
        }
    }
}
