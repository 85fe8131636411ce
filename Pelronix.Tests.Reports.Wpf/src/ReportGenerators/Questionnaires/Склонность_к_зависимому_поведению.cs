/*
 * Report generator for the addictive-behavior questionnaire with drug and alcohol scales in
 * four-range mode. The default chart puts both under the base heading, and with no aliases the
 * tendency tags are shown unchanged.
 */
namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;
using static Pelronix.Tests.Metadata.Tests.Тест_опросник_Склонность_к_зависимому_поведению_ЗП;

internal class Склонность_к_зависимому_поведению : QuestionnaireReportGenerator
{
    public Склонность_к_зависимому_поведению()
    {
        TestType = TestType.Тест_опросник_Склонность_к_зависимому_поведению_ЗП;
    }
    protected override IEnumerable<string> GetScaleKeys()
    {
        return GetScaleKeys<Keys>();
    }

    /// <summary>
    /// For DrugAddiction, a score below 98 is low, 98–106 normal, 107–115 medium and 116 or more
    /// high; AlcoholAddiction's bands break at 99, 105 and 111.
    /// </summary>
    protected override QuestionnaireMetadata CreateMetadata()
    {
        return new QuestionnaireMetadata
        {
            ValueDifferentiation = QuestionnaireMetadata.ValueDifferentiationType.FourRanges,
            Max = new Dictionary<string, int>
            {
                [Keys.DrugAddiction] = 205,
                [Keys.AlcoholAddiction] = 175,

            },
            NormalityLow = new Dictionary<string, int>
            {
                [Keys.DrugAddiction] = 98,
                [Keys.AlcoholAddiction] = 99,
            },
            NormalityMedium = new Dictionary<string, int>
            {
                [Keys.DrugAddiction] = 107,
                [Keys.AlcoholAddiction] = 105,
            },
            NormalityHigh = new Dictionary<string, int>
            {
                [Keys.DrugAddiction] = 116,
                [Keys.AlcoholAddiction] = 111,
            },
        };
    }
}
