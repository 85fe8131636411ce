/*
 * Maps view model types to view factories, places views in regions and switches regions by
 * navigation keys. Register stores a Registration, and any element whose RegionKey attached
 * property is set becomes that region's host in the shared Current instance. Once the host is
 * loaded, fillRegion creates one view per registration of that region, each with a view model
 * resolved from Container. Navigate reuses the host's view whose DataContext is the factory's view
 * model instance, or creates one, then shows it and, in a Selector, selects it. Container must be
 * set before any view is created, because view models are resolved only then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Prism.Ioc;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Сопоставляет моделям представления их представления, размещает представления в регионах
  /// и переключает регионы по ключам навигации.
  /// Регион в XAML - элемент с присоединённым свойством
  /// <c>wpf:ViewModelLocator.RegionKey="..."</c>: ContentControl показывает одно представление,
  /// ItemsControl (например, TabControl) - все представления региона в порядке регистрации.
  /// </summary>
  public class ViewModelLocator
  {
    #region Поля

    /// <summary>
    /// One registration per view model type; a later Register for the same type overwrites the
    /// entry.
    /// </summary>
    private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();
    /// <summary>
    /// Registrations that have a region, in registration order: an ItemsControl host lists the
    /// first registered view first, while in a ContentControl the last one filled wins.
    /// </summary>
    private readonly List<Registration> _regionViews = new List<Registration>();
    private readonly Dictionary<string, NavigationKey> _navigationKeys = new Dictionary<string, NavigationKey>();
    /// <summary>
    /// Region key to its host; when several elements set the same key, the last one is kept, and
    /// setting the key to null removes nothing.
    /// </summary>
    private readonly Dictionary<string, FrameworkElement> _regionHosts = new Dictionary<string, FrameworkElement>();

    #endregion


    #region Свойства

    /// <summary>
    /// Локатор представлений приложения
    /// </summary>
    public static ViewModelLocator Current { get; } = new ViewModelLocator();

    /// <summary>
    /// Контейнер, которым создаются модели представлений (задаётся при запуске приложения)
    /// </summary>
    public IContainerProvider Container { get; set; }

    /// <summary>
    /// Ключ региона, который заполняет элемент
    /// </summary>
    public static readonly DependencyProperty RegionKeyProperty =
      DependencyProperty.RegisterAttached("RegionKey", typeof(string), typeof(ViewModelLocator),
        new PropertyMetadata(null, onRegionKeyChanged));

    public static string GetRegionKey( DependencyObject element ) => (string)element.GetValue(RegionKeyProperty);

    public static void SetRegionKey( DependencyObject element, string value ) => element.SetValue(RegionKeyProperty, value);

    #endregion


    #region Методы

    /// <summary>
    /// Регистрирует представление для модели представления и, если задан регион, размещает его в регионе.
    /// Повторная регистрация модели заменяет прежнюю.
    /// </summary>
    public ViewModelLocator Register<TViewModel, TView>( string regionKey = null ) where TView : FrameworkElement, new()
    {
      // Both factories run only when a view is created, so Container is read then, not here.
      var registration = new Registration(typeof(TViewModel), regionKey, () => new TView(),
        () => Container.Resolve<TViewModel>());

      _registrations[typeof(TViewModel)] = registration;
      // Dropping the old region entry means re-registering a type moves it to the end of the
      // region order, or out of regions when regionKey is null.
      _regionViews.RemoveAll(r => r.ViewModelType == typeof(TViewModel));

      if(regionKey != null) {
        _regionViews.Add(registration);

        // A loaded host gets the view now; a host not yet loaded is filled later by
        // onRegionHostLoaded, which also picks up this registration.
        if(_regionHosts.TryGetValue(regionKey, out var host) && host.IsLoaded)
          showInRegion(host, createView(registration), false);
      }

      return this;
    }

    /// <summary>
    /// Регистрирует ключ навигации: регион и модель представления, которую он показывает
    /// </summary>
    public ViewModelLocator RegisterNavigationKey( string key, string regionKey, Func<object> viewModelFactory )
    {
      _navigationKeys[key] = new NavigationKey(regionKey, viewModelFactory);

      return this;
    }

    /// <summary>
    /// Создаёт представление, контекстом данных которого служит модель из контейнера
    /// </summary>
    public FrameworkElement ResolveView<TViewModel>()
    {
      return ResolveView(typeof(TViewModel));
    }

    /// <summary>
    /// Создаёт представление для зарегистрированного типа модели представления
    /// </summary>
    public FrameworkElement ResolveView( Type viewModelType )
    {
      // An unregistered type throws KeyNotFoundException; each call builds a new view and resolves
      // its view model again.
      return createView(_registrations[viewModelType]);
    }

    /// <summary>
    /// Показывает в регионе ключа навигации его модель представления
    /// </summary>
    public void Navigate( string key )
    {
      // An unknown key throws KeyNotFoundException; the factory runs before the host lookup, so it
      // is called even when the region has no host.
      var navigation = _navigationKeys[key];
      var viewModel = navigation.ViewModelFactory();

      if(!_regionHosts.TryGetValue(navigation.RegionKey, out var host))
        return;

      // Matches by reference: a view is reused only if its DataContext is this very instance, such
      // as a shared view model already shown in a tab.
      var view = getRegionViews(host).FirstOrDefault(v => v.DataContext == viewModel);
      if(view == null) {
        // Takes the first registration whose view model type the instance belongs to, interfaces
        // included, and throws InvalidOperationException when none matches; the factory's instance
        // is kept rather than resolving a new one.
        var registration = _registrations.Values.First(r => r.ViewModelType.IsInstanceOfType(viewModel));
        view = registration.CreateView();
        view.DataContext = viewModel;
      }

      showInRegion(host, view, true);
    }

    private static FrameworkElement createView( Registration registration )
    {
      var view = registration.CreateView();
      view.DataContext = registration.ResolveViewModel();
      return view;
    }

    private static void onRegionKeyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      // Only FrameworkElement hosts with a non-null key are handled.
      if(!(d is FrameworkElement host) || !(e.NewValue is string regionKey))
        return;

      Current._regionHosts[regionKey] = host;

      // While the element is not loaded yet, for example during XAML parsing, filling waits for
      // its Loaded event.
      if(host.IsLoaded)
        Current.fillRegion(host, regionKey);
      else
        host.Loaded += onRegionHostLoaded;
    }

    private static void onRegionHostLoaded( object sender, RoutedEventArgs e )
    {
      var host = (FrameworkElement)sender;
      // Unsubscribing gives one fill per subscription, even if the element is loaded again later.
      host.Loaded -= onRegionHostLoaded;

      // The key is read at load time, so a key changed before loading fills the newest region.
      Current.fillRegion(host, GetRegionKey(host));
    }

    private void fillRegion( FrameworkElement host, string regionKey )
    {
      // Every call creates fresh views and view models for the region.
      foreach(var registration in _regionViews.Where(r => r.RegionKey == regionKey).ToList())
        showInRegion(host, createView(registration), false);
    }

    private static IEnumerable<FrameworkElement> getRegionViews( FrameworkElement host )
    {
      if(host is ItemsControl items)
        return items.Items.OfType<FrameworkElement>();

      // A ContentControl region holds at most one view, its current content.
      if(host is ContentControl content && content.Content is FrameworkElement view)
        return new[] { view };

      return Enumerable.Empty<FrameworkElement>();
    }

    private static void showInRegion( FrameworkElement host, FrameworkElement view, bool activate )
    {
      if(host is ItemsControl items) {
        // The Contains check keeps a view that Navigate reuses from being added twice.
        if(!items.Items.Contains(view))
          items.Items.Add(view);

        // Only a Selector such as a TabControl can be activated; a plain ItemsControl just keeps
        // the view in its items.
        if(activate && items is Selector selector)
          selector.SelectedItem = view;
      }
      else if(host is ContentControl content) {
        // Replaces whatever the region showed before.
        content.Content = view;
      }
    }

    #endregion


    #region Служебные классы

    private class Registration
    {
      public Registration( Type viewModelType, string regionKey, Func<FrameworkElement> createView,
        Func<object> resolveViewModel )
      {
        ViewModelType = viewModelType;
        RegionKey = regionKey;
        CreateView = createView;
        ResolveViewModel = resolveViewModel;
      }

      public Type ViewModelType { get; }
      public string RegionKey { get; }
      public Func<FrameworkElement> CreateView { get; }
      public Func<object> ResolveViewModel { get; }
    }

    private class NavigationKey
    {
      public NavigationKey( string regionKey, Func<object> viewModelFactory )
      {
        RegionKey = regionKey;
        ViewModelFactory = viewModelFactory;
      }

      public string RegionKey { get; }
      public Func<object> ViewModelFactory { get; }
    }

    #endregion
  }
}
