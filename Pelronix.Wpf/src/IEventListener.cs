using Prism.Events;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Обработчик событий приложения
  /// </summary>
  public interface IEventListener
  {
    /// <summary>
    /// Подписывается на события
    /// </summary>
    void Subscribe( IEventAggregator eventAggregator );
  }
}
