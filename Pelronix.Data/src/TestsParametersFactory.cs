/*
 * Dispatches parameter creation to a generator registered per test type. Register replaces any
 * earlier generator for the same type. CreateTestParameters returns null for a type with no
 * generator instead of throwing.
 */
using System.Collections.Generic;
using Pelronix.Tests;

namespace Pelronix.Data
{
    public class TestsParametersFactory : ITestsParametersFactory
    {
        private Dictionary<TestType, ITestParametersGenerator> _generators = new Dictionary<TestType, ITestParametersGenerator>();

        public TestsParametersFactory()
        {            
        }

        public Tests.TestParameter[] CreateTestParameters(Entities.Testee testee, TestType test)
        {
            if (!_generators.ContainsKey(test))
                return null;

            return _generators[test].CreateTestParameters(testee, test);
        }

        public void Register(TestType test, ITestParametersGenerator generator)
        {
            _generators[test] = generator;
        }
    }
}
