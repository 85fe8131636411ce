/*
 * Pairs a test type with the parameter array to run it with; the parameterless constructor leaves
 * both unset.
 */
using Pelronix.Tests;

namespace Pelronix.Data
{
    public class TestRun
    {
        public TestRun()
        {
        }

        public TestRun(TestType test)
        {
            TestType = test;
        }

        public TestType TestType { get; set; }
        public TestParameter[] Parameters { get; set; }
    }
}
