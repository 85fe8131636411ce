/*
 * Builds a temperament-structure report with five bipolar scales. It supplies empty metadata and
 * no bar-chart rows. The interpretation yields seven blocks in a fixed order: a chart Section
 * bound to a view model of the five signed level values, a sincerity verdict, and one paragraph
 * per scale. Each scale has a raw score and a signed level. The sign of the level picks which
 * pole's name is shown, and its magnitude picks the intensity word.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using Pelronix.Tests.Reports.Wpf.Controls.SmirnovChart;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Структура_темперамента_Смирнов : QuestionnaireReportGenerator
    {
        public Структура_темперамента_Смирнов()
        {
            TestType = TestType.Структура_темперамента_Смирнов;
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // Empty metadata: this test defines no maxima or normality bands.
            return new QuestionnaireMetadata();
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys>();
        }

        /// <summary>
        /// An empty override means the base implementation is not run for this test.
        /// </summary>
        protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
        {
            //do nothing
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            // Chart first, then sincerity, then scales 1 to 5; this order is the order of the
            // blocks in the report.
            yield return getChartSection(results);
            yield return getSincerity(results);
            yield return getScale1(results);
            yield return getScale2(results);
            yield return getScale3(results);
            yield return getScale4(results);
            yield return getScale5(results);
        }

        private Block getChartSection(TestResults results)
        {
            // The chart is fed the signed _Level values, not the raw scores.
            var chartVm = new SmirnovChartViewModel();
            chartVm.Extraversion = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Extraversion_Introversion_Level].Int;
            chartVm.Rigidity = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Rigidity_Plasticity_Level].Int;
            chartVm.Emotional = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Emotional_excitability_Poise_Level].Int;
            chartVm.Reaction = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Reaction_tempo_Level].Int;
            chartVm.Activity = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Activity_Level].Int;
            var chartSection = Resources.Value["SmirnovChartSection"] as Section;
            // The chart Section taken from resources binds to the view model through its
            // DataContext.
            chartSection.DataContext = chartVm;
            return chartSection;
        }

        private Block getSincerity(TestResults results)
        {
            var sincerityValue = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Sincerity];
            Section sincerityConclusion = null;
            // Sincerity bands: up to 7 uses "Искренность - 1", 8–12 uses "- 2" and 13 or more uses
            // "- 3"; for example, 10 selects "Искренность - 2".
            if (sincerityValue.Int <= 7)
            {
                sincerityConclusion = Resources.Value["Искренность - 1"] as Section;
            }
            else if (sincerityValue.Int <= 12)
            {
                sincerityConclusion = Resources.Value["Искренность - 2"] as Section;
            }
            else
            {
                sincerityConclusion = Resources.Value["Искренность - 3"] as Section;
            }
            // The DataContext is a plain string such as "(10/20)" for a score of 10, showing the
            // score out of 20.
            sincerityConclusion.DataContext = string.Format("({0}/20)", sincerityValue.Int);
            return sincerityConclusion;
        }

        private Block getScale1(TestResults results)
        {
            var value1 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Extraversion_Introversion];
            var value2 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Extraversion_Introversion_Level];
            // A positive level selects the second pole's name, and zero or a negative level
            // selects the first; for example, level -2 gives "Экстраверсия" with "ОЧЕНЬ ВЫСОКИЙ".
            var scaleTitle = (value2.Int > 0) ? "Интроверсия" : "Экстраверсия";
            // Arguments are the title, the signed level, the raw score and this scale's fixed
            // maximum of 27.
            return createConclusionBlock(scaleTitle, value2.Int, value1.Int, 27);
        }

        private Block getScale2(TestResults results)
        {
            var value1 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Rigidity_Plasticity];
            var value2 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Rigidity_Plasticity_Level];
            // Scales 2 to 5 follow the same pattern with maxima of 25, 20, 22 and 26.
            var scaleTitle = (value2.Int > 0) ? "Пластичность" : "Ригидность";
            return createConclusionBlock(scaleTitle, value2.Int, value1.Int, 25);
        }

        private Block getScale3(TestResults results)
        {
            var value1 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Emotional_excitability_Poise];
            var value2 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Emotional_excitability_Poise_Level];
            var scaleTitle = (value2.Int > 0) ? "Эмоциональная устойчивость" : "Эмоциональная возбудимость";
            return createConclusionBlock(scaleTitle, value2.Int, value1.Int, 20);
        }

        private Block getScale4(TestResults results)
        {
            var value1 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Reaction_tempo];
            var value2 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Reaction_tempo_Level];
            var scaleTitle = (value2.Int > 0) ? "Медлительность" : "Быстрота реакции";
            return createConclusionBlock(scaleTitle, value2.Int, value1.Int, 22);
        }

        private Block getScale5(TestResults results)
        {
            var value1 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Activity];
            var value2 = results[Pelronix.Tests.Metadata.Tests.Структура_темперамента_Смирнов.Keys.Activity_Level];
            var scaleTitle = (value2.Int > 0) ? "Пассивность" : "Активность";
            return createConclusionBlock(scaleTitle, value2.Int, value1.Int, 26);
        }

        private Block createConclusionBlock(string title, int level, int value, int maxValue)
        {
            // Produces an indented paragraph such as a bold "Уровень по шкале «Интроверсия»:
            // ВЫСОКИЙ" followed by " (15/27)." for title Интроверсия, level 1, value 15 and max
            // 27.
            return new Paragraph
            {
                TextIndent = 20d,
                FontSize = 14d,
                Inlines =
                {
                    new Bold(new Run("Уровень по шкале «" + title + "»: " + getLevelTitle(level))),
                    new Run(string.Format(" ({0}/{1}).", value, maxValue))
                }
            };
        }

        private string getLevelTitle(int levelValue)
        {
            // Only the magnitude of the level matters here: 0 is "СРЕДНИЙ", -1 and 1 are
            // "ВЫСОКИЙ", and anything at 2 or more away from zero is "ОЧЕНЬ ВЫСОКИЙ"; the
            // direction is already carried by the scale title.
            if (levelValue <= -2)
            {
                return "ОЧЕНЬ ВЫСОКИЙ";
            }
            else if (levelValue == -1)
            {
                return "ВЫСОКИЙ";
            }
            else if (levelValue == 0)
            {
                return "СРЕДНИЙ";
            }
            else if (levelValue == 1)
            {
                return "ВЫСОКИЙ";
            }
            else
            {
                return "ОЧЕНЬ ВЫСОКИЙ";
            }
        }
    }
}
