/*
 * Code-behind for the admin window. The view model is created on the first Loaded event. The title
 * bar buttons close the window with a true dialog result, switch between maximized and normal, or
 * minimize.
 */
using medicine.Resources;
using System.Windows;
using System.Windows.Controls;

namespace medicine.Dialog
{
    public partial class WindowAdmin:Window
    {
        public WindowAdmin()
        {
            InitializeComponent();
            Loaded += WindowAdmin_Loaded;
        }

        private void WindowAdmin_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = new WindowAdminVM(this);
            // Unsubscribing means the view model is built only once, even if Loaded fires again.
            Loaded -= WindowAdmin_Loaded;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // A caller that opened the window with ShowDialog receives true when this button
            // closes it.
            this.DialogResult = true;
            this.Close();
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            if (this.WindowState == WindowState.Normal)
                this.WindowState = WindowState.Maximized;
            else
                this.WindowState = WindowState.Normal;
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
    }
}
