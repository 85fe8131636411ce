/*
 * Report generator for the anticipation-consistency test with four scales in three-range mode. It
 * has no sub scales, so the default chart lists all four under the base heading, and no aliases,
 * so range tags are shown as they are.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;
using static Pelronix.Tests.Metadata.Tests.Тест_антиципационной_состоятельности_АС;

internal class Антиципационная_состоятельность : QuestionnaireReportGenerator
{
    public Антиципационная_состоятельность()
    {
        TestType = TestType.Тест_антиципационной_состоятельности_АС;
    }
    protected override IEnumerable<string> GetScaleKeys()
    {
        return GetScaleKeys<Keys>();
    }

    /// <summary>
    /// Each NormalityHigh equals that scale's Max, so a score up to the maximum is either low or
    /// normal; for Common, 240 is low and 241–405 is normal.
    /// </summary>
    protected override QuestionnaireMetadata CreateMetadata()
    {
        return new QuestionnaireMetadata
        {
            Max = new Dictionary<string, int>
            {
                [Keys.Common] = 405,
                [Keys.Personal] = 275,
                [Keys.Spatial] = 70,
                [Keys.Temporary] = 60,
            },
            NormalityLow = new Dictionary<string, int>
            {
                [Keys.Common] = 241,
                [Keys.Personal] = 166,
                [Keys.Spatial] = 52,
                [Keys.Temporary] = 42,
            },
            NormalityHigh = new Dictionary<string, int>
            {
                [Keys.Common] = 405,
                [Keys.Personal] = 275,
                [Keys.Spatial] = 70,
                [Keys.Temporary] = 60,
            },

        };
    }
}
