/*
 * WPF control that the print preview shows as a bill; its data context is a view model built from
 * two bill ids, the second defaulting to 0.
 */
using System.Windows.Controls;

namespace medicine.Document
{
    /// <summary>
    /// Interaction logic for DocBillPos.xaml
    /// </summary>
    public partial class DocBillPos : UserControl
    {
        DocBillPosViewModel VM;
        public DocBillPos(int billid,int billid2=0)
        {
            InitializeComponent();
            VM = new DocBillPosViewModel(billid, billid2);
            this.DataContext = VM;
        }
    }
}
