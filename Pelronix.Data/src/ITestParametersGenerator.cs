/*
 * Contract for building the parameter array for one testee and one test type.
 */
using Pelronix.Data.Entities;
using Pelronix.Tests;

namespace Pelronix.Data
{
    public interface ITestParametersGenerator
    {
        TestParameter[] CreateTestParameters(Testee testee, TestType test);
    }
}
