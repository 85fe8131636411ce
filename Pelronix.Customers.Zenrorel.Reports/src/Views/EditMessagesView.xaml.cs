/*
 * Code-behind for a user control whose layout lives in markup; the constructor only loads that
 * markup.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Views
{
    /// <summary>
    /// Логика взаимодействия для EditMessagesView.xaml
    /// </summary>
    public partial class EditMessagesView : UserControl
    {
        public EditMessagesView()
        {
            InitializeComponent();
        }
    }
}
