/*
 * Only loads the window's XAML; WindowChoseBankVm drives it.
 */
using System.Windows;

namespace medicine.Dialog
{
    public partial class WindowChoseBank : Window
    {
        public WindowChoseBank()
        {
            InitializeComponent();
        }
    }
}
