/*
 * Contract for registering a parameter generator against a test type and for creating the test
 * parameters for a testee and test.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Pelronix.Data.Entities;
using Pelronix.Tests;

namespace Pelronix.Data
{
    public interface ITestsParametersFactory
    {
        TestParameter[] CreateTestParameters(Testee testee, TestType test);
        void Register(TestType test, ITestParametersGenerator generator);
    }
}
