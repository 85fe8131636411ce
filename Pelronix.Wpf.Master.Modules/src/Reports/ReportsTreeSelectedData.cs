/*
 * Holds the report group and test selected in the reports tree as a pair, set once in the
 * constructor and read-only afterwards.
 */
namespace Pelronix.Wpf.Master.Modules.Reports
{
    public class ReportsTreeSelectedData
    {
        public ReportsTreeSelectedData(TestGroupReportsInfo group, TestReportsInfo test)
        {
            Group = group;
            Test = test;
        }


        public TestGroupReportsInfo Group { get; }
        public TestReportsInfo Test { get; }
    }
}
