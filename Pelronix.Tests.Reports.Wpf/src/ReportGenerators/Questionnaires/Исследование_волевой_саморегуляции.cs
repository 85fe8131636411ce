/*
 * Provides the questionnaire generator with the keys and score metadata for the three scales of
 * the volitional self-regulation questionnaire.
 */
using System.Collections.Generic;
using Keys = Pelronix.Tests.Metadata.Tests.Тест_опросник_на_исследование_волевой_саморегуляции_ИВС.Keys;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Исследование_волевой_саморегуляции : QuestionnaireReportGenerator
    {
        public Исследование_волевой_саморегуляции()
        {
            TestType = TestType.Тест_опросник_на_исследование_волевой_саморегуляции_ИВС;
        }

        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<Keys>();
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // The three scales have narrow normal bands: the common scale runs 11–13 of 24,
            // perseverance 7–9 of 16 and self-control 5–7 of 13.
            return new QuestionnaireMetadata
            {
                Max = new Dictionary<string, int>
                {
                    [Keys.CommonScale]  = 24,
                    [Keys.Perseverance] = 16,
                    [Keys.SelfControl]  = 13,
                },
                NormalityLow = new Dictionary<string, int>
                {
                    [Keys.CommonScale]  = 11,
                    [Keys.Perseverance] = 7,
                    [Keys.SelfControl]  = 5,
                },
                NormalityHigh = new Dictionary<string, int>
                {
                    [Keys.CommonScale]  = 13,
                    [Keys.Perseverance] = 9,
                    [Keys.SelfControl]  = 7,
                },
            };
        }
    }
}
