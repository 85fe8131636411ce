/*
 * Builds the report text for a two-scale anxiety questionnaire. The metadata gives both scales a
 * maximum of 80 and a normal band of 31 to 45, and maps the three normality labels to Russian
 * words. The interpretation yields two resource Sections, situational scale first and personal
 * scale second. Each Section is found by the key "<scale name> - <level>", where the level comes
 * from banding the raw score. The two scales are banded differently: the situational scale has
 * three levels and the personal scale has five.
 */
using System.Collections.Generic;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Спилбергер : QuestionnaireReportGenerator
    {
        public Спилбергер()
        {
            TestType = TestType.Тест_Спилберга;
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<ScaleKeys>();
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // Both scales share the same limits, so a score of 40 falls in the normal band on
            // either one; the aliases swap the generic low, normal and high labels for Russian
            // words in the report.
            return new QuestionnaireMetadata
            {
                Max =
                    new Dictionary<string, int>()
                    {
                        { ScaleKeys.СитуативнаяТревожность, 80 },
                        { ScaleKeys.ЛичностнаяТревожность, 80 }
                    },
                NormalityLow =
                    new Dictionary<string, int>
                    {
                        { ScaleKeys.СитуативнаяТревожность, 31 },
                        { ScaleKeys.ЛичностнаяТревожность, 31 }
                    },
                NormalityHigh =
                    new Dictionary<string, int>
                    {
                        { ScaleKeys.СитуативнаяТревожность, 45 },
                        { ScaleKeys.ЛичностнаяТревожность, 45 }
                    },
                NormalityAliases =
                    new Dictionary<string, string>
                    {
                        { ReportStrings.NormalityLow, "Низкий" },
                        { ReportStrings.NormalityNormal, "Средний" },
                        { ReportStrings.NormalityHigh, "Высокий" }
                    }
            };
        }

        protected override IEnumerable<Block> CreateInterpretations(TestResults results)
        {
            // The yield order fixes the order of the two interpretation blocks in the report.
            yield return getInterpretation1(results);
            yield return getInterpretation2(results);
        }

        private Block getInterpretation1(TestResults results)
        {
            // The raw score maps to level 1 below 31, level 2 for 31 to 45 and level 3 above 45,
            // the same band as the metadata; for example, 40 gives the key "Ситуативная
            // тревожность - 2".
            var rawValue = results[ScaleKeys.СитуативнаяТревожность].Int;
            var level = 1;
            if (rawValue >= 31 && rawValue <= 45)
            {
                level = 2;
            }
            else if (rawValue > 45)
            {
                level = 3;
            }
            var sectionKey = string.Format("{0} - {1}", ScaleKeys.СитуативнаяТревожность, level);
            // The "as" cast gives null when the resource found under the key is not a Section.
            return Resources.Value[sectionKey] as Section;
        }

        private Block getInterpretation2(TestResults results)
        {
            // This scale uses five bands: up to 25 is level 1, 26–30 is level 2, 31–37 is level 3,
            // 38–45 is level 4 and 46 or more is level 5; for example, 33 gives "Личностная
            // тревожность - 3".
            var rawValue = results[ScaleKeys.ЛичностнаяТревожность].Int;
            var level = 1;
            if (rawValue >= 26 && rawValue <= 30)
            {
                level = 2;
            }
            else if (rawValue >= 31 && rawValue <= 37)
            {
                level = 3;
            }
            else if(rawValue >= 38 && rawValue <= 45)
            {
                level = 4;
            }
            else if(rawValue >= 46)
            {
                level = 5;
            }
            var sectionKey = string.Format("{0} - {1}", ScaleKeys.ЛичностнаяТревожность, level);
            return Resources.Value[sectionKey] as Section;
        }

        /// <summary>
        /// These strings serve both as keys into the test results and as the prefix of the
        /// interpretation resource keys, so renaming one breaks both lookups.
        /// </summary>
        class ScaleKeys
        {
            public static readonly string СитуативнаяТревожность = "Ситуативная тревожность";

            public static readonly string ЛичностнаяТревожность = "Личностная тревожность";
        }
    }
}
