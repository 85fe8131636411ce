/*
 * Shared string keys for the UI regions the Testees module's views are placed into.
 */
namespace Pelronix.Wpf.Master.Modules.Testees
{
    public static class RegionKeys
    {
        public static readonly string TesteeSelectionRegion = "TesteeSelectionRegion";
        public static readonly string TesteesToolbarRegion = "TesteesToolbarRegion";
        public static readonly string TesteesArchiveRegion = "TesteesArchiveRegion";
    }
}
