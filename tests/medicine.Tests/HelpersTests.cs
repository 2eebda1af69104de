using medicine.Resources;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using Xunit;

namespace medicine.Tests
{
    public class HelpersTests
    {
        [Theory]
        [InlineData(150000, "Một trăm năm mươi nghìn đồng")]
        [InlineData(21, "Hai mươi mốt đồng")]
        [InlineData(105, "Một trăm linh năm đồng")]
        [InlineData(15, "Mười lăm đồng")]
        [InlineData(1015000, "Một triệu không trăm mười lăm nghìn đồng")]
        [InlineData(0, "Không đồng")]
        public void Amount_is_read_in_Vietnamese_words(int amount, string words)
        {
            Assert.Equal(words, Money.AmountInWords(amount));
        }

        [Fact]
        public void Report_time_joins_date_and_time_or_refuses()
        {
            Assert.True(Date.tryConvertDatetime("05/03/2025", out DateTime d, "14:30"));
            Assert.Equal(new DateTime(2025, 3, 5, 14, 30, 0), d);
            Assert.False(Date.tryConvertDatetime("2025-03-05", out _, "14:30"));
        }

        [Fact]
        public void Excel_cells_are_written_and_read_back_by_column_key()
        {
            IRow row = new XSSFWorkbook().CreateSheet().CreateRow(4);
            object[] values = { "itemid", 12, "12.5", true, null, new DateTime(2025, 3, 5) };
            for (int i = 0; i < values.Length; i++)
                row.CreateCell(i).setCellValue(values[i]);

            Assert.Equal(0, Excel.getIndex(row, "itemid"));
            Assert.Equal(-1, Excel.getIndex(row, "itemprice"));
            Assert.Equal(CellType.Numeric, row.GetCell(1).CellType);
            Assert.Equal(CellType.Boolean, row.GetCell(3).CellType);
            Assert.Equal(new DateTime(2025, 3, 5), row.GetCell(5).DateCellValue);

            Assert.Equal(12, Excel.getCellNumber(row, 1));
            Assert.Equal(12.5, Excel.getCellNumber(row, 2));
            Assert.Equal(0, Excel.getCellNumber(row, 4));
            Assert.Equal(0, Excel.getCellNumber(row, -1));
            Assert.Equal(0, Excel.getCellNumber(null, 1));

            Assert.Equal("12", Excel.getCellString(row, 1));
            Assert.Equal("itemid", Excel.getCellString(row, 0));
            Assert.Null(Excel.getCellString(row, 4));
            Assert.Null(Excel.getCellString(row, 9));
        }
    }
}
