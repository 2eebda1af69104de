using medicine.DataContext;
using medicine.Dialog;
using NPOI.XSSF.UserModel;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace medicine.Tests
{
    public class ReportsTests : DbTest
    {
        static byte[] Template()
        {
            var workbook = new XSSFWorkbook();
            workbook.CreateSheet().CreateRow(0).CreateCell(0).SetCellValue("Từ [$tungay] đến [$denngay]");
            using (var ms = new MemoryStream())
            {
                workbook.Write(ms, true);
                return ms.ToArray();
            }
        }

        [Fact]
        public void Reports_are_added_edited_and_listed_when_shown()
        {
            Assert.True(tb_report.insertUpdateData(new tb_report { reportname = "Doanh thu", reporttype = 1, reportsql = "SELECT 1", reportvalue = Template() }));
            Assert.True(tb_report.insertUpdateData(new tb_report { reportname = "Ẩn", reporttype = 2 }));
            Assert.True(tb_report.insertUpdateData(new tb_report { reportname = "Tắt", reporttype = 1 }));

            tb_report off = tb_report.getReportById(3);
            Assert.True(off.reportenable);
            off.reportenable = false;
            Assert.True(tb_report.insertUpdateData(off));

            Assert.Equal(new[] { "Doanh thu" }, tb_report.getReportShowName().Select(x => x.reportname));
            tb_report report = tb_report.getReportById(1);
            Assert.Equal("SELECT 1", report.reportsql);
            Assert.NotEmpty(report.reportvalue);
            Assert.Null(tb_report.getReportById(9));
        }

        [Fact]
        public void Report_range_defaults_to_today_and_follows_the_shortcuts()
        {
            var vm = new WindowBaoCaoChiTietVM(new tb_report { reportvalue = Template() });
            Assert.Equal(DateTime.Today, vm.TimeTu);
            Assert.Equal(DateTime.Today.AddDays(1), vm.TimeDen);

            vm.CommandShortcutDays.Execute("Tháng này");
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Assert.Equal(first, vm.TimeTu);
            Assert.Equal(first.AddMonths(1), vm.TimeDen);

            vm.TimeTuString = "25:00 01/13/2024";
            Assert.Equal(DateTime.MinValue, vm.TimeTu);
        }
    }
}
