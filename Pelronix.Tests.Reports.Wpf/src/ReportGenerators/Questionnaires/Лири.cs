/*
 * Produces the interpretation part of a report for eight factor scores. Each factor's score is
 * classed as below, inside or above that factor's normal range, and the matching prepared section
 * is taken from Resources by a key built from the factor's field name and that class. The
 * constructor builds _keysDictionary by reflection over ScaleKeys, so field names and display keys
 * come from one declaration. CreateInterpretations walks that map, reads the range from
 * _factorRanges and the score from the results by display key, and always ends with the Conclusion
 * section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Лири : QuestionnaireReportGenerator
    {
        /// <summary>
        /// Maps each ScaleKeys field name, such as Factor1, to its display key; filled once in the
        /// constructor and only read afterwards.
        /// </summary>
        Dictionary<string, string> _keysDictionary;
        /// <summary>
        /// Inclusive normal score range per display key; every ScaleKeys field needs an entry here,
        /// or the lookup in CreateInterpretations throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, Tuple<int, int>> _factorRanges = new Dictionary<string, Tuple<int, int>>
        {
            [ScaleKeys.Factor1] = Tuple.Create(9, 12),
            [ScaleKeys.Factor2] = Tuple.Create(9, 12),
            [ScaleKeys.Factor3] = Tuple.Create(9, 12),
            [ScaleKeys.Factor4] = Tuple.Create(9, 12),
            [ScaleKeys.Factor5] = Tuple.Create(9, 12),
            [ScaleKeys.Factor6] = Tuple.Create(9, 12),
            [ScaleKeys.Factor7] = Tuple.Create(9, 16),
            [ScaleKeys.Factor8] = Tuple.Create(9, 16)
        };

        protected class ScaleKeys
        {
            public static readonly string Factor1 = "Фактор \"Авторитарный\"";
            public static readonly string Factor2 = "Фактор \"Независимо - доминирующий\"";
            public static readonly string Factor3 = "Фактор \"Агрессивный\"";
            public static readonly string Factor4 = "Фактор \"Недоверчивый - скептический\"";
            public static readonly string Factor5 = "Фактор \"Покорно - застенчивый\"";
            public static readonly string Factor6 = "Фактор \"Зависимый\"";
            public static readonly string Factor7 = "Фактор \"Сотрудничающий\"";
            public static readonly string Factor8 = "Фактор \"Альтруистический\"";
        };

        public Лири()
        {
            TestType = TestType.Тест_Лири;
            _keysDictionary = createKeysDictionary();
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            return new QuestionnaireMetadata
            {
                Max = new Dictionary<string, int>
                {
                    [ScaleKeys.Factor1] = 16,
                    [ScaleKeys.Factor2] = 16,
                    [ScaleKeys.Factor3] = 16,
                    [ScaleKeys.Factor4] = 16,
                    [ScaleKeys.Factor5] = 16,
                    [ScaleKeys.Factor6] = 16,
                    [ScaleKeys.Factor7] = 16,
                    [ScaleKeys.Factor8] = 16
                },
                NormalityLow = new Dictionary<string, int>
                {
                }
            };
        }

        protected override IEnumerable<string> GetScaleKeys() => GetScaleKeys<ScaleKeys>();

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            foreach (var scaleKeyField in _keysDictionary.Keys)
            {
                var scaleKey = _keysDictionary[scaleKeyField];
                var range = _factorRanges[scaleKey];
                // A factor missing from the results is skipped rather than scored as zero.
                var value = results.Values.FirstOrDefault(v => v.Key == scaleKey);
                if (value != null)
                {
                    // The field name, not the display key, is passed on, because the resource keys
                    // are built from field names.
                    var interpretation = getInterpretationBlock(scaleKeyField, value.Int, range.Item1, range.Item2);
                    if (interpretation != null)
                    {
                        yield return interpretation;
                    }
                }
            }

            yield return Resources.Value["Conclusion"] as Section;
        }

        private Section getInterpretationBlock(string scaleKeyField, int value, int normalLow, int normalHigh)
        {
            // Class 1 means below normalLow, 2 inside the inclusive range, 3 above normalHigh; for
            // Factor7 (9 to 16) a score of 14 gives 2 and 8 gives 1, while for Factor1 (9 to 12) a
            // score of 14 gives 3.
            var normality = 1;
            if (value >= normalLow && value <= normalHigh)
            {
                normality = 2;
            }
            else if (value > normalHigh)
            {
                normality = 3;
            }

            // For example Factor3 in class 3 looks up "Factor3 - 3"; a missing resource yields
            // null, which the caller drops without output.
            var resourceKey = string.Format("{0} - {1}", scaleKeyField, normality);
            if (Resources.Value.Contains(resourceKey))
            {
                return Resources.Value[resourceKey] as Section;
            }
            else
            {
                return null;
            }
        }

        private Dictionary<string, string> createKeysDictionary()
        {
            var dictionary = new Dictionary<string, string>();
            var type = typeof(ScaleKeys);
            // Only public static fields are read, and GetValue(null) works because they are
            // static; a field that is not a string would be stored as null by the as cast.
            var fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            foreach (var field in fields)
            {
                dictionary[field.Name] = field.GetValue(null) as string;
            }

            return dictionary;
        }
    }
}
