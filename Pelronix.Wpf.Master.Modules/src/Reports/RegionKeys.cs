/*
 * Holds the region name strings under which the reports views are registered and found; each value
 * equals its field name.
 */
namespace Pelronix.Wpf.Master.Modules.Reports
{
    public static class RegionKeys
    {
        public static readonly string ReportsTesteeInfoRegion = "ReportsTesteeInfoRegion";
        public static readonly string ReportsTreeRegion = "ReportsTreeRegion";
        public static readonly string ReportsBrowserRegion = "ReportsBrowserRegion";
    }
}
