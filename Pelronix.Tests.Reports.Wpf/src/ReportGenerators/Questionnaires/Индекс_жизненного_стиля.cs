/*
 * Supplies the shared questionnaire generator with the scale keys, maxima and normal bounds for
 * the eight scales of the life-style index questionnaire. One scale key also gets an alias string.
 */
using System.Collections.Generic;
using Keys = Pelronix.Tests.Metadata.Tests.Тест_опросник_Индекс_жизненного_стиля_ИЖС.Keys;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Индекс_жизненного_стиля : QuestionnaireReportGenerator
    {
        public Индекс_жизненного_стиля()
        {
            TestType = TestType.Тест_опросник_Индекс_жизненного_стиля_ИЖС;
        }

        /// <summary>
        /// The keys are enumerated from the metadata Keys type through the generic base helper.
        /// </summary>
        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<Keys>();
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // Each of the eight scales has an entry in all three dictionaries, with low below high
            // and high below max; for example, Negation is normal between 3 and 7 on a scale of
            // 13. KeysAliases has an entry only for Regression, so every other key has no alias.
            return new QuestionnaireMetadata
            {
                Max = new Dictionary<string, int>
                {
                    [Keys.Negation]      = 13,
                    [Keys.Extrusion]     = 12,
                    [Keys.Regression]    = 14,
                    [Keys.Compensation]  = 10,
                    [Keys.Projection]    = 13,
                    [Keys.Replacement]   = 13,
                    [Keys.Intellectualization] = 12,
                    [Keys.Reactive]      = 10
                },
                NormalityLow = new Dictionary<string, int>
                {
                    [Keys.Negation]      = 3,
                    [Keys.Extrusion]     = 2,
                    [Keys.Regression]    = 3,
                    [Keys.Compensation]  = 2,
                    [Keys.Projection]    = 4,
                    [Keys.Replacement]   = 3,
                    [Keys.Intellectualization] = 4,
                    [Keys.Reactive]      = 2
                },
                NormalityHigh = new Dictionary<string, int>
                {
                    [Keys.Negation]      = 7,
                    [Keys.Extrusion]     = 7,
                    [Keys.Regression]    = 7,
                    [Keys.Compensation]  = 5,
                    [Keys.Projection]    = 8,
                    [Keys.Replacement]   = 6,
                    [Keys.Intellectualization] = 8,
                    [Keys.Reactive]      = 5
                },
                KeysAliases = new Dictionary<string, string>
                {
                    [Keys.Regression]    = "Регрессия"
                }
            };
        }
    }
}
