/*
 * Sets up the questionnaire report for the aggression diagnostic by supplying the scale keys and
 * the score metadata to the shared questionnaire generator. Ten scales get maxima, the two index
 * scales get normal bounds, and the eight component scales are flagged as subscales.
 */
using System.Collections.Generic;
using Keys = Pelronix.Tests.Metadata.Tests.Методика_диагностики_уровня_агрессии_Басс_Дарки.Keys;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
    class Дигностика_уровня_агрессии_Басс_Дарки : QuestionnaireReportGenerator
    {
        public Дигностика_уровня_агрессии_Басс_Дарки()
        {
            TestType = TestType.Методика_диагностики_уровня_агрессии_Басс_Дарки;
        }

        #region Serevice metods

        /// <summary>
        /// The scale keys come from the metadata Keys type through the generic base helper.
        /// </summary>
        protected override IEnumerable<string> GetScaleKeys()
        {
            return GetScaleKeys<Keys>();
        }

        protected override QuestionnaireMetadata CreateMetadata()
        {
            // The maxima are consistent with the subscales: the aggression index max of 34 equals
            // physical 10 + irritation 11 + verbal 13, and the hostility max of 18 equals offense
            // 8 + suspicion 10. If a subscale max changes, the matching index max must change with
            // it. The normal range is given only for the indices, 17–25 and 4–10, so the eight
            // subscales have no entry in NormalityLow or NormalityHigh.
            return new QuestionnaireMetadata
            {
                Max = new Dictionary<string, int>
                {
                    [Keys.AggressionIndex]          = 34,
                    [Keys.HostilityIndex]           = 18,
                    [Keys.PhysicalAggression]       = 10,
                    [Keys.IndirectAggression]       = 9,
                    [Keys.Irritation]               = 11,
                    [Keys.Negativism]               = 5,
                    [Keys.Offense]                  = 8,
                    [Keys.Suspicion]                = 10,
                    [Keys.VerbalAggression]         = 13,
                    [Keys.Guilt]                    = 9
                },
                NormalityLow = new Dictionary<string, int>
                {
                    [Keys.AggressionIndex]          = 17,
                    [Keys.HostilityIndex]           = 4
                },
                NormalityHigh = new Dictionary<string, int>
                {
                    [Keys.AggressionIndex]          = 25,
                    [Keys.HostilityIndex]           = 10
                },
                SubScales = new Dictionary<string, bool>
                {
                    [Keys.PhysicalAggression]       = true,
                    [Keys.IndirectAggression]       = true,
                    [Keys.Irritation]               = true,
                    [Keys.Negativism]               = true,
                    [Keys.Offense]                  = true,
                    [Keys.Suspicion]                = true,
                    [Keys.VerbalAggression]         = true,
                    [Keys.Guilt]                    = true
                }
            };
        }

        #endregion
    }
}
