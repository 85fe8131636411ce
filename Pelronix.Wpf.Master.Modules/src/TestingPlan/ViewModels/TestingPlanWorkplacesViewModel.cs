using System.Collections.Generic;
using System.Linq;

using Prism.Mvvm;

using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels
{
  /// <summary>
  /// Выбор рабочего места, на котором запускается план испытаний
  /// </summary>
  public class TestingPlanWorkplacesViewModel : BindableBase, ITestingPlanWorkplaces
  {
    #region Свойства

    /// <summary>
    /// Рабочие места для выбора
    /// </summary>
    public IEnumerable<WorkplaceInfo> Workplaces
    {
      get => _workplaces;
      private set => SetProperty(ref _workplaces, value);
    }

    /// <summary>
    /// Выбранное рабочее место; выбор закрывает список
    /// </summary>
    public WorkplaceInfo SelectedWorkplace
    {
      get => _selectedWorkplace;
      set
      {
        if(value != null)
          IsOpen = false;

        SetProperty(ref _selectedWorkplace, value);
      }
    }

    /// <summary>
    /// Показан ли список рабочих мест
    /// </summary>
    public bool IsOpen
    {
      get => _isOpen;
      set => SetProperty(ref _isOpen, value);
    }

    #endregion


    #region Методы

    /// <summary>
    /// Показывает рабочие места для выбора (null - нет рабочих мест), прежний выбор сбрасывается
    /// </summary>
    public void SetWorkplaces( IEnumerable<WorkplaceInfo> workplaces )
    {
      SelectedWorkplace = null;
      Workplaces = workplaces?.ToArray();
      IsOpen = true;
    }

    #endregion


    #region Поля

    private IEnumerable<WorkplaceInfo> _workplaces = null;

    private WorkplaceInfo _selectedWorkplace = null;

    private bool _isOpen;

    #endregion
  }
}
