using System;
using System.Collections.Generic;
using System.Windows.Input;

using Prism.Ioc;

namespace Pelronix.Wpf.Commands
{
  /// <summary>
  /// Реестр команд приложения по ключам. Команда создаётся контейнером при первом обращении
  /// к ключу, поэтому её зависимости могут быть зарегистрированы и после команды.
  /// Повторная регистрация ключа заменяет прежнюю.
  /// </summary>
  public class CommandManager
  {
    #region Поля

    private readonly Dictionary<string, Lazy<ICommand>> _commands = new Dictionary<string, Lazy<ICommand>>();

    #endregion


    #region Свойства

    /// <summary>
    /// Реестр команд приложения
    /// </summary>
    public static CommandManager Current { get; } = new CommandManager();

    /// <summary>
    /// Контейнер, которым создаются команды (задаётся при запуске приложения)
    /// </summary>
    public IContainerProvider Container { get; set; }

    #endregion


    #region Методы

    /// <summary>
    /// Регистрирует команду под ключом
    /// </summary>
    public CommandManager Register<TCommand>( string key ) where TCommand : ICommand
    {
      lock(_commands)
        _commands[key] = new Lazy<ICommand>(() => Container.Resolve<TCommand>());

      return this;
    }

    /// <summary>
    /// Возвращает команду по ключу, null - если ключ не зарегистрирован
    /// </summary>
    public ICommand GetCommand( string key )
    {
      Lazy<ICommand> command;

      lock(_commands)
        if(!_commands.TryGetValue(key, out command))
          return null;

      return command.Value;
    }

    #endregion
  }
}
