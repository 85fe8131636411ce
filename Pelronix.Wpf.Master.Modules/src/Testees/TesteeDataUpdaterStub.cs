/*
 * Implements ITesteeDataUpdater with no behaviour: construction and UpdateTesteeData both ignore
 * the given group.
 */
using Pelronix.Network.Local;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    public class TesteeDataUpdaterStub
        : ITesteeDataUpdater
    {
       
        public TesteeDataUpdaterStub()
        {
  
        }

        public void UpdateTesteeData(TestGroupInfo group)
        {
        }
    }
}
