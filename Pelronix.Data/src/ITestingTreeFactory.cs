/*
 * Contract for producing a testing tree, its metadata, and the group node returned for a given
 * testee, which are three separate calls with no shared arguments.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Pelronix.Data.Entities;
using Pelronix.Tests;

namespace Pelronix.Data
{
    public interface ITestingTreeFactory
    {
        TestingTreeMetadata GetMetadata();

        TestingTree GetTestingTree();

        TestingTreeGroupNode GetTestingTreeNode(Testee testee);
    }
}
