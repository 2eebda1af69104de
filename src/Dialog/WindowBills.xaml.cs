/*
 * Only loads the window's XAML; the caller sets DataContext.
 */
using System.Windows;

namespace medicine.Dialog
{
    public partial class WindowBills : Window
    {
        public WindowBills()
        {
            InitializeComponent();
        }
    }
}
