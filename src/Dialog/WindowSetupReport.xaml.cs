using medicine.DataContext;
using System.Windows;

namespace medicine.Dialog
{
    public partial class WindowSetupReport : Window
    {
        public WindowSetupReport(tb_report report)
        {
            InitializeComponent();
        }
    }
}
