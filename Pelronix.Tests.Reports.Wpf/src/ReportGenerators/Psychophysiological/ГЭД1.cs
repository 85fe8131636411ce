/*
 * Builds the report for the emergency-action readiness test by emitting every block of the generic
 * report body first, then a bold heading and a press table. The table is filled from three result
 * arrays: actions, time samples and reactions. The ГЭД1М subclass keeps the same body and changes
 * only the test type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological
{
    class ГЭД1 : GenericReportGenerator
    {
        public ГЭД1() : base(TestType.Простая_двигательная_реакция_ПДР)
        {
            // This runs after the base constructor has used the simple-motor-reaction type, so the
            // value set here replaces whatever the base assigned.
            TestType = TestType.Готовность_к_экстренному_действию_ГЭД;
        }

        protected override IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {
            // The inherited blocks are yielded first, so the reaction table always appears after
            // the standard report content.
            foreach (var s in base.CreateReportBody(info, results))
            {
                yield return s;
            }

            yield return new Paragraph(new Run("Таблица реагирований"))
            {
                FontSize = 16,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 5, 0, 5)
            };

            // Here the time samples are read directly as integers, while ГЭД2 stores them as
            // floats and converts them.
            var table = new GedPressTable
            {
                Actions = results["Таблица_Действие"].IntArray,
                TimeSamples = results["Таблица_Время"].IntArray,
                Reactions = results["Таблица_Реакция"].FloatArray
            };

            yield return table.CreateDocumentBlock();
        }
    }

    class ГЭД1М : ГЭД1
    {
        public ГЭД1М()
        {
            // The implicit ГЭД1 constructor runs first and sets its own type, which this line then
            // overwrites.
            TestType = TestType.Готовность_к_экстренным_действиям_ГЭД_1М;
        }
    }
}
