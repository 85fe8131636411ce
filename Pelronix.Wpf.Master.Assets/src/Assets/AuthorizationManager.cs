/*
 * Signs in by looking up a non-archived user whose full name and password both match exactly. That
 * user is kept as AuthorizedUser.
 */
using System.Linq;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Вход по пользователям из <see cref="IUsersRepository"/>.
    /// </summary>
    public class AuthorizationManager : IAuthorizationManager
    {
        private IUsersRepository _usersRepository;

        public AuthorizationManager(IUsersRepository usersRepository)
        {
            _usersRepository = usersRepository;
        }

        public User AuthorizedUser { get; private set; }

        public bool SignIn(string userName, string password)
        {
            // Пользователи, перемещенные в архив, войти не могут.
            User user = _usersRepository.Get(false).FirstOrDefault(u => u.FullName == userName && u.Password == password);

            // On failure, AuthorizedUser keeps whatever user it held before.
            if (user == null)
                return false;

            AuthorizedUser = user;
            return true;
        }
    }
}
