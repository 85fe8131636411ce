using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Pelronix.Wpf.Interactions
{
  /// <summary>
  /// Показывает взаимодействия в диалоговых окнах с зарегистрированными для них представлениями.
  /// Для ConfirmationInteraction без своего представления показывается вопрос с кнопками
  /// "Да"/"Нет"; команды AcceptCommand и CancelCommand закрывают диалог.
  /// </summary>
  public class InteractionService : IInteractionService
  {
    #region Поля

    private readonly Dictionary<Type, Func<object>> _views = new Dictionary<Type, Func<object>>();

    #endregion


    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public InteractionService()
    {
      Register<ConfirmationInteraction, ConfirmationView>();
    }

    #endregion


    #region Свойства

    /// <summary>
    /// Сервис взаимодействий приложения (тот же объект регистрируется в контейнере)
    /// </summary>
    public static IInteractionService Current { get; } = new InteractionService();

    #endregion


    #region Методы

    public IInteractionService Register<TInteraction, TView>() where TView : new()
    {
      _views[typeof(TInteraction)] = () => new TView();

      return this;
    }

    public void ShowInteractionModel( object interaction, Action onClosed, bool isModal = true )
    {
      var view = (FrameworkElement)createView(interaction.GetType());
      view.DataContext = interaction;

      var owner = getOwner(null);
      var window = new Window {
        Content = view,
        Title = owner?.Title ?? string.Empty,
        SizeToContent = SizeToContent.WidthAndHeight,
        ResizeMode = ResizeMode.NoResize,
        ShowInTaskbar = false,
        WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
        Owner = owner
      };

      if(interaction is ConfirmationInteraction confirmation) {
        EventHandler close = ( s, e ) => window.Close();
        confirmation.CloseRequested += close;
        window.Closed += ( s, e ) => confirmation.CloseRequested -= close;
      }
      window.Closed += ( s, e ) => {
        window.Content = null;
        onClosed?.Invoke();
      };

      if(isModal)
        window.ShowDialog();
      else
        window.Show();
    }

    public void ShowErrorMessage( string message, object owner = null, bool isModal = true )
    {
      Action show = () => {
        var window = getOwner(owner as Window);

        if(window != null)
          MessageBox.Show(window, message, ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        else
          MessageBox.Show(message, ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
      };

      var dispatcher = Application.Current?.Dispatcher;
      if(dispatcher == null)
        show();
      else if(isModal)
        dispatcher.Invoke(show);
      else
        dispatcher.BeginInvoke(show);
    }

    private object createView( Type interactionType )
    {
      for(var type = interactionType; type != null; type = type.BaseType)
        if(_views.TryGetValue(type, out var create))
          return create();

      throw new InvalidOperationException($"Не зарегистрировано представление для {interactionType.Name}");
    }

    private static Window getOwner( Window owner )
    {
      if(owner != null)
        return owner;

      var windows = Application.Current?.Windows.OfType<Window>().Where(w => w.IsVisible).ToList();

      return windows?.FirstOrDefault(w => w.IsActive) ?? windows?.LastOrDefault();
    }

    #endregion


    #region Константы

    private const string ErrorCaption = "Ошибка";

    #endregion
  }
}
