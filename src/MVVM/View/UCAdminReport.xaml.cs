/*
 * Shows the list of saved reports and opens dialogs to view, add or edit one. The view model loads
 * report names at construction. The view and edit commands reload the selected report by id before
 * handing it to their window, and they are enabled only while a report is selected.
 */
using medicine.DataContext;
using medicine.Dialog;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using medicine.MVVM.Model;

namespace medicine.MVVM.View
{
    /// <summary>
    /// Interaction logic for UCAdminReport.xaml
    /// </summary>
    public partial class UCAdminReport : UserControl
    {
        public UCAdminReportVM Vm;
        public UCAdminReport()
        {
            InitializeComponent();
            Loaded += UCAdminReport_Loaded;
        }

        private void UCAdminReport_Loaded(object sender, RoutedEventArgs e)
        {
            Vm = new UCAdminReportVM();
            this.DataContext = Vm;
            // Detached after the first run, so the view model is created only once even if Loaded
            // fires again.
            Loaded -= UCAdminReport_Loaded;
        }
    }
    public class UCAdminReportVM : ModelBase
    {
        private IEnumerable<tb_report> _Reports;
        private tb_report _Report;
        public IEnumerable<tb_report> Reports { get => _Reports; set { SetProperty(ref _Reports, value); } }
        public tb_report Report { get => _Report; set { SetProperty(ref _Report, value); } }
        public ICommand CommandExport { get => new RelayCommand((obj) => {
            Report = tb_report.getReportById(Report.reportid);
            WindowBaoCaoChiTiet window = new WindowBaoCaoChiTiet(Report);
            window.ShowDialog();
        },arg =>Report != null); }
        public ICommand CommandAddReport { get => new RelayCommand((obj) => {
            tb_report report = new tb_report();
            WindowSetupReport window = new WindowSetupReport(report);
            window.ShowDialog();
            // The list is reloaded after the dialog closes, so a newly saved report appears.
            Reports = tb_report.getReportShowName();
        }, arg => true); }
        public ICommand CommandEditReport { get => new RelayCommand((obj) => {
            Report = tb_report.getReportById(Report.reportid);
            WindowSetupReport window = new WindowSetupReport(Report);
            window.ShowDialog();
        }, arg => Report != null); }
        public UCAdminReportVM()
        {
            Reports = tb_report.getReportShowName();
        }

    }
}
