using System;
using System.IO;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Журнал приложения: файл app.log в папке приложения
  /// </summary>
  public class AppLog
  {
    #region Поля

    private readonly object _sync = new object();

    #endregion


    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="fileName">Полный путь к файлу журнала</param>
    public AppLog( string fileName )
    {
      FileName = fileName;
    }

    #endregion


    #region Свойства

    /// <summary>
    /// Журнал приложения
    /// </summary>
    public static AppLog Current { get; } =
      new AppLog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.log"));

    /// <summary>
    /// Полный путь к файлу журнала
    /// </summary>
    public string FileName { get; }

    #endregion


    #region Методы

    /// <summary>
    /// Записывает информационное сообщение
    /// </summary>
    public void Info( string message )
    {
      write("INFO ", message);
    }

    /// <summary>
    /// Записывает сообщение об ошибке
    /// </summary>
    public void Error( string message )
    {
      write("ERROR", message);
    }

    private void write( string level, string message )
    {
      var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {message}{Environment.NewLine}";

      lock(_sync) {
        try {
          File.AppendAllText(FileName, line);
        }
        catch(IOException) {
        }
        catch(UnauthorizedAccessException) {
        }
      }
    }

    #endregion
  }
}
