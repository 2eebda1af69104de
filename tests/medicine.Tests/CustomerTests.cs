/*
 * Adds two customers through tb_customer.insertCustomer, then checks the listing order and the
 * filter and enter matching used by the autocomplete search.
 */
using medicine.DataContext;
using System.Linq;
using Xunit;

namespace medicine.Tests
{
    public class CustomerTests : DbTest
    {
        [Fact]
        public void Customers_are_added_listed_and_searched()
        {
            tb_customer an = tb_customer.insertCustomer(new tb_customer { customername = "Nguyễn Văn An", customercode = "BN001", customerphonenumber = "0901" });
            tb_customer.insertCustomer(new tb_customer { customername = "Lê Thị Bình" });

            // insertCustomer hands back the stored row with its new id and date filled in.
            Assert.True(an.customerid > 0);
            Assert.NotEqual(default, an.customerdate);
            Assert.Equal(new[] { "Nguyễn Văn An", "Lê Thị Bình" }, tb_customer.getAll().Select(x => x.customername));

            Assert.True(an.filter("văn an"));
            Assert.True(an.filter("bn0"));
            Assert.True(an.filter(an.customerid.ToString()));
            Assert.False(an.filter("Bình"));

            // enter wants a whole code or id, ignoring case, so the prefix BN00 fails.
            Assert.True(an.enter("bn001"));
            Assert.True(an.enter(an.customerid.ToString()));
            Assert.False(an.enter("BN00"));
            Assert.Equal("Nguyễn Văn An", an.ToString());
        }
    }
}
