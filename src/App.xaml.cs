using medicine.DataContext;
using medicine.Dialog;
using medicine.Resources;
using System.Configuration;
using System.Windows;

namespace medicine
{
    public partial class App : Application
    {
        /// <summary>
        /// The settings of App.config go into Application.Current.Properties, the connection is
        /// made, then the login window is shown; the main window opens only when somebody signed
        /// in.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            foreach (string key in new[] { "Host", "Port", "Database", "UserId", "Password", "ApiHost" })
            {
                Properties[key] = ConfigurationManager.AppSettings[key];
            }
            new dcBanThuoc($"Host={Properties["Host"]};Port={Properties["Port"]};Database={Properties["Database"]};User Id={Properties["UserId"]};Password={Properties["Password"]}");

            new WindowLogin().ShowDialog();
            if (Account.accountid == 0)
            {
                Shutdown();
                return;
            }
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow = new MainWindow();
            MainWindow.Show();
        }
    }
}
