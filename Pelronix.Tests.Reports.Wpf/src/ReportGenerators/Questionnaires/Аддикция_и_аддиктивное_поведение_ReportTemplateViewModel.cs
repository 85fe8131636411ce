/*
 * Extends the questionnaire template view model with SummaryResults, an untyped summary object
 * stored through SetProperty.
 */
using Pelronix.Tests.Reports.Wpf.ViewModels;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class Аддикция_и_аддиктивное_поведение_ReportTemplateViewModel : QuestionnaireReportTemplateViewModel
  {
    private object _summaryResults;
    public object SummaryResults
    {
      get => _summaryResults;
      set => SetProperty(ref _summaryResults, value);
    }
  }
}
