/*
 * Holds the state of one billing screen: the item, customer and doctor lists read from the data
 * layer, the bill being built with its detail rows, and the QR display setup that all instances
 * share. Choosing a customer or doctor copies that record's fields straight into the current bill,
 * so bill has to exist first, and the constructor creates it before anything can be chosen.
 * Choosing an item loads its price and flips the quantity focus flag. The first instance probes
 * for the AX206 screen through static fields, and every later instance reuses the result.
 */
using medicine.DataContext;
using medicine.Dialog;
using medicine.Resources;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SimHub.BitmapDisplay.Core;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;

namespace medicine.MVVM.Model
{
    /// <summary>
    /// Base for the view models: derived setters call SetProperty, so bindings are notified only
    /// when a value really changes.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default, which for reference types without an
        /// Equals override means the same instance. It assigns, raises PropertyChanged and returns
        /// true only on a change. CallerMemberName fills propertyName with the calling property's
        /// name, so setters pass only the field and the value.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                return true;
            }

            return false;
        }
        public void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local, so a handler removed between the null check and the
            // call cannot lead to invoking null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    public class BanThuocModel : ModelBase
    {
        /// <summary>
        /// These three are static, so one display choice, one QR window and one device service are
        /// shared by every BanThuocModel; the constructor fills them only once.
        /// </summary>
        public static SelectShowQr selectShowQr;
        public static WindowShowQrBank QrBank;
        public static AX206Service aX206Service;
        private BitmapImage _ImgQrCode;
        public BitmapImage ImgQrCode { get => _ImgQrCode; set { SetProperty(ref _ImgQrCode, value); } }
        private int _key;
        public int key { get => _key; set { SetProperty(ref _key, value); } }
        private string _TabName;
        public string TabName { get => _TabName; set { SetProperty(ref _TabName, value); } }
        private List<tb_item> _Items;
        public List<tb_item> items { get => _Items; set { SetProperty(ref _Items, value); } }
        private tb_item _Item;
        /// <summary>
        /// Stores the item's price from tb_itemprice on the selected item object itself; a null
        /// selection changes nothing else.
        /// </summary>
        public tb_item item { get => _Item; set { SetProperty(ref _Item, value);
                if (value != null)
                {
                    item.itemprice = tb_itemprice.getPriceItem(value.itemid);
                    // Flips instead of setting true: SetProperty notifies only on a change, so
                    // toggling makes every new selection raise a change for IsSoLuongFocused.
                    IsSoLuongFocused = !IsSoLuongFocused; } } }
        private bool _IsSoLuongFocused;
        public bool IsSoLuongFocused { get => _IsSoLuongFocused; set { SetProperty(ref _IsSoLuongFocused, value); } }

        private bool _IsItemFocused;
        public bool IsItemFocused { get => _IsItemFocused; set { SetProperty(ref _IsItemFocused, value); } }

        private bool _IsKhachDuaFocused;
        public bool IsKhachDuaFocused { get => _IsKhachDuaFocused; set { SetProperty(ref _IsKhachDuaFocused, value); } }

        private bool _IsBacSyFocused;
        public bool IsBacSyFocused { get => _IsBacSyFocused; set { SetProperty(ref _IsBacSyFocused, value); } }

        private bool _IsCustomerFocused;
        public bool IsCustomerFocused { get => _IsCustomerFocused; set { SetProperty(ref _IsCustomerFocused, value); } }
        private List<tb_customer> _Customers;
        public List<tb_customer> customers { get => _Customers; set { SetProperty(ref _Customers, value); } }

        private tb_customer _Customer;
        /// <summary>
        /// Copies the customer's name, phone, address, code and age into bill, and a null customer
        /// clears those fields to empty strings. bill must already be non-null when this setter
        /// runs.
        /// </summary>
        public tb_customer customer { get => _Customer; set { SetProperty(ref _Customer, value);
                if (value != null)
                {
                    bill.billbuyer = value.customername;
                    bill.billphonenumber = value.customerphonenumber;
                    bill.billaddress = value.customeraddress;
                    bill.billbuyercode = value.customercode;
                    bill.billbuyerage = value.customerage;
                }
                else
                {
                    bill.billbuyer = "";
                    bill.billphonenumber = "";
                    bill.billaddress = "";
                    bill.billbuyercode = "";
                    bill.billbuyerage = "";
                }
            } }
        private List<tb_user> _Docters;
        public List<tb_user> docters { get => _Docters; set { SetProperty(ref _Docters, value); } }
        private tb_user _Docter;
        /// <summary>
        /// Copies the user's group id, group name, id and name into the bill's import agent fields;
        /// null resets the ids to 0 and the names to empty strings.
        /// </summary>
        public tb_user docter { get => _Docter; set { SetProperty(ref _Docter, value);
                if (value != null)
                {
                    bill.billimportagentgroupid = value.usergroupid;
                    bill.billimportagentgroupname = value.usergroup;
                    bill.billimportagentid = value.userid;
                    bill.billimportagentname = value.username;
                }
                else
                {
                    bill.billimportagentgroupid = 0;
                    bill.billimportagentgroupname = "";
                    bill.billimportagentid = 0;
                    bill.billimportagentname = "";
                }
            } }
        private tb_bill _Bill;
        public tb_bill bill { get => _Bill; set { SetProperty(ref _Bill, value); } }
        private ObservableCollection<tb_billdetal> _Billdetals;
        public ObservableCollection<tb_billdetal> billdetals { get => _Billdetals; set { SetProperty(ref _Billdetals, value); } }
        private tb_billdetal _Billdetal;
        public tb_billdetal billdetal { get => _Billdetal; set { SetProperty(ref _Billdetal, value); } }

        private IEnumerable<tb_bank> _Banks;
        public IEnumerable<tb_bank> banks { get => _Banks; set { SetProperty(ref _Banks, value); } }

        public ICommand choseBank
        {
            // A new RelayCommand is built on each read; ChoseBankExec and CanChoseBank carry the
            // behaviour.
            get => new RelayCommand(ChoseBankExec, CanChoseBank);
        }
        private Brush _TabItemColor;
        public Brush TabItemColor { get => _TabItemColor; set { SetProperty(ref _TabItemColor, value); } }
        private Brush _TabItemColorBG;
        public Brush TabItemColorBG { get => _TabItemColorBG; set { SetProperty(ref _TabItemColorBG, value); } }
        private string _SoluongString;
        /// <summary>
        /// Parses the text into soluong: "12" gives 12, while empty or non-numeric text such as
        /// "abc" gives 0, so soluong is set on every change of the text.
        /// </summary>
        public string soluongString { get => _SoluongString; set { SetProperty(ref _SoluongString, value);
                int s;
                if (int.TryParse(value,out s))
                {
                    soluong = s;
                }
                else
                {
                    soluong = 0;
                }
            } }
        private int _Soluong;
        public int soluong { get => _Soluong; set { SetProperty(ref _Soluong, value);  } }

        private bool _NotWaitCharge;
        public bool NotWaitCharge { get => _NotWaitCharge; set { SetProperty(ref _NotWaitCharge, value); } }
        private decimal _TotalAmout;
        public decimal TotalAmout { get => _TotalAmout; set { SetProperty(ref _TotalAmout, value); } }
        private bool CanChoseBank(object arg)
        {
            return true;
        }

        private void ChoseBankExec(object obj)
        {
            // Expects an object array with the bank at index 0 and the window at index 1; any
            // other parameter makes the cast throw. The window is closed only when a bank was
            // passed.
            object[] items = (object[])obj;
            tb_bank bank = (tb_bank)items[0];
            Window window = items[1] as Window;
            if (bank != null)
            {
                window?.Close();
            }
        }

        public BanThuocModel()
        {
            // The lists are loaded and bill is created before the device check, because the
            // customer and docter setters write into bill.
            items = tb_item.getItems(1);
            customers = tb_customer.getAll();
            docters = tb_user.getDocters();
            banks = tb_bank.getBanks(Account.accountid);
            bill = new tb_bill();
            billdetals = new ObservableCollection<tb_billdetal>();
            // Only the first instance probes the device; every later one returns here and keeps
            // the static choices made then.
            if (aX206Service != null) return;
            ConnectRequest request = new ConnectRequest();
            aX206Service = new AX206Service();
            ConnectionResult connectionResult = aX206Service.ConnectToScreen(request);
            // A blank ModelName is treated as no AX206 screen. The QR then goes to a
            // WindowShowQrBank placed on the first non-primary screen, or left at its default
            // position if there is none.
            if (string.IsNullOrWhiteSpace(connectionResult.ModelName))
            {
                selectShowQr = SelectShowQr.monitor7inch;
                if (QrBank == null)
                {
                    QrBank = new WindowShowQrBank();
                    var screens = WpfScreen.AllScreens();
                    foreach (var scrn in screens)
                    {
                        if (!scrn.IsPrimary)
                        {
                            QrBank.Left = scrn.WorkingArea.X;
                            QrBank.Top = scrn.WorkingArea.Y;
                            QrBank.Topmost = true;
                            break;
                        }
                    }
                    QrBank.Show();
                }
            }
            else
            {
                // A device answered, so the typec35 path is chosen and the device screen is
                // cleared to white.
                selectShowQr = SelectShowQr.typec35;
                aX206Service.WhiteScreen();
            }

        }
    }
}
