using System;
using System.Windows.Markup;

namespace Pelronix.Wpf.Commands
{
  /// <summary>
  /// Привязка кнопки к команде по ключу в XAML:
  /// <c>Command="{commands:Command AddTestee}"</c>
  /// </summary>
  [MarkupExtensionReturnType(typeof(System.Windows.Input.ICommand))]
  public class CommandExtension : MarkupExtension
  {
    public CommandExtension()
    {
    }

    public CommandExtension( string key )
    {
      Key = key;
    }

    /// <summary>
    /// Ключ команды в <see cref="CommandManager"/>
    /// </summary>
    [ConstructorArgument("key")]
    public string Key { get; set; }

    public override object ProvideValue( IServiceProvider serviceProvider )
    {
      return CommandManager.Current.GetCommand(Key);
    }
  }
}
