/*
 * Remembers, in a static field, the DataGrid whose attached IsMasterGrid value changed last, so
 * that ScrollToSelectedItem can bring its selected item into view from anywhere.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    public class TesteeSelectionGrid
    {
        public static readonly DependencyProperty IsMasterGridProperty = DependencyProperty.RegisterAttached("IsMasterGrid", typeof(bool), typeof(TesteeSelectionGrid), new PropertyMetadata(false, onIsMasterGridChanged));


        private static DataGrid _targetGrid;


        public static bool GetIsMasterGrid(DependencyObject obj) => (bool)obj.GetValue(IsMasterGridProperty);

        public static void SetIsMasterGrid(DependencyObject obj, bool value) => obj.SetValue(IsMasterGridProperty, value);

        public static void ScrollToSelectedItem()
        {
            if (_targetGrid != null)
            {
                _targetGrid.ScrollIntoView(_targetGrid.SelectedItem);
            }
        }


        /// <summary>
        /// Any change, to true or to false, moves the target; an object that is not a DataGrid sets
        /// the target to null.
        /// </summary>
        private static void onIsMasterGridChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            _targetGrid = o as DataGrid;
        }
    }
}
