using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.Views
{
  /// <summary>
  /// Список рабочих мест для запуска плана
  /// </summary>
  public partial class TestingPlanWorkplacesView : UserControl
  {
    public TestingPlanWorkplacesView()
    {
      InitializeComponent();
    }
  }
}
