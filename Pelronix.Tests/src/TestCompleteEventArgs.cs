using System;

namespace Pelronix.Tests
{
    public class TestCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestCompleteEventArgs"/> class.
        /// </summary>
        /// <param name="results">The results.</param>
        public TestCompleteEventArgs(TestResults results)
        {
            Results = results;
        }

        /// <summary>
        /// Gets a value containing the results of the test.
        /// </summary>
        /// <value>
        /// The results of the test.
        /// </value>
        public TestResults Results { get; }

        /// <summary>
        /// Exception, if any, that happened during the test.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        public Exception Exception { get; set; }
    }
}
