/*
 * Settable holder of the workplace, testee and testing plan that make up one testing session.
 */
using Pelronix.Data;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Что, кого и где тестировать.
    /// </summary>
    public class TestingInfo
    {
        /// <summary>
        /// This constructor leaves all three properties null until they are assigned, for example
        /// through an object initializer.
        /// </summary>
        public TestingInfo()
        {
        }

        public TestingInfo(WorkplaceInfo workplace, TesteeShortInfo testee, TestingPlan testingPlan)
        {
            Workplace = workplace;
            Testee = testee;
            TestingPlan = testingPlan;
        }

        public TesteeShortInfo Testee { get; set; }

        public WorkplaceInfo Workplace { get; set; }

        public TestingPlan TestingPlan { get; set; }
    }
}
