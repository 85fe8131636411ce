/*
 * Chooses a report generator for a test group's results from the generators registered so far.
 * CreateReport asks each generator, in registration order, whether it can handle the results and
 * uses the first that says yes. With none registered or none matching, it returns null.
 */
#region Using directives
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Data;
#endregion

namespace Pelronix.Tests.Reports.Wpf
{
    internal class TestsGroupReportsFactory : ITestsGroupReportsFactory
    {
        #region Constructors
        #endregion

        #region Public methods
        public FlowDocument CreateReport(ReportInfo reportInfo, TestGroupResults results)
        {
            var generator = _generators.FirstOrDefault(g => g.CanGenerate(results));
            if (generator != null)
                return generator.CreateReport(reportInfo, results);
            return null;
        }

        /// <summary>
        /// Generators are only appended, never replaced or removed, so an earlier registration
        /// takes precedence when several can generate.
        /// </summary>
        public void SetReportGenerator(ITestsGroupReportGenerator generator)
        {
            _generators.Add(generator);
        }

        #endregion
        #region Poperties
        #endregion

        #region Dependency properties
        #endregion
        #region Routed events
        #endregion

        #region Commands
        #endregion

        #region Event handles
        #endregion

        #region Implementation
        private List<ITestsGroupReportGenerator> _generators = new List<ITestsGroupReportGenerator>();
        #endregion
    }
}
