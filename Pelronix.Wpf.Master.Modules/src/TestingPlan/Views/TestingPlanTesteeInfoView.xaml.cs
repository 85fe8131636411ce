using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.Views
{
  /// <summary>
  /// Испытуемый плана испытаний
  /// </summary>
  public partial class TestingPlanTesteeInfoView : UserControl
  {
    public TestingPlanTesteeInfoView()
    {
      InitializeComponent();
    }
  }
}
