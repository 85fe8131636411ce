/*
 * Builds a colour-choice report with no bar chart: a block of labelled raw results followed by
 * interpretation sections grouped under fixed headings. The Pairs result is a space-separated list
 * of bracketed pairs. Each pair is turned into two candidate resource keys and a heading key
 * derived from its signs, and the first resource found is filed under that heading. A heading
 * appears only when at least one section was found for it, and the template's own interpretation
 * title is hidden because the report emits its own headings through getTitleSection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using System.Windows.Documents;
using System.Windows;
using Pelronix.Tests.Reports.Wpf.ViewModels;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Люшер : QuestionnaireReportGenerator
    {
        private class ScaleKeys
        {
            public static readonly string Select1 = "Первый выбор";
            public static readonly string Intensity1 = "Интенсивность тревоги в первом выборе";
            public static readonly string Select2 = "Второй выбор";
            public static readonly string Intensity2 = "Интенсивность тревоги во втором выборе";
            public static readonly string Pairs = "Пары";
            public static readonly string Coefficient = "Коэффициент вегетативного баланса";
            public static readonly string Index = "Индекс суммарного отклонения";
        }

        /// <summary>
        /// Colour names indexed by the digits of a choice string, so only the digits 0 to 7 are
        /// valid there.
        /// </summary>
        string[] _colors = new[] { "серый", "синий", "зеленый", "красный", "желтый", "фиолетовый", "коричневый", "черный" };

        /// <summary>
        /// Heading per sign key produced by getPairSectionKey; pairs whose sign key is not listed
        /// here are ignored.
        /// </summary>
        Dictionary<string, string> _sectionTitles = new Dictionary<string, string>
        {
            ["+"] = "Желаемые цели и поведение, продиктованное желаемыми целями",
            ["x"] = "Существующая ситуация и поведение, уместное в этой ситуации",
            ["="] = "Сдерживаемые свойства и поведение, неуместное в данной ситуации",
            ["-"] = "Отрицаемые, подавляемые или несущие тревогу свойства",
            ["+-"] = "Актуальные проблемы и поведение, вызванное стрессом"
        };

        public Люшер()
        {
            TestType = TestType.Тест_Люшера;
        }

        protected override QuestionnaireMetadata CreateMetadata() => new QuestionnaireMetadata();

        protected override IEnumerable<string> GetScaleKeys() => GetScaleKeys<ScaleKeys>();

        protected override void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
        {
            // no chart
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            yield return getTitleSection("Результаты тестирования");
            yield return getResultsSection("Первый выбор", getColorsString(results[ScaleKeys.Select1]));
            yield return getResultsSection("Индекс тревоги в первом выборе", results[ScaleKeys.Intensity1].Int.ToString());
            yield return getResultsSection("Второй выбор", getColorsString(results[ScaleKeys.Select2]));
            yield return getResultsSection("Индекс тревоги во втором выборе", results[ScaleKeys.Intensity2].Int.ToString());
            yield return getResultsSection("Пары", results[ScaleKeys.Pairs].String);
            yield return getResultsSection("Коэффициент вегетативного баланса", results[ScaleKeys.Coefficient].Float.ToString());
            yield return getResultsSection("Индекс суммарного отклонения", results[ScaleKeys.Index].Raw.ToString());

            yield return getTitleSection("Интерпретация результатов");
            var pairsValue = results[ScaleKeys.Pairs].String;
            var interpretations = createInterpretations(pairsValue);
            // Groups come out in the order the dictionary enumerates them, and a group whose
            // resources were all missing is skipped together with its heading.
            foreach (var key in interpretations.Keys)
            {
                var interpretationSections = interpretations[key];
                if (interpretationSections.Count != 0)
                {
                    yield return getTitleSection(_sectionTitles[key]);
                    foreach (var section in interpretationSections)
                    {
                        yield return section;
                    }
                }
            }
        }

        protected override void UpdateHeaderViewModel(QuestionnaireReportTemplateViewModel viewModel)
        {
            viewModel.IsInterpretetaionTitleVisible = false;
        }

        Dictionary<string, List<Section>> createInterpretations(string pairsValue)
        {
            var interpretations = new Dictionary<string, List<Section>>();
            // Splitting on single spaces means doubled spaces yield empty entries; those reduce to
            // an empty sign key, which is not in _sectionTitles, so they add nothing.
            var pairs = pairsValue.Split(' ');
            foreach (var pair in pairs)
            {
                var keys = getPairKeys(pair);
                var sectionKey = getPairSectionKey(keys.Item1);
                if (_sectionTitles.ContainsKey(sectionKey))
                {
                    if (!interpretations.ContainsKey(sectionKey))
                    {
                        interpretations[sectionKey] = new List<Section>();
                    }

                    // The pair's own order is tried first, then the reversed order, so one
                    // resource can serve both orderings; if neither exists the group list stays as
                    // it was for this pair.
                    if (Resources.Value.Contains(keys.Item1))
                    {
                        interpretations[sectionKey].Add(Resources.Value[keys.Item1] as Section);
                    }
                    else if (Resources.Value.Contains(keys.Item2))
                    {
                        interpretations[sectionKey].Add(Resources.Value[keys.Item2] as Section);
                    }
                }
            }
            return interpretations;
        }

        Tuple<string, string> getPairKeys(string pairValue)
        {
            // For example "(+3;+4)" becomes "+3" and "+4", giving keys "+3+4" and "+4+3"; anything
            // that does not split into exactly two parts uses its first part for both keys.
            var valueParts = pairValue.Trim(' ', '(', ')').Split(';');
            if (valueParts.Length != 2)
            {
                return Tuple.Create(valueParts[0], valueParts[0]);
            }

            return Tuple.Create(valueParts[0] + valueParts[1], valueParts[1] + valueParts[0]);
        }

        string getPairSectionKey(string pairKey)
        {
            // Digits are dropped to leave only the signs: "+3+4" becomes "++", which collapses to
            // "+", while "+3-4" stays "+-", and "x1=2" stays "x=" and finds no heading.
            var sectionKey = new string(pairKey.Where(c => !char.IsDigit(c)).ToArray());
            if (sectionKey.Length == 2 && sectionKey[0] == sectionKey[1])
            {
                sectionKey = sectionKey[0].ToString();
            }

            return sectionKey;
        }

        string getColorsString(TestResultValue resultValue)
        {
            // Each character must be a digit from 0 to 7: "305" gives _colors[3], _colors[0] and
            // _colors[5] joined with ", "; any other character makes int.Parse or the array index
            // throw.
            return resultValue.String.Select(c => _colors[int.Parse(c.ToString())])
                .Aggregate(string.Empty, (acc, v) => string.IsNullOrEmpty(acc) ? v : acc + ", " + v);
        }

        Section getResultsSection(string sectionTitle, string resultValue)
        {
            // Bold label followed by the plain value, unindented at size 14, one paragraph per
            // Section.
            var section = new Section();
            var paragraph = new Paragraph();
            paragraph.TextIndent = 0;
            paragraph.FontSize = 14;
            paragraph.Inlines.Add(new Bold(new Run(sectionTitle + ": ")));
            paragraph.Inlines.Add(new Run(resultValue));
            section.Blocks.Add(paragraph);
            return section;
        }

        protected Section getTitleSection(string title)
        {
            // Headings are indented and two points larger than the result lines built by
            // getResultsSection.
            var section = new Section();
            var paragraph = new Paragraph();
            paragraph.TextIndent = 20;
            paragraph.FontSize = 16;
            paragraph.Inlines.Add(new Bold(new Run(title)));
            section.Blocks.Add(paragraph);
            return section;
        }
    }
}
