/*
 * Groups the value checks for one test and turns a TestResults into a TestValidationResult listing
 * the values that failed.
 */
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;

namespace Pelronix.Data.Validation
{
    public class TestValidation
    {
        private List<TestResultValueValidation> _validationRules = new List<TestResultValueValidation>();

        public TestValidation(TestType test)
        {
            Test = test;
        }

        public TestType Test { get; }

        public IEnumerable<TestResultValueValidation> ValidationRules => _validationRules;

        public TestValidation AddRule(TestResultValueValidation resultValueValidation)
        {
            _validationRules.Add(resultValueValidation);
            return this;
        }

        /// <summary>
        /// Shorthand that builds the TestResultValueValidation and adds it, so it chains the same
        /// way.
        /// </summary>
        public TestValidation AddRule(string resultKey, double boundaryValue, string normalRelation) => AddRule(new TestResultValueValidation(resultKey, boundaryValue, normalRelation));

        public bool ContainsRule(string resultKey) => _validationRules.Any(r => r.ResultKey == resultKey);

        public TestResultValueValidation GetValidationRule(string resultKey) => _validationRules.FirstOrDefault(r => r.ResultKey == resultKey);

        /// <summary>
        /// Each value is checked against the first rule with its key; values without a rule are
        /// neither passed nor failed, and a duplicate rule for a key is never used. The result is
        /// returned even when empty, so callers check FailedResultsCount.
        /// </summary>
        public TestValidationResult Validate(TestResults testResults)
        {
            List<TestResultValue> failedResults = new List<TestResultValue>();

            foreach (var result in testResults.Values)
            {
                var validationRule = _validationRules.FirstOrDefault(r => r.ResultKey == result.Key);

                if (validationRule != null)
                {
                    var isValid = validationRule.IsResultValid(result);

                    if (!isValid)
                        failedResults.Add(result);
                }
            }

            return new TestValidationResult(testResults.Test, failedResults);
        }
    }
}
