/*
 * Renders two ranked value lists, terminal and instrumental, each as a title block followed by a
 * numbered list whose items are prepared resources. Each table's result is an array of item
 * indices in ranked order, and createTable turns each index into a resource key with the table's
 * prefix.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using Pelronix.Tests.Reports.Wpf.ViewModels;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Рокич : QuestionnaireReportGenerator
    {
        protected class ScaleKeys
        {
            public static readonly string Шкала1 = "Приоритетные терминальные ценности";
            public static readonly string Шкала2 = "Неприоритетные терминальные ценности";
            public static readonly string Шкала3 = "Приоритетные инструментальные ценности";
            public static readonly string Шкала4 = "Неприоритетные инструментальные ценности";
            public static readonly string Таблица1 = "Таблица 1";
            public static readonly string Таблица2 = "Таблица 2";
        }

        public Рокич()
        {
            TestType = TestType.Ценностные_ориентации_Рокич;
        }

        protected override IEnumerable<string> GetScaleKeys() => GetScaleKeys<ScaleKeys>();

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            var blocks = new List<Block>();
            // createTable is lazy, but AddRange consumes it at once, so both tables are fully
            // built before the list is returned, with the terminal table first.
            blocks.AddRange(createTable(results[ScaleKeys.Таблица1], "Terminal"));
            blocks.AddRange(createTable(results[ScaleKeys.Таблица2], "Instrumental"));
            return blocks;
        }

        protected override QuestionnaireMetadata CreateMetadata() => new QuestionnaireMetadata();

        protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
        {
        }

        IEnumerable<Block> createTable(TestResultValue result, string resourceKeyPrefix)
        {
            yield return Resources.Value[resourceKeyPrefix + "-Title"] as Block;
            // Decimal markers number the items from 1 in IntArray order: IntArray {3, 1} with
            // prefix Terminal lists "Terminal-3" as item 1 and "Terminal-1" as item 2.
            var list = new List();
            list.MarkerStyle = TextMarkerStyle.Decimal;
            list.MarkerOffset = 15;
            foreach (var itemIndex in result.IntArray)
            {
                var resourceKey = string.Format("{0}-{1}", resourceKeyPrefix, itemIndex);
                list.ListItems.Add(Resources.Value[resourceKey] as ListItem);
            }
            yield return list;
        }
    }
}
