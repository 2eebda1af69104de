/*
 * Checks that tb_user.login returns null for a wrong password or an unknown code and the user for
 * a match, and that Account.setAccount publishes that user's id, name and type.
 */
using medicine.DataContext;
using medicine.Resources;
using Xunit;

namespace medicine.Tests
{
    public class LoginTests : DbTest
    {
        [Fact]
        public void Right_password_signs_in_and_wrong_one_does_not()
        {
            Sql("INSERT INTO tb_user(usercode, userpassword, usertypeid, username) VALUES ('thungan', '123', 3, 'Thu ngân')");

            Assert.Null(tb_user.login(new tb_user { usercode = "thungan", userpassword = "321" }));
            Assert.Null(tb_user.login(new tb_user { usercode = "khac", userpassword = "123" }));

            tb_user user = tb_user.login(new tb_user { usercode = "thungan", userpassword = "123" });
            // Account keeps the signed-in user in static values that are read back below.
            Account.setAccount(user);
            Assert.Equal(user.userid, Account.accountid);
            Assert.Equal("Thu ngân", Account.accountName);
            Assert.Equal(3, Account.accounttype);
        }
    }
}
