/*
 * Shows the report document built by the factory it is handed; the view prints it. A factory that
 * fails leaves the browser empty and tells the user.
 */
using System;
using System.Windows.Documents;
using Prism.Mvvm;
using Pelronix.Wpf.Interactions;

namespace Pelronix.Wpf.Master.Modules.Reports.ViewModels
{
  /// <summary>
  /// Просмотр и печать отчёта
  /// </summary>
  public class ReportsBrowserViewModel : BindableBase, IReportsBrowser
  {
    private FlowDocument _document;

    /// <summary>
    /// Документ отчёта, null - отчёта нет
    /// </summary>
    public FlowDocument Document
    {
      get => _document;
      private set => SetProperty(ref _document, value);
    }

    public void SetReportFactory( Func<FlowDocument> reportFactory )
    {
      try {
        Document = reportFactory();
      }
      catch(Exception exc) {
        Document = null;
        AppLog.Current.Error("ReportsBrowserViewModel.SetReportFactory()");
        AppLog.Current.Error(exc.Message);
        InteractionService.Current.ShowErrorMessage("Не удалось сформировать отчёт");
      }
    }

    public void Clear()
    {
      Document = null;
    }
  }
}
