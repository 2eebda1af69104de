using System.Windows.Controls;

namespace medicine.MVVM.View
{
    /// <summary>
    /// Interaction logic for UCAdminThau.xaml
    /// </summary>
    public partial class UCAdminThau : UserControl
    {
        /// <summary>
        /// Only loads the XAML; no data context is set here.
        /// </summary>
        public UCAdminThau()
        {
            InitializeComponent();
        }
    }
}
