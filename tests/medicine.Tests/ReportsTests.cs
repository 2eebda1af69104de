/*
 * Tests tb_report storage, the WindowBaoCaoChiTietVM date range and the Excel export. Templates
 * are built in memory with NPOI and stored in reportvalue. The export test reaches private members
 * by reflection, so no save window opens.
 */
using medicine.DataContext;
using medicine.Dialog;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace medicine.Tests
{
    public class ReportsTests : DbTest
    {
        /// <summary>
        /// Builds a one-sheet workbook returned as xlsx bytes: row 0 holds year as a number and a
        /// title with the [$tungay] and [$denngay] keys, row 1 holds the column names and row 2 an
        /// empty cell.
        /// </summary>
        static byte[] Template(double year = 0)
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet();
            var title = sheet.CreateRow(0);
            title.CreateCell(0).SetCellValue(year);
            title.CreateCell(1).SetCellValue("Từ [$tungay] đến [$denngay]");
            var names = sheet.CreateRow(1);
            names.CreateCell(0).SetCellValue("STT_IDENTITY");
            names.CreateCell(1).SetCellValue("billbuyer");
            sheet.CreateRow(2).CreateCell(1);
            using (var ms = new MemoryStream())
            {
                // true leaves the stream open, so ToArray can still read it.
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

            // Id 3 is the third report inserted, since each test starts on a fresh schema.
            tb_report off = tb_report.getReportById(3);
            Assert.True(off.reportenable);
            off.reportenable = false;
            // Calling insertUpdateData again with an existing id updates that report instead of
            // adding one.
            Assert.True(tb_report.insertUpdateData(off));

            // Only enabled reports of type 1 are shown: 'Ẩn' has type 2 and 'Tắt' was just
            // disabled.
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

            // Strings are read as HH:mm dd/MM/yyyy; hour 25 with month 13 gives DateTime.MinValue,
            // and so does the cut-short 12:0.
            vm.TimeTuString = "25:00 01/13/2024";
            Assert.Equal(DateTime.MinValue, vm.TimeTu);
            vm.TimeDenString = "12:0";
            Assert.Equal(DateTime.MinValue, vm.TimeDen);
        }

        [Fact]
        public void Report_export_fills_the_range_and_one_numbered_row_per_result()
        {
            Sql("INSERT INTO tb_bill(billbuyer, billdate) VALUES ('a', '2024-05-31 23:00'), ('b', '2024-06-01 08:00'), ('c', '2024-06-02 09:00')");
            // reportrowname, reportrowformat and reportrowdata point at template rows 1, 2 and 3,
            // so results are written from row 3 on.
            var vm = new WindowBaoCaoChiTietVM(new tb_report { reportvalue = Template(2024), reportsql = "SELECT billbuyer FROM tb_bill WHERE billdate >= @timeTu AND billdate < @timeDen ORDER BY billid", reportrowname = 1, reportrowformat = 2, reportrowdata = 3 });
            vm.TimeTuString = "00:00 01/06/2024";
            vm.TimeDenString = "00:00 03/06/2024";
            // CommandExport adds these two keys, then asks where to save (a window, not run here).
            var keys = (List<KeyValuePair<string, string>>)typeof(WindowBaoCaoChiTietVM).GetField("staticKeys", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vm);
            keys.Add(new KeyValuePair<string, string>("[$tungay]", vm.TimeTu.ToString("dd/MM/yyyy HH:mm")));
            keys.Add(new KeyValuePair<string, string>("[$denngay]", vm.TimeDen.ToString("dd/MM/yyyy HH:mm")));
            // Runs the private fill step with the keys added above and leaves the result in
            // vm.Workbook.
            typeof(WindowBaoCaoChiTietVM).GetMethod("xuly", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);

            var sheet = vm.Workbook.GetSheetAt(0);
            Assert.Equal("Từ 01/06/2024 00:00 đến 03/06/2024 00:00", sheet.GetRow(0).GetCell(1).StringCellValue);
            // 'a' at 23:00 on 31 May falls before the range, so only 'b' and 'c' fill rows 3 and
            // 4; STT_IDENTITY numbers them, giving 2 for the second.
            Assert.Equal(new[] { "b", "c" }, new[] { 3, 4 }.Select(r => sheet.GetRow(r).GetCell(1).StringCellValue));
            Assert.Equal(2, sheet.GetRow(4).GetCell(0).NumericCellValue);
        }
    }
}
