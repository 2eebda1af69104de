/*
 * Checks the receipt that DocBillPosViewModel builds from a sale id and a return id, with 0 as the
 * second id for a single bill, including the totals and cash figures it derives.
 */
using medicine.DataContext;
using medicine.Document;
using System.Linq;
using Xunit;

namespace medicine.Tests
{
    public class ReturnTests : DbTest
    {
        [Fact]
        public void Return_with_a_sale_prints_one_receipt_of_the_difference()
        {
            int sale = tb_bill.insertBill(new tb_bill { billtotalamount = 150000 }, SaleTests.Lines(150000)).First().billid;
            int back = tb_bill.insertBill(new tb_bill { isreturn = true, billtotalamount = 200000 }, SaleTests.Lines(120000, 80000)).First().billid;

            // Combined, the return is taken off the sale: 150000 − 200000 = −50000, spelled with
            // the prefix Âm; return lines follow the sale lines with amount and quantity negated.
            var receipt = new DocBillPosViewModel(sale, back);
            Assert.Equal("HÓA ĐƠN TRẢ HÀNG/BÁN HÀNG", receipt.tenhoadon);
            Assert.Equal(-50000m, receipt.bill.billtotalamount);
            Assert.Equal("Âm Năm mươi nghìn đồng", receipt.bill.billtotalamountinwords);
            Assert.Equal(new[] { 150000m, -120000m, -80000m }, receipt.billdetals.Select(x => x.billdetaitemtotalamount));
            Assert.Equal(new[] { 1d, -1d, -1d }, receipt.billdetals.Select(x => x.billdetaitemquantity));

            // A return alone keeps its positive total and gets the refund title and label.
            var alone = new DocBillPosViewModel(back, 0);
            Assert.Equal("HÓA ĐƠN TRẢ HÀNG", alone.tenhoadon);
            Assert.Equal("Tổng hoàn tiền:", alone.tentien);
            Assert.Equal(200000m, alone.bill.billtotalamount);
        }

        [Fact]
        public void Return_with_a_cash_sale_prints_the_cash_given_and_the_change_owed()
        {
            // As TraThuocViewModel saves it: the sale's cash plus the return's total.
            var bill = new tb_bill { invoicepaymethod = "Tiền mặt", billtotalamount = 36000 };
            bill.khachtraString = "20";
            // khachtraString '20' sets billcash to 20000, then the return's 24000 is added,
            // storing 44000.
            bill.billcash += 24000;
            int sale = tb_bill.insertBill(bill, SaleTests.Lines(36000)).First().billid;
            int back = tb_bill.insertBill(new tb_bill { isreturn = true, invoicepaymethod = "Tiền mặt", billtotalamount = 24000 }, SaleTests.Lines(24000)).First().billid;

            var receipt = new DocBillPosViewModel(sale, back);
            // Expected: total 36000 − 24000 = 12000, cash 44000 − 24000 = 20000, change 20000 −
            // 12000 = 8000.
            Assert.Equal(12000m, receipt.bill.billtotalamount);
            Assert.Equal(20000m, receipt.bill.billcash);
            Assert.Equal(8000m, receipt.bill.billchange);
        }
    }
}
