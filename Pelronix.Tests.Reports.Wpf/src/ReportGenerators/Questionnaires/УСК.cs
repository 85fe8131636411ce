/*
 * Reports a level-of-subjective-control test on seven sten scales. The Selfreflection result is
 * left out of the listed scales but is read during interpretation. The metadata uses three-range
 * differentiation, a maximum of 9, and a normal band from 3 to 5 (3 to 6 for the health scale). It
 * also sets Russian labels and blue, gray and red brushes for low, normal and high. The
 * interpretation first passes on every block from the base class. It then adds a Warning block
 * when Selfreflection is 15 or more, and always ends with a Remark block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Tests.Reports.Wpf.ReportGenerators;
using Pelronix.Tests.Reports.Wpf.ViewModels;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class УСК : QuestionnaireReportGenerator
    {
        public УСК()
        {
            TestType = TestType.Тест_Уровень_субъективного_контроля_УСК;
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            // Selfreflection is filtered out here, so it is not among the listed scales even
            // though CreateInterpretations still looks it up directly.
            return GetScaleKeys<Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys>().Where(k => k != Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Selfreflection);
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            // The base class's blocks come first and keep their order; the extra blocks are
            // appended after them.
            foreach (var b in base.CreateInterpretations(results))
            {
                yield return b;
            }

            var selfValues = results[Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Selfreflection];
            // A missing Selfreflection entry that comes back as null adds no warning; the
            // threshold includes its own value, so 15 adds the Warning and 14 does not.
            if (selfValues != null && selfValues.Int >= 15)
            {
                yield return Resources.Value["Warning"] as Block;
            }
            // The Remark is added on every path and is always the last block.
            yield return Resources.Value["Remark"] as Block;
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // All scales are stens capped at 9. The low bound is 3 for every scale, and the high
            // bound is 5 except for the health scale, where it is 6. The brushes color low, normal
            // and high as blue, gray and red.
            return new QuestionnaireMetadata
            {
                ValueDifferentiation = QuestionnaireMetadata.ValueDifferentiationType.ThreeRanges,
                Max =
                    new Dictionary<string, int>
                    {
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.General_internality_Stens, 9 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_achievement_field_Stens, 9 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_a_situation_of_failure_Stens, 9 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_family_relations_Stens, 9 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_industrial_relations_Stens, 9 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_interpersonal_relations_Stens, 9 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Health_internality_Stens, 9 },
                    },
                NormalityLow =
                    new Dictionary<string, int>()
                    {
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.General_internality_Stens, 3 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_achievement_field_Stens, 3 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_a_situation_of_failure_Stens, 3 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_family_relations_Stens, 3 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_industrial_relations_Stens, 3 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_interpersonal_relations_Stens, 3 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Health_internality_Stens, 3 }
                    },
                NormalityHigh =
                    new Dictionary<string, int>()
                    {
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.General_internality_Stens, 5 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_achievement_field_Stens, 5 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_a_situation_of_failure_Stens, 5 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_family_relations_Stens, 5 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_industrial_relations_Stens, 5 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Internality_in_interpersonal_relations_Stens, 5 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Уровень_субъективного_контроля_УСК.Keys.Health_internality_Stens, 6 }
                    },
                NormalityAliases =
                    new Dictionary<string, string>
                    {
                        { ReportStrings.NormalityLow, "Низкий" },
                        { ReportStrings.NormalityNormal, "Средний" },
                        { ReportStrings.NormalityHigh, "Высокий" }
                    },
                NormalityBrushes =
                    new Dictionary<string, Brush>
                    {
                        { ReportStrings.NormalityLow, Brushes.Blue },
                        { ReportStrings.NormalityNormal, Brushes.Gray },
                        { ReportStrings.NormalityHigh, Brushes.Red },
                    }
            };
        }

        enum Normality
        {
            Low, Medium, High
        }
    }
}
