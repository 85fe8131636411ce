/*
 * Settable short info of the testee for whom a testing plan is built.
 */
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.TestingPlan
{
    public interface ITestingPlanTesteeInfo
    {
        TesteeShortInfo SourceData { get; set; }
    }
}
