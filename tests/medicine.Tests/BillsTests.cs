/*
 * Checks that tb_bill.getBillByTime returns bills newest first, both for a date range and for a
 * window of 24 back from now.
 */
using medicine.DataContext;
using System;
using System.Linq;
using Xunit;

namespace medicine.Tests
{
    public class BillsTests : DbTest
    {
        [Fact]
        public void Bills_are_listed_by_time_newest_first()
        {
            Sql("INSERT INTO tb_bill(billbuyer, billdate) VALUES ('a', '2024-06-01 00:00'), ('b', '2024-06-15 10:00'), ('c', '2024-07-01 00:00'), ('d', now() - interval '2 day'), ('e', now() - interval '1 hour'), ('f', now())");

            // Start is inclusive and end exclusive: 'a' at exactly 1 June stays, while 'c' at
            // exactly 1 July is left out.
            Assert.Equal(new[] { "b", "a" }, tb_bill.getBillByTime(new DateTime(2024, 6, 1), new DateTime(2024, 7, 1)).Select(x => x.billbuyer));
            Assert.Equal(new[] { "f", "e" }, tb_bill.getBillByTime(24).Select(x => x.billbuyer));
        }
    }
}
