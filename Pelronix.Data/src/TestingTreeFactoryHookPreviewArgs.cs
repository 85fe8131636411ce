/*
 * Event arguments carrying a testee and a testing-tree group node, plus CustomGroupKeys, the one
 * member a receiver can set and hand back to the code that raised the event.
 */
using System;

namespace Pelronix.Data
{
    public class TestingTreeFactoryHookPreviewArgs: EventArgs
    {
        public TestingTreeFactoryHookPreviewArgs(Entities.Testee testee, TestingTreeGroupNode node)
        {
            Testee = testee;
            Node = node;
        }

        public Entities.Testee Testee { get; }
        public TestingTreeGroupNode Node { get; }

        public string[] CustomGroupKeys { get; set; }
    }
}
