using System;
using System.Threading;
using System.Windows.Input;

using Prism.Mvvm;

namespace Pelronix.Wpf.Commands
{
  /// <summary>
  /// Базовый класс команд приложения
  /// </summary>
  public abstract class CommandBase : BindableBase, ICommand
  {
    #region Поля

    private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

    #endregion


    #region События

    public event EventHandler CanExecuteChanged;

    #endregion


    #region Методы

    /// <summary>
    /// Может ли команда быть выполнена
    /// </summary>
    public abstract bool CanExecute( object parameter );

    /// <summary>
    /// Выполнение команды
    /// </summary>
    public abstract void Execute( object parameter );

    /// <summary>
    /// Сообщает привязанным элементам, что CanExecute нужно запросить снова
    /// (в потоке, создавшем команду)
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
      var handler = CanExecuteChanged;
      if(handler == null)
        return;

      if(_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
        _synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
      else
        handler(this, EventArgs.Empty);
    }

    #endregion
  }
}
