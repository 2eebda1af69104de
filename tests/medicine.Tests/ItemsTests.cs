/*
 * Lists items by their enable flag, reads their prices by date and checks item search matching;
 * ids 1 to 3 come from the fresh schema.
 */
using medicine.DataContext;
using System.Linq;
using Xunit;

namespace medicine.Tests
{
    public class ItemsTests : DbTest
    {
        [Fact]
        public void Items_are_listed_by_flag_with_their_current_price()
        {
            Sql("INSERT INTO tb_item(itemcode, itemname, itembarcode, itemproperties) VALUES ('A', 'Bán', '893001', 'Paracetamol')");
            Sql("INSERT INTO tb_item(itemcode, itemname, itemenable) VALUES ('B', 'Tắt', false), ('C', 'Chưa đặt', null)");
            Sql("INSERT INTO tb_itemprice(itemid, itemprice, itempricedate) VALUES (1, 1000, now() - interval '2 day'), (1, 1200, now() - interval '1 day'), (1, 9999, now() + interval '1 day'), (2, 500, now())");

            // -1 lists all items and 1 only enabled ones; 0 takes both false and null flags, while
            // 'A', inserted without a flag, counts as enabled.
            Assert.Equal(new[] { "A", "B", "C" }, tb_item.getItems(-1).Select(x => x.itemcode));
            Assert.Equal(new[] { "A" }, tb_item.getItems(1).Select(x => x.itemcode));
            Assert.Equal(new[] { "B", "C" }, tb_item.getItems(0).Select(x => x.itemcode));

            // The current price is the newest one not in the future: 1200 from yesterday, not 9999
            // from tomorrow; item 3 has no price, giving 0.
            Assert.Equal(1200m, tb_itemprice.getPriceItem(1));
            Assert.Equal(0m, tb_itemprice.getPriceItem(3));
            Assert.Equal(new[] { 9999m, 1200m, 1000m }, tb_itemprice.getPricesItem(1).Select(x => x.itemprice));

            tb_item sold = tb_item.getItems(1).Single();
            Assert.True(sold.filter("paracet"));
            Assert.True(sold.enter("a"));
            Assert.True(sold.enter("893001"));
            Assert.False(sold.enter("8930"));

            var withPrice = tb_item.getItemsWithPrice();
            // There is one row per price row, so item 3, which has no price, is left out.
            Assert.Equal(new[] { 1, 1, 1, 2 }, withPrice.Select(x => x.itemid));
            Assert.Equal(500m, withPrice.Last().itemprice);
        }
    }
}
