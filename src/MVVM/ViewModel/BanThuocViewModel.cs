/*
 * Runs one sales tab that builds a bill of items, either picked by hand or pulled from a
 * prescription looked up by code, then saves it at once or holds it for a bank-transfer QR
 * payment. The NotWaitCharge flag splits the flow in two states. While it is true, lines can be
 * added, removed and edited and PayItemsExec may run. Once a transfer QR is shown it turns false,
 * which locks those edits and enables payCharge and payChargeWithCustomAccount. Collection changes
 * raise Billdetals_CollectionChanged and in-place line edits call it directly, so
 * bill.billtotalamount, its words and the tab colour follow the lines; loadNew resets everything
 * after a save or a cancel.
 */
using medicine.Controls;
using medicine.DataContext;
using medicine.Document;
using medicine.Dialog;
using medicine.MVVM.Model;
using medicine.Resources;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Printing;

namespace medicine.MVVM.ViewModel
{
    class BanThuocViewModel : BanThuocModel
    {
        /// <summary>
        /// Host part of the prescription lookup URL built in GetBillEHCExec, read once from the
        /// application properties in the constructor.
        /// </summary>
        string apiHost;
        /// <summary>
        /// Sets the pay method back to the default value, which PayItemsExec saves without a QR,
        /// then moves focus to the field PayItemsExec also focuses when billchange is below zero.
        /// Focus flags are flipped rather than set, so the value changes on every use whatever it
        /// held before.
        /// </summary>
        public ICommand HotkeyCtrlK
        {
            get
            {
                return new RelayCommand(obj => {
                    bill.invoicepaymethod = "Tiền mặt";                    
                    IsKhachDuaFocused = !IsKhachDuaFocused;

                }, arg => true);
            }
        }
        /// <summary>
        /// HotkeyCtrlH, HotkeyCtrlB and HotkeyCtrlT only flip the customer, doctor and item focus
        /// flags, and they stay enabled while a transfer is pending.
        /// </summary>
        public ICommand HotkeyCtrlH
        {
            get
            {
                return new RelayCommand(obj => {
                    IsCustomerFocused = !IsCustomerFocused;

                }, arg => true);
            }
        }
        public ICommand HotkeyCtrlB
        {
            get
            {
                return new RelayCommand(obj => {
                    IsBacSyFocused = !IsBacSyFocused;
                }, arg => true);
            }
        }
         
        public ICommand HotkeyCtrlT
        {
            get
            {
                return new RelayCommand(obj => {
                    IsItemFocused = !IsItemFocused;
                }, arg => true);
            }
        }
        /// <summary>
        /// Switches the pay method to the transfer value and runs PayItemsExec at once, with its
        /// parameter deciding printing as for payItems. The method is set before PayItemsExec's own
        /// checks, so it stays on transfer even if payment is refused.
        /// </summary>
        public ICommand HotkeyCtrlU
        {
            get
            {
                return new RelayCommand(obj => {
                    bill.invoicepaymethod = "Chuyển khoản";
                    PayItemsExec(obj);
                }, CanPayItems);
            }
        }
        private string _BillEHCString;
        /// <summary>
        /// Code typed to fetch a prescription: "nt" plus a number for the local tables, or a
        /// number, possibly wrapped as ^...$, for the web lookup.
        /// </summary>
        public string BillEHCString
        {
            get { return _BillEHCString; }
            set { SetProperty(ref _BillEHCString, value); }
        }
        public ICommand getBillEHC
        {
            get
            {
                return new RelayCommand(GetBillEHCExec, CanGetBillEHC);
            }
        }
        
        /// <summary>
        /// Lookup needs non-blank text and no pending transfer, since it replaces the bill's lines.
        /// </summary>
        private bool CanGetBillEHC(object arg)
        {
            return !string.IsNullOrWhiteSpace(BillEHCString) && NotWaitCharge;
        }
        /// <summary>
        /// Turns the typed code into donEHC lines from one of two sources, then rebuilds the bill
        /// from them, matching or creating the customer and doctor. If the text after the prefix is
        /// not an integer, both sources leave the list empty, and the method ends in the
        /// no-prescription message.
        /// </summary>
        private void GetBillEHCExec(object obj)
        {
            var donEHCs = new List<donEHC>();
            // Example: "NT125" or "nt125" gives id 125. The prefix test ignores case, but "nt"
            // must be the first two characters, with no leading space.
            if(BillEHCString.ToLower().StartsWith("nt"))
            {
                if (int.TryParse(BillEHCString.Substring(2),out int id))
                {
                    var selectPre = tb_prescription.selectPre(id);
                    if (selectPre.Any())
                    {
                        // Stored negated, e.g. -125, so it never counts as positive in
                        // PayItemsExec's bank choice.
                        bill.billprescriptionid = -id;
                        // All header rows are stored as JSON, while only the first header's
                        // details become lines.
                        bill.billprescriptiondata = JsonSerializer.Serialize(selectPre);

                        var tb = selectPre.First();
                        tb.Medicines = tb_prescriptiondetal.selectPreDetal(id);
                        foreach (var item in tb.Medicines)
                        {
                            // Doctor and patient fields come from the header and repeat on every
                            // line; cchn is left empty.
                            donEHC donEHC = new donEHC()
                            {
                                cchn = "",
                                departmentname = tb.doctordepartmentname,
                                khoachucnangid = tb.doctorroomid,
                                nhanviencode = tb.doctorcode,
                                nhanvienname = tb.doctorname,
                                patientaddress = tb.patientaddress,
                                patientcode = tb.patientcode.ToString(),
                                patientname = tb.patientname,
                                patientrecordid = tb.patientcode,
                                servicecode = item.pd_itemcode,
                                servicename = item.pd_itemname,
                                serviceid = item.pd_itemid,
                                serviceunit = item.pd_itemunit,
                                thuoc_huongdansudung = item.usermanual,
                                thuoc_soluong = item.pd_itemquatity,
                                userid_bacsi = tb.doctorid
                            };
                            donEHCs.Add(donEHC);
                        }
                    }
                }
                
            }
            else
            {
                // Example: "^4521$" becomes "4521". Every ^ and $ is removed, and the stripped
                // text is written back, so the box shows it.
                if (BillEHCString.Trim().StartsWith("^")) { BillEHCString = BillEHCString.Trim().Replace("^", "").Replace("$", ""); }

                if (int.TryParse(BillEHCString.Trim(), out int id))
                {
                    // The response body is kept raw. If it is not a JSON list of donEHC it is
                    // shown to the user as-is, and the method returns before the bill changes.
                    string html = Api115.Gethtml($"http://{apiHost}/duoc/v2/thuoc?id={id}");
                    try
                    {
                        donEHCs = JsonSerializer.Deserialize<List<donEHC>>(html);
                        // The id and data are kept only with the lines they bring, as for an
                        // in-house prescription.
                        if (donEHCs.Count > 0)
                        {
                            bill.billprescriptionid = id;
                            bill.billprescriptiondata = html;
                        }
                    }
                    catch { MessageBox.Show(html); return; }
                }
            }
            // Reached from both sources; an empty list means the code failed to parse, no rows
            // matched, or the service returned an empty list.
            if (donEHCs.Count > 0)
            {
                // Clearing raises CollectionChanged, which zeroes the totals before the new lines
                // are added.
                billdetals.Clear();
                // The customer is matched by code against the first line's patient. If none
                // matches, one is inserted and the list reloaded, and the selection changes only
                // when the insert returns a row.
                var checkcus = from x in customers where x.customercode == donEHCs.First().patientcode select x;
                if (checkcus.Any())
                {
                    customer = checkcus.First();
                }
                else
                {

                    tb_customer tbcs = new tb_customer() { customercode = donEHCs.First().patientcode, customeraddress = donEHCs.First().patientaddress, customername = donEHCs.First().patientname };
                    var tbcsIn = tb_customer.insertCustomer(tbcs);
                    customers = tb_customer.getAll();
                    if (tbcsIn != null) { customer = tbcsIn; }
                }
                // Same pattern for the doctor, matched on user2id. A new one is inserted as a
                // doctor, with usertypeid 4 and the department as its group.
                var checkdocter = from x in docters where x.user2id == donEHCs.First().userid_bacsi select x;
                if (checkdocter.Any())
                {
                    docter = checkdocter.First();
                }
                else
                {
                    tb_user tbdocter = new tb_user() { user2id = donEHCs.First().userid_bacsi, usercode = donEHCs.First().nhanviencode, username = donEHCs.First().nhanvienname, usergroupid = donEHCs.First().khoachucnangid, usergroup = donEHCs.First().departmentname, userisdocter = true, usertypeid = 4 };
                    var tbdocterIn = tb_user.insertDocter(tbdocter);
                    docters = tb_user.getDocters();
                    if (tbdocterIn != null) { docter = tbdocterIn; }
                }
                foreach (var it in donEHCs)
                {
                    // Service codes are compared with commas replaced by hyphens, so "A,01"
                    // matches itemcode "A-01".
                    var check = from x in items
                                where x.itemcode == it.servicecode.Replace(",", "-")
                                select x;
                    if (check.Any())
                    {
                        item = check.First();
                        // The price is reloaded first, but funAddItem uses it only for a new line;
                        // a repeated code adds quantity at the price already on the line. If
                        // thuoc_soluong holds a fraction, the int cast drops it, so 2.5 becomes 2.
                        item.itemprice=tb_itemprice.getPriceItem(item.itemid);
                        funAddItem(item, (int)it.thuoc_soluong);
                    }
                    
                    else
                    {

                        // Unknown drugs are added with price 0, each on its own line under a
                        // negative itemid. The zero-total check in the pay path then blocks
                        // payment until they are dealt with.
                        tb_item tb_Item = new tb_item()
                        {
                            itemid = -(billdetals.Count + 1),
                            itemcanreturn = true,
                            itemname = it.servicecode + " - " + it.servicename + " - Unknow",
                            itemcode = it.servicecode,
                            itemprice = 0.0M,
                            itemunit = it.serviceunit
                        };
                        funAddItem(tb_Item, (int)it.thuoc_soluong);
                    }
                }
                // Clears the picked item so PayItemsExec does not warn about it, and returns focus
                // to the item field.
                item = null;  IsItemFocused = !IsItemFocused;
            }
            else MessageBox.Show("Không có đơn trên hệ thống", "Cảnh báo");
        }

        /// <summary>
        /// Adds sl of an item, merging into an existing line with the same itemid. Example: a line
        /// of 2 at 5000 (total 10000) plus sl 3 becomes 5 with total 25000, using the line's own
        /// price, not ipitem's. Changing a line in place raises no CollectionChanged, so totals are
        /// refreshed by a direct call.
        /// </summary>
        public void funAddItem(tb_item ipitem, int sl)
        { int i;
            for (i = 0; i < billdetals.Count; i++)
            {
                if (billdetals[i].billdetaitemid == ipitem.itemid)
                {
                    billdetals[i].billdetaitemquantity += sl;
                    billdetals[i].billdetaitemtotalamount += sl * billdetals[i].billdetaitemprice;
                    Billdetals_CollectionChanged(null, null);
                    break;
                }
            }
            // i equals Count only when the loop ran out without a match, since break leaves it
            // below Count. The new line is numbered Count+1, and items that cannot be returned get
            // " (*)" added to their name.
            if (i == billdetals.Count)
            {
                billdetals.Add(new tb_billdetal()
                {
                    billdetaordernumber = i + 1,
                    billdetaitemid = ipitem.itemid,
                    billdetaitemcode = ipitem.itemcode,
                    billdetaitemname = ipitem.itemcanreturn ? ipitem.itemname : ipitem.itemname + " (*)",
                    billdetaitemunit = ipitem.itemunit,
                    billdetaitemquantity = sl,
                    billdetaitemprice = ipitem.itemprice,
                    billdetaitemtotalamount = sl * ipitem.itemprice
                });
            }
        }
        public ICommand addItem
        {
            get
            {
                return new RelayCommand(AddItemExec, CanAddItem);
            }
        }

        /// <summary>
        /// Adds item with soluong, then clears soluongString and item so the next entry starts
        /// fresh.
        /// </summary>
        private void AddItemExec(object state)
        {
            funAddItem(item, soluong);
            soluongString = "";
            item = null; IsItemFocused = !IsItemFocused;
        }

        private bool CanAddItem(object state)
        {
            return soluong > 0 && item != null && NotWaitCharge;
        }
        public ICommand removeItem
        {
            get
            {
                return new RelayCommand(RemoveItemExec, CanRemoveItem);
            }
        }

        private bool CanRemoveItem(object arg)
        {
            return billdetal != null && NotWaitCharge;
        }

        private void RemoveItemExec(object obj)
        {
            billdetals.Remove(billdetal);
            billdetal = null;
            for (int i = 0; i < billdetals.Count; i++)
            {
                billdetals[i].billdetaordernumber = i + 1;
            }
        }
        public ICommand editItemQuantity
        {
            get
            {
                return new RelayCommand(EditItemQuantityExec, CanEditItemQuantity);
            }
        }

        private bool CanEditItemQuantity(object arg)
        {
            // With no line selected the null-conditional gives null, the comparison is false, and
            // the command is disabled.
            return billdetal?.billdetaitemquantity > 0 && NotWaitCharge;
        }

        /// <summary>
        /// Edits the selected line's quantity in a modal dialog. Here item is the line's index,
        /// taken before the dialog opens and used by the save callback.
        /// </summary>
        private void EditItemQuantityExec(object obj)
        {
            var item = billdetals.IndexOf(billdetal);
            WindowEditQuantity wd = new WindowEditQuantity();
            wd.Owner = Application.Current.MainWindow;
            WindowEditQuantityVM VM = new WindowEditQuantityVM(wd);
            VM.SaveItemQuantity = new RelayCommand(obj2 => {
                billdetals[item].billdetaitemquantity = VM.itemQuantity;
                // The total is recomputed from scratch: quantity 4 at 12000 gives 48000.
                billdetals[item].billdetaitemtotalamount = (decimal)VM.itemQuantity * billdetal.billdetaitemprice;
                VM.wd?.Close();
            }, VM.CanSaveItemQuantity);
            wd.DataContext = VM;
            wd.ShowDialog();
            // ShowDialog blocks until the window closes, so totals are refreshed after a save or a
            // close without saving.
            Billdetals_CollectionChanged(null, null);
        }
        public ICommand payItems
        {
            get
            {
                return new RelayCommand(PayItemsExec, CanPayItems);
            }
        }

        /// <summary>
        /// Checks run in order. A picked but unadded item asks for confirmation, and a negative
        /// billchange or any zero-total line blocks payment. After that, the pay method decides
        /// between saving at once and showing a transfer QR to wait on. obj is compared as text, so
        /// only a parameter whose ToString is "True" prints.
        /// </summary>
        private void PayItemsExec(object obj)
        {
            var param = obj.ToString();
            if (item != null)
            {
                if (MessageBox.Show("Có Item đang được chọn \r\nBạn muốn tiếp tục thanh toán", "Cảnh báo", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    IsSoLuongFocused = !IsSoLuongFocused;
                    return;
                }
            }
            if (bill.billchange < 0)
            {
                MessageBox.Show("Số tiền khách trả chưa đủ", "Cảnh báo");
                IsKhachDuaFocused = !IsKhachDuaFocused;
            }
            else if (billdetals.Where(x => x.billdetaitemtotalamount == 0).Any()) MessageBox.Show("Có thuốc giá bằng 0", "Cảnh báo");
            else
            {
                bill.billuserid = Account.accountid;
                bill.billusername = Account.accountName;
                // Transfer path: nothing is saved here. The bill only stays locked until payCharge
                // or payChargeWithCustomAccount saves it, or cancel unlocks it.
                if (bill.invoicepaymethod == "Chuyển khoản")
                {
                    //Cấu hình banks
                    tb_bank tb_Bank = new tb_bank();
                    // Only bills from the web lookup carry a positive prescription id and use the
                    // first main bank. Other bills get a non-main bank chosen at random.
                    if (bill.billprescriptionid > 0)
                    {
                        var mainbanks = from x in banks where x.ismain == true select x;
                        if (mainbanks.Any()) { tb_Bank = mainbanks.First(); }
                        else
                        {
                            MessageBox.Show("Chưa cài đặt main bank cho tài khoản!!!");
                            // Returning here leaves the bill editable, with no QR shown.
                            NotWaitCharge = true;
                            return;
                        }
                    }
                    else
                    {
                        Random rnd = new Random();
                        var notmainbanks = from x in banks where x.ismain == false select x;
                        if (notmainbanks.Any())
                        {
                            var banksselect = notmainbanks.ToArray();
                            tb_Bank = banksselect[rnd.Next(0, banksselect.Length)];
                        }
                        else
                        {
                            MessageBox.Show("Chưa cài đặt bank cho tài khoản!!!");
                            NotWaitCharge = true;
                            return;
                        }
                    }
                    bill.billtransfer = bill.billtotalamount;
                    bill.invoicebanknumber = tb_Bank.banknumber;
                    bill.invoicebankcode = tb_Bank.bankcode;
                    // The key joins the current time, buyer, total, note and bank number with
                    // every line's code, quantity and total, and then the time again. It is hashed
                    // with SHA-256, cut to 15 characters and passed to getQRCode with the amount.
                    // The time makes the key differ on each attempt.
                    bill.billqrkey = $"{DateTime.Now}{bill.billbuyer}{bill.billbuyercode}{bill.billtotalamount}{bill.billnote}{bill.invoicebanknumber}";
                    foreach (var i in billdetals) { bill.billqrkey += $"{ i.billdetaitemcode}{i.billdetaitemquantity}{i.billdetaitemtotalamount}"; }
                    bill.billqrkey += $"{ DateTime.Now}";
                    bill.billqrkey = Crypt.sha256(bill.billqrkey);
                    if (bill.billqrkey.Length > 15) { bill.billqrkey = bill.billqrkey.Substring(0, 15); }
                    // This QR, holding the amount and key, is shown in the tab itself whatever
                    // display is chosen.
                    using (var qr = CusImg.GeneratorQR(tb_Bank.getQRCode(bill.billtotalamount, bill.billqrkey))) ImgQrCode = CusImg.BitmapToImageSource(qr);
                    switch (BanThuocModel.selectShowQr)
                    {
                        // monitor7inch sends the same QR to the second screen. If a payment is
                        // already waiting there, only a message appears, yet the bill is still
                        // locked below. Without QrBank the method returns before locking, leaving
                        // the tab QR shown.
                        case SelectShowQr.monitor7inch:
                            if (BanThuocModel.QrBank != null)
                            {
                                if (BanThuocModel.QrBank.waitPay()) { MessageBox.Show("Đang có đơn đang đợi thanh toán QR!!!"); }
                                else using (var qr = CusImg.GeneratorQR(tb_Bank.getQRCode(bill.billtotalamount, bill.billqrkey))) BanThuocModel.QrBank.setIMG(CusImg.CreateBitmap(qr));
                            }
                            else
                            {
                                MessageBox.Show("Lỗi hiển thị QR!!!");
                                return;
                            }
                            break;
                        // typec35 sends the bank's stored bankqr image, resized to the display,
                        // instead of the generated QR. If an image is already showing, only a
                        // message appears, and the bill is still locked.
                        case SelectShowQr.typec35:
                            if (BanThuocModel.aX206Service.showimage) { MessageBox.Show("Đang có đơn đang đợi thanh toán QR!!!"); }
                            else
                            {
                                using (var ms = new System.IO.MemoryStream(tb_Bank.bankqr))
                                using (var bitmap = new System.Drawing.Bitmap(ms))
                                {
                                    BanThuocModel.aX206Service.SetScreen(CusImg.imageToBytea(bitmap, BanThuocModel.aX206Service.DisplayWidth, BanThuocModel.aX206Service.DisplayHeight));
                                };
                            }

                            break;
                    }
                    // Locks editing and enables the charge commands; with any other selectShowQr
                    // value the QR appears only in the tab.
                    NotWaitCharge = false;
                }
                else
                {

                    // Default path: the bill and a snapshot of its lines are saved at once. A
                    // non-empty result means success, and its first row's billid feeds the print
                    // preview.
                    var result = tb_bill.insertBill(bill, billdetals.ToList());
                    if (result.Any())
                    {
                        if (param == "True")
                        {
                            DocBillPos documentSource = new DocBillPos(result.First().billid);
                            Dialog.WindowPrinterpriview windowPrinterpriview = new Dialog.WindowPrinterpriview(documentSource, true);
                            windowPrinterpriview.ShowDialog();
                        }
                        loadNew();
                    }
                    else
                    {
                        MessageBox.Show("Lỗi thêm hóa đơn");
                    }
                }
            }
        }

        /// <summary>
        /// Confirms a pending transfer. Enabled only while waiting, it saves the bill with
        /// billtransfer set to the total, clears the external display and starts a new bill. On
        /// failure the bill stays locked, so the user can retry or cancel.
        /// </summary>
        public ICommand payCharge
        {
            get
            {
                return new RelayCommand(obj => {
                    var param = obj.ToString();
                    bill.billtransfer = bill.billtotalamount;
                    var result = tb_bill.insertBill(bill, billdetals.ToList());
                    if (result.Any())
                    {
                        if (param== "True")
                        {
                            DocBillPos documentSource = new DocBillPos(result.First().billid);
                            Dialog.WindowPrinterpriview windowPrinterpriview = new Dialog.WindowPrinterpriview(documentSource, true);
                            windowPrinterpriview.ShowDialog();
                        }
                        switch(BanThuocModel.selectShowQr)
                        {
                            case SelectShowQr.monitor7inch:
                                BanThuocModel.QrBank.clearQR();
                                break;
                            case SelectShowQr.typec35:
                                BanThuocModel.aX206Service.WhiteScreen();
                                break;
                        }                        
                        loadNew();
                    }
                    else
                    {
                        MessageBox.Show("Lỗi thêm hóa đơn");
                        NotWaitCharge = false;
                    }
                }, arg => !NotWaitCharge);
            }
        }
        /// <summary>
        /// Like payCharge, but first lets the user pick another bank. The dialog's command receives
        /// the bank and its window as an object array and only overwrites the bill's bank number
        /// and code, leaving billqrkey and the shown QR as they were. The bill is saved only when
        /// the dialog reports true.
        /// </summary>
        public ICommand payChargeWithCustomAccount
        {
            get
            {
                return new RelayCommand(obj => {

                    WindowChoseBank WD = new WindowChoseBank();
                    WindowChoseBankVm VM = new WindowChoseBankVm(WD, new RelayCommand(
                        obj2 =>
                    {
                        object[] objs = (object[])obj2;
                        tb_bank bank = (tb_bank)objs[0];
                        Window window = objs[1] as Window;
                        bill.invoicebanknumber = bank.banknumber;
                        bill.invoicebankcode = bank.bankcode;
                        window?.Close();
                    }, arg => true));
                    WD.DataContext = VM;
                    if (WD.ShowDialog().Value)
                    {
                        var param = obj.ToString();
                        bill.billtransfer = bill.billtotalamount;
                        var result = tb_bill.insertBill(bill, billdetals.ToList());
                        if (result.Any())
                        {
                            if (param == "True")
                            {
                                DocBillPos documentSource = new DocBillPos(result.First().billid);
                                Dialog.WindowPrinterpriview windowPrinterpriview = new Dialog.WindowPrinterpriview(documentSource, true);
                                windowPrinterpriview.ShowDialog();
                            }
                            switch (BanThuocModel.selectShowQr)
                            {
                                case SelectShowQr.monitor7inch:
                                    BanThuocModel.QrBank.clearQR();
                                    break;
                                case SelectShowQr.typec35:
                                    BanThuocModel.aX206Service.WhiteScreen();
                                    break;
                            }
                            loadNew();
                        }
                        else
                        {
                            MessageBox.Show("Lỗi thêm hóa đơn");
                            NotWaitCharge = false;
                        }
                    } 
                }, arg => bill.billimportagentid > 0 && !string.IsNullOrEmpty(bill.billbuyer) && billdetals.Count > 0 && !NotWaitCharge);
            }
        }

        /// <summary>
        /// Payment needs an import agent, a buyer name, at least one line and no pending transfer.
        /// </summary>
        private bool CanPayItems(object arg)
        {
            return bill.billimportagentid > 0 && !string.IsNullOrEmpty(bill.billbuyer) && billdetals.Count > 0 && NotWaitCharge;
        }
        public ICommand cancelItems
        {
            get
            {
                return new RelayCommand(CancelItemsExec, CanCancelItems);
            }
        }

        private bool CanCancelItems(object arg) => true;

        /// <summary>
        /// While waiting, this only clears the display, drops the transfer and unlocks the bill,
        /// keeping its lines.
        /// Otherwise it discards the bill and starts a new one.
        /// </summary>
        private void CancelItemsExec(object obj)
        {
            if (!NotWaitCharge)
            {
                // Clears whichever external screen selectShowQr picked; other values have nothing
                // to clear.
                switch (BanThuocModel.selectShowQr)
                {
                    case SelectShowQr.monitor7inch:
                        BanThuocModel.QrBank.clearQR();
                        break;
                    case SelectShowQr.typec35:
                        BanThuocModel.aX206Service.WhiteScreen();
                        break;
                }
                bill.billtransfer = 0;
                ImgQrCode = null;
                NotWaitCharge = true;
            }
            else loadNew();
        }


        /// <summary>
        /// The view for this tab, created in the constructor; its DataContext is set only once it
        /// loads.
        /// </summary>
        public UCBanThuoc wd { get; private set; }
        public BanThuocViewModel(int _keystt)
        {
            TabName = "Bán hàng";
            key = _keystt;
            wd = new UCBanThuoc();
            wd.Loaded += Wd_Loaded;
            apiHost = Application.Current.Properties["ApiHost"].ToString();

            //Mầu khởi tạo cho tab
            TabItemColorBG = (Brush)FindResource.Find("SecundaryBlue");
            TabItemColor = (Brush)FindResource.Find("PrimaryBlue");


            // Adds, removes and clears on the lines now recompute totals; in-place edits call the
            // handler directly.
            billdetals.CollectionChanged += Billdetals_CollectionChanged;
        }

        /// <summary>
        /// Runs once, because the handler unsubscribes itself; later Loaded events, which WPF
        /// raises again when the view re-enters the tree, do not reset the bill.
        /// </summary>
        private void Wd_Loaded(object sender, RoutedEventArgs e)
        {
            wd.DataContext = this;
            IsItemFocused = !IsItemFocused;
            loadNew();
            wd.Loaded -= Wd_Loaded;
        }
        /// <summary>
        /// Starts a fresh bill. The new bill is created before the lines are cleared, so the Clear
        /// event writes a zero total into it. Customer and doctor default to the first of their
        /// lists when any exist, and the pay method to the value that saves without a QR.
        /// </summary>
        private void loadNew()
        {
            NotWaitCharge = true;
            TabItemColor = (Brush)FindResource.Find("PrimaryBlue");
            ImgQrCode = null;
            item = null;
            bill = new tb_bill();
            BillEHCString = "";
            billdetals.Clear();
            soluongString = "";
            if (customers.Any())
            {
                customer = customers.First();
            }
            if (docters.Any())
            {
                docter = docters.First();
            }
            bill.invoicepaymethod = "Tiền mặt";

            //Tự động focus mỗi khi bắt đầu ban.
            IsItemFocused = !IsItemFocused;
        }
        /// <summary>
        /// Sums line totals into the bill and picks the tab colour by whether any lines exist.
        /// Words come from the total cast to int, which drops decimals, so 12500.75 is worded as
        /// 12500. A total above int.MaxValue, e.g. 2,500,000,000, gets "can't convert" instead.
        /// </summary>
        private void Billdetals_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (billdetals != null)
            {
                TabItemColor = billdetals.Count > 0 ? (Brush)FindResource.Find("SecundaryCyan") : (Brush)FindResource.Find("PrimaryBlue");
                bill.billtotalamount = billdetals.Sum(x => x.billdetaitemtotalamount);
                if (bill.billtotalamount > int.MaxValue) bill.billtotalamountinwords = "can't convert";
                else
                bill.billtotalamountinwords = Money.AmountInWords((int)bill.billtotalamount);
            }
            else
            {
                bill.billtotalamount = 0;
                bill.billtotalamountinwords = "";
            }
            // TotalAmout mirrors the bill total in both branches.
            TotalAmout = bill.billtotalamount;
        }
    }
}
