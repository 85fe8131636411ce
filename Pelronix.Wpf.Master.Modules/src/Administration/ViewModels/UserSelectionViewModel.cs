/*
 * The list of all users, the deactivated ones too, so that they can be activated again. It follows
 * the repository: an added user gets a row, a changed one has its row replaced so that the list
 * shows the new data, and the selection stays on it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;

namespace Pelronix.Wpf.Master.Modules.Administration.ViewModels
{
    public class UserSelectionViewModel : BindableBase, IUserSelection
    {
        private User _selectedUser;

        public UserSelectionViewModel(IUsersRepository usersRepository)
        {
            Users = new ObservableCollection<User>(usersRepository.Get());
            usersRepository.DataChanged += onUsersRepositoryDataChanged;
        }

        public ObservableCollection<User> Users { get; }

        public User SelectedUser
        {
            get { return _selectedUser; }
            set { SetProperty(ref _selectedUser, value); }
        }

        private void onUsersRepositoryDataChanged(object sender, RepositoryDataChangedEventArgs e)
        {
            var user = (User)e.Entity;
            int index = Users.IndexOf(Users.FirstOrDefault(u => u.Id == user.Id));
            bool isSelected = index >= 0 && Users[index] == SelectedUser;

            if (index >= 0)
                Users.RemoveAt(index);

            if (e.Operation != RepositoryDataChangedOperation.Remove)
                Users.Insert(index >= 0 ? index : Users.Count, user);

            if (isSelected)
                SelectedUser = e.Operation != RepositoryDataChangedOperation.Remove ? user : null;
        }
    }
}
