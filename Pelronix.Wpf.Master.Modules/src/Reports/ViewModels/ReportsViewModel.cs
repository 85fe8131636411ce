/*
 * The reports page: its view holds the testee info, tree and browser regions.
 */
using Prism.Mvvm;

namespace Pelronix.Wpf.Master.Modules.Reports.ViewModels
{
  /// <summary>
  /// Страница отчётов
  /// </summary>
  public class ReportsViewModel : BindableBase
  {
  }
}
