/*
 * Builds a report body of three blocks: a results table of eleven named values, a bold caption,
 * and a press table filled from space-separated text results. The press table receives four keys;
 * for the first three, getTableKeys prefers an alternate key when its string is non-empty and
 * otherwise uses the primary key, and parseResults turns each chosen string into number/color
 * pairs. Values go to the column whose index matches the key's position, so the order of keys in
 * getTableKeys decides which column receives which data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological
{
    class Переключение_внимания_ПВПУ : GenericReportGenerator
    {
        public Переключение_внимания_ПВПУ() : base(TestType.Оценка_устойчивости_внимания_УВ)
        {
            TestType = TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ;
        }

        protected override IEnumerable<Block> CreateReportBody(ReportInfo info, TestResults results)
        {
            // The base body is not used here; as an iterator, each block is built only when the
            // caller enumerates to it.
            yield return resultsTable(results);
            yield return createPressTableHeader();
            yield return createPressTable(results);
        }

        private Block resultsTable(TestResults results)
        {
            // A fresh TestResults for the same test holds only Result1 to Result11, so
            // ResultsTable shows just those values, in this order.
            var values = new TestResults(results.Test);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result1]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result2]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result3]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result4]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result5]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result6]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result7]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result8]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result9]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result10]);
            values.AddValue(results[Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result11]);
            var resultsTable = new ResultsTable() { Results = values };
            return resultsTable.CreateDocumentBlock();
        }

        private Block createPressTableHeader()
        {
            return new Paragraph(new Run("Таблица фактических нажатий, участвующих в оценке результата"))
            {
                FontSize = 16,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 5, 0, 5)
            };
        }

        private Block createPressTable(TestResults results)
        {
            var table = new PvPuPressTable();
            var resultKeys = getTableKeys(results);
            int index = 0;
            foreach (var key in resultKeys)
            {
                var result = results[key];
                // A missing result leaves its column empty but index still advances, so later keys
                // stay on their own columns.
                if (result != null)
                {
                    var values = parseResults(result.String);
                    foreach (var value in values)
                    {
                        table[index].Values.Add(value);
                    }
                }
                ++index;
            }
            return table.CreateDocumentBlock();
        }

        private IEnumerable<PvPuPressTable.ColumnCellValue> parseResults(string data)
        {
            var values = new List<PvPuPressTable.ColumnCellValue>();
            try
            {
                // Tokens alternate number and color word; for example "3 Красное 5 x" gives 3/Red
                // then 5/Black, since any word other than Красное maps to Black.
                var separated = data.Split(' ');
                for (int i = 0; i < separated.Length; i += 2)
                {
                    var colval = new PvPuPressTable.ColumnCellValue();
                    colval.Number = int.Parse(separated[i]);
                    colval.Color = separated[i + 1].Trim() == "Красное" ? PvPuPressTable.Color.Red : PvPuPressTable.Color.Black;
                    values.Add(colval);
                }
            }
            catch (Exception)
            {
            }
            // Any exception ends parsing quietly: an odd token count or an empty token from a
            // double space keeps only the pairs read before it, and null data yields an empty
            // list.
            return values;
        }

        private IEnumerable<string> getTableKeys(TestResults results)
        {
            var values = new List<string>();
            // Example: if Result16 holds non-empty text, the first column reads Result16;
            // otherwise it reads Result12.
            var combine = new Func<string, string, string>((key1, key2) => string.IsNullOrEmpty(results[key2].String) ? key1 : key2);
            values.Add(combine(Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result12, Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result16));
            values.Add(combine(Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result13, Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result17));
            values.Add(combine(Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result14, Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result18));
            // The fourth column has no alternate and always reads Result15.
            values.Add(Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys.Result15);
            return values;
        }
    }
}
