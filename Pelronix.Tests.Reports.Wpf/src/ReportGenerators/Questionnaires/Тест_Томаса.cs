/*
 * Reports a conflict-behaviour test whose five scales each have a maximum of 12 and no normality
 * thresholds. The interpretation is always the one "Conclusion" resource block, whatever the
 * scores are.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Тест_Томаса : QuestionnaireReportGenerator
    {
        /// <summary>
        /// Protected and static, so subclasses can reuse the same resource key.
        /// </summary>
        protected static readonly string ConclusionKey = "Conclusion";

        public Тест_Томаса()
        {
            TestType = TestType.Тест_Томаса_Конфликтность;
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<Pelronix.Tests.Metadata.Tests.Тест_Томаса_Конфликтность.Keys>();
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            // The results argument is not read, so every report gets the same conclusion block.
            return (Resources.Value[ConclusionKey] as Block)
                .AsEnumerable();
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // All five scales are capped at 12; the low-normality map is empty and no high map is
            // set.
            return new QuestionnaireMetadata
            {
                Max =
                    new Dictionary<string, int>
                    {
                        { Pelronix.Tests.Metadata.Tests.Тест_Томаса_Конфликтность.Keys.Rivalry, 12 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Томаса_Конфликтность.Keys.Cooperation, 12 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Томаса_Конфликтность.Keys.Compromise, 12 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Томаса_Конфликтность.Keys.Avoidance, 12 },
                        { Pelronix.Tests.Metadata.Tests.Тест_Томаса_Конфликтность.Keys.Adaptation, 12 },
                    },
                NormalityLow =
                    new Dictionary<string, int>
                    {
                    }
            };
        }
    }
}
