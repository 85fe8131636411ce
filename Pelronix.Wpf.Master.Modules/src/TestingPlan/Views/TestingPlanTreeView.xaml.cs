using System.Windows;
using System.Windows.Controls;

using Pelronix.Data;
using Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.Views
{
  /// <summary>
  /// Дерево испытаний плана
  /// </summary>
  public partial class TestingPlanTreeView : UserControl
  {
    public TestingPlanTreeView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Выбранный в дереве узел передаётся модели (SelectedItem у TreeView только для чтения)
    /// </summary>
    private void onSelectedItemChanged( object sender, RoutedPropertyChangedEventArgs<object> e )
    {
      if(DataContext is TestingPlanTreeViewModel viewModel)
        viewModel.SelectedNode = e.NewValue as TestingTreeGroupNode;
    }
  }
}
