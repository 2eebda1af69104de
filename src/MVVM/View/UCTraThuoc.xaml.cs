/*
 * Code-behind for the UCTraThuoc control: it builds the XAML-defined UI and filters the quantity
 * box, so typed or pasted text gets in only when hotro.IsNumberAllowed accepts it.
 */
using medicine.Resources;

using System;
using System.Windows;
using System.Windows.Input;


namespace medicine.MVVM.View
{
    public partial class UCTraThuoc
    {
        public UCTraThuoc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PreviewTextInput fires before the text is inserted, so marking the event handled drops
        /// any keystroke text that hotro.IsNumberAllowed rejects.
        /// </summary>
        private void lbThuocSoLuong_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !hotro.IsNumberAllowed(e.Text);
        }

        /// <summary>
        /// Pasting does not raise PreviewTextInput, so this check is needed as well; the paste is
        /// cancelled when the clipboard holds no string, or holds a string the helper rejects.
        /// </summary>
        private void lbThuocSoLuong_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!hotro.IsNumberAllowed(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }
    }
}
