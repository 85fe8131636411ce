/*
 * The testee whose reports are shown.
 */
using Prism.Mvvm;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Reports.ViewModels
{
  /// <summary>
  /// Информация об испытуемом, чьи отчёты показаны
  /// </summary>
  public class ReportsTesteeInfoViewModel : BindableBase, IReportsTesteeInfo
  {
    private TesteeShortInfo _sourceData;

    public TesteeShortInfo SourceData
    {
      get => _sourceData;
      set => SetProperty(ref _sourceData, value);
    }
  }
}
