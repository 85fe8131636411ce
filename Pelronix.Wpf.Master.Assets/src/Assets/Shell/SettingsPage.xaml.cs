using System.Windows;
using System.Windows.Controls;

namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Начальная страница главного окна: вход пользователя.
    /// </summary>
    public partial class SettingsPage : UserControl
    {
        public SettingsPage()
        {
            InitializeComponent();
            Loaded += (s, e) => PART_Password.Focus();
        }

        private void onSignInClick(object sender, RoutedEventArgs e)
        {
            // Пароль не привязывается к модели: PasswordBox его не публикует.
            ((SignInViewModel)DataContext).SignIn(PART_Password.Password);
            PART_Password.Clear();
        }
    }
}
