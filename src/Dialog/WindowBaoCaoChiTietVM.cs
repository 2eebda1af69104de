/*
 * Exports a report stored as an Excel template plus a SQL query. The user picks a range as text,
 * typed or set through CommandShortcutDays, and the setters parse it into TimeTu and TimeDen.
 * CommandExport reloads the template, fills in the two range placeholders, and calls xuly to fill
 * the first sheet. xuly maps header cells to query columns and writes one styled row per query
 * result. The workbook is then saved to a chosen path and opened, and the window is closed through
 * CloseWindow.
 */
using Dapper;
using medicine.DataContext;
using medicine.MVVM;
using medicine.MVVM.Model;
using medicine.Resources;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using NPOI.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace medicine.Dialog
{
    public class WindowBaoCaoChiTietVM : ModelBase
    {
        #region Variables
        /// <summary>
        /// The two keys of the current export. Each export clears them and fills a fresh copy of
        /// the template, so a new range replaces the placeholders again.
        /// </summary>
        private List<KeyValuePair<string, string>> staticKeys = new List<KeyValuePair<string, string>>();
        #endregion Variables
        #region Properties
        /// <summary>
        /// The window sets this to its Close method. CommandExport calls it after a save, so it
        /// must be set before an export succeeds.
        /// </summary>
        private Action _CloseWindow;
        public Action CloseWindow
        {
            get => _CloseWindow;
            set => SetProperty(ref _CloseWindow, value);
        }

        /// <summary>
        /// Holds the workbook being filled. Each export replaces it with a fresh copy, so rows
        /// written by an earlier export never carry over.
        /// </summary>
        private XSSFWorkbook _Workbook;
        public XSSFWorkbook Workbook
        {
            get => _Workbook;
            set
            {
                SetProperty(ref _Workbook, value);
            }
        }

        private string _TimeTuString;
        public string TimeTuString
        {
            get => _TimeTuString;
            set
            {
                SetProperty(ref _TimeTuString, value);
                // The text is expected as "HH:mm dd/MM/yyyy". Characters 0–4 are the time and
                // everything from index 6 on is the date. Shorter text is not a valid time.
                if (value != null)
                    if (value.Length >= 6 && (Date.tryConvertDatetime(value.Substring(6), out DateTime d, value.Substring(0, 5))))
                    {
                        // A parsed value replaces TimeTu. Null text leaves TimeTu as it was; any
                        // other text that fails to parse sets it to DateTime.MinValue, which is
                        // then passed to the query.
                        TimeTu = d;
                    }
                    else
                        TimeTu = DateTime.MinValue;
            }
        }


        private DateTime _TimeTu;
        public DateTime TimeTu
        {
            get => _TimeTu;
            set
            {
                SetProperty(ref _TimeTu, value);
            }
        }


        private string _TimeDenString;
        public string TimeDenString
        {
            get => _TimeDenString;
            set
            {
                SetProperty(ref _TimeDenString, value);
                // Parsed the same way as TimeTuString, with the same format and fallbacks applied
                // to TimeDen.
                if (value != null)
                    if (value.Length >= 6 && (Date.tryConvertDatetime(value.Substring(6), out DateTime d, value.Substring(0, 5))))
                    {
                        TimeDen = d;
                    }
                    else
                        TimeDen = DateTime.MinValue;
            }
        }

        private DateTime _TimeDen;
        public DateTime TimeDen
        {
            get => _TimeDen;
            set
            {
                SetProperty(ref _TimeDen, value);
            }
        }

        /// <summary>
        /// Supplies the template bytes (reportvalue) and the query (reportsql). It also gives three
        /// zero-based sheet row indexes: the header row (reportrowname), the style row
        /// (reportrowformat) and the first data row (reportrowdata).
        /// </summary>
        private tb_report _Report;
        public tb_report Report
        {
            get => _Report;
            set
            {
                SetProperty(ref _Report, value);
            }
        }
        #endregion Properties


        #region ICommand
        public ICommand CommandExport
        {
            get => new RelayCommand(
                (obj) =>
                {
                    // Clearing first stops keys from a previous export being applied again.
                    // Reloading from the bytes discards everything the last export wrote into the
                    // workbook.
                    staticKeys.Clear();
                    Workbook = new XSSFWorkbook(new ByteArrayInputStream(Report.reportvalue));
                    // The placeholders receive the range as "dd/MM/yyyy HH:mm", which is a
                    // different order from the input text's "HH:mm dd/MM/yyyy".
                    staticKeys.Add(new KeyValuePair<string, string>("[$tungay]", TimeTu.ToString("dd/MM/yyyy HH:mm")));
                    staticKeys.Add(new KeyValuePair<string, string>("[$denngay]", TimeDen.ToString("dd/MM/yyyy HH:mm")));
                    xuly();

                    SaveFileDialog s = new SaveFileDialog();
                    s.Filter = "Excel file (*.xlsx)|*.xlsx";
                    // Cancelling the dialog leaves the window open; the next export starts again
                    // from the template.
                    if (s.ShowDialog().Value)
                    {


                        // FileMode.Create overwrites an existing file of the same name. The stream
                        // is closed before Process.Start opens the file with the program
                        // associated with .xlsx.
                        FileStream fileWrites = new FileStream(s.FileName, FileMode.Create, FileAccess.Write);
                        Workbook.Write(fileWrites);
                        fileWrites.Close();
                        Process.Start(s.FileName);
                        CloseWindow();


                    }
                },
                (arg) => Report != null
               );
        }

        /// <summary>
        /// The parameter's text is matched against fixed labels, and text that matches none changes
        /// nothing. Each case sets both strings, and their setters parse them into TimeTu and
        /// TimeDen. Every range therefore starts and ends at midnight.
        /// </summary>
        public ICommand CommandShortcutDays
        {
            get => new RelayCommand(
                 (obj) =>
                 {

                     var s = obj.ToString();
                     switch (s)
                     {

                         case "Hôm nay":
                             {
                                 // DateTime.Today has the time 00:00, so this range runs from
                                 // midnight today to midnight tomorrow.
                                 TimeTuString = DateTime.Today.ToString("HH:mm dd/MM/yyyy");
                                 TimeDenString = DateTime.Today.AddDays(1).ToString("HH:mm dd/MM/yyyy");
                                 break;
                             }
                         case "Hôm qua":
                             {
                                 TimeTuString = DateTime.Today.AddDays(-1).ToString("HH:mm dd/MM/yyyy");
                                 TimeDenString = DateTime.Today.ToString("HH:mm dd/MM/yyyy");
                                 break;
                             }
                         case "Trong tuần":
                             {
                                 // Steps back at most six days to find Monday. For a Wednesday, i
                                 // reaches 2 and the range runs from Monday 00:00 to the next
                                 // Monday 00:00. Any seven consecutive days include a Monday, so
                                 // the range is always set. The inner break leaves only the for
                                 // loop; the outer break ends the case.
                                 DateTime tamThisWeek = DateTime.Today;
                                 for (int i = 0; i < 7; i++)
                                 {
                                     if (tamThisWeek.AddDays(-i).DayOfWeek == DayOfWeek.Monday)
                                     {
                                         tamThisWeek = tamThisWeek.AddDays(-i);
                                         TimeTuString = tamThisWeek.ToString("HH:mm dd/MM/yyyy");
                                         TimeDenString = tamThisWeek.AddDays(7).ToString("HH:mm dd/MM/yyyy");
                                         break;
                                     }
                                 }
                                 break;
                             }
                         case "Tháng này":
                             {
                                 int thang = DateTime.Today.Month;
                                 int nam = DateTime.Today.Year;
                                 // Any day of a month gives the 1st of that month to the 1st of
                                 // the next. AddMonths rolls December into January of the next
                                 // year.
                                 DateTime d = new DateTime(nam, thang, 1);
                                 TimeTuString = d.ToString("HH:mm dd/MM/yyyy");
                                 TimeDenString = d.AddMonths(1).ToString("HH:mm dd/MM/yyyy");
                                 break;
                             }
                         case "7 ngày gần đây":
                             {
                                 // This range and the next end at midnight today, so they leave
                                 // out today and cover the previous 7 or 30 whole days.
                                 TimeTuString = DateTime.Today.AddDays(-7).ToString("HH:mm dd/MM/yyyy");
                                 TimeDenString = DateTime.Today.ToString("HH:mm dd/MM/yyyy");
                                 break;
                             }
                         case "30 ngày gần đây":
                             {
                                 TimeTuString = DateTime.Today.AddDays(-30).ToString("HH:mm dd/MM/yyyy");
                                 TimeDenString = DateTime.Today.ToString("HH:mm dd/MM/yyyy");
                                 break;
                             }
                     }
                 },
                 (arg) => true
                );
        }

        #endregion ICommand


        public WindowBaoCaoChiTietVM(tb_report _rp)
        {

            Report = _rp;
            // The template is loaded here too, so Workbook is set before any export. The range
            // defaults to midnight today through midnight tomorrow.
            InputStream fi = new ByteArrayInputStream(Report.reportvalue);
            Workbook = new XSSFWorkbook(fi);

            TimeTuString = DateTime.Today.ToString("HH:mm dd/MM/yyyy");
            TimeDenString = DateTime.Today.AddDays(1).ToString("HH:mm dd/MM/yyyy");
        }

        private void xuly()
        {
            // Only the first sheet is filled; any other sheets are written out unchanged.
            var s = Workbook.GetSheetAt(0);
            foreach (var i in staticKeys)
            {
                bool isBreak = false;
                // For each key, only the first text cell that contains it is replaced.
                for (int j = 0; j <= s.LastRowNum; j++)
                {
                    // The flag carries the cell loop's break out to the row loop, so scanning
                    // stops once this key has been replaced.
                    if (isBreak)
                        break;
                    // Rows that hold nothing in the template come back null from GetRow and are
                    // skipped.
                    var r = s.GetRow(j);
                    if (r != null)
                    {
                        foreach (var c in r.Cells)
                        {
                            if (c != null && c.CellType == CellType.String)
                                if (c.StringCellValue.Contains(i.Key))
                                {
                                    c.SetCellValue(c.StringCellValue.Replace(i.Key, i.Value));
                                    isBreak = true;
                                    break;
                                }
                        }
                    }
                }
            }
            // The header row's cell texts name the query columns. The format row's cell styles are
            // copied, column by column, onto every data cell written.
            var row = s.GetRow(Report.reportrowname);
            var rowformat = s.GetRow(Report.reportrowformat);
            // LastCellNum is one past the last cell index, so the array covers every column of the
            // format row. Columns with no cell keep a null style.
            var cellformat = new ICellStyle[rowformat.LastCellNum];
            for (int i = 0; i < rowformat.LastCellNum; i++)
            {
                if (rowformat.GetCell(i) != null)
                    cellformat[i] = rowformat.GetCell(i).CellStyle;
            }
            var listSet = new List<KeyValuePair<string, int>>();
            foreach (var i in row.Cells)
            {
                // Only non-blank header texts become mappings, each paired with its column index;
                // for example, text in column 2 gives (text, 2).
                if (!string.IsNullOrWhiteSpace(i?.StringCellValue))
                {
                    listSet.Add(new KeyValuePair<string, int>(i.StringCellValue, i.ColumnIndex));
                }
            }

            List<int[]> listCellSet = new List<int[]>();
            // Dapper's non-generic Query returns dynamic rows. TimeTu and TimeDen are passed as
            // parameters named timeTu and timeDen.
            var listData = dcBanThuoc.connectDB.Query(Report.reportsql,
                new
                {
                    timeTu = TimeTu,
                    timeDen = TimeDen
                });
            // With no results, no data rows are written, and the sheet keeps only the replaced
            // placeholders.
            if (listData.Any())
            {
                // Column positions are taken from the first result row only. Later rows are read
                // by the same positions, since every row of one query has the same columns.
                var firstRow = listData.First() as IDictionary<string, object>;
                foreach (var i in listSet)
                {
                    // STT_IDENTITY marks a column for a running row number instead of a query
                    // column; -1 stands for it in the pair.
                    if (i.Key == "STT_IDENTITY")
                    {
                        listCellSet.Add(new int[2] { i.Value, -1 });
                        continue;
                    }

                    // Each pair is {sheet column, position in the result row}. A header matching
                    // the third result column from sheet column 4 gives {4, 2}. A header that
                    // matches no column name adds no pair, so its column stays empty.
                    for (int j = 0; j < firstRow.Count; j++)
                    {
                        if (i.Key == firstRow.ElementAt(j).Key)
                        {
                            listCellSet.Add(new int[2] { i.Value, j });
                        }
                    }
                }

                // dem is both the sheet row index and the basis of the running number: the first
                // data row gets 1, the next 2.
                int dem = Report.reportrowdata;
                foreach (var i in listData)
                {
                    IDictionary<string, object> dataRow = i;
                    var r = s.CreateRow(dem);
                    for (int j = 0; j < listCellSet.Count; j++)
                    {
                        if (listCellSet[j][1] == -1)
                        {
                            var sttCell = r.CreateCell(listCellSet[j][0]);
                            // Each cell takes the style of the same column in the format row.
                            sttCell.CellStyle = cellformat[listCellSet[j][0]];
                            // For example, with reportrowdata at 5, the row at index 7 gets number
                            // 3.
                            sttCell.setCellValue(dem - Report.reportrowdata + 1);
                            continue;
                        }
                        var t = dataRow.ElementAt(listCellSet[j][1]).Value;
                        var cl = r.CreateCell(listCellSet[j][0]);
                        cl.CellStyle = cellformat[listCellSet[j][0]];
                        // A null value leaves the cell created and styled but empty.
                        if (t != null)
                        {
                            cl.setCellValue(t);

                        }
                    }
                    dem++;
                }
            }
        }

    }
}
