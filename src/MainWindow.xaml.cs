using medicine.Dialog;
using medicine.MVVM.Model;
using medicine.MVVM.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace medicine
{
    /// <summary>
    /// One tab for selling and one for returning medicine; each tab shows its view model's wd.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            tabs.ItemsSource = new List<BanThuocModel> { new BanThuocViewModel(1), new TraThuocViewModel(2) };
            tabs.SelectedIndex = 0;
        }

        private void btnBills_Click(object sender, RoutedEventArgs e)
        {
            new WindowBills { Owner = this, DataContext = new BillsViewModel() }.ShowDialog();
        }

        private void btnAdmin_Click(object sender, RoutedEventArgs e)
        {
            new WindowAdmin { Owner = this }.ShowDialog();
        }
    }
}
