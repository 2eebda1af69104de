using System.Windows;
using System.Windows.Controls;

namespace medicine.Dialog
{
    /// <summary>
    /// Shows a receipt. With autoPrint it goes to the default printer as soon as it is laid out
    /// and the window closes; otherwise the Print button asks for the printer.
    /// </summary>
    public partial class WindowPrinterpriview : Window
    {
        private readonly UserControl doc;

        public WindowPrinterpriview(UserControl _doc, bool autoPrint)
        {
            InitializeComponent();
            doc = _doc;
            docHost.Content = doc;
            if (autoPrint)
            {
                Loaded += (s, e) =>
                {
                    new PrintDialog().PrintVisual(doc, Title);
                    Close();
                };
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(doc, Title);
            }
        }
    }
}
