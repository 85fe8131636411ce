using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.Views
{
  /// <summary>
  /// Выбранные испытания плана
  /// </summary>
  public partial class TestingPlanTestsSelectionView : UserControl
  {
    public TestingPlanTestsSelectionView()
    {
      InitializeComponent();
    }
  }
}
