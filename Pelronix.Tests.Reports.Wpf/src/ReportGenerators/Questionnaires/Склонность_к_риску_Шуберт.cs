/*
 * Produces the risk-propensity report from a single score. It leaves the bar chart empty and
 * returns empty metadata. Its only interpretation is a resource block chosen by the score band.
 * The band name and the key together form the resource name, and the band name plus the raw score
 * become the block's DataContext.
 */
using System.Collections.Generic;
using Keys = Pelronix.Tests.Metadata.Tests.Диагностика_степени_готовности_склонности_к_риску_Шуберт.Keys;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Склонность_к_риску_Шуберт : QuestionnaireReportGenerator
    {
        #region Resource tags Class
        /// <summary>
        /// These strings are used both in the resource lookup name and in the text shown through
        /// DataContext, so renaming one changes both.
        /// </summary>
        class ResourceTags
        {
            public static readonly string TooLow = "Слишком низкий";
            public static readonly string Low = "Низкий";
            public static readonly string Medium = "Средний";
            public static readonly string Moderate = "Умеренный";
            public static readonly string High = "Высокий";
        }
        #endregion

        public Склонность_к_риску_Шуберт()
        {
            TestType = TestType.Диагностика_степени_готовности_склонности_к_риску_Шуберт;
        }

        /// <summary>
        /// The empty override adds no bars to the chart data.
        /// </summary>
        protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
        {
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        { 
            var blocks = new List<Block>();
            var conclusionKey = getConclusionKey(results[Keys.RiskAppetite]);
            // For example, a score of 15 falls in the Moderate band, so the lookup name is the
            // risk key followed by " - Умеренный" and the DataContext becomes "Умеренный (15)".
            var resourceName = $"{Keys.RiskAppetite} - {conclusionKey}";
            var conclusion = Resources.Value[resourceName] as Block;
            conclusion.DataContext = $"{conclusionKey} ({results[Keys.RiskAppetite].Int})";
            blocks.Add(conclusion);

            return blocks;
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // Empty metadata means this questionnaire defines no maxima, normal bounds or
            // subscales.
            return new QuestionnaireMetadata();
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<Keys>();
        }

        /// <summary>
        /// The bands are: below -30 gives TooLow; -30 to -11 gives Low; -10 to 10 gives Medium; 11
        /// to 20 gives Moderate; above 20 gives High. So -30 maps to Low and 21 maps to High.
        /// </summary>
        private string getConclusionKey(TestResultValue result)
        {
            var conclusion = string.Empty;

            if (result.Int < -30)
            {
                conclusion = ResourceTags.TooLow;
            }
            else if (result.Int <= -11)
            {
                conclusion = ResourceTags.Low;
            }
            else if (result.Int <= 10)
            {
                conclusion = ResourceTags.Medium;
            }
            else if (result.Int <= 20)
            {
                conclusion = ResourceTags.Moderate;
            }
            else
            {
                conclusion = ResourceTags.High;
            }

            return conclusion;
        }
    }
}
