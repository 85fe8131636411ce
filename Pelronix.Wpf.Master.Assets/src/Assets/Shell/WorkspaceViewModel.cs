/*
 * Captures the signed-in user's name, and whether the role is Admin, once, at construction.
 */
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Рабочая область вошедшего пользователя; вкладку администратора видит администратор.
    /// </summary>
    public class WorkspaceViewModel
    {
        public WorkspaceViewModel(IAuthorizationManager authorizationManager)
        {
            // AuthorizedUser must already be set when this is constructed. Later changes to the
            // authorized user are not picked up.
            UserName = authorizationManager.AuthorizedUser.FullName;
            IsAdministrator = authorizationManager.AuthorizedUser.Role == UserRoles.Admin;
        }

        public string UserName { get; }

        public bool IsAdministrator { get; }
    }
}
