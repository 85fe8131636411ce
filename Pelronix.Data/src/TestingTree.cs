/*
 * Describes which tests belong to which group as a tree of keyed group nodes with test leaves, and
 * keeps named metadata that can be exported as JSON. Group nodes nest to any depth and are found
 * by key with a depth-first search. TestingTree also keeps a second set of old roots that GetNode
 * searches after the current ones but that Nodes does not expose. CreateCommonNodes builds two
 * default groups from test metadata, splitting tests by whether they use external devices.
 * TestingTreeMetadata stores arbitrary objects but serializes only string-valued dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Pelronix.Tests;

namespace Pelronix.Data
{
    /// <summary>
    /// A leaf naming one test; IsOptional is fixed at construction.
    /// </summary>
    public class TestingTreeTestNode
    {
        public TestingTreeTestNode(Tests.TestType test, bool isOptional)
        {
            Test = test;
            IsOptional = isOptional;
        }

        public Tests.TestType Test { get; }

        public bool IsOptional { get; }
    }

    /// <summary>
    /// Group node with child groups and test leaves; the Add methods return this for chaining and
    /// do not check for duplicate keys or tests.
    /// </summary>
    public class TestingTreeGroupNode
    {
        private List<TestingTreeGroupNode> _nodes = new List<TestingTreeGroupNode>();
        private List<TestingTreeTestNode> _tests = new List<TestingTreeTestNode>();

        public TestingTreeGroupNode(string key, string title)
        {
            Key = key;
            Title = title;
        }

        public string Key { get; }

        public string Title { get; }

        public IEnumerable<TestingTreeGroupNode> Nodes => _nodes;

        public IEnumerable<TestingTreeTestNode> Tests => _tests;

        public int TestsCount => _tests.Count;

        public int NodesCount => _nodes.Count;

        public TestingTreeGroupNode AddTest(Tests.TestType test, bool isOptional = false)
        {
            _tests.Add(new TestingTreeTestNode(test, isOptional));

            return this;
        }

        public TestingTreeGroupNode AddNode(TestingTreeGroupNode node)
        {
            _nodes.Add(node);

            return this;
        }

        public TestingTreeGroupNode AddNodes(IEnumerable<TestingTreeGroupNode> nodes)
        {
            foreach (var f in nodes)
                _nodes.Add(f);

            return this;
        }

        /// <summary>
        /// Checks this node's own key first, then the subtree.
        /// </summary>
        public TestingTreeGroupNode GetNode(string nodeKey) 
        {
            if (Key == nodeKey)
                return this;

            return getNode(_nodes, nodeKey);
        }

        /// <summary>
        /// Depth-first and pre-order: each child is checked, then its whole subtree, before the
        /// next sibling, so with duplicate keys the first one reached this way wins; returns null
        /// when absent.
        /// </summary>
        private TestingTreeGroupNode getNode(IEnumerable<TestingTreeGroupNode> nodes, string nodeKey)
        {
            foreach(var node in nodes)
            {
                if (node.Key == nodeKey)
                    return node;                

                var foundNode = getNode(node.Nodes, nodeKey);

                if (foundNode != null)
                    return foundNode;
            }

            return null;
        }
    }

    public class TestingTree
    {
        private List<TestingTreeGroupNode> _nodes = new List<TestingTreeGroupNode>();
        /// <summary>
        /// Roots reachable through GetNode but left out of Nodes and NodesCount.
        /// </summary>
        private List<TestingTreeGroupNode> _oldNodes = new List<TestingTreeGroupNode>();

        public TestingTree(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public IEnumerable<TestingTreeGroupNode> Nodes => _nodes;

        public int NodesCount => _nodes.Count;

        public TestingTree AddNode(TestingTreeGroupNode node)
        {
            _nodes.Add(node);
            return this;
        }
        public TestingTree AddNodes(IEnumerable<TestingTreeGroupNode> nodes)
        {
            foreach (var f in nodes)
                _nodes.Add(f);

            return this;
        }

        /// <summary>
        /// Current roots are searched before old ones, so a current group shadows an old group with
        /// the same key.
        /// </summary>
        public TestingTreeGroupNode GetNode(string nodeKey)
        {
            foreach(var node in _nodes.Concat(_oldNodes))
            {
                var retval = node.GetNode(nodeKey);

                if (retval != null)
                    return retval;
            }

            return null;
        }

        public TestingTree AddOldNode(TestingTreeGroupNode node)
        {
            _oldNodes.Add(node);

            return this;
        }

        public static IEnumerable<TestingTreeGroupNode> CreateCommonNodes()
        {
            return CreateCommonNodes(null);
        }

        /// <summary>
        /// Lazy iterator: the enum scan runs on first enumeration, and each enumeration builds new
        /// node instances. Tests without metadata or listed in excludeTests are left out, and a
        /// null excludeTests excludes nothing.
        /// </summary>
        public static IEnumerable<TestingTreeGroupNode> CreateCommonNodes(IEnumerable<Tests.TestType> excludeTests)
        {
            TestingTreeGroupNode gt_pt = new TestingTreeGroupNode("PT", "Психофизиологические тесты");
            TestingTreeGroupNode gt_lt = new TestingTreeGroupNode("LT", "Личностные тесты");

            foreach (Tests.TestType test in Enum.GetValues(typeof(Tests.TestType)))
            {
                if (Metadata.ContainsInfo(test))
                {
                    if (excludeTests != null && excludeTests.Contains(test))
                        continue;

                    // Tests using external devices go to the "PT" group and the rest to "LT";
                    // every added test is marked optional.
                    if (Metadata.GetTestInfo(test).UseExternalDevices)
                    {
                        gt_pt.AddTest(test, true);
                    }
                    else
                    {
                        gt_lt.AddTest(test, true);
                    }
                }
            }

            yield return gt_pt;
            yield return gt_lt;
        }
    }

    /// <summary>
    /// Key-value store where AddProperty overwrites an existing key and GetProperty throws
    /// KeyNotFoundException for a missing one.
    /// </summary>
    public class TestingTreeMetadata
    {
        private Dictionary<string, object> _properties = new Dictionary<string, object>();

        public TestingTreeMetadata AddProperty(string key, object value)
        {
            _properties[key] = value;
            return this;
        }

        public object GetProperty(string key)
        {
            return _properties[key];
        }

        public string[] GetPropertyKeys() => _properties.Keys.ToArray();

        /// <summary>
        /// Only Dictionary&lt;string,string&gt; and Dictionary&lt;int,string&gt; properties are
        /// written; int keys become strings, and any other property is silently left out. Example:
        /// {"a": {1:"x"}, "b": 5} serializes as {"a":{"1":"x"}}.
        /// </summary>
        public string ToJson()
        {
            Dictionary<string, Dictionary<string, string>> values = new Dictionary<string, Dictionary<string, string>>();

            foreach(var key in GetPropertyKeys())
            {
                var prop = GetProperty(key);

                if(prop is Dictionary<string, string> propDictStr)
                {
                    values[key] = propDictStr;
                }
                else if(prop is Dictionary<int, string> propDictInt)
                {
                    values[key] = propDictInt.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value);
                }
            }

            return JsonSerializer.Serialize(values);
        }
    }
}
