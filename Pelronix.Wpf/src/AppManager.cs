using System;
using System.Threading;
using System.Windows;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Запуск и завершение приложения: защита от повторного запуска, папки, файл настроек,
  /// поведение при закрытии окна
  /// </summary>
  public class AppManager
  {
    #region Поля

    private readonly Application _application;

    /// <summary>
    /// Удерживается, пока работает приложение: второй экземпляр с тем же именем не запускается
    /// </summary>
    private readonly Mutex _bootMutex;

    #endregion


    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="application">Приложение</param>
    /// <param name="appName">Имя приложения</param>
    public AppManager( Application application, string appName )
    {
      _application = application;
      _bootMutex = new Mutex(true, appName, out bool createdNew);

      CanBoot = createdNew;
      Folders = new AppFolders(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'));
      AppSettingsFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
    }

    #endregion


    #region Свойства

    /// <summary>
    /// Можно ли запускать приложение (другой его экземпляр не запущен)
    /// </summary>
    public bool CanBoot { get; }

    /// <summary>
    /// Папки приложения
    /// </summary>
    public AppFolders Folders { get; }

    /// <summary>
    /// Файл настроек приложения
    /// </summary>
    public string AppSettingsFile { get; }

    /// <summary>
    /// Поведение при закрытии главного окна
    /// </summary>
    public WindowClosingActionType WindowClosingAction { get; set; }

    #endregion


    #region Методы

    /// <summary>
    /// Завершает приложение
    /// </summary>
    public void Shutdown()
    {
      _application.Shutdown();
    }

    #endregion


    #region Вложенные типы

    /// <summary>
    /// Поведение при закрытии главного окна
    /// </summary>
    public enum WindowClosingActionType
    {
      /// <summary>
      /// Спросить пользователя
      /// </summary>
      AskQuestions,

      /// <summary>
      /// Закрыть всё без вопросов
      /// </summary>
      CloseAllWithoutQuestions
    }

    /// <summary>
    /// Папки приложения
    /// </summary>
    public class AppFolders
    {
      public AppFolders( string root )
      {
        Root = root;
      }

      /// <summary>
      /// Папка приложения, в ней лежат данные
      /// </summary>
      public string Root { get; }
    }

    #endregion
  }
}
