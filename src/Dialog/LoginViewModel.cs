/*
 * Drives the login dialog. The user property holds the typed code and password. loginCommand
 * checks them through tb_user.login; on success it stores the returned account with
 * Account.setAccount and closes the window passed as the command parameter. On failure a message
 * box is shown and the dialog stays open.
 */
using medicine.DataContext;
using medicine.MVVM;
using medicine.MVVM.Model;
using medicine.Resources;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace medicine.Dialog
{
    public class LoginViewModel : ModelBase
    {
        #region Properties
        private tb_user _User;
        public tb_user user
        {
            get => _User;
            set
            {
                SetProperty(ref _User, value);
            }
        }

        #endregion Properties
        #region Command
        public ICommand loginCommand
        {
            get => new RelayCommand(LoginExec, CanLogin);
        }

        private bool CanLogin(object arg)
        {
            // The constructor creates user, so it is non-null here. The command is enabled once
            // either field has non-blank text.
            return !string.IsNullOrWhiteSpace(user.usercode) || !string.IsNullOrWhiteSpace(user.userpassword);
        }
        #endregion Command
        #region Properties
        
        private Boolean _IsLoginForcus;
        public Boolean IsLoginForcus
        {
            get => _IsLoginForcus;
            set
            {
                SetProperty(ref _IsLoginForcus, value);
            }
        }

        #endregion Properties
        private void LoginExec(Object obj)
        {
            // A parameter that is not a Window gives null, and a successful login then leaves the
            // dialog open.
            var window = obj as Window;
            var userLogin = tb_user.login(user);
            if (userLogin is null)
            {
                MessageBox.Show("Đăng nhập không thành công");
            } else
            {
                Account.setAccount(userLogin);
                window?.Close();
            }
        }
        public LoginViewModel()
        {
            user = new tb_user();
            // Starting from false, this sets the flag to true, so the bound view can move focus
            // when the dialog opens.
            IsLoginForcus = !IsLoginForcus;
        }
    }
}
