/*
 * Reports three leadership-style scales with per-scale maxima and an empty low-normality map. The
 * interpretation finds the highest-scoring style and yields that style's resource block. If any
 * other style scores within one point of it, the shared mixed-style block is yielded instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Стиль_руководства : QuestionnaireReportGenerator
    {
        /// <summary>
        /// Resource key used instead of a single style name when the leading score is not clearly
        /// ahead.
        /// </summary>
        private static readonly string MixedStyleKey = "Смешанный стиль руководства";

        public Стиль_руководства()
        {
            TestType = TestType.Тест_Стиль_руководства_СР;
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            return new QuestionnaireMetadata
            {
                Max =
                    new Dictionary<string, int>()
                    {
                        { ScaleKeys.Style1, 97 },
                        { ScaleKeys.Style2, 99 },
                        { ScaleKeys.Style3, 100 }
                    },
                NormalityLow =
                    new Dictionary<string, int>
                    {
                    },
            };
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<ScaleKeys>();
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            var resultValues = results.Values;
            // The fold is seeded with the first value and replaces the current leader only on a
            // strictly greater score, so on a tie the earlier value stays the maximum; First
            // throws on an empty result set.
            var maxResult = resultValues.Aggregate(resultValues.First(),
                (acc, v) => v.Int > acc.Int ? v : acc);
            // This takes the smallest gap between the leader and every other scale; a gap of 1 or
            // less, ties included, means a mixed style. For example, scores 20, 19 and 10 give a
            // smallest gap of 1, so the mixed block is used.
            var isAnotherScaleNearest = resultValues.Where(v => v.Key != maxResult.Key)
                .Select(v => maxResult.Int - v.Int)
                .Min() <= 1;
            var sectionKey = isAnotherScaleNearest ? MixedStyleKey : maxResult.Key;

            yield return Resources.Value[sectionKey] as Block;
        }

        class ScaleKeys
        {
            public static readonly string Style1 = "Авторитарный стиль руководства";

            public static readonly string Style2 = "Демократический стиль руководства";

            public static readonly string Style3 = "Либеральный стиль руководства";
        }
    }
}
