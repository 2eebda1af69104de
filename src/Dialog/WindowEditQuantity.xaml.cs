/*
 * Only loads the window's XAML; it has no logic of its own.
 */
using System.Windows;

namespace medicine.Dialog
{
    public partial class WindowEditQuantity : Window
    {
        public WindowEditQuantity()
        {
            InitializeComponent();
        }
    }
}
