/*
 * Backs a bill list dialog. The constructor loads the bills of the last 24 hours into Bills.
 * Selecting a bill through Bill builds a DocBillPos document for it in DocBill. CommandPrint opens
 * a modal print preview for the selected bill, and the selected bill is the only state it reads.
 */
using medicine.DataContext;
using medicine.Document;
using medicine.MVVM;
using medicine.MVVM.Model;
using medicine.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace medicine.Dialog
{
    public class BillsViewModel : ModelBase
    {
        #region Properties
        private IEnumerable<tb_bill> _Bills;
        public IEnumerable<tb_bill> Bills
        {
            get => _Bills;
            set
            {
                SetProperty(ref _Bills, value);
            }
        }

        private tb_bill _Bill;
        public tb_bill Bill
        {
            get => _Bill;
            set
            {
                SetProperty(ref _Bill, value);
                // Clearing the selection keeps the previous DocBill, so the document for the last
                // selected bill stays shown.
                if (value != null)
                {
                    DocBill = new DocBillPos(value.billid, 0);
                }
            }
        }

        private DocBillPos _DocBill;
        public DocBillPos DocBill
        {
            get => _DocBill;
            set
            {
                SetProperty(ref _DocBill, value);
            }
        }
        #endregion Properties

        #region Command
       
        public ICommand CommandPrint
        {
            // Printing is enabled only while a bill with a positive id is selected; a null Bill
            // makes the comparison false.
            get => new RelayCommand(
                (obj) =>
                {
                    DocBillPos docBillPos = new DocBillPos(Bill.billid, 0);
                    WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, false);
                    printpreview.ShowDialog();
                },
                (arg) => Bill?.billid > 0
            );
        }





        #endregion Command
        public BillsViewModel()
        {
            // The bill list is loaded only once, with the bills of the last 24 hours.
            Bills = tb_bill.getBillByTime(24);
        }
    }
}
