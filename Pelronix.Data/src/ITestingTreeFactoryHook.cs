/*
 * Lets callers observe node previews through an event and supply their own group nodes as a set.
 */
using System;
using System.Collections.Generic;
using Pelronix.Data.Entities;

namespace Pelronix.Data
{
    public interface ITestingTreeFactoryHook
    {
        event EventHandler<TestingTreeFactoryHookPreviewArgs> NodePreview;

        void SetCustomGroups(IEnumerable<TestingTreeGroupNode> customGroups);
    }
}
