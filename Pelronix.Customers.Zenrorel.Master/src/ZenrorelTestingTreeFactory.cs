/*
 * Builds a fixed tree of psychophysiological test groups and picks, for each testee, the branch of
 * that tree that applies to them. The constructor builds the tree and the id-to-name metadata
 * once, and GetTestingTree and GetMetadata hand out those same instances. GetTestingTreeNode
 * chooses a top-level node from the testee's ProfessionId, or if that decides nothing, from its
 * TrafficId. It then passes the node through onNodePreview, where subscribers to NodePreview can
 * ask for extra groups by key. Those groups come from a container that SetCustomGroups adds to the
 * shared tree, so it must run before a preview can name them. When extra groups are requested, the
 * caller gets a per-call copy of the node; otherwise it gets the shared node itself.
 */
using System.Collections.Generic;

using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Tests;

namespace Pelronix.Customers.Zenrorel.Master
{
    /// <summary>
    /// Фабрика дерева тестирования
    /// </summary>
    public class ZenrorelTestingTreeFactory : ITestingTreeFactory, ITestingTreeFactoryHook
    {
        /// <summary>
        /// Key of the container that SetCustomGroups adds and onNodePreview reads back. Both
        /// methods depend on this single value, so a group added under one key is found under the
        /// same key.
        /// </summary>
        private static readonly string CustomKey = "Custom";

        /// <summary>
        /// Built once in the constructor and never reassigned. SetCustomGroups adds to it in place,
        /// so callers of GetTestingTree see those additions.
        /// </summary>
        private TestingTree _testingTree;
        /// <summary>
        /// Holds the profession and traffic id tables whose ids drive the branch choice in
        /// GetTestingTreeNode.
        /// </summary>
        private TestingTreeMetadata _metadata;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ZenrorelTestingTreeFactory()
        {
            // The tree exists before anyone can subscribe to NodePreview or call SetCustomGroups,
            // so the Custom container is absent until SetCustomGroups runs.
            _testingTree = createTestingTree();
            _metadata = createMetadata();
        }

        /// <summary>
        /// Возвращает метаданные о тестируемом
        /// </summary>
        public TestingTreeMetadata GetMetadata()
        {
            // Returns the instance built in the constructor, not a fresh one per call.
            return _metadata;
        }

        /// <summary>
        /// Возвращает дерево тестирования
        /// </summary>
        public TestingTree GetTestingTree()
        {
            // Returns the shared tree. A node returned by GetTestingTreeNode without custom groups
            // is a node of this same tree.
            return _testingTree;
        }

        /// <summary>
        /// Получить "должностную" группу дерева тестирования для тестируемого
        /// </summary>
        /// <param name="testee">Тестируемый</param>
        public TestingTreeGroupNode GetTestingTreeNode(Testee testee)
        {
            // The branch is chosen from the two ids that ZenrorelTestee carries, ProfessionId and
            // TrafficId.
            var rzdtestee = testee as ZenrorelTestee;

            // Both bounds are inclusive: checkRange(12, 10, 12) is true, so profession 12 lands in
            // TN2 rather than falling through to TN3.
            System.Func<int, int, int, bool> checkRange = (value, min, max) => value >= min && value <= max;

            TestingTreeGroupNode node;

            // Profession checks run before traffic checks, so any profession from 5 to 24 decides
            // the node whatever TrafficId holds. For example, ProfessionId 8 with TrafficId 1
            // yields TN1, not N1. Ids 5 and 6 are the two dispatcher entries in createMetadata.
            if (rzdtestee.ProfessionId == 5)
            {
                node = _testingTree.GetNode("N8");
            }
            else if (rzdtestee.ProfessionId == 6)
            {
                node = _testingTree.GetNode("N9");
            }
            else if (checkRange(rzdtestee.ProfessionId, 7, 9))
            {
                node = _testingTree.GetNode("TN1");
            }
            else if (checkRange(rzdtestee.ProfessionId, 10, 12))
            {
                node = _testingTree.GetNode("TN2");
            }
            else if (checkRange(rzdtestee.ProfessionId, 13, 16))
            {
                // Covers 13 to 16 inclusive; for example, ProfessionId 15 yields TN3, whose survey
                // subnode holds 957G3.
                node = _testingTree.GetNode("TN3");
            }
            else if (checkRange(rzdtestee.ProfessionId, 17, 23))
            {
                node = _testingTree.GetNode("TN4");
            }
            else if (rzdtestee.ProfessionId == 24)
            {
                node = _testingTree.GetNode("TN5");
            }
            else if (rzdtestee.TrafficId == 1)
            {
                node = _testingTree.GetNode("N1");
            }
            else if (rzdtestee.TrafficId == 2)
            {
                node = _testingTree.GetNode("N2");
            }
            else if (rzdtestee.TrafficId == 3)
            {
                node = _testingTree.GetNode("N3");
            }
            else if (rzdtestee.TrafficId == 4)
            {
                // Node keys do not follow TrafficId order: 4 goes to N7, 5 to N4, 6 to N5, 7 to
                // N6, 8 to N11 and 9 to N10.
                node = _testingTree.GetNode("N7");
            }
            else if (rzdtestee.TrafficId == 5)
            {
                node = _testingTree.GetNode("N4");
            }
            else if (rzdtestee.TrafficId == 6)
            {
                node = _testingTree.GetNode("N5");
            }
            else if (rzdtestee.TrafficId == 7)
            {
                node = _testingTree.GetNode("N6");
            }
            else if (rzdtestee.TrafficId == 8)
            {
                node = _testingTree.GetNode("N11");
            }
            else if (rzdtestee.TrafficId == 9)
            {
                node = _testingTree.GetNode("N10");
            }
            else if (rzdtestee.TrafficId == 10)
            {
                node = _testingTree.GetNode("N12");
            }
            else if (rzdtestee.TrafficId == 11)
            {
                node = _testingTree.GetNode("N13");
            }
            else
            {
                // Reached for TrafficId 0, which is "Не задано" in the metadata, or for any id not
                // listed. For example, ProfessionId 2 with TrafficId 0 ends here. The Empty node
                // has no tests and no children.
                node = _testingTree.GetNode("Empty");
            }

            // Every branch, Empty included, goes through the preview hook, so subscribers see each
            // selection before the caller gets it.
            return onNodePreview(testee, node);
        }

        /// <summary>
        /// Wraps the given groups in a new container under CustomKey and attaches it to the shared
        /// tree, where onNodePreview later looks groups up by key. Nothing here removes a container
        /// added by an earlier call.
        /// </summary>
        public void SetCustomGroups(IEnumerable<TestingTreeGroupNode> customGroups)
        {
            // The container gets only a title and the given groups; it has no tests of its own.
            var custom = new TestingTreeGroupNode(CustomKey, "Динамические группы");
            custom.AddNodes(customGroups);

            _testingTree.AddNode(custom);
        }

        /// <summary>
        /// Raised once per GetTestingTreeNode call with the testee and the chosen node. A handler
        /// requests extra groups by filling CustomGroupKeys on the args.
        /// </summary>
        public event System.EventHandler<TestingTreeFactoryHookPreviewArgs> NodePreview;

        /// <summary>
        /// Lets subscribers extend the selected node. It returns sourceNode untouched when no keys
        /// are requested. Otherwise it returns a copy of sourceNode that also holds the requested
        /// groups from the Custom container.
        /// </summary>
        private TestingTreeGroupNode onNodePreview(Testee testee, TestingTreeGroupNode sourceNode)
        {
            var args = new TestingTreeFactoryHookPreviewArgs(testee, sourceNode);

            // Handlers run synchronously before the keys are read below, so whatever they set is
            // used in this same call. With no subscribers, the null-conditional skips the call.
            NodePreview?.Invoke(this, args);

            // A null or empty key array skips the copy entirely, and the shared node is returned
            // as is.
            if (args.CustomGroupKeys != null && args.CustomGroupKeys.Length > 0)
            {
                // Resolves to the container attached by SetCustomGroups.
                var customNode = _testingTree.GetNode(CustomKey);

                // Узел дерева общий для всех испытуемых: динамические группы получает его копия
                var sharedNode = sourceNode;
                // The copy takes the shared node's key, title and child nodes; the tests are
                // carried over separately just below.
                sourceNode = new TestingTreeGroupNode(sharedNode.Key, sharedNode.Title).AddNodes(sharedNode.Nodes);
                // Each test is re-added with its own IsOptional flag, so optional tests stay
                // optional in the copy.
                foreach (var test in sharedNode.Tests)
                    sourceNode.AddTest(test.Test, test.IsOptional);

                foreach (var key in args.CustomGroupKeys)
                {
                    // A key already present among the copy's children is skipped. So a key
                    // repeated in CustomGroupKeys, or one matching an existing group, adds nothing
                    // a second time.
                    if (sourceNode.GetNode(key) == null)
                    {
                        // Groups are taken by key from the Custom container. For example, keys
                        // {"A", "A"} add group A once, because the second pass finds it on the
                        // copy.
                        var node = customNode.GetNode(key);
                        sourceNode.AddNode(node);
                    }
                }

            }

            return sourceNode;
        }

        /// <summary>
        /// Builds the leaf groups first, then the branches that reuse them, then the root. Several
        /// groups are shared instances: N10_G1 sits under N3, N7, N10 and N11, and commonNodes is
        /// attached to every N and TN branch except N8, N9 and Empty.
        /// </summary>
        private TestingTree createTestingTree()
        {
            // G1 and G2 hold the same four tests under distinct keys, as do G3 and G4. Each of
            // these groups is placed under a different branch.
            var G1 = new TestingTreeGroupNode("G1", "Психофизиологическое обследование РЛБ (310у)")
                .AddTest(TestType.ReactVnim2303)
                .AddTest(TestType.PsyMin1Tab440)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231);

            var G2 = new TestingTreeGroupNode("G2", "Психофизиологическое обследование РЛБ (310у)")
                .AddTest(TestType.ReactVnim2303)
                .AddTest(TestType.PsyMin1Tab440)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231);

            var G3 = new TestingTreeGroupNode("G3", "Психофизиологическое обследование РЛБ (310у)")
                .AddTest(TestType.ReactVnim2303)
                .AddTest(TestType.Reveality2305)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231);

            var G4 = new TestingTreeGroupNode("G4", "Психофизиологическое обследование РЛБ (310у)")
                .AddTest(TestType.ReactVnim2303)
                .AddTest(TestType.Reveality2305)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231);

            var G5 = new TestingTreeGroupNode("G5", "Психофизиологическое обследование РЛБ (310у)")
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.Memory);

            var G6 = new TestingTreeGroupNode("G6", "Психофизиологическое обследование РЛБ (310у)")
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.Internal)
                .AddTest(TestType.VnimDistrib2304);

            // G7 and G8 hold the same seven tests. G9 and G10 drop Sigma from that list.
            var G7 = new TestingTreeGroupNode("G7", "Психофизиологическое обследование РЛБ (310-М)")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Coord)
                .AddTest(TestType.Sigma)
                .AddTest(TestType.ReakZv)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.ReakSv);

            var G8 = new TestingTreeGroupNode("G8", "Психофизиологическое обследование РЛБ (310-М)")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Coord)
                .AddTest(TestType.Sigma)
                .AddTest(TestType.ReakZv)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.ReakSv);

            var G9 = new TestingTreeGroupNode("G9", "Психофизиологическое обследование РЛБ (310-М)")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Coord)
                .AddTest(TestType.ReakZv)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.ReakSv);

            var G10 = new TestingTreeGroupNode("G10", "Психофизиологическое обследование РЛБ (310-М)")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Coord)
                .AddTest(TestType.ReakZv)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.ReakSv);

            // G11 swaps ReakSv for Memory compared with G9. G12 adds Attention to G11's list.
            var G11 = new TestingTreeGroupNode("G11", "Психофизиологическое обследование РЛБ (310-М)")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Coord)
                .AddTest(TestType.ReakZv)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.Memory);

            var G12 = new TestingTreeGroupNode("G12", "Психофизиологическое обследование РЛБ (310-М)")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Coord)
                .AddTest(TestType.ReakZv)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Attention)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.Memory);

            // Same tests as G6, kept as a separate node under key G27 for branch N6.
            var G27 = new TestingTreeGroupNode("G27", "Психофизиологическое обследование РЛБ (310у)")
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.Internal)
                .AddTest(TestType.VnimDistrib2304);

            // Same tests as G12, kept as a separate node under key G28 for branch N6.
            var G28 = new TestingTreeGroupNode("G28", "Психофизиологическое обследование РЛБ (310-М)")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Coord)
                .AddTest(TestType.ReakZv)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Attention)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.Memory);

            // G31 and G32 hold identical tests. They are used only by the dispatcher branches N8
            // and N9, one each.
            var G31 = new TestingTreeGroupNode("G31", "Психофизиологическое обследование")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Coord)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.ItModified)
                .AddTest(TestType.MasterSchulte);

            var G32 = new TestingTreeGroupNode("G32", "Психофизиологическое обследование")
                .AddTest(TestType.Neuro)
                .AddTest(TestType.Attent)
                .AddTest(TestType.Coord)
                .AddTest(TestType.Reserv)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.ItModified)
                .AddTest(TestType.MasterSchulte);

            //Спецобследование
            var N10_G1 = new TestingTreeGroupNode("272G1", "Психофизиологическое обследование РЛБ (у. 272)")
                .AddTest(TestType.Reveality2305)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            // Variable names differ from node keys, and lookups use the key strings: this node is
            // "272G2" and is placed under N1, N2 and N6.
            var N10_G2 = new TestingTreeGroupNode("272G2", "Психофизиологическое обследование РЛБ (у. 272)")
                .AddTest(TestType.PsyMin1Tab440)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_G3 = new TestingTreeGroupNode("272G3", "Психофизиологическое обследование РЛБ (у. 272)")
                .AddTest(TestType.Memory)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.PsyMin1)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_G3_1 = new TestingTreeGroupNode("272G3-1", "Психофизиологическое обследование РЛБ (у. 272)")
                .AddTest(TestType.Memory)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Attention2307)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_G4 = new TestingTreeGroupNode("272G4", "Психофизиологическое обследование РЛБ (у. 272)")
                .AddTest(TestType.FunctStability2304)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Internal)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_G4_1 = new TestingTreeGroupNode("272G4-1", "Психофизиологическое обследование РЛБ (у. 272)")
                .AddTest(TestType.VnimDistrib2304)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Internal)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            // The 957-series groups feed only the TN branches, one each: 957G1 under TN1, through
            // 957G5 under TN5.
            var N10_Old_1 = new TestingTreeGroupNode("957G1", "Психофизиологическое обследование РЛБ (у. 957)")
                .AddTest(TestType.Reveality2305)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_Old_2 = new TestingTreeGroupNode("957G2", "Психофизиологическое обследование РЛБ (у. 957)")
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.VnimDistrib2304)
                .AddTest(TestType.Internal)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_Old_3 = new TestingTreeGroupNode("957G3", "Психофизиологическое обследование РЛБ (у. 957)")
                .AddTest(TestType.Memory)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Internal)
                .AddTest(TestType.Attention2307)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_Old_4 = new TestingTreeGroupNode("957G4", "Психофизиологическое обследование РЛБ (у. 957)")
                .AddTest(TestType.Reveality2305)
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            var N10_Old_5 = new TestingTreeGroupNode("957G5", "Психофизиологическое обследование РЛБ (у. 957)")
                .AddTest(TestType.Psyh231)
                .AddTest(TestType.PsyMin1Tab432)
                .AddTest(TestType.VnimDistrib2304)
                .AddTest(TestType.Internal)
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            // Its three tests are also the last three of every 272 and 957 group. It is one of the
            // five fixed common nodes.
            var IOL = new TestingTreeGroupNode("IOL", "Индивидуальные особенности личности")
                .AddTest(TestType.Memory2309)
                .AddTest(TestType.ProfIndex272)
                .AddTest(TestType.ProfQuality272);

            // Every test here is added with the second argument true, which onNodePreview reads
            // back as IsOptional.
            var DynControl = new TestingTreeGroupNode("DynControl", "Динамический контроль")
                .AddTest(TestType.React, true) //Психомоторная реакция
                .AddTest(TestType.Vnim, true) //Вниматиельность
                .AddTest(TestType.Feeling1, true) //Ощущения
                .AddTest(TestType.Respirer, true) //Дыхание
                .AddTest(TestType.Perception, true) //Перцепция
                .AddTest(TestType.Memory1, true) //Память
                .AddTest(TestType.SelfEsteem, true) //Самооценка
                .AddTest(TestType.SimplePsychomotor, true) //Динамо
                .AddTest(TestType.FunctStability2304, true)
                .AddTest(TestType.ExternalEnvir, true); //Окружение

            // Every test in this group is likewise added as optional.
            var ExtControl = new TestingTreeGroupNode("ExtControl", "Расширенное обследование")
                .AddTest(TestType.Reserv, true)
                .AddTest(TestType.FcLevel, true) //Градации физического и функционального состояния
                .AddTest(TestType.Ecg, true) //ЭКГ
                .AddTest(TestType.Psyh231, true) //Самочувствие
                .AddTest(TestType.Rosenberg, true) //Шкала ригидности
                .AddTest(TestType.Agressiv, true) //Уровень агрессивности
                .AddTest(TestType.Perception, true) //Перцепция
                .AddTest(TestType.Attention2307, true)
                .AddTest(TestType.MasterSchulte, true)
                .AddTest(TestType.ProfIndex272, true) //Профиль индивидуальных особенностей (272)
                .AddTest(TestType.SelfEsteem, true)
                .AddTest(TestType.FunctStability2304, true)
                .AddTest(TestType.ExternalEnvir, true); //Окружение

            // An optional group that repeats several 310-М tests, such as ReakZv, Attent and
            // Coord, for use outside the mandatory surveys.
            var Additional = new TestingTreeGroupNode("Additional", "Дополнительные методики")
                .AddTest(TestType.ReakZv, true)
                .AddTest(TestType.Attent, true)
                .AddTest(TestType.Coord, true)
                .AddTest(TestType.ReakSv, true)
                .AddTest(TestType.Memory, true)
                .AddTest(TestType.Reserv, true)
                .AddTest(TestType.Attention, true)
                .AddTest(TestType.Sigma, true)
                .AddTest(TestType.Schulte, true);

            // The key is "Recreation" although the variable is named Recovery, and lookups must
            // use the key.
            var Recovery = new TestingTreeGroupNode("Recreation", "Восстановительные мероприятия")
                .AddTest(TestType.Neuro, true)
                .AddTest(TestType.Reserv, true)
                .AddTest(TestType.React, true)
                .AddTest(TestType.Respirer, true)
                .AddTest(TestType.Memory1, true)
                .AddTest(TestType.SelfEsteem, true);

            // Passed to TestingTree.CreateCommonNodes to build the extra common nodes that follow
            // the five fixed ones in commonNodes.
            var commonTests = new TestType[]
            {
                TestType.FinalSurvey, TestType.SimplePsychomotor, TestType.SelfAssessmentSurvey, TestType.InternalSurvey, TestType.ExternalSurvey, TestType.Oxigen
            };

            // The same five group instances are passed to every branch that receives commonNodes.
            var commonNodes = new List<TestingTreeGroupNode>() {DynControl, ExtControl, Additional, Recovery, IOL};
            commonNodes.AddRange(TestingTree.CreateCommonNodes(commonTests));

            // Each branch from N1 to N7 has one survey subnode holding a 310у group, a 310-М group
            // and a 272 group, followed by the common nodes.
            var N1 = new TestingTreeGroupNode("N1", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN1", "Профессиональное обследование")
                    .AddNode(G1)
                    .AddNode(G7)
                    .AddNode(N10_G2))
                .AddNodes(commonNodes);

            var N2 = new TestingTreeGroupNode("N2", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN2", "Профессиональное обследование")
                    .AddNode(G2)
                    .AddNode(G8)
                    .AddNode(N10_G2))
                .AddNodes(commonNodes);

            var N3 = new TestingTreeGroupNode("N3", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN3", "Профессиональное обследование")
                    .AddNode(G3)
                    .AddNode(G9)
                    .AddNode(N10_G1))
                .AddNodes(commonNodes);

            var N4 = new TestingTreeGroupNode("N4", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN4", "Профессиональное обследование")
                    .AddNode(G5)
                    .AddNode(G11)
                    .AddNode(N10_G3_1))
                .AddNodes(commonNodes);

            var N5 = new TestingTreeGroupNode("N5", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN5", "Профессиональное обследование")
                    .AddNode(G6)
                    .AddNode(G12)
                    .AddNode(N10_G4_1))
                .AddNodes(commonNodes);

            var N6 = new TestingTreeGroupNode("N6", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN6", "Профессиональное обследование")
                    .AddNode(G27)
                    .AddNode(G28)
                    .AddNode(N10_G2))
                .AddNodes(commonNodes);

            var N7 = new TestingTreeGroupNode("N7", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN7", "Профессиональное обследование")
                    .AddNode(G4)
                    .AddNode(G10)
                    .AddNode(N10_G1))
                .AddNodes(commonNodes);

            // The dispatcher branches get CreateCommonNodes with no argument instead of
            // commonNodes, so they do not receive the five fixed groups built above.
            var N8 = new TestingTreeGroupNode("N8", "Тестирование энергодиспетчеров")
                    .AddNode(G31)
                    .AddNodes(TestingTree.CreateCommonNodes());

            var N9 = new TestingTreeGroupNode("N9", "Тестирование энергодиспетчеров")
                    .AddNode(G32)
                    .AddNodes(TestingTree.CreateCommonNodes());

            // N10 to N13 carry only a 272 group in their survey subnode; N10 and N11 share 272G1,
            // and N12 and N13 use 272G3-1 and 272G4-1.
            var N10 = new TestingTreeGroupNode("N10", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN10", "Профессиональное обследование")
                    .AddNode(N10_G1))
                .AddNodes(commonNodes);

            var N11 = new TestingTreeGroupNode("N11", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN11", "Профессиональное обследование")
                    .AddNode(N10_G1))
                .AddNodes(commonNodes);

            var N12 = new TestingTreeGroupNode("N12", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN12", "Профессиональное обследование")
                    .AddNode(N10_G3_1))
                .AddNodes(commonNodes);

            var N13 = new TestingTreeGroupNode("N13", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("SN13", "Профессиональное обследование")
                    .AddNode(N10_G4_1))
                .AddNodes(commonNodes);

            // Has neither tests nor children. Its title tells the user that no test groups exist
            // for the chosen profession.
            var empty = new TestingTreeGroupNode("Empty", "Нет групп тестов для выбранной профессии");


            // The TN branches mirror N10 to N13 in shape but hold one 957 group each, along with
            // the common nodes.
            var TN1 = new TestingTreeGroupNode("TN1", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("TSN1", "Профессиональное обследование")
                    .AddNode(N10_Old_1))
                .AddNodes(commonNodes);

            var TN2 = new TestingTreeGroupNode("TN2", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("TSN2", "Профессиональное обследование")
                    .AddNode(N10_Old_2))
                .AddNodes(commonNodes);

            var TN3 = new TestingTreeGroupNode("TN3", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("TSN3", "Профессиональное обследование")
                    .AddNode(N10_Old_3))
                .AddNodes(commonNodes);

            var TN4 = new TestingTreeGroupNode("TN4", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("TSN4", "Профессиональное обследование")
                    .AddNode(N10_Old_4))
                .AddNodes(commonNodes);

            var TN5 = new TestingTreeGroupNode("TN5", "Тестирование РЛБ")
                .AddNode(new TestingTreeGroupNode("TSN5", "Профессиональное обследование")
                    .AddNode(N10_Old_5))
                .AddNodes(commonNodes);

            // Every branch selectable from GetTestingTreeNode is attached at the top level, where
            // it is looked up by key. 272G3 and 272G4 are placed in no branch and are attached
            // only through AddOldNode.
            return new TestingTree("Дерево тестирования Транслайн")
                .AddNode(N1)
                .AddNode(N2)
                .AddNode(N3)
                .AddNode(N4)
                .AddNode(N5)
                .AddNode(N6)
                .AddNode(N7)
                .AddNode(N8)
                .AddNode(N9)
                .AddNode(N10)
                .AddNode(N11)
                .AddNode(N12)
                .AddNode(N13)
                .AddNode(TN1)
                .AddNode(TN2)
                .AddNode(TN3)
                .AddNode(TN4)
                .AddNode(TN5)
                .AddNode(empty)
                .AddOldNode(N10_G3)
                .AddOldNode(N10_G4);
        }

        /// <summary>
        /// Builds two id-to-name tables and stores them under the property names ProfessionTypes
        /// and TrafficTypes.
        /// </summary>
        private TestingTreeMetadata createMetadata()
        {
            // Profession ids run from 1 to 24. GetTestingTreeNode maps ids 5 to 24 directly, while
            // 1 to 4 fall through to the traffic type.
            var testeeProfessionTypes = new Dictionary<int, string>
            {
                { 1, "Машинист" },
                { 2, "Помощник машиниста" },
                { 3, "Машинист-инструктор локомотивных бригад" },
                { 4, "Кандидат" },
                { 5, "Энергодиспетчер" },
                { 6, "Кандидат в энергодиспетчеры" },
                { 7, "Водитель дрезины" },
                { 8, "Помошник водителя дрезины" },
                { 9, "Водитель специализированной техники на комбинированном ходу" },
                { 10, "Дежурный по жд станции (внеклассный, 1й класс)" },
                { 11, "Дежурный по переезду" },
                { 12, "Дежурный стрелочного поста" },
                { 13, "Диспетчер маневровый жд станции" },
                { 14, "Диспетчер поездной" },
                { 15, "Машинист автомотриссы" },
                { 16, "Помошник машиниста автомотриссы" },
                { 17, "Машинист железнодорожно-строительной машины (самоходной)" },
                { 18, "Помошник машиниста железнодорожно-строительной машины (самоходной)" },
                { 19, "Машинист крана (крановщик) при работе на самоходных жд кранах" },
                { 20, "Помошник машиниста крана (крановщик) при работе на самоходных жд кранах" },
                { 21, "Машинист мотовоза" },
                { 22, "Помошник машиниста мотовоза" },
                { 23, "Машинист экскаватора" },
                { 24, "Составитель поездов" }
            };

            // Traffic ids run from 0 to 11. Ids 1 to 11 each select a branch in
            // GetTestingTreeNode, and 0 leads to Empty unless the profession decides first.
            var trafficTypes = new Dictionary<int, string>
            {
                { 0, "Не задано" },
                { 1, "Скоростное (высокоскоростное) движение" },
                { 2, "Магистральное движение без помощника" },
                { 3, "Пассажирское движение" },
                { 4, "Грузовое движение" },
                { 5, "Пригородное движение" },
                { 6, "Маневровое движение" },
                { 7, "Маневровое движение без помощника" },
                { 8, "СПСС" },
                { 9, "Хозяйственного и передаточно-вывозного движения" },
                { 10, "МВПС" },
                { 11, "Вспомогательных работ" }
            };

            // The property names are plain strings, so a reader of the metadata must use the same
            // spelling to get the tables back.
            return new TestingTreeMetadata()
                .AddProperty("ProfessionTypes", testeeProfessionTypes)
                .AddProperty("TrafficTypes", trafficTypes);
        }
    }
}
