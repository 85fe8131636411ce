/*
 * Entry point exposing one factory for single-test reports and one for test-group reports; each
 * ReportsFactory instance creates its own pair.
 */
#region Using directives
using Pelronix.Data;
#endregion

namespace Pelronix.Tests.Reports.Wpf
{
    public class ReportsFactory
    {
        #region Poperties
        public ITestReportsFactory Tests { get; } = new TestReportsFactory();
        public ITestsGroupReportsFactory TestsGroups { get; } = new TestsGroupReportsFactory();
        #endregion

    }
}
