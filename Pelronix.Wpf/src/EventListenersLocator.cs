using System.Collections.Generic;

using Prism.Events;
using Prism.Ioc;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Создаёт обработчики событий контейнером, подписывает их на события приложения
  /// и хранит их, пока живёт приложение
  /// </summary>
  public class EventListenersLocator
  {
    #region Поля

    private readonly List<IEventListener> _listeners = new List<IEventListener>();

    #endregion


    #region Свойства

    /// <summary>
    /// Обработчики событий приложения
    /// </summary>
    public static EventListenersLocator Current { get; } = new EventListenersLocator();

    /// <summary>
    /// Контейнер, которым создаются обработчики (задаётся при запуске приложения)
    /// </summary>
    public IContainerProvider Container { get; set; }

    #endregion


    #region Методы

    /// <summary>
    /// Создаёт обработчик и подписывает его на события
    /// </summary>
    public EventListenersLocator Register<TListener>() where TListener : IEventListener
    {
      var listener = Container.Resolve<TListener>();

      lock(_listeners)
        _listeners.Add(listener);

      listener.Subscribe(Container.Resolve<IEventAggregator>());

      return this;
    }

    #endregion
  }
}
