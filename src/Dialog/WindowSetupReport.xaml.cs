/*
 * Edits a report record bound as the DataContext. One button loads an .xlsx template's bytes and
 * file name into it, and the other saves it through tb_report.insertUpdateData.
 */
using medicine.DataContext;
using Microsoft.Win32;
using System.IO;
using System.Windows;

namespace medicine.Dialog
{
    public partial class WindowSetupReport : Window
    {
        private tb_report report;
        public WindowSetupReport(tb_report report)
        {
            InitializeComponent();
            this.report = report;
            DataContext = report;
        }

        private void btnChonMau_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Excel file (*.xlsx)|*.xlsx";
            // ShowDialog returns bool?; Value is true only when a file was picked.
            if (dialog.ShowDialog().Value)
            {
                report.reportvalue = File.ReadAllBytes(dialog.FileName);
                report.reportfilename = Path.GetFileName(dialog.FileName);
            }
        }

        private void btnLuu_Click(object sender, RoutedEventArgs e)
        {
            if (tb_report.insertUpdateData(report))
            {
                // Setting DialogResult closes the window opened with ShowDialog.
                DialogResult = true;
            }
            else
            {
                // On a failed save the window stays open so the user can retry.
                MessageBox.Show("Lỗi lưu báo cáo");
            }
        }
    }
}
