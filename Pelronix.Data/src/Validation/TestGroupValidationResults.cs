/*
 * Wraps a group's results together with its failed tests and answers lookups on them. The date and
 * key are copied from the group results at construction. NextExaminationDate, ProfessionalGroup
 * and Conclusion start null and can be set only from within this assembly. GetFailedTestsString
 * joins the short names of failed tests, optionally skipping some.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;

namespace Pelronix.Data.Validation
{
    public class TestGroupValidationResults
    {
        public TestGroupValidationResults(TestGroupResults groupResults, IEnumerable<TestValidationResult> failedTests)
        {
            ExaminationDate = groupResults.TestingDate;
            GroupResults = groupResults;
            GroupKey = groupResults.GroupKey;
            FailedTests = failedTests;
        }

        public TestGroupResults GroupResults { get; }

        public string GroupKey { get; }

        public DateTime ExaminationDate { get; internal set; }

        public DateTime? NextExaminationDate { get; internal set; }

        public int? ProfessionalGroup { get; internal set; }

        public string Conclusion { get; internal set; }

        public IEnumerable<TestValidationResult> FailedTests { get; }

        /// <summary>
        /// Counts the sequence on each call rather than caching the number.
        /// </summary>
        public int FailedTestsCount => FailedTests.Count();

        public bool IsFailedTest(TestType test) => FailedTests.Any(ft => ft.Test == test);

        /// <summary>
        /// False both when the test did not fail and when the key is not among its failed values.
        /// </summary>
        public bool IsFailedResult(TestType test, string resultKey)
        {
            var failedTest = FailedTests.FirstOrDefault(ft => ft.Test == test);

            return failedTest == null ? false : failedTest.IsFailedResult(resultKey);
        }

        public string GetFailedTestsString(TestType excludeTest)
        {
            var hs = new HashSet<TestType>();
            hs.Add(excludeTest);

            return GetFailedTestsString(hs);
        }

        /// <summary>
        /// Returns short names comma-separated in FailedTests order, or an empty string when
        /// nothing is left. Example: failed tests A, B, C with B excluded give the short names of A
        /// and C joined as "A, C".
        /// </summary>
        public string GetFailedTestsString(HashSet<TestType> excludeTests = null)
        {
            Func<TestValidationResult, string> short_name = (vr) => Tests.Metadata.GetTestShortName(vr.Test);

            IEnumerable<TestValidationResult> tests = FailedTests;

            if(excludeTests != null)
            {
                tests = FailedTests.Where(t => !excludeTests.Contains(t.Test)).ToArray();
            }

            return tests.Aggregate<TestValidationResult, string>(string.Empty, (acc, v) => string.IsNullOrEmpty(acc) ? short_name(v) : acc + ", " + short_name(v));
        }
    }
}
