/*
 * Provides the item administration panel: its view model lists all items, loads the price list of
 * the selected item, and moves the item catalogue to and from .xlsx workbooks with NPOI. Export
 * writes a title row, a display header row, a key row and one row per item. Import reads that same
 * key row to find columns by name, so the key strings in both commands must match. Import inserts
 * rows whose itemid is 0 and updates rows whose itemid is positive, writes a status into an extra
 * column, and offers to save the annotated workbook.
 */
using medicine.DataContext;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using medicine.MVVM.Model;
using Microsoft.Win32;
using medicine.Resources;
using System.Diagnostics;

namespace medicine.MVVM.View
{
    /// <summary>
    /// Interaction logic for UCAdminItems.xaml
    /// </summary>
    public partial class UCAdminItems : UserControl
    {
        private UCAdminItemsViewModel VM;
        public UCAdminItems()
        {
            InitializeComponent();
            Loaded += UCAdminItems_Loaded;
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree; the handler stays
        /// attached, so each time a new view model replaces DataContext and the items are read
        /// again.
        /// </summary>
        private void UCAdminItems_Loaded(object sender, RoutedEventArgs e)
        {
            VM = new UCAdminItemsViewModel();
            DataContext = VM;
        }
    }
    public class UCAdminItemsViewModel : ModelBase
    {
        private tb_item _SelectedItem;
        /// <summary>
        /// Reloads Prices for the new selection; a null selection keeps the previous list.
        /// </summary>
        public tb_item SelectedItem { get => _SelectedItem; set { SetProperty(ref _SelectedItem, value);
                if (value != null)
                {
                    Prices = tb_itemprice.getPricesItem(value.itemid);
                }
            } }
        private List<tb_item> _Items;
        public List<tb_item> Items { get => _Items; set { SetProperty(ref _Items, value); } }
        private List<tb_itemprice> _Prices;
        public List<tb_itemprice> Prices { get => _Prices; set { SetProperty(ref _Prices, value); } }
        public ICommand CommandExportExcel { get => new RelayCommand((obj) => {
            List<tb_item> items = tb_item.getItemsWithPrice();
            XSSFWorkbook workbook = new XSSFWorkbook();
            ISheet ReportSheet = workbook.CreateSheet();
            // NPOI rows are zero-based: row 1 holds the title, row 3 the display headers and row 4
            // the keys that import looks up, and data starts at row 5.
            IRow Rowheader = ReportSheet.CreateRow(1);
            Rowheader.CreateCell(0).SetCellValue("Báo cáo Hàng hóa");
            Rowheader = ReportSheet.CreateRow(3);
            ICell cell = null;
            // headers, trackerheaders and the values array below must keep the same order, since
            // each one is written by position.
            string[] headers = { "STT", "ID hàng hóa", "Mã hàng hóa", "Barcode", "Tên hàng hóa", "Thông tin chung", "Hàm lượng", "Đường dùng", "Hướng dẫn sử dụng", "Mã loại hàng hóa", "Đơn vị tính", "Nước sản xuất", "Hãng sản xuất", "Quy cách đóng gói", "Hoàn trả", "Enable", "Ghi chú", "Hiển thị", "Giá bán" };
            int indexheader = 0;
            foreach (var item in headers)
            {
                cell = Rowheader.CreateCell(indexheader);
                cell.SetCellValue(item);
                indexheader++;
            }
            Rowheader = ReportSheet.CreateRow(4);
            string[] trackerheaders = { "stt", "itemid", "itemcode", "itembarcode", "itemname", "itemproperties", "itemcontent", "itemuse", "itemusermanual", "itemtypeid", "itemunit", "itemcountry", "itemcompany", "itemwrap", "itemcanreturn", "itemenable", "itemnote", "itemshow", "itemprice" };
            indexheader = 0;
            foreach (var track in trackerheaders)
            {
                cell = Rowheader.CreateCell(indexheader);
                cell.SetCellValue(track);
                indexheader++;
            }
            indexheader = 5;

            foreach (tb_item item in items)
            {
                Rowheader = ReportSheet.CreateRow(indexheader);
                // The first column counts from 1: the first data row has indexheader 5, so 5 - 4 =
                // 1. Booleans become 1 or 0 and the price is written as a double.
                object[] values = { (indexheader - 4), item.itemid, item.itemcode, item.itembarcode, item.itemname, item.itemproperties, item.itemcontent, item.itemuse, item.itemusermanual, item.itemtypeid, item.itemunit, item.itemcountry, item.itemcompany, item.itemwrap, item.itemcanreturn ? 1 : 0, item.itemenable ? 1 : 0, item.itemnote, item.itemshow ? 1 : 0, (double)item.itemprice };
                for (int i = 0; i < values.Length; i++)
                {
                    Excel.setCellValue(Rowheader.CreateCell(i), values[i]);
                }
                indexheader++;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel file (*.xlsx)|*.xlsx";
            // ShowDialog returns a nullable bool; a cancelled dialog gives false and nothing is
            // written.
            if (dialog.ShowDialog().Value)
            {
                // FileMode.Create overwrites an existing file of the same name.
                FileStream file = new FileStream(dialog.FileName, FileMode.Create,
                    FileAccess.Write);
                workbook.Write(file, false);
                file.Close();
                Process.Start(dialog.FileName);
                MessageBox.Show("Đã hoàn thành");
            }
        }, (arg) => true); }
        public ICommand CommandImportExcel { get => new RelayCommand((obj) => {
            OpenFileDialog file = new OpenFileDialog();
            if (file.ShowDialog().Value)
            {
                ISheet Reportsheet;
                XSSFWorkbook workbook;
                // FileShare.ReadWrite lets the file be read while another program has it open for
                // writing. XSSFWorkbook reads the whole stream, so the workbook stays usable after
                // the using block closes it.
                using (FileStream fs = new FileStream(file.FileName, FileMode.Open, FileAccess.Read,
FileShare.ReadWrite))
                {
                    // Only names ending in xlsx are accepted; the check is case-sensitive, so a
                    // name ending in XLSX goes to the error branch.
                    if (file.FileName.EndsWith("xlsx"))
                    {
                        workbook = new XSSFWorkbook(fs);
                        Reportsheet = workbook.GetSheetAt(0);
                    }
                    else
                    {
                        MessageBox.Show("Sai định dạng file!!!");
                        return;
                    }
                }
                // Columns are found by the key strings in row 4, not by position, so a sheet with
                // reordered columns still imports as long as row 4 keeps the keys.
                IRow rowheader = Reportsheet.GetRow(4);
                int STT = Excel.getIndex(rowheader, "stt");
                int ITEMID = Excel.getIndex(rowheader, "itemid");
                int ITEMCODE = Excel.getIndex(rowheader, "itemcode");
                int ITEMBARCODE = Excel.getIndex(rowheader, "itembarcode");
                int ITEMNAME = Excel.getIndex(rowheader,"itemname");
                int ITEMPROPERTIES = Excel.getIndex(rowheader,"itemproperties");
                int ITEMCONTENT = Excel.getIndex(rowheader, "itemcontent");
                int ITEMUSE = Excel.getIndex(rowheader, "itemuse");
                int ITEMUSERMANUAL = Excel.getIndex(rowheader, "itemusermanual");
                int ITEMTYPEID = Excel.getIndex(rowheader, "itemtypeid");
                int ITEMUNIT = Excel.getIndex(rowheader, "itemunit");
                int ITEMCOUNTRY = Excel.getIndex(rowheader, "itemcountry");
                int ITEMCOMPANY = Excel.getIndex(rowheader, "itemcompany");
                int ITEMWRAP = Excel.getIndex(rowheader, "itemwrap");
                int ITEMCANRETURN = Excel.getIndex(rowheader, "itemcanreturn");
                int ITEMENABLE = Excel.getIndex(rowheader, "itemenable");
                int ITEMNOTE = Excel.getIndex(rowheader, "itemnote");
                int ITEMSHOW = Excel.getIndex(rowheader, "itemshow");
                int ITEMPRICE = Excel.getIndex(rowheader, "itemprice");

                // The status column goes one past the rightmost cell in the key row; for example,
                // keys in columns 0 to 18 put it at column 19.
                int colmax = rowheader.Cells.Max(x => x.ColumnIndex) + 1;
                rowheader.CreateCell(colmax).SetCellValue("Kết quả thực hiện");
                // LastRowNum is the zero-based index of the last row, so the figure shown includes
                // the header rows. Cancel stops before any database write.
                if (MessageBox.Show($"Số lượng dòng excel: {Reportsheet.LastRowNum}","Cảnh báo",MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) { return; }
                // Rows from 5 through LastRowNum are handled one at a time: the workbook and the
                // single database connection are not thread-safe.
                for (int rowindex = 5; rowindex <= Reportsheet.LastRowNum; rowindex++) {
                    IRow row = Reportsheet.GetRow(rowindex);
                    // itemid chooses the action: 0 inserts a new item, a positive value updates
                    // that item, and a negative value is skipped with no status text. The int
                    // casts drop fractions, so 12.7 becomes 12.
                    double itemid = Excel.getCellNumber(row, ITEMID);
                    if (itemid == 0)
                    {
                        tb_item item = new tb_item
                        {
                            itemcode = Excel.getCellString(row, ITEMCODE),
                            itembarcode = Excel.getCellString(row, ITEMBARCODE),
                            itemname = Excel.getCellString(row, ITEMNAME),
                            itemproperties = Excel.getCellString(row, ITEMPROPERTIES),
                            itemcontent = Excel.getCellString(row, ITEMCONTENT),
                            itemuse = Excel.getCellString(row, ITEMUSE),
                            itemusermanual = Excel.getCellString(row, ITEMUSERMANUAL),
                            itemtypeid = (int)Excel.getCellNumber(row, ITEMTYPEID),
                            itemunit = Excel.getCellString(row, ITEMUNIT),
                            itemcountry = Excel.getCellString(row, ITEMCOUNTRY),
                            itemcompany = Excel.getCellString(row, ITEMCOMPANY),
                            itemwrap = Excel.getCellString(row, ITEMWRAP),
                            itemcanreturn = Excel.getCellNumber(row, ITEMCANRETURN) != 0,
                            itemenable = Excel.getCellNumber(row, ITEMENABLE) != 0,
                            itemnote = Excel.getCellString(row, ITEMNOTE),
                            itemshow = Excel.getCellNumber(row, ITEMSHOW) != 0,
                            itemprice = (decimal)Excel.getCellNumber(row, ITEMPRICE),
                        };
                        // Status text is written only when the call returns a positive count;
                        // otherwise the status cell stays empty.
                        if (tb_item.insertwithprice(item) > 0)
                        {
                            row.CreateCell(colmax).SetCellValue("Thêm mới thành công");
                        }
                    }
                    if (itemid > 0)
                    {
                        // Unlike the insert path, this object sets no itemprice, so the price
                        // column is read only for new rows.
                        tb_item item = new tb_item
                        {
                            itemid = (int)itemid,
                            itemcode = Excel.getCellString(row, ITEMCODE),
                            itembarcode = Excel.getCellString(row, ITEMBARCODE),
                            itemname = Excel.getCellString(row, ITEMNAME),
                            itemproperties = Excel.getCellString(row, ITEMPROPERTIES),
                            itemcontent = Excel.getCellString(row, ITEMCONTENT),
                            itemuse = Excel.getCellString(row, ITEMUSE),
                            itemusermanual = Excel.getCellString(row, ITEMUSERMANUAL),
                            itemtypeid = (int)Excel.getCellNumber(row, ITEMTYPEID),
                            itemunit = Excel.getCellString(row, ITEMUNIT),
                            itemcountry = Excel.getCellString(row, ITEMCOUNTRY),
                            itemcompany = Excel.getCellString(row, ITEMCOMPANY),
                            itemwrap = Excel.getCellString(row, ITEMWRAP),
                            itemcanreturn = Excel.getCellNumber(row, ITEMCANRETURN) != 0,
                            itemenable = Excel.getCellNumber(row, ITEMENABLE) != 0,
                            itemnote = Excel.getCellString(row, ITEMNOTE),
                            itemshow = Excel.getCellNumber(row, ITEMSHOW) != 0
                        };
                        if (tb_item.updateitem(item) > 0)
                        {
                            row.CreateCell(colmax).SetCellValue("Cập nhật thành công");
                        }
                    }
                }
                // The whole workbook, status column included, is saved to a new file the user
                // picks, with a default name. Cancelling drops the status sheet, but the database
                // writes have already been made.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "Excel file (*.xlsx)|*.xlsx";
                dialog.FileName = "Kết quả thực hiện";
                if (dialog.ShowDialog().Value)
                {
                    FileStream fs = new FileStream(dialog.FileName, FileMode.Create,
                        FileAccess.Write);
                    workbook.Write(fs, false);
                    fs.Close();
                    Process.Start(dialog.FileName);
                    MessageBox.Show("Đã hoàn thành");
                }
            }
        }, (arg) => true); }
        public UCAdminItemsViewModel()
        {
            Items = tb_item.getItems(-1);
            // Runs on construction, so this message box appears every time the control loads.
            MessageBox.Show(Items.Count.ToString());
        }
    }
}
