/*
 * Validates one group's results against per-test rule sets. Validate hands each test's results to
 * the first TestValidation registered for that test and keeps only those with at least one failed
 * value. Tests with no rule set are skipped, so a group with no rules yields an empty failed list
 * rather than an error.
 */
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;

namespace Pelronix.Data.Validation
{
    public class TestGroupValidation
    {
        private List<TestValidation> _validationRules = new List<TestValidation>();

        public TestGroupValidation(string groupKey)
        {
            GroupKey = groupKey;
        }

        public string GroupKey { get; }

        public IEnumerable<TestValidation> ValidationRules => _validationRules;

        public TestGroupValidation AddRule(TestValidation rule)
        {
            _validationRules.Add(rule);
            return this;
        }

        public TestGroupValidation AddRules(params TestValidation[] rules)
        {
            foreach (var rule in rules)
                AddRule(rule);

            return this;
        }

        /// <summary>
        /// First match wins, so a second rule set added for the same test is never used.
        /// </summary>
        public TestValidation GetTestValidationRules(TestType test) => _validationRules.FirstOrDefault(vr => vr.Test == test);

        public TestGroupValidationResults Validate(TestGroupResults groupResults)
        {
            List<TestValidationResult> failedTests = new List<TestValidationResult>();

            foreach (var testResults in groupResults.TestResults)
            {
                var testValidationRules = GetTestValidationRules(testResults.Test);

                if (testValidationRules != null)
                {
                    var res = testValidationRules.Validate(testResults);

                    // Passing tests are dropped here, so FailedTests of the result contains only
                    // tests with failures.
                    if (res.FailedResultsCount != 0)
                        failedTests.Add(res);
                }
            }

            return new TestGroupValidationResults(groupResults, failedTests);
        }
    }
}
