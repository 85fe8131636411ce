using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Рабочая область вошедшего пользователя; вкладку администратора видит администратор.
    /// </summary>
    public class WorkspaceViewModel
    {
        public WorkspaceViewModel(IAutorizationManager autorizationManager)
        {
            UserName = autorizationManager.AutorizedUser.FullName;
            IsAdministrator = autorizationManager.AutorizedUser.Role == UserRoles.Admin;
        }

        public string UserName { get; }

        public bool IsAdministrator { get; }
    }
}
