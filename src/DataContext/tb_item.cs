/*
 * Holds a stock item for WPF binding and search, and loads and writes items in the database.
 * filter does a loose match on code, name or properties through hotro.contans, and enter needs an
 * exact case-insensitive match on code or barcode. The readers go through dcBanThuoc.query and
 * return an empty list on failure. insertwithprice and updateitem instead open their own Npgsql
 * connection, built from the Host, Port, Database, UserId and Password entries in
 * Application.Current.Properties, and run Dapper's Execute with the item as the parameter source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dapper;

namespace medicine.DataContext
{
    public class tb_item : INotifyPropertyChanged, filter
    {
        private int _itemid;
        public int itemid { get => _itemid; set { _itemid = value; OnPropertyChanged(nameof(itemid)); } }
        private string _itemcode;
        public string itemcode { get => _itemcode; set { _itemcode = value; OnPropertyChanged(nameof(itemcode)); } }
        private string _itembarcode;
        public string itembarcode { get => _itembarcode; set { _itembarcode = value; OnPropertyChanged(nameof(itembarcode)); } }
        private string _itemname;
        public string itemname { get => _itemname; set { _itemname = value; OnPropertyChanged(nameof(itemname)); } }
        private string _itemproperties;
        public string itemproperties { get => _itemproperties; set { _itemproperties = value; OnPropertyChanged(nameof(itemproperties)); } }
        private string _itemtypename;
        public string itemtypename { get => _itemtypename; set { _itemtypename = value; OnPropertyChanged(nameof(itemtypename)); } }
        private string _itemunit;
        public string itemunit { get => _itemunit; set { _itemunit = value; OnPropertyChanged(nameof(itemunit)); } }
        /// <summary>
        /// itemtag is not written by either insertwithprice or updateitem, so it only changes in
        /// the database through other code.
        /// </summary>
        private int[] _itemtag;
        public int[] itemtag { get => _itemtag; set { _itemtag = value; OnPropertyChanged(nameof(itemtag)); } }
        private string _itemcountry;
        public string itemcountry { get => _itemcountry; set { _itemcountry = value; OnPropertyChanged(nameof(itemcountry)); } }
        private string _itemcompany;
        public string itemcompany { get => _itemcompany; set { _itemcompany = value; OnPropertyChanged(nameof(itemcompany)); } }
        private string _itemwrap;
        public string itemwrap { get => _itemwrap; set { _itemwrap = value; OnPropertyChanged(nameof(itemwrap)); } }
        private string _itemnumber;
        public string itemnumber { get => _itemnumber; set { _itemnumber = value; OnPropertyChanged(nameof(itemnumber)); } }
        private bool _itemcanreturn;
        public bool itemcanreturn { get => _itemcanreturn; set { _itemcanreturn = value; OnPropertyChanged(nameof(itemcanreturn)); } }
        private double _itemquantity;
        public double itemquantity { get => _itemquantity; set { _itemquantity = value; OnPropertyChanged(nameof(itemquantity)); } }
        private bool _itemenable;
        public bool itemenable { get => _itemenable; set { _itemenable = value; OnPropertyChanged(nameof(itemenable)); } }
        private string _itemnote;
        public string itemnote { get => _itemnote; set { _itemnote = value; OnPropertyChanged(nameof(itemnote)); } }
        private int[] _itemstore;
        public int[] itemstore { get => _itemstore; set { _itemstore = value; OnPropertyChanged(nameof(itemstore)); } }
        private int _itemversion;
        public int itemversion { get => _itemversion; set { _itemversion = value; OnPropertyChanged(nameof(itemversion)); } }
        private bool _itemshow;
        public bool itemshow { get => _itemshow; set { _itemshow = value; OnPropertyChanged(nameof(itemshow)); } }
        private string _itemlevel;
        public string itemlevel { get => _itemlevel; set { _itemlevel = value; OnPropertyChanged(nameof(itemlevel)); } }
        private string _itemuse;
        public string itemuse { get => _itemuse; set { _itemuse = value; OnPropertyChanged(nameof(itemuse)); } }
        private string _itemcontent;
        public string itemcontent { get => _itemcontent; set { _itemcontent = value; OnPropertyChanged(nameof(itemcontent)); } }
        private int _itemtypeid;
        public int itemtypeid { get => _itemtypeid; set { _itemtypeid = value; OnPropertyChanged(nameof(itemtypeid)); } }
        private string _itemusermanual;
        public string itemusermanual { get => _itemusermanual; set { _itemusermanual = value; OnPropertyChanged(nameof(itemusermanual)); } }

        /// <summary>
        /// itemprice is not written to tb_item: getItemsWithPrice fills it from tb_itemprice,
        /// insertwithprice writes it there, and updateitem leaves it out.
        /// </summary>
        private decimal _Itemprice;
        public decimal itemprice { get => _Itemprice; set { _Itemprice = value; OnPropertyChanged(nameof(itemprice)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Checks code, then name, then properties, and stops at the first match.
        /// </summary>
        public bool filter(string input)
        {
            if (hotro.contans(itemcode, input, false))
            {
                return true;
            }
            else if (hotro.contans(itemname, input, false))
            {
                return true;
            }
            else if (hotro.contans(itemproperties, input, false))
            {
                return true;
            }
            return false;
        }

        public bool enter(string input)
        {
            // With null input, an item whose code or barcode is null matches, because both sides
            // are then null.
            if (itemcode?.ToLower() == input?.ToLower())
            {
                return true;
            }
            else if (itembarcode?.ToLower() == input?.ToLower())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Controls that show an item without a template display this name.
        /// </summary>
        public override string ToString()
        {
            return itemname;
        }

        /// <summary>
        /// enable picks the filter: -1 (the default) or any unlisted value gives all items, 0 gives
        /// items whose itemenable is false or null, and 1 gives only those where it is true.
        /// </summary>
        public static List<tb_item> getItems(int enable = -1)
        {
            string queryinput = "SELECT * FROM tb_item ";
            switch(enable)
            {
                case -1:
                    queryinput += "ORDER BY itemid;";
                    break;
                case 0:
                    // IS NOT TRUE, rather than = false, keeps rows whose itemenable is null.
                    queryinput += "WHERE itemenable  IS NOT TRUE ORDER BY itemid;";
                    break;
                case 1:
                    queryinput += "WHERE itemenable ORDER BY itemid;";
                    break;
                default:
                    queryinput += "ORDER BY itemid;";
                    break;
            }

            // Both a failed query and an empty result give an empty list, never null.
            if (dcBanThuoc.query(queryinput, out IEnumerable<tb_item> tb_Items, null))
            {
                if (tb_Items.Any())
                {
                    return tb_Items.ToList();
                }
            }

            return new List<tb_item>();
        }

        public static List<tb_item> getItemsWithPrice()
        {
            // Inner join: items with no tb_itemprice row are left out, and an item with several
            // price rows appears once for each row.
            string queryinput = "SELECT it.*, itemprice FROM tb_item it, tb_itemprice ip WHERE it.itemid = ip.itemid ORDER BY it.itemid ";

            if (dcBanThuoc.query(queryinput, out IEnumerable<tb_item> tb_Items, null))
            {
                if (tb_Items.Any())
                {
                    return tb_Items.ToList();
                }
            }

            return new List<tb_item>();
        }

        public static int insertwithprice(tb_item _Item)
        {
            // With Pooling=false, each call opens a new physical connection; Dapper opens the
            // closed connection itself, and the using block disposes it whether Execute returns or
            // throws.
            using (Npgsql.NpgsqlConnection conn = new Npgsql.NpgsqlConnection(String.Format("Host={0};Port={1};Database={2};User Id={3};Password={4};Pooling=false",
                Application.Current.Properties["Host"], Application.Current.Properties["Port"], Application.Current.Properties["Database"], Application.Current.Properties["UserId"], Application.Current.Properties["Password"])))
            {
                // The CTE inserts the item and passes its new itemid to the price insert, so item
                // and price go in as one statement; itemid, itembarcode, itemtypename, itemtag,
                // itemnumber, itemquantity, itemenable, itemnote and itemversion are not written
                // here.
                string queryinput = "WITH rows AS (INSERT INTO tb_item(itemcode, itemname, itemproperties, itemuse, " +
                    "itemunit, itemcountry, itemcompany, itemwrap, itemcanreturn, itemstore, itemshow, itemlevel, itemcontent, itemtypeid, itemusermanual)" +
            "  VALUES(@itemcode, @itemname, @itemproperties, @itemuse, @itemunit, @itemcountry, @itemcompany, @itemwrap, @itemcanreturn, @itemstore, @itemshow, @itemlevel, @itemcontent, @itemtypeid, @itemusermanual) " +
            "RETURNING itemid) " +
            "INSERT INTO tb_itemprice(itemid, itemprice) " +
            "SELECT itemid, @itemprice as itemprice" +
            " FROM (SELECT itemid FROM rows) as xara;";

                // Returns the row count Dapper reports for the statement; connection and SQL
                // errors are not caught here and reach the caller.
                return conn.Execute(queryinput, _Item);
            }
        }

        public static int updateitem(tb_item _Item)
        {
            using (Npgsql.NpgsqlConnection conn = new Npgsql.NpgsqlConnection(String.Format("Host={0};Port={1};Database={2};User Id={3};Password={4};Pooling=false",
                Application.Current.Properties["Host"], Application.Current.Properties["Port"], Application.Current.Properties["Database"], Application.Current.Properties["UserId"], Application.Current.Properties["Password"])))
            {
                // Overwrites every property except itemid, itemtag and itemprice, matching the row
                // by itemid, so the object should be fully loaded first, or unset fields replace
                // stored values with defaults.
                string queryinput = "UPDATE tb_item SET itemcode = @itemcode, itembarcode = @itembarcode, itemname = @itemname, " +
                    "itemproperties = @itemproperties, itemtypename = @itemtypename, itemunit = @itemunit, itemcountry = @itemcountry, itemcompany = @itemcompany, itemwrap = @itemwrap, itemnumber = @itemnumber, itemcanreturn = @itemcanreturn, itemquantity = @itemquantity, itemenable = @itemenable, itemnote = @itemnote, itemstore = @itemstore, itemversion = @itemversion, itemshow = @itemshow, itemlevel = @itemlevel, itemuse = @itemuse, itemcontent = @itemcontent, itemusermanual = @itemusermanual, " +
                    "itemtypeid = @itemtypeid" +
                    " WHERE itemid = @itemid;";

                // The count is 0 when no item has that itemid.
                return conn.Execute(queryinput, _Item);
            }
        }
    }
}
