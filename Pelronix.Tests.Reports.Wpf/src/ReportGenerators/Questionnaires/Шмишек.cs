/*
 * Reports a personality-accentuation test with ten scales, each with a maximum of 24. A normal
 * band of 15 to 19 is shared by the metadata and the interpretation through two constants. The
 * interpretation ignores the Type11 result. It yields one accentuation Section for each scale
 * above 19. Only when there is none does it yield tendency Sections for scales from 15 to 19. It
 * then ends with a Remark if anything was found, or with NoResults if nothing was.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ViewModels;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Шмишек : QuestionnaireReportGenerator
    {
        /// <summary>
        /// These bounds drive both the chart normality bands and the choice of interpretation
        /// sections, so changing them moves both together.
        /// </summary>
        private const int _normalityLow = 15;
        private const int _normalityHigh = 19;
        
        public Шмишек()
        {
            TestType = TestType.Тип_акцентуации_личности_Шмишека_Леонгарда;
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<ScaleKeys>();
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            return new QuestionnaireMetadata
            {
                Max =
                    new Dictionary<string, int>
                    {
                        { ScaleKeys.Type1, 24 },
                        { ScaleKeys.Type2, 24 },
                        { ScaleKeys.Type3, 24 },
                        { ScaleKeys.Type4, 24 },
                        { ScaleKeys.Type5, 24 },
                        { ScaleKeys.Type6, 24 },
                        { ScaleKeys.Type7, 24 },
                        { ScaleKeys.Type8, 24 },
                        { ScaleKeys.Type9, 24 },
                        { ScaleKeys.Type10, 24 },
                    },
                NormalityLow =
                    new Dictionary<string, int>
                    {
                        { ScaleKeys.Type1, _normalityLow },
                        { ScaleKeys.Type2, _normalityLow },
                        { ScaleKeys.Type3, _normalityLow },
                        { ScaleKeys.Type4, _normalityLow },
                        { ScaleKeys.Type5, _normalityLow },
                        { ScaleKeys.Type6, _normalityLow },
                        { ScaleKeys.Type7, _normalityLow },
                        { ScaleKeys.Type8, _normalityLow },
                        { ScaleKeys.Type9, _normalityLow },
                        { ScaleKeys.Type10, _normalityLow },
                    },
                NormalityHigh =
                    new Dictionary<string, int>
                    {
                        { ScaleKeys.Type1, _normalityHigh },
                        { ScaleKeys.Type2, _normalityHigh },
                        { ScaleKeys.Type3, _normalityHigh },
                        { ScaleKeys.Type4, _normalityHigh },
                        { ScaleKeys.Type5, _normalityHigh },
                        { ScaleKeys.Type6, _normalityHigh },
                        { ScaleKeys.Type7, _normalityHigh },
                        { ScaleKeys.Type8, _normalityHigh },
                        { ScaleKeys.Type9, _normalityHigh },
                        { ScaleKeys.Type10, _normalityHigh },
                    },
                NormalityAliases =
                    new Dictionary<string, string>
                    {
                        { ReportStrings.NormalityLow, "" },
                        { ReportStrings.NormalityNormal, "" },
                        { ReportStrings.NormalityHigh, "" },
                    },
                NormalityBrushes =
                    new Dictionary<string, System.Windows.Media.Brush>
                    {
                        { ReportStrings.NormalityLow, System.Windows.Media.Brushes.Gray },
                        { ReportStrings.NormalityNormal, System.Windows.Media.Brushes.DeepSkyBlue },
                        { ReportStrings.NormalityHigh, System.Windows.Media.Brushes.Red },
                    }
            };
        }

        /// <summary>
        /// The metadata key for the eleventh result, which is dropped from interpretation and is
        /// also absent from ScaleKeys.
        /// </summary>
        static readonly string _skipType = Pelronix.Tests.Metadata.Tests.Тип_акцентуации_личности_Шмишека_Леонгарда.Keys.Type11;

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            // The filter is lazy and can be enumerated twice, once for accentuations and again for
            // tendencies.
            var values = results.Values.Where(v => v.Key != _skipType);
            var interpretations = new List<Block>();
            // The comparison is strict, so a score of 20 counts as an accentuation and 19 does
            // not; each Section is looked up by the bare scale name, and AddRange runs the query
            // at once.
            var accentuations = values.Where(v => v.Int > _normalityHigh).Select(v => Resources.Value[v.Key] as Section);
            interpretations.AddRange(accentuations);
            // Tendencies are checked only when no scale is accentuated; for example, scores of 21
            // and 17 produce only the accentuation for 21, while 17 and 12 produce a tendency for
            // 17.
            if (interpretations.Count == 0)
            {
                // Tendency Sections are keyed "Tendention - " plus the scale name, for scores from
                // 15 to 19 inclusive.
                var tendentions = values.Where(v => v.Int >= _normalityLow && v.Int <= _normalityHigh).Select(v => Resources.Value["Tendention - " + v.Key] as Section);
                interpretations.AddRange(tendentions);
            }
            // When every score is below 15, the list is still empty here, so the report consists
            // of the NoResults Section alone.
            var remark = (interpretations.Count != 0) ? Resources.Value["Remark"] as Section : Resources.Value["NoResults"] as Section;
            interpretations.Add(remark);
            return interpretations;
        }

        class ScaleKeys
        {
            public static readonly string Type1 = "Демонстративность";

            public static readonly string Type2 = "Застревание";

            public static readonly string Type3 = "Педантичность";

            public static readonly string Type4 = "Возбудимость";

            public static readonly string Type5 = "Гипертимность";

            public static readonly string Type6 = "Дистимность";

            public static readonly string Type7 = "Тревожность";

            public static readonly string Type8 = "Экзальтированность";

            public static readonly string Type9 = "Эмотивность";

            public static readonly string Type10 = "Циклотимность";
        }
    }
}
