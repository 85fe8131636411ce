/*
 * Extends the generic report body with two titled press tables, one for each hour of the test.
 * Each table reads its arrays under a key prefix, "ГЭД-1" or "ГЭД-2". Only the second table also
 * carries resistance values. ГЭД2М differs only in the test type it assigns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological
{
    class ГЭД2 : GenericReportGenerator
    {
        public ГЭД2() : base(TestType.Простая_двигательная_реакция_ПДР)
        {
            TestType = TestType.Готовность_к_экстренному_действию_2_ГЭД_2;
        }

        protected override IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {
            foreach (var s in base.CreateReportBody(info, results))
            {
                yield return s;
            }

            // The order of the yields fixes the page layout: inherited content, then the
            // first-hour title and table, then the second-hour title and table.
            yield return createTableTitle("Таблица реагирований за 1-й час");

            // The time values are stored as floats, and the cast truncates toward zero, so 12.7
            // becomes 12 and -0.4 becomes 0.
            var table1 = new GedPressTable
            {
                Actions = results["ГЭД-1 Таблица_Действие"].IntArray,
                TimeSamples = results["ГЭД-1 Таблица_Время"].FloatArray.Select(v => (int)v).ToArray(),
                Reactions = results["ГЭД-1 Таблица_Реакция"].FloatArray
            };

            yield return table1.CreateDocumentBlock();

            yield return createTableTitle("Таблица реагирований за 2-й час");

            // Only this table sets Resistance; the first-hour table leaves it unset.
            var table2 = new GedPressTable
            {
                Actions = results["ГЭД-2 Таблица_Действие"].IntArray,
                TimeSamples = results["ГЭД-2 Таблица_Время"].FloatArray.Select(v => (int)v).ToArray(),
                Reactions = results["ГЭД-2 Таблица_Реакция"].FloatArray,
                Resistance = results["ГЭД-2 Таблица_Сопротивление"].IntArray
            };

            yield return table2.CreateDocumentBlock();
        }

        /// <summary>
        /// This gives both hour headings the same 16-point bold style and 5-unit vertical margins
        /// used by ГЭД1.
        /// </summary>
        private Block createTableTitle(string title)
        {
            return new Paragraph(new Run(title))
            {
                FontSize = 16,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 5, 0, 5)
            };
        }
    }

    class ГЭД2М : ГЭД2
    {
        public ГЭД2М()
        {
            // This value overwrites the one set in the inherited ГЭД2 constructor.
            TestType = TestType.Готовность_к_экстренным_действиям_ГЭД_2М;
        }
    }
}
