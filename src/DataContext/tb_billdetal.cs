/*
 * Represents one bill line for WPF binding and loads the lines of a bill from the database.
 * insertBill creates these objects from its RETURNING clause, which fills only billid, billdetalid
 * and billdetaitemid, whereas getBilldetalByBillid selects every column of the lines of one bill.
 * Every setter raises PropertyChanged, even when the value does not change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace medicine.DataContext
{
    public class tb_billdetal : INotifyPropertyChanged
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

        private long _billdetalid;
        public long billdetalid { get => _billdetalid; set { _billdetalid = value; OnPropertyChanged(nameof(billdetalid)); } }
        private int _billid;
        public int billid { get => _billid; set { _billid = value; OnPropertyChanged(nameof(billid)); } }
        private int _billdetaordernumber;
        public int billdetaordernumber { get => _billdetaordernumber; set { _billdetaordernumber = value; OnPropertyChanged(nameof(billdetaordernumber)); } }
        private string _billdetaitemname;
        public string billdetaitemname { get => _billdetaitemname; set { _billdetaitemname = value; OnPropertyChanged(nameof(billdetaitemname)); } }
        private string _billdetaitemunit;
        public string billdetaitemunit { get => _billdetaitemunit; set { _billdetaitemunit = value; OnPropertyChanged(nameof(billdetaitemunit)); } }
        private double _billdetaitemquantity;
        public double billdetaitemquantity { get => _billdetaitemquantity; set { _billdetaitemquantity = value; OnPropertyChanged(nameof(billdetaitemquantity)); } }
        private decimal _billdetaitemprice;
        public decimal billdetaitemprice { get => _billdetaitemprice; set { _billdetaitemprice = value; OnPropertyChanged(nameof(billdetaitemprice)); } }
        private decimal _billdetaitemtotalamount;
        public decimal billdetaitemtotalamount { get => _billdetaitemtotalamount; set { _billdetaitemtotalamount = value; OnPropertyChanged(nameof(billdetaitemtotalamount)); } }
        private string _billdetanote;
        public string billdetanote { get => _billdetanote; set { _billdetanote = value; OnPropertyChanged(nameof(billdetanote)); } }
        private int _billdetaitemid;
        public int billdetaitemid { get => _billdetaitemid; set { _billdetaitemid = value; OnPropertyChanged(nameof(billdetaitemid)); } }
        /// <summary>
        /// billdetadate is not among the columns insertBill writes, so the value here only comes
        /// from reads.
        /// </summary>
        private DateTime _billdetadate;
        public DateTime billdetadate { get => _billdetadate; set { _billdetadate = value; OnPropertyChanged(nameof(billdetadate)); } }
        private string _billdetaitemcode;
        public string billdetaitemcode { get => _billdetaitemcode; set { _billdetaitemcode = value; OnPropertyChanged(nameof(billdetaitemcode)); } }

        /// <summary>
        /// Lines come in billdetaordernumber order, the same order insertBill wrote them in from
        /// the list; returns null when dcBanThuoc.query reports failure.
        /// </summary>
        public static IEnumerable<tb_billdetal> getBilldetalByBillid(int billid)
        {
            string queryinput = @"SELECT * FROM tb_billdetal WHERE billid = @billid ORDER BY billdetaordernumber;";

            if (dcBanThuoc.query(queryinput, out IEnumerable<tb_billdetal> invoicedetails, new { billid = billid }))
            {
                return invoicedetails;
            }
            else
                return null;
        }
    }
}
