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

            var receipt = new DocBillPosViewModel(sale, back);
            Assert.Equal("HÓA ĐƠN TRẢ HÀNG/BÁN HÀNG", receipt.tenhoadon);
            Assert.Equal(-50000m, receipt.bill.billtotalamount);
            Assert.Equal("Âm Năm mươi nghìn đồng", receipt.bill.billtotalamountinwords);
            Assert.Equal(new[] { 150000m, -120000m, -80000m }, receipt.billdetals.Select(x => x.billdetaitemtotalamount));
            Assert.Equal(new[] { 1d, -1d, -1d }, receipt.billdetals.Select(x => x.billdetaitemquantity));

            var alone = new DocBillPosViewModel(back, 0);
            Assert.Equal("HÓA ĐƠN TRẢ HÀNG", alone.tenhoadon);
            Assert.Equal("Tổng hoàn tiền:", alone.tentien);
            Assert.Equal(200000m, alone.bill.billtotalamount);
        }
    }
}
