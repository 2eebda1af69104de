/*
 * Keeps the dialog window and the typed quantity together for a save command supplied from
 * outside, which can use CanSaveItemQuantity to refuse a quantity that is not positive.
 */
using medicine.MVVM.Model;
using System.Windows;
using System.Windows.Input;

namespace medicine.Dialog
{
    /// <summary>
    /// The quantity typed in WindowEditQuantity; the caller sets SaveItemQuantity, which the save
    /// button runs.
    /// </summary>
    public class WindowEditQuantityVM : ModelBase
    {
        public Window wd { get; private set; }

        private double _ItemQuantity;
        public double itemQuantity { get => _ItemQuantity; set { SetProperty(ref _ItemQuantity, value); } }

        private ICommand _SaveItemQuantity;
        public ICommand SaveItemQuantity { get => _SaveItemQuantity; set { SetProperty(ref _SaveItemQuantity, value); } }

        public bool CanSaveItemQuantity(object arg)
        {
            // Zero and negative values fail, while a fraction such as 0.5 passes because the
            // quantity is a double.
            return itemQuantity > 0;
        }

        public WindowEditQuantityVM(Window _wd)
        {
            wd = _wd;
        }
    }
}
