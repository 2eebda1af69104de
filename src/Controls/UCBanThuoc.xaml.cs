using System.Windows.Controls;

namespace medicine.Controls
{
    public partial class UCBanThuoc : UserControl
    {
        public UCBanThuoc()
        {
            InitializeComponent();
        }
    }
}
