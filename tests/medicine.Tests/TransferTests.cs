/*
 * Checks that a user's bank accounts are listed and that the main one yields the expected transfer
 * QR payload and a square QR image.
 */
using medicine.DataContext;
using medicine.Resources;
using System.Linq;
using Xunit;

namespace medicine.Tests
{
    public class TransferTests : DbTest
    {
        [Fact]
        public void Transfer_QR_pays_the_account_of_the_signed_in_user()
        {
            Sql("INSERT INTO tb_bank(userid, bankcode, banknumber, bankname, ismain) VALUES (1, '970436', '0011000001234', 'VCB', true), (1, '970415', '102871234567', 'VietinBank', false), (2, '970418', '999', 'BIDV', true)");

            // getBanks takes a user id: user 1 has two accounts, user 3 none.
            var banks = tb_bank.getBanks(1).ToList();
            Assert.Equal(new[] { "VCB", "VietinBank" }, banks.Select(x => x.bankname));
            Assert.Empty(tb_bank.getBanks(3));

            // The payload is built from the main account, the amount 150000 and the reference
            // string.
            string qr = banks.Single(x => x.ismain).getQRCode(150000, "a1b2c3d4e5f6a7b");
            Assert.Equal("00020101021238570010A00000072701270006970436011300110000012340208QRIBFTTA530370454061500005802VN62190815a1b2c3d4e5f6a7b6304245A", qr);

            using (var image = CusImg.GeneratorQR(qr))
            {
                Assert.True(image.Width > 0);
                Assert.Equal(image.Width, image.Height);
            }
        }
    }
}
