/*
 * Tests cash and change on tb_bill, saving a bill with its lines through insertBill, reading it
 * back and printing it with DocBillPosViewModel. ReturnTests uses Lines too.
 */
using medicine.DataContext;
using medicine.Document;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace medicine.Tests
{
    public class SaleTests : DbTest
    {
        /// <summary>
        /// Makes one line per total, numbered from 1, with quantity 1, a unit price equal to the
        /// total, and an id, code and name taken from the position.
        /// </summary>
        internal static List<tb_billdetal> Lines(params decimal[] totals)
        {
            return totals.Select((t, i) => new tb_billdetal
            {
                billdetaordernumber = i + 1,
                billdetaitemid = i + 1,
                billdetaitemcode = "T" + (i + 1),
                billdetaitemname = "Thuốc " + (i + 1),
                billdetaitemunit = "Viên",
                billdetaitemquantity = 1,
                billdetaitemprice = t,
                billdetaitemtotalamount = t
            }).ToList();
        }

        [Fact]
        public void Cash_in_thousands_gives_change_and_transfer_clears_it()
        {
            var bill = new tb_bill { invoicepaymethod = "Tiền mặt", billtotalamount = 150000 };

            // Cash is typed in thousands: '200' gives 200000 and change 200000 − 150000 = 50000;
            // too little cash leaves the change negative.
            bill.khachtraString = "200";
            Assert.Equal(200000m, bill.billcash);
            Assert.Equal(50000m, bill.billchange);

            bill.khachtraString = "100";
            Assert.Equal(-50000m, bill.billchange);

            // Text that is not a number sets the cash to 0.
            bill.khachtraString = "abc";
            Assert.Equal(0m, bill.billcash);

            bill.khachtraString = "200";
            // Switching to transfer clears cash and change even though an amount was typed.
            bill.invoicepaymethod = "Chuyển khoản";
            Assert.Equal(0m, bill.billcash);
            Assert.Equal(0m, bill.billchange);
        }

        [Fact]
        public void Cash_sale_is_saved_and_printed_with_its_lines_in_order()
        {
            var bill = new tb_bill { invoicepaymethod = "Tiền mặt", billbuyer = "Khách lẻ", billimportagentname = "BS A", billtotalamount = 150000, billtotalamountinwords = "Một trăm năm mươi nghìn đồng" };
            bill.khachtraString = "200";
            // insertBill returns the saved lines, one per detail, each carrying the new billid.
            var saved = tb_bill.insertBill(bill, Lines(100000, 50000)).ToList();

            Assert.Equal(2, saved.Count);
            int billid = saved.First().billid;
            tb_bill read = tb_bill.getBillByID(billid);
            Assert.Equal(150000m, read.billtotalamount);
            Assert.Equal(50000m, read.billchange);
            Assert.False(read.isreturn);
            Assert.Equal(new[] { "Thuốc 1", "Thuốc 2" }, tb_billdetal.getBilldetalByBillid(billid).Select(x => x.billdetaitemname));

            var receipt = new DocBillPosViewModel(billid, 0);
            Assert.Equal("HÓA ĐƠN BÁN HÀNG", receipt.tenhoadon);
            Assert.Equal("Tổng thanh toán:", receipt.tentien);
            Assert.Equal(new[] { 100000m, 50000m }, receipt.billdetals.Select(x => x.billdetaitemtotalamount));
        }

        [Fact]
        public void A_failed_save_returns_no_lines()
        {
            // Without the detail table the save fails, and insertBill is expected to give an empty
            // list rather than throw; the next test rebuilds the schema.
            Sql("DROP TABLE tb_billdetal");
            Assert.Empty(tb_bill.insertBill(new tb_bill(), Lines(1000)));
        }
    }
}
