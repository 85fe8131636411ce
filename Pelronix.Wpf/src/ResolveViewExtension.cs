using System;
using System.Windows;
using System.Windows.Markup;

namespace Pelronix.Wpf
{
  /// <summary>
  /// Вставка в XAML представления, зарегистрированного в <see cref="ViewModelLocator"/> без региона:
  /// <c>Content="{wpf:ResolveView {x:Type vm:IReportsTree}}"</c>
  /// </summary>
  [MarkupExtensionReturnType(typeof(FrameworkElement))]
  public class ResolveViewExtension : MarkupExtension
  {
    public ResolveViewExtension()
    {
    }

    public ResolveViewExtension( Type viewModelType )
    {
      ViewModelType = viewModelType;
    }

    /// <summary>
    /// Тип модели представления, под которым зарегистрировано представление
    /// </summary>
    [ConstructorArgument("viewModelType")]
    public Type ViewModelType { get; set; }

    public override object ProvideValue( IServiceProvider serviceProvider )
    {
      return ViewModelLocator.Current.ResolveView(ViewModelType);
    }
  }
}
