using System.Windows;

namespace medicine.Dialog
{
    public partial class WindowLogin : Window
    {
        private readonly LoginViewModel VM = new LoginViewModel();

        public WindowLogin()
        {
            InitializeComponent();
            DataContext = VM;
        }

        /// <summary>
        /// A PasswordBox has no bindable text: its password goes to user.userpassword here.
        /// </summary>
        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            VM.user.userpassword = txtPassword.Password;
        }
    }
}
