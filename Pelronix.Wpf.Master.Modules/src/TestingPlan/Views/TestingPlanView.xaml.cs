using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.Views
{
  /// <summary>
  /// Страница плана испытаний
  /// </summary>
  public partial class TestingPlanView : UserControl
  {
    public TestingPlanView()
    {
      InitializeComponent();
    }
  }
}
