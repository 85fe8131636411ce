/*
 * Code-behind for a markup-defined user control; it adds no behaviour beyond loading its markup in
 * the constructor.
 */
using System.Windows.Controls;

namespace Pelronix.Customers.Zenrorel.Reports.Views
{
    /// <summary>
    /// Логика взаимодействия для MessageSelectionView.xaml
    /// </summary>
    public partial class MessageSelectionView : UserControl
    {
        public MessageSelectionView()
        {
            InitializeComponent();
        }
    }
}
