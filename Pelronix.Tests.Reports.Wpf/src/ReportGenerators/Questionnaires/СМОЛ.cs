/*
 * Produces the shortened multi-profile personality questionnaire report. It has a bar chart with
 * the estimation scales L, F and K and eight base scales (S5 is not charted), each group under a
 * separator, plus interpretation blocks picked from Resources. Validity checks compare the L, F
 * and K scores against fixed thresholds, and base-scale blocks follow in chart order.
 * CreateMetadata supplies the display names and the 40 and 70 normality thresholds for every
 * scale.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Keys = Pelronix.Tests.Metadata.Tests.Сокращенный_многопрофильный_опросник_личности_СМОЛ.Keys;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class СМОЛ : QuestionnaireReportGenerator
    {
        /// <summary>
        /// Resource keys for the validity blocks and for the fallback block shown when no
        /// interpretation applies.
        /// </summary>
        private static readonly string LieTag = "Lie";
        private static readonly string SecrecyTag = "Secrecy";
        private static readonly string IncriminationTag = "Incrimination";
        private static readonly string NoResultsTag = "NoResults";

        public СМОЛ()
        {
            TestType = TestType.Сокращенный_многопрофильный_опросник_личности_СМОЛ;
        }

        #region Overrides

        protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
        {
            chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.EstimationScales));

            AddBarChartScale(Keys.L, results, chartData);
            AddBarChartScale(Keys.F, results, chartData);
            AddBarChartScale(Keys.K, results, chartData);

            chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.BaseScales));
            
            AddBarChartScale(Keys.S1, results, chartData);
            AddBarChartScale(Keys.S2, results, chartData);
            AddBarChartScale(Keys.S3, results, chartData);
            AddBarChartScale(Keys.S4, results, chartData);
            AddBarChartScale(Keys.S6, results, chartData);
            AddBarChartScale(Keys.S7, results, chartData);
            AddBarChartScale(Keys.S8, results, chartData);
            AddBarChartScale(Keys.S9, results, chartData);

            // One common maximum, the highest Int among all result values (not only the charted
            // ones), is set on every row, separators included. With a top score of 85, every bar
            // is drawn against 85. An empty result set makes Max throw InvalidOperationException.
            var maximum = results.Values.Select(s => s.Int).Max();

            foreach (var d in chartData.Items)
            {
                d.Maximum = maximum;
            }
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            var blocks = new List<Block>();
            var resultL = results[Keys.L];
            var resultF = results[Keys.F];
            var resultK = results[Keys.K];

            // The Lie block needs L of at least 70 and at least 7 above F. L 72 with F 63
            // qualifies (difference 9); L 72 with F 66 does not.
            if (resultL.Int >= 70 && (resultL.Int - resultF.Int >= 7))
            {
                blocks.Add(Resources.Value[LieTag] as Block);
            }
            // The Secrecy block needs K strictly above 70, so K of exactly 70 does not count, and
            // F below 70.
            if (resultK.Int > 70 && resultF.Int < 70)
            {
                blocks.Add(Resources.Value[SecrecyTag] as Block);
            }
            // The Incrimination block needs F more than 20 above K, for example F 80 with K 55
            // (difference 25).
            if (resultF.Int - resultK.Int > 20)
            {
                blocks.Add(Resources.Value[IncriminationTag] as Block);
            }

            AddInterpretationBlock(Keys.S1, results, blocks);
            AddInterpretationBlock(Keys.S2, results, blocks);
            AddInterpretationBlock(Keys.S3, results, blocks);
            AddInterpretationBlock(Keys.S4, results, blocks);
            AddInterpretationBlock(Keys.S6, results, blocks);
            AddInterpretationBlock(Keys.S7, results, blocks);
            AddInterpretationBlock(Keys.S8, results, blocks);
            AddInterpretationBlock(Keys.S9, results, blocks);

            // Lookups through "as Block" may add nulls. When the list is empty or holds only
            // nulls, All returns true and the NoResults block is added.
            if (blocks.All(b => b == null))
            {
                blocks.Add(Resources.Value[NoResultsTag] as Block);
            }

            return blocks;
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<Keys>();
        }

        /// <summary>
        /// Each of the eleven keys gets a display name and the same 40 and 70 thresholds, so every
        /// key passes the NormalityLow.ContainsKey check in BarChartScalesFactory.Create.
        /// </summary>
        protected override QuestionnaireMetadata CreateMetadata()
        {
            return new QuestionnaireMetadata
            {
                KeysAliases = new Dictionary<string, string>
                {
                    [Keys.L]                 = "Ложь",
                    [Keys.F]                 = "Достоверность",
                    [Keys.K]                 = "Коррекция",
                    [Keys.S1]                = "Иппохондрия",
                    [Keys.S2]                = "Депрессия",
                    [Keys.S3]                = "Истерия",
                    [Keys.S4]                = "Психопатия",
                    [Keys.S6]                = "Паранойяльность",
                    [Keys.S7]                = "Психастения",
                    [Keys.S8]                = "Шизоидность",
                    [Keys.S9]                = "Гипомания"
                },
                NormalityLow = new Dictionary<string, int>
                {
                    [Keys.L]                 = 40,
                    [Keys.F]                 = 40,
                    [Keys.K]                 = 40,
                    [Keys.S1]                = 40,
                    [Keys.S2]                = 40,
                    [Keys.S3]                = 40,
                    [Keys.S4]                = 40,
                    [Keys.S6]                = 40,
                    [Keys.S7]                = 40,
                    [Keys.S8]                = 40,
                    [Keys.S9]                = 40
                },
                NormalityHigh = new Dictionary<string, int>
                {
                    [Keys.L]                 = 70,
                    [Keys.F]                 = 70,
                    [Keys.K]                 = 70,
                    [Keys.S1]                = 70,
                    [Keys.S2]                = 70,
                    [Keys.S3]                = 70,
                    [Keys.S4]                = 70,
                    [Keys.S6]                = 70,
                    [Keys.S7]                = 70,
                    [Keys.S8]                = 70,
                    [Keys.S9]                = 70
                }
            };
        }

        #endregion
    }
}
