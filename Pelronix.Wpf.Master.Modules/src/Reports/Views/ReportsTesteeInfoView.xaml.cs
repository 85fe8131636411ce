/*
 * Code-behind of the testee info view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Modules.Reports.Views
{
  public partial class ReportsTesteeInfoView : UserControl
  {
    public ReportsTesteeInfoView()
    {
      InitializeComponent();
    }
  }
}
