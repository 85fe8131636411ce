/*
 * Replaces the base report body with an array table holding a single row: the touch counts for
 * each five-second interval, joined into one comma-separated string. Only the first six array
 * entries are used, and an array with fewer than six throws IndexOutOfRangeException.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Documents;
    using Wpf.ReportGenerators.ReportBlocks;

    class ТеппингТест : GenericReportGenerator
    {
        public ТеппингТест()
            : base(TestType.Оценка_устойчивости_внимания_УВ)
        {
            TestType = TestType.Теппинг_тест;
        }

        protected override IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {
            var resultTable = new ResultsArrayTable();
            resultTable.HeaderColumnWidth = new GridLength(220);
            string tag = "Касания каждые 5 секунд";
            int[] table = results[tag].IntArray;

            var blocks = new List<Block>();

            string inlineText = "";
            // Example: {12, 15, 14, 13, 11, 10} becomes "12, 15, 14, 13, 11, 10"; no comma follows
            // the sixth value, and entries after the sixth are ignored.
            for (int i = 0; i < 6; i++)
            {
                if (i != 5)
                {
                    inlineText += string.Format("{0}, ", table[i]);
                }
                else
                {
                    inlineText += string.Format("{0}", table[i]);
                }
            }

            // The whole joined string is one value, so the row has a single data cell next to the
            // 220-unit header column.
            var row = new ResultsArrayTableRow
            {
                Header = tag,
                Values = new List<string> { inlineText }
            };

            resultTable.Rows.Add(row);
            blocks.Add(resultTable.CreateDocumentBlock());

            return blocks;
        }
    }
}
