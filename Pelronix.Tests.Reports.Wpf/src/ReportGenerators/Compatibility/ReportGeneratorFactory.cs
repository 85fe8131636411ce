/*
 * Single entry point that wraps the given name factory in a new CompatibilityReportGenerator and
 * returns it as ITestReportGenerator.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Compatibility
{
    public static class ReportGeneratorFactory
    {
        public static ITestReportGenerator Create(ITesteeNameFactory nameFactory)
        {
            return new CompatibilityReportGenerator(nameFactory);
        }
    }
}
