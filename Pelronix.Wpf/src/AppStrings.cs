using System.Windows;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Строки приложения из объединённых словарей ресурсов; словарь, добавленный позже,
  /// перекрывает ключи прежних
  /// </summary>
  public static class AppStrings
  {
    private static readonly ResourceDictionary _strings = new ResourceDictionary();

    /// <summary>
    /// Добавляет словарь строк
    /// </summary>
    public static void AddMergedDictionary( ResourceDictionary dictionary )
    {
      _strings.MergedDictionaries.Add(dictionary);
    }

    /// <summary>
    /// Возвращает строку по ключу, null - если ключа нет
    /// </summary>
    public static string GetString( string key )
    {
      return _strings[key] as string;
    }
  }
}
