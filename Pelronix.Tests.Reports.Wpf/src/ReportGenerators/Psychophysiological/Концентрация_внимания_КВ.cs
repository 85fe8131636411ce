/*
 * Replaces the inherited errors table with one or more tables that show the viewing time and the
 * error count of each test line. It first checks that both result arrays are float arrays. It then
 * pairs the arrays element by element and cuts the pairs into tables of at most 16 columns, each
 * with three rows: line number, time and errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.ReportBlocks;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Psychophysiological
{
    class Концентрация_внимания_КВ : Оценка_устойчивости_внимания_УВ
    {
        private static readonly string TimesTag = "Время просмотра каждой строки";
        private static readonly string ErrorsTag = "Количество ошибок в каждой строке";
        private static readonly string LinesHeader = "Строки";
        private static readonly string TimesHeader = "Время просмотра строк, с";
        private static readonly string ErrorsHeader = "Ошибки в строках";

        public Концентрация_внимания_КВ()
        {
            TestType = TestType.Концентрация_внимания_КВ;
        }

        /// <summary>
        /// If either array has the wrong type, the returned Section holds no blocks, so the caller
        /// still gets a block, just an empty one.
        /// </summary>
        protected override Block CreateErrorsTable(TestResults results)
        {
            var section = new Section();

            if (isResultsCorrect(results))
            {
                foreach (var block in createErrorsTables(results))
                {
                    section.Blocks.Add(block);
                }
            }

            return section;
        }

        private bool isResultsCorrect(TestResults results)
        {
            return results[TimesTag].IsTypeOf<float[]>() && results[ErrorsTag].IsTypeOf<float[]>();
        }

        private IEnumerable<Block> createErrorsTables(TestResults results)
        {
            // The column count comes from the times array alone, while Zip pairs elements by index
            // and stops at the end of the shorter array.
            var dataCount = results[TimesTag].FloatArray.Length;
            var columnsPerTable = 16;
            var skipCount = 0;
            // The data query is deferred and is enumerated again for every chunk through Skip and
            // Take.
            var data = results[TimesTag].FloatArray.Zip(results[ErrorsTag].FloatArray, (t, e) => new { Time = t, Error = e });

            Func<string, IEnumerable<string>, ResultsArrayTableRow> createRow = (h, v) =>
                new ResultsArrayTableRow
                {
                    Header = h,
                    Values = v
                };

            // Because this is a do-while loop, an empty array still produces one table with
            // headers and no values. Forty lines, for example, give tables of 16, 16 and 8 columns
            // numbered 1–16, 17–32 and 33–40.
            do
            {
                var take = Math.Min(dataCount - skipCount, columnsPerTable);
                var local = data.Skip(skipCount).Take(take);
                var table = new ResultsArrayTable();
                var numbers = Enumerable.Range(skipCount + 1, take).Select(v => v.ToString());

                table.Rows.Add(createRow(LinesHeader, numbers));
                // Times are formatted with one decimal and errors are rounded to whole numbers,
                // both using the current culture.
                table.Rows.Add(createRow(TimesHeader, local.Select(d => d.Time.ToString("f1"))));
                table.Rows.Add(createRow(ErrorsHeader, local.Select(d => d.Error.ToString("f0"))));

                // Advancing by take, never by a fixed 16, makes the loop end exactly at dataCount.
                skipCount += take;

                yield return table.CreateDocumentBlock();
            } while (skipCount < dataCount);
        }
    }
}
