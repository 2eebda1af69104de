/*
 * Prepares the data for a printed bill. It loads a bill and its detail lines by id, and sets the
 * heading and total label from whether the bill is a return. When a second bill id is given, it
 * also loads that bill and negates the amounts of whichever bill is a return. It then adds the
 * second total into the first, rewrites the total in words, and lists the lines of both bills
 * together.
 */
using medicine.DataContext;
using medicine.MVVM.Model;
using medicine.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace medicine.Document
{
    class DocBillPosViewModel : ModelBase
    {
  

        #region Properties
        private tb_bill _Bill;
        public tb_bill bill
        {
            get => _Bill;
            set
            {
                SetProperty(ref _Bill, value);
            }
        }
        private IEnumerable<tb_billdetal> _Billdetals;
        public IEnumerable<tb_billdetal> billdetals
        {
            get => _Billdetals;
            set
            {
                SetProperty(ref _Billdetals, value);
            }
        }

        private string _Tenhoadon;
        public string tenhoadon
        {
            get => _Tenhoadon;
            set
            {
                SetProperty(ref _Tenhoadon, value);
            }
        }
        
        private string _Tentien;
        public string tentien
        {
            get => _Tentien;
            set
            {
                SetProperty(ref _Tentien, value);
            }
        }
        #endregion Properties


        public DocBillPosViewModel(int billid, int billid2)
        {
            bill = tb_bill.getBillByID(billid);
            billdetals = tb_billdetal.getBilldetalByBillid(billid);
            // A billid2 of 0 means a single bill, shown with its loaded amounts unchanged.
            if (billid2 == 0)
            {
                if (bill.isreturn)
                {
                    tenhoadon = "HÓA ĐƠN TRẢ HÀNG";
                    tentien = "Tổng hoàn tiền:";

                }
                else
                {
                    tenhoadon = "HÓA ĐƠN BÁN HÀNG";
                    tentien = "Tổng thanh toán:";
                }
                
            }
            else
            {
                var bill2 = tb_bill.getBillByID(billid2);
                var billdetals2 = tb_billdetal.getBilldetalByBillid(billid2);

                // A return's total, quantities and line amounts are negated, so that combined with
                // a sale they count against it.
                if (bill.isreturn)
                {
                    bill.billtotalamount = -bill.billtotalamount;
                    foreach (var billdetal in billdetals)
                    {
                        billdetal.billdetaitemquantity = -billdetal.billdetaitemquantity;
                        billdetal.billdetaitemtotalamount = -billdetal.billdetaitemtotalamount;
                    }
                }
                if (bill2.isreturn)
                {
                    // For example, a return of 30000 becomes -30000; paired with a sale whose cash
                    // is 100000, the cash becomes 70000.
                    bill2.billtotalamount = -bill2.billtotalamount;
                    // The sale was saved with the return's credit added to its cash: take it out.
                    if (!bill.isreturn) bill.billcash += bill2.billtotalamount;
                    foreach (var billdetal in billdetals2)
                    {
                        billdetal.billdetaitemquantity = -billdetal.billdetaitemquantity;
                        billdetal.billdetaitemtotalamount = -billdetal.billdetaitemtotalamount;
                    }
                }
                
                // For example, a sale of 100000 plus a return of -30000 gives 70000. A return
                // larger than the sale gives a negative total, which is handled below.
                bill.billtotalamount += bill2.billtotalamount;
                // Words are only generated for a negative total by converting its absolute value
                // and then prefixing "Âm ". The cast to int drops any fractional part.
                if (bill.billtotalamount < 0)
                {

                    bill.billtotalamountinwords = Money.AmountInWords((int)Math.Abs(bill.billtotalamount));
                    bill.billtotalamountinwords = "Âm " + bill.billtotalamountinwords;
                }
                else
                {

                    bill.billtotalamountinwords = Money.AmountInWords((int)bill.billtotalamount);
                }
                    
                tenhoadon = "HÓA ĐƠN TRẢ HÀNG/BÁN HÀNG";
                tentien = "Tổng thanh toán:";
                // The first bill's lines come first, followed by the second bill's.
                billdetals = Enumerable.Concat(
                    billdetals, 
                    billdetals2);
            }
           
           
        }
    }
}
