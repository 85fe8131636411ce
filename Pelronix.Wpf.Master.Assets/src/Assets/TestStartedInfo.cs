/*
 * Record of a test started on a workplace: which testee, which test run and which workplace, all
 * set once in the constructor.
 */
using Pelronix.Data;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Тест, запущенный на рабочем месте.
    /// </summary>
    public class TestStartedInfo
    {
        public TestStartedInfo(TesteeShortInfo testee, TestRun testRun, WorkplaceInfo workplace)
        {
            Testee = testee;
            TestRun = testRun;
            Workplace = workplace;
        }

        public TesteeShortInfo Testee { get; }

        public TestRun TestRun { get; }

        public WorkplaceInfo Workplace { get; }
    }
}
