/*
 * Code-behind of the reports tree view. Besides loading its markup, it hands each selection change
 * in the tree to ReportsTreeViewModel.SelectNode when that model is the data context; with any
 * other context the change is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using Pelronix.Wpf.Master.Modules.Reports.ViewModels;

namespace Pelronix.Wpf.Master.Modules.Reports.Views
{
  public partial class ReportsTreeView : UserControl
  {
    public ReportsTreeView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// TreeView.SelectedItem не привязывается, поэтому выбор передаётся модели здесь
    /// </summary>
    private void onSelectedItemChanged( object sender, RoutedPropertyChangedEventArgs<object> e )
    {
      (DataContext as ReportsTreeViewModel)?.SelectNode(e.NewValue);
    }
  }
}
