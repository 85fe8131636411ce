/*
 * Records which values of one test failed validation; FailedResults keeps the sequence passed in,
 * and both the count and the key lookup enumerate it on each call.
 */
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;

namespace Pelronix.Data.Validation
{
    public class TestValidationResult
    {
        public TestValidationResult(TestType test, IEnumerable<TestResultValue> failedResults)
        {
            Test = test;
            FailedResults = failedResults;
        }

        public TestType Test { get; }

        public IEnumerable<TestResultValue> FailedResults { get; }

        public int FailedResultsCount => FailedResults.Count();

        public bool IsFailedResult(string resultKey) => FailedResults.Any(fr => fr.Key == resultKey);
    }
}
