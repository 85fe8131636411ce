using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Вход пользователя в программу.
    /// </summary>
    public interface IAuthorizationManager
    {
        /// <summary> Вошедший пользователь. </summary>
        User AuthorizedUser { get; }

        /// <summary>
        /// Входит под действующим пользователем с этим именем и паролем.
        /// </summary>
        /// <returns>Удался ли вход.</returns>
        bool SignIn(string userName, string password);
    }
}
