using Prism.Mvvm;

using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels
{
  /// <summary>
  /// Испытуемый, для которого составляется план испытаний
  /// </summary>
  public class TestingPlanTesteeInfoViewModel : BindableBase, ITestingPlanTesteeInfo
  {
    #region Свойства

    /// <summary>
    /// Информация об испытуемом
    /// </summary>
    public TesteeShortInfo SourceData
    {
      get => _sourceData;
      set => SetProperty(ref _sourceData, value);
    }

    #endregion


    #region Поля

    /// <summary>
    /// Информация об испытуемом
    /// </summary>
    private TesteeShortInfo _sourceData = null;

    #endregion
  }
}
