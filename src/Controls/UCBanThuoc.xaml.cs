/*
 * Code-behind for a user control whose number-only inputs reject typed text and pasted text that
 * hotro.IsNumberAllowed refuses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace medicine.Controls
{
    public partial class UCBanThuoc : UserControl
    {
        public UCBanThuoc()
        {
            InitializeComponent();
        }

        private void NumberOnly_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Handled true drops the typed characters before they reach the box.
            e.Handled = !hotro.IsNumberAllowed(e.Text);
        }

        private void NumberOnly_Pasting(object sender, DataObjectPastingEventArgs e)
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
                // A paste with no text form, such as an image, is refused too.
                e.CancelCommand();
            }
        }
    }
}
