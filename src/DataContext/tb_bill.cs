/*
 * Holds one bill for WPF binding, and reads and writes bills in the database through
 * dcBanThuoc.query. Every setter raises PropertyChanged, and the payment setters depend on each
 * other: under the "Tiền mặt" pay method, setting the total or the cash recomputes billchange, and
 * khachtraString feeds billcash in thousands. Changing invoicepaymethod to another value clears
 * the typed cash text and the change, while changing it to "Tiền mặt" clears the bank number and
 * code. insertBill copies a list of detail lines into parallel arrays on the bill, so one SQL
 * statement can insert the header together with its lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;

namespace medicine.DataContext
{
    public class tb_bill : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null name raises the event with a null property name, which WPF treats as all
        /// properties having changed.
        /// </summary>
        protected void OnPropertyChanged(string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private int _billid;
        /// <summary>
        /// Like every setter here, this one raises PropertyChanged even when the new value equals
        /// the old one.
        /// </summary>
        public int billid { get => _billid; set { _billid = value; OnPropertyChanged(nameof(billid)); } }
        private bool _isreturn;
        public bool isreturn 
        { 
            get => _isreturn; 
            set 
            { 
                _isreturn = value; 
                OnPropertyChanged(nameof(isreturn)); 
            } 
        }
        /// <summary>
        /// billdate is not among the columns insertBill writes, so whatever the object holds here
        /// is not stored by that insert.
        /// </summary>
        private DateTime _billdate;
        public DateTime billdate
        {
            get => _billdate; set
            {
                _billdate = value;
                OnPropertyChanged(nameof(billdate));
            }
        }
        private string _billbuyer;
        public string billbuyer { get => _billbuyer; set { _billbuyer = value; OnPropertyChanged(nameof(billbuyer)); } }
        private string _billphonenumber;
        public string billphonenumber { get => _billphonenumber; set { _billphonenumber = value; OnPropertyChanged(nameof(billphonenumber)); } }
        private string _billaddress;
        public string billaddress { get => _billaddress; set { _billaddress = value; OnPropertyChanged(nameof(billaddress)); } }
        private string _invoicepaymethod;
        public string invoicepaymethod 
        {
            get => _invoicepaymethod; 
            set 
            { 
                _invoicepaymethod = value; 
                OnPropertyChanged(nameof(invoicepaymethod));

                // Any value other than exactly "Tiền mặt", including null or a different letter
                // case, takes this branch.
                if (value != "Tiền mặt")
                {
                    // The khachtraString setter fails to parse "" and sets billcash to 0; because
                    // the new method is already stored, billcash's setter leaves billchange alone,
                    // and the next line sets it to 0.
                    khachtraString = "";
                    billchange = 0;
                }
                else
                {
                    // Change is recomputed from the values already held, e.g. cash 200000 and
                    // total 150000 give 50000; a negative result means the cash does not cover the
                    // total.
                    billchange = billcash - billtotalamount;

                    // Bank details are emptied when the pay method is "Tiền mặt".
                    invoicebanknumber = "";
                    invoicebankcode = "";
                }
            } 
        }
        private string _invoicebanknumber;
        public string invoicebanknumber { get => _invoicebanknumber; set { _invoicebanknumber = value; OnPropertyChanged(nameof(invoicebanknumber)); } }
        private int _billuserid;
        public int billuserid { get => _billuserid; set { _billuserid = value; OnPropertyChanged(nameof(billuserid)); } }
        private string _billusername;
        public string billusername { get => _billusername; set { _billusername = value; OnPropertyChanged(nameof(billusername)); } }
        private decimal _billtotalamount;
        public decimal billtotalamount 
        { 
            get => _billtotalamount; 
            set 
            { 
                _billtotalamount = value; 
                OnPropertyChanged(nameof(billtotalamount));
                // Change follows the total only under "Tiền mặt"; under other methods billchange
                // keeps its value, which is 0 once the pay method setter has run with a non-"Tiền
                // mặt" value.
                if (invoicepaymethod == "Tiền mặt")
                    billchange = billcash - value;
            }
        }
        private string _billtotalamountinwords;
        public string billtotalamountinwords { get => _billtotalamountinwords; set { _billtotalamountinwords = value; OnPropertyChanged(nameof(billtotalamountinwords)); } }
        private int _billimportagentgroupid;
        public int billimportagentgroupid { get => _billimportagentgroupid; set { _billimportagentgroupid = value; OnPropertyChanged(nameof(billimportagentgroupid)); } }
        private int _billimportagentid;
        public int billimportagentid { get => _billimportagentid; set { _billimportagentid = value; OnPropertyChanged(nameof(billimportagentid)); } }
        private string _billimportagentname;
        public string billimportagentname { get => _billimportagentname; set { _billimportagentname = value; OnPropertyChanged(nameof(billimportagentname)); } }
        private DateTime _billusedate;
        public DateTime billusedate { get => _billusedate; set { _billusedate = value; OnPropertyChanged(nameof(billusedate)); } }
        private string _billimportagentgroupname;
        public string billimportagentgroupname { get => _billimportagentgroupname; set { _billimportagentgroupname = value; OnPropertyChanged(nameof(billimportagentgroupname)); } }
        private string _billbuyercode;
        public string billbuyercode { get => _billbuyercode; set { _billbuyercode = value; OnPropertyChanged(nameof(billbuyercode)); } }
        private string _billbuyerage;
        public string billbuyerage { get => _billbuyerage; set 
            { 
                _billbuyerage = value; 
                OnPropertyChanged(nameof(billbuyerage));
            }
        }
        private decimal _billcash;
        public decimal billcash 
        { 
            get => _billcash; 
            set 
            { 
                _billcash = value; 
                OnPropertyChanged(nameof(billcash));
                // Same rule as for the total: change is cash minus total, recomputed only under
                // "Tiền mặt".
                if (invoicepaymethod == "Tiền mặt")
                    billchange = value - billtotalamount;
            } 
        }
        private string _khachtraString;
        public string khachtraString 
        { 
            get => _khachtraString; 
            set 
            { 
                _khachtraString = value; 
                OnPropertyChanged(nameof(khachtraString));

                decimal result;
                // TryParse uses the current culture, and the typed amount is in thousands: "150"
                // gives billcash 150000, and "1.5" gives 1500 where '.' is the decimal separator.
                if (decimal.TryParse(value, out result))
                {
                    // Zero or a negative amount becomes 0, and so do empty, null or unparsable
                    // text in the else branch below.
                    if (result > 0)
                        billcash = result * 1000;
                    else
                        billcash = 0;
                }
                else
                {
                    billcash = 0;
                }
            } 
        }
        private decimal _billchange;
        public decimal billchange { get => _billchange; set { _billchange = value; OnPropertyChanged(nameof(billchange)); } }
        private decimal _billtransfer;
        public decimal billtransfer { get => _billtransfer; set { _billtransfer = value; OnPropertyChanged(nameof(billtransfer)); } }
        private int _billprescriptionid;
        public int billprescriptionid { get => _billprescriptionid; set { _billprescriptionid = value; OnPropertyChanged(nameof(billprescriptionid)); } }
        private string _billprescriptiondata;
        public string billprescriptiondata { get => _billprescriptiondata; set { _billprescriptiondata = value; OnPropertyChanged(nameof(billprescriptiondata)); } }
        private string _billnote;
        public string billnote { get => _billnote; set { _billnote = value; OnPropertyChanged(nameof(billnote)); } }
        private string _invoicebankcode;
        public string invoicebankcode { get => _invoicebankcode; set { _invoicebankcode = value; OnPropertyChanged(nameof(invoicebankcode)); } }
        private string _billqrkey;
        public string billqrkey { get => _billqrkey; set { _billqrkey = value; OnPropertyChanged(nameof(billqrkey)); } }
        /// <summary>
        /// Parallel arrays, one entry per detail line in list order, filled only by insertBill so
        /// the query can bind each column as an array parameter.
        /// </summary>
        public int[] billdetaordernumbers { get; set; }
        public string[] billdetaitemnames { get; set; }
        public string[] billdetaitemunits { get; set; }
        public double[] billdetaitemquantitys { get; set; }
        public decimal[] billdetaitemprices { get; set; }
        public decimal[] billdetaitemtotalamounts { get; set; }
        public string[] billdetanotes { get; set; }
        public int[] billdetaitemids { get; set; }
        public string[] billdetaitemcodes { get; set; }

        /// <summary>
        /// Overwrites the bill's nine detail arrays from the list, then inserts the header and all
        /// lines in one statement. Returns billid, billdetalid and billdetaitemid for each line, or
        /// an empty list when the query reports failure.
        /// </summary>
        public static IEnumerable<tb_billdetal> insertBill(tb_bill bill, List<tb_billdetal> billdetals)
        {
            // All nine arrays come from the same list in the same order, so index i in every array
            // describes line i, and the UNNEST calls in the query pair them element by element.
            bill.billdetaordernumbers = billdetals.Select(x => x.billdetaordernumber).ToArray();
            bill.billdetaitemnames = billdetals.Select(x => x.billdetaitemname).ToArray();
            bill.billdetaitemunits = billdetals.Select(x => x.billdetaitemunit).ToArray();
            bill.billdetaitemquantitys = billdetals.Select(x => x.billdetaitemquantity).ToArray();
            bill.billdetaitemprices = billdetals.Select(x => x.billdetaitemprice).ToArray();
            bill.billdetaitemtotalamounts = billdetals.Select(x => x.billdetaitemtotalamount).ToArray();
            bill.billdetanotes = billdetals.Select(x => x.billdetanote).ToArray();
            bill.billdetaitemids = billdetals.Select(x => x.billdetaitemid).ToArray();
            bill.billdetaitemcodes = billdetals.Select(x => x.billdetaitemcode).ToArray();

            // The CTE inserts the header and returns its new billid; the outer INSERT pairs that
            // id with each unnested array element, so PostgreSQL runs the header and line inserts
            // as one statement that is stored whole or not at all.
            string query = "WITH rows AS (INSERT INTO tb_bill(isreturn , billbuyer, billphonenumber, billaddress, invoicepaymethod, invoicebanknumber, billuserid, billusername, billtotalamount, billtotalamountinwords, billimportagentgroupid, billimportagentid, billimportagentname, billimportagentgroupname, billbuyercode, billbuyerage, billcash, billchange, billtransfer, billprescriptionid, billprescriptiondata, billnote, invoicebankcode, billqrkey) " +
            " VALUES(@isreturn, @billbuyer, @billphonenumber, @billaddress, @invoicepaymethod, @invoicebanknumber, @billuserid, @billusername, @billtotalamount, @billtotalamountinwords, @billimportagentgroupid, @billimportagentid, @billimportagentname, @billimportagentgroupname, @billbuyercode, @billbuyerage, @billcash, @billchange, @billtransfer, @billprescriptionid, @billprescriptiondata, @billnote, @invoicebankcode, @billqrkey) " +
            "RETURNING billid) " +
            "INSERT INTO tb_billdetal(billid, billdetaordernumber, billdetaitemname, billdetaitemunit, billdetaitemquantity, billdetaitemprice, billdetaitemtotalamount, billdetanote, billdetaitemid, billdetaitemcode) " +
            "SELECT billid, UNNEST(ARRAY[@billdetaordernumbers]) as billdetaordernumber, UNNEST(ARRAY[@billdetaitemnames]) as billdetaitemname, UNNEST(ARRAY[@billdetaitemunits]) as billdetaitemunit, UNNEST(ARRAY[@billdetaitemquantitys]) as billdetaitemquantity, UNNEST(ARRAY[@billdetaitemprices]) as billdetaitemprice, UNNEST(ARRAY[@billdetaitemtotalamounts]) as billdetaitemtotalamount, UNNEST(ARRAY[@billdetanotes]) as billdetanote, UNNEST(ARRAY[@billdetaitemids]) as billdetaitemid,  UNNEST(ARRAY[@billdetaitemcodes]) as billdetaitemcode " +
            " FROM (SELECT billid FROM rows) as xara RETURNING billid, billdetalid, billdetaitemid;";

            // The bill is the parameter source, so each @name binds to the property of the same
            // name, including the nine arrays filled above.
            if (dcBanThuoc.query(query, out IEnumerable<tb_billdetal> tb_Billdetals, bill))
            {
                return tb_Billdetals;
            }
            else return new List<tb_billdetal>();
        }

        /// <summary>
        /// Returns the bill with that id, or null when the query fails or finds no row.
        /// </summary>
        public static tb_bill getBillByID(int billid)
        {
            string query = "SELECT * FROM tb_bill WHERE billid = @billid;";
            if (dcBanThuoc.query(query, out IEnumerable<tb_bill> tb_Bill, new { billid = billid }))
            {
                if (tb_Bill.Any())
                {
                    return tb_Bill.First();
                }
            }
            return null;
        }

        public static IEnumerable<tb_bill> getBillByTime(DateTime begin, DateTime end)
        {
            // begin is inclusive and end exclusive, so midnight of one day and midnight of the
            // next select exactly that day; rows come newest id first.
            string query = "SELECT * FROM tb_bill WHERE billdate >= @begin and billdate < @end ORDER BY billid DESC;";

            if (dcBanThuoc.query(query, out IEnumerable<tb_bill> tb_Bill, new { begin = begin, end = end }))
            {
                return tb_Bill;
            }
            else
                return null;
        }

        public static IEnumerable<tb_bill> getBillByTime(int hour)
        {
            // The last given hours, measured by the database server's clock, and bills are listed
            // newest first.
            string query = "SELECT * FROM tb_bill WHERE billdate >= CURRENT_TIMESTAMP  - @hour * interval '1 hour' ORDER BY billid DESC;";

            // A failed query returns null, as in the date-range overload.
            if (dcBanThuoc.query(query, out IEnumerable<tb_bill> tb_Bill, new { hour = hour }))
            {
                return tb_Bill;
            }
            else
                return null;
        }
    }
}
