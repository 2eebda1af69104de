/*
 * Hosts a report export. The constructor builds a WindowBaoCaoChiTietVM for the given report and
 * hands it the window's Close method, so the view model can close the window after a save. The
 * view model becomes the DataContext on the first Loaded event.
 */
using medicine.Resources;
using System.Windows;
using System.Windows.Controls;

namespace medicine.Dialog
{
    public partial class WindowBaoCaoChiTiet : Window
    {
        #region Variable
        /// <summary>
        /// Exposed as a public field, so code holding the window can reach the view model.
        /// </summary>
        public WindowBaoCaoChiTietVM VM; 
        #endregion Variable
        public WindowBaoCaoChiTiet(DataContext.tb_report _rp)
        {
            InitializeComponent();
            VM = new WindowBaoCaoChiTietVM(_rp);
            if (VM.CloseWindow == null)
                VM.CloseWindow = Close;
            Loaded += WindowBaoCaoChiTiet_Loaded
;
        }

        private void WindowBaoCaoChiTiet_Loaded(object sender, RoutedEventArgs e)
        {

            DataContext = VM;
            // The handler removes itself, so the DataContext is assigned only once.
            Loaded -= WindowBaoCaoChiTiet_Loaded;
        }
    }
}
