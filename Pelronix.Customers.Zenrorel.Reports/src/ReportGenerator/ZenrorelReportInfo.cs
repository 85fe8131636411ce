/*
 * Carries one report's inputs: a header with testee and user, goal and conclusion texts,
 * validation results that may be null, and the tested group.
 */
using Pelronix.Data;
using Pelronix.Data.Validation;
using Pelronix.Data.Validation.Zenrorel;
using Pelronix.Tests.Reports.Wpf;

namespace Pelronix.Customers.Zenrorel.Reports.ReportGenerator
{
    public class ZenrorelReportInfo
    {
        public ReportInfo Header { get; set; }

        public string Goal { get; set; }

        public string Conclusion { get; set; }

        public ZenrorelValidationResults ValidationResults { get; set; }

        public TestGroupResults TestGroup { get; set; }
    }
}
