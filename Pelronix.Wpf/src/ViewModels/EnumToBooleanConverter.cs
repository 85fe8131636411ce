/*
 * Binds a radio button's IsChecked to an enum property: it is checked when the value's name equals
 * ConverterParameter, and checking it writes that named value back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Pelronix.Wpf.ViewModels
{
  /// <summary>
  /// Выбор значения перечисления переключателями (RadioButton):
  /// <c>IsChecked="{Binding ReportType, Converter={StaticResource EnumToBoolean}, ConverterParameter=Full}"</c>
  /// </summary>
  [ValueConversion(typeof(Enum), typeof(bool))]
  public class EnumToBooleanConverter : IValueConverter
  {
    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      // Compares names case-sensitively; a null value or a non-string parameter gives false.
      return value != null && value.ToString() == parameter as string;
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      return value is bool isChecked && isChecked ? Enum.Parse(targetType, (string)parameter) : Binding.DoNothing;
    }
  }
}
