/*
 * Holds a customer for WPF binding and search, and loads and inserts customers through
 * dcBanThuoc.query. filter does a loose match of the input against name, code or id through
 * hotro.contans. enter needs an exact case-insensitive match on code or id, so it can settle on a
 * single customer. ToString returns the name, which is what controls show for a customer without a
 * template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows;

namespace medicine.DataContext
{
    public class tb_customer : INotifyPropertyChanged, filter
    {
        private int _customerid;
        public int customerid { get => _customerid; set { _customerid = value; OnPropertyChanged(nameof(customerid)); } }
        private string _customername;
        public string customername { get => _customername; set { _customername = value; OnPropertyChanged(nameof(customername)); } }
        private string _customeraddress;
        public string customeraddress { get => _customeraddress; set { _customeraddress = value; OnPropertyChanged(nameof(customeraddress)); } }
        private string _customercode;
        public string customercode { get => _customercode; set { _customercode = value; OnPropertyChanged(nameof(customercode)); } }
        private string _customerage;
        public string customerage { get => _customerage; set { _customerage = value; OnPropertyChanged(nameof(customerage)); } }
        private DateTime _customerdate;
        public DateTime customerdate { get => _customerdate; set { _customerdate = value; OnPropertyChanged(nameof(customerdate)); } }
        private string _customerphonenumber;
        public string customerphonenumber { get => _customerphonenumber; set { _customerphonenumber = value; OnPropertyChanged(nameof(customerphonenumber)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Returns an empty list, never null, both when the query fails and when the table has no
        /// rows.
        /// </summary>
        public static List<tb_customer> getAll()
        {
            string query = "SELECT * FROM tb_customer ORDER BY customerid;";

            if (dcBanThuoc.query(query, out IEnumerable<tb_customer> tb_Customer, null))
            {
                if (tb_Customer.Any())
                {
                    return tb_Customer.ToList();
                }
            }

            return new List<tb_customer>();
        }

        /// <summary>
        /// Checks name, then code, then id as text, and stops at the first match.
        /// </summary>
        public bool filter(string input)
        {
            if (hotro.contans(customername, input, false))
            {
                return true;
            }
            else if (hotro.contans(customercode, input, false))
            {
                return true;
            }
            else if (hotro.contans(customerid.ToString(), input, false))
            {
                return true;
            }
            return false;
        }

        public bool enter(string input)
        {
            // With null input, a customer whose code is null matches, because both sides of the
            // comparison are then null.
            if (customercode?.ToLower() == input?.ToLower())
            {
                return true;
            }
            else if (customerid.ToString().ToLower() == input?.ToLower())
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return customername;
        }

        /// <summary>
        /// customerid and customerdate are not inserted; RETURNING * hands back the stored row,
        /// with the database-assigned id, as a new object, or null when the query fails or returns
        /// no row.
        /// </summary>
        public static tb_customer insertCustomer(tb_customer cus)
        {
            string query = "INSERT INTO tb_customer(customername, customeraddress, customercode, customerage, customerphonenumber) " +
            " VALUES(@customername, @customeraddress, @customercode, @customerage, @customerphonenumber) " +
            "RETURNING *;";

            if (dcBanThuoc.query(query, out IEnumerable<tb_customer> customers, cus))
            {
                if (customers.Any())
                {
                    return customers.First();
                }
            }
            return null;
        }
    }
}
