/*
 * Runs a combined return-and-sale counter screen: return lines gather in billdetalsReturn for
 * billReturn, sale lines gather in the inherited billdetals for bill, and each collection's change
 * handler recomputes its bill total, the total in words and the net TotalAmout. The view model
 * creates its own UCTraThuoc and becomes its DataContext on first load. When the sale method is
 * "Tiền mặt", payItemsReturn commits at once: it stores the return bill, then the sale bill, opens
 * a print preview and resets through loadNew. For "Chuyển khoản" it instead shows a bank QR and
 * clears NotWaitCharge, which locks adding and payItemsReturn and unlocks payCharge and
 * payChargeWithCustomAccount; these commit the same way and then clear the QR through
 * CancelItemsExec. NotWaitCharge is the gate that every command's can-execute reads except
 * CancelItems, which is the way out of the waiting state.
 */
using medicine.DataContext;
using medicine.Document;
using medicine.Dialog;
using medicine.MVVM.Model;
using medicine.Resources;

using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace medicine.MVVM.ViewModel
{
    
    /// <summary>
    /// Builds on BanThuocModel for the sale side (bill, billdetals, item, soluong, NotWaitCharge)
    /// and adds a parallel set of return-side members that end with "Return".
    /// </summary>
    internal class TraThuocViewModel : BanThuocModel
    {
        #region Function

            /// <summary>
            /// Header of the return bill; its totals are written by
            /// BilldetalsReturn_CollectionChanged, and its buyer, agent and user fields are copied
            /// from bill only at payment time.
            /// </summary>
            private tb_bill _BillReturn;
            public tb_bill billReturn
            {
                get => _BillReturn;
                set { SetProperty(ref _BillReturn, value); }
            }
        
            /// <summary>
            /// Totals follow this collection only through the handler the constructor attaches to
            /// the instance it creates, which is why loadNew clears this list instead of replacing
            /// it.
            /// </summary>
            private ObservableCollection<tb_billdetal> _BilldetalsReturn;
            public ObservableCollection<tb_billdetal> billdetalsReturn
            {
                get => _BilldetalsReturn;
                set { SetProperty(ref _BilldetalsReturn, value); }
            }

            private bool _IsSoLuongReturnFocused = false;
            /// <summary>
            /// Callers flip this flag instead of setting it to true, so each focus request changes
            /// the value even when the last request left it true.
            /// </summary>
            public bool IsSoLuongReturnFocused
            {
                get => _IsSoLuongReturnFocused;
                set { SetProperty(ref _IsSoLuongReturnFocused, value); }
            }

            private bool _IsItemReturnFocused = false;
            private tb_item _ItemReturn;
            private string _SoluongStringReturn;
            private int _SoluongReturn;

            public bool IsItemReturnFocused
            {
                get => _IsItemReturnFocused;
                set { SetProperty(ref _IsItemReturnFocused, value); }
            }
            /// <summary>
            /// Choosing a return item checks whether it may be returned, loads its current price
            /// and moves focus to the return quantity; assigning null only clears the selection.
            /// </summary>
            public tb_item itemReturn
            {
                get => _ItemReturn;
                set { SetProperty(ref _ItemReturn, value); 
                    if (value != null)
                    {
                        // Accounts with accounttype 1 or 2 may return any item; for higher types
                        // an item whose itemcanreturn is false is refused and the selection is
                        // cleared by writing the field directly, which skips this setter's logic.
                        if (Account.accounttype > 2 && !value.itemcanreturn)
                        {
                            MessageBox.Show("Thuốc không được hoàn  trả!!!", "Cảnh báo");
                            SetProperty(ref _ItemReturn, null);
                        }
                        else
                        {
                            // The price is written into the selected item object itself, so
                            // AddItemReturnExec prices the new line from this freshly loaded
                            // value.
                            itemReturn.itemprice = tb_itemprice.getPriceItem(value.itemid);
                            IsSoLuongReturnFocused = !IsSoLuongReturnFocused;
                        }
                    }
                }
            }

            /// <summary>
            /// Keeps the numeric soluongReturn in step with the text box: "12" gives 12, while ""
            /// or "abc" gives 0, which disables AddItemReturn through CanAddItemReturn.
            /// </summary>
            public string soluongStringReturn 
            { 
                get => _SoluongStringReturn;
                set { SetProperty(ref _SoluongStringReturn, value);
                    if (int.TryParse(value, out int result))
                    {
                        soluongReturn = result;
                    }
                    else
                    {
                        soluongReturn = 0;
                    }            
                } 
            }
            public int soluongReturn { get => _SoluongReturn; set { SetProperty(ref _SoluongReturn, value); } }

            #endregion
            /// <summary>
            /// The view is created and owned by this view model; callers host wd rather than
            /// building their own UCTraThuoc.
            /// </summary>
            public View.UCTraThuoc wd { get; private set; }
            /// <summary>
            /// _keystt is stored in the inherited key. The inherited billdetals must already exist
            /// here, because its change event is subscribed.
            /// </summary>
            public TraThuocViewModel(int _keystt)
            {
                key = _keystt;
                TabName = "Trả thuốc";
                wd = new View.UCTraThuoc();
                // DataContext binding and the first reset wait for Loaded, when the visual tree of
                // the control exists.
                wd.Loaded += Wd_Loaded;
                TabItemColorBG = (Brush)FindResource.Find("SecundaryBlue");
                TabItemColor = (Brush)FindResource.Find("PrimaryBlue");
                billdetalsReturn = new ObservableCollection<tb_billdetal>();
                billReturn = new tb_bill();
                // Both handlers recompute the same TotalAmout, so a change to either list keeps
                // the net amount current.
                billdetals.CollectionChanged += Billdetals_CollectionChanged;
                billdetalsReturn.CollectionChanged += BilldetalsReturn_CollectionChanged;
            }

            private void Wd_Loaded(object sender, RoutedEventArgs e)
            {
                wd.DataContext = this;
                IsItemReturnFocused = !IsItemReturnFocused;
                loadNew();
                // WPF raises Loaded again whenever the control re-enters a visual tree, so
                // unsubscribing limits the reset and DataContext setup to the first load.
                wd.Loaded -= Wd_Loaded;
            }

            /// <summary>
            /// Also called directly with nulls after an existing line's quantity is changed in
            /// place, because editing an element does not raise CollectionChanged.
            /// </summary>
            private void BilldetalsReturn_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (billdetalsReturn != null)
                {
                    if (billdetalsReturn.Count > 0)
                    {
                        // The tab turns cyan once a line exists and stays that way until loadNew
                        // sets it back to PrimaryBlue.
                        TabItemColor = (Brush)FindResource.Find("SecundaryCyan");
                    }
                    billReturn.billtotalamount = billdetalsReturn.Sum(x => x.billdetaitemtotalamount);
                    // The cast to int drops any fractional part before the amount is put into
                    // words.
                    billReturn.billtotalamountinwords = Money.AmountInWords((int)billReturn.billtotalamount);
                }
                else
                {
                    billReturn.billtotalamount = 0;
                    billReturn.billtotalamountinwords = "";
                }
                // Net amount is sale total minus return total, for example 150000 − 50000 =
                // 100000; it goes negative when returns outweigh sales.
                TotalAmout = bill.billtotalamount - billReturn.billtotalamount;
            }

            /// <summary>
            /// Mirror of the return handler for the sale list, with the same in-place edit case
            /// from AddItemExec.
            /// </summary>
            private void Billdetals_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (billdetals != null)
                {
                    if (billdetals.Count > 0)
                    {
                        TabItemColor = (Brush)FindResource.Find("SecundaryCyan");
                    }
                    bill.billtotalamount = billdetals.Sum(x => x.billdetaitemtotalamount);
                    bill.billtotalamountinwords = Money.AmountInWords((int)bill.billtotalamount);
                }
                else
                {
                    bill.billtotalamount = 0;
                    bill.billtotalamountinwords = "";
                }
                TotalAmout = bill.billtotalamount - billReturn.billtotalamount;
            }

            #region Function
            private void loadNew()
            {
                // Leaves the waiting state, so adding and paying work again on a fresh screen; the
                // QR on the customer display is cleared by CancelItemsExec.
                NotWaitCharge = true;
                TabItemColor = (Brush)FindResource.Find("PrimaryBlue");
                itemReturn = null;
                item = null;
                // The bills are replaced before the lists are cleared, so the Reset events raised
                // by Clear write zero totals into the new bill objects rather than the old ones.
                bill = new tb_bill();
                billReturn = new tb_bill();

                billdetals.Clear();
                billdetalsReturn.Clear();
                soluongString = "";
                soluongStringReturn = "";

                // Customer and doctor default to the first entries of the inherited lists and are
                // left unchanged when those lists are empty.
                if (customers.Any())
                {
                    customer = customers.First(); 
                }
                if (docters.Any())
                {
                    docter = docters.First();
                }
                // A new sale starts as "Tiền mặt", which is the method the cash-sufficiency check
                // in PayItemsReturnExec applies to.
                bill.invoicepaymethod = "Tiền mặt";
                IsItemReturnFocused = !IsItemReturnFocused;
            }
            #endregion
            #region AddItem
            public ICommand AddItem { get => new RelayCommand(AddItemExec, CanAddItem); }
            /// <summary>
            /// Merges by itemid: if a line already holds the item, its quantity and amount grow;
            /// otherwise a new line is appended.
            /// </summary>
            private void AddItemExec(object state)
            {
                int i;
                for (i = 0; i < billdetals.Count; i++)
                {
                    if (billdetals[i].billdetaitemid == item.itemid)
                    {
                        // The added amount uses the line's stored price, not item.itemprice: a
                        // line with quantity 2 at 10000 (20000) plus 3 more becomes 5 and 50000.
                        billdetals[i].billdetaitemquantity += soluong;
                        billdetals[i].billdetaitemtotalamount += soluong * billdetals[i].billdetaitemprice;
                        // The in-place edit raises no collection event, so the totals handler is
                        // invoked by hand.
                        Billdetals_CollectionChanged(null, null);
                        break;
                    }
                }
                // The loop index equals Count only when no line matched, since a match exits
                // through break earlier.
                if (i == billdetals.Count)
                {
                    // New lines are numbered Count + 1, and items that cannot be returned get "
                    // (*)" appended to their name on the bill.
                    billdetals.Add(new tb_billdetal
                    {
                        billdetaordernumber = i + 1,
                        billdetaitemid = item.itemid,
                        billdetaitemcode = item.itemcode,
                        billdetaitemname = item.itemcanreturn ? item.itemname : item.itemname + " (*)",
                        billdetaitemunit = item.itemunit,
                        billdetaitemquantity = soluong,
                        billdetaitemprice = item.itemprice,
                        billdetaitemtotalamount = soluong * item.itemprice
                    });
                }

                // Clears the quantity and selection so the next item starts empty, then flips
                // focus back to the item box.
                soluongString = "";
                item = null;
                IsItemFocused = !IsItemFocused;
            }
            /// <summary>
            /// Adding requires a positive quantity and a selected item, and is blocked while a QR
            /// payment is pending.
            /// </summary>
            private bool CanAddItem(object state)
            {
                return soluong > 0 && item != null && NotWaitCharge;
            }
            #endregion
            public ICommand AddItemReturn { get => new RelayCommand(AddItemReturnExec, CanAddItemReturn); }
            /// <summary>
            /// Same merge-or-append logic as AddItemExec for the return list, using the price
            /// loaded by the itemReturn setter and without the " (*)" name marker.
            /// </summary>
            private void AddItemReturnExec(object state)
            {
                int i;
                for (i = 0; i < billdetalsReturn.Count; i++)
                {
                    if (billdetalsReturn[i].billdetaitemid == itemReturn.itemid)
                    {
                        billdetalsReturn[i].billdetaitemquantity += soluongReturn;
                        billdetalsReturn[i].billdetaitemtotalamount += soluongReturn * billdetalsReturn[i].billdetaitemprice;
                        BilldetalsReturn_CollectionChanged(null, null);
                        break;
                    }
                }
                if (i == billdetalsReturn.Count)
                {
                    billdetalsReturn.Add(new tb_billdetal
                    {
                        billdetaordernumber = i + 1,
                        billdetaitemid = itemReturn.itemid,
                        billdetaitemcode = itemReturn.itemcode,
                        billdetaitemname = itemReturn.itemname,
                        billdetaitemunit = itemReturn.itemunit,
                        billdetaitemquantity = soluongReturn,
                        billdetaitemprice = itemReturn.itemprice,
                        billdetaitemtotalamount = soluongReturn * itemReturn.itemprice
                    });
                }
                soluongStringReturn = "";
                itemReturn = null;
                IsItemReturnFocused = !IsItemReturnFocused;
            }
            private bool CanAddItemReturn(object state)
            {
                // Mirrors CanAddItem for the return side, including the lock while a QR payment is
                // pending.
                return soluongReturn > 0 && itemReturn != null && NotWaitCharge;
            }
            #region CancelItems
            public ICommand CancelItems { get => new RelayCommand(CancelItemsExec, CanCancelItems); }
            /// <summary>
            /// Cancelling is always allowed, since it is the only way to leave the waiting state
            /// without paying.
            /// </summary>
            private bool CanCancelItems(object arg)
            {
                return true;
            }
            private void CancelItemsExec(object obj)
            {
                // A QR is on a display only while NotWaitCharge is false, so only then is the
                // selected display cleared before the reset.
                if (!NotWaitCharge)
                {
                    switch (selectShowQr)
                    {
                        case SelectShowQr.monitor7inch:
                            QrBank.clearQR();
                            break;

                        case SelectShowQr.typec35:
                            aX206Service.WhiteScreen();
                            break;
                        default: break;
                    }
                }
                loadNew();
            }
            #endregion
            #region PayItemsReturn Command
            public ICommand payItemsReturn { get => new RelayCommand(PayItemsReturnExec, CanPayReturnItems); }
            /// <summary>
            /// Validates the payment, then either commits a "Tiền mặt" sale immediately or starts a
            /// QR transfer and waits for payCharge or payChargeWithCustomAccount.
            /// </summary>
            private void PayItemsReturnExec(object obj)
            {
                // An item that is chosen but not yet added would be left off the bill; on Cancel,
                // focus goes to the quantity box of whichever side holds the selection.
                if (itemReturn != null || item != null)
                {
                    if (MessageBox.Show("Có Item đang được chọn \r\nBạn muốn tiếp tục thanh toán",
                    "Cảnh báo", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                        if (itemReturn != null) IsSoLuongReturnFocused = !IsSoLuongReturnFocused; else IsSoLuongFocused = !IsSoLuongFocused;
                        return;
                    }
                }
                // Return credit plus cash must cover the sale: sale 150000, return 50000 and cash
                // 90000 gives −10000 and is refused, while cash 100000 gives 0 and passes. Only
                // "Tiền mặt" is checked here.
                if (billReturn.billtotalamount + bill.billcash - bill.billtotalamount < 0 && bill.invoicepaymethod == "Tiền mặt")
                {
                    MessageBox.Show("Số tiền khách trả chưa đủ", "Cảnh báo");
                    IsKhachDuaFocused = !IsKhachDuaFocused;
                }
                else
                {
                    // The return bill takes its buyer and agent details from the sale bill, so
                    // both stored bills carry the same customer.
                    billReturn.billbuyercode = bill.billbuyercode;
                    billReturn.billbuyerage = bill.billbuyerage;
                    billReturn.billbuyer = bill.billbuyer;
                    billReturn.billaddress = bill.billaddress;
                    billReturn.billphonenumber = bill.billphonenumber;
                    billReturn.billimportagentid = bill.billimportagentid;
                    billReturn.billimportagentname = bill.billimportagentname;
                    billReturn.billimportagentgroupid = bill.billimportagentgroupid;
                    billReturn.billimportagentgroupname = bill.billimportagentgroupname;
                    billReturn.billuserid = Account.accountid;
                    billReturn.billusername = Account.accountName;
                    billReturn.isreturn = true;
                    // The return bill is always recorded as "Tiền mặt", whatever method the sale
                    // uses.
                    billReturn.invoicepaymethod = "Tiền mặt";
                    if (bill.invoicepaymethod == "Chuyển khoản")
                    {
                        // If return credit plus cash already exceeds the sale, there is nothing to
                        // transfer; choosing OK switches to "Tiền mặt" and puts focus on the cash
                        // input without committing, so the user pays again.
                        if (billReturn.billtotalamount + bill.billcash - bill.billtotalamount > 0)
                        {
                            if(MessageBox.Show("Khách thừa tiền, không được chọn phương thức chuyển khoản \r\n Bạn muốn chuyển về trả tiền mặt???","Cảnh báo",MessageBoxButton.OKCancel) ==MessageBoxResult.OK)
                            {
                                bill.invoicepaymethod = "Tiền mặt";
                                IsKhachDuaFocused = !IsKhachDuaFocused;
                            }
                            else return;
                        }
                        else
                        {
                            var random = new Random();
                            // A bank is picked at random from those whose ismain is false; its
                            // number and code go onto the sale bill before the QR is shown.
                            var bankactive = banks.Where(x => !x.ismain);
                            if (bankactive.Any())
                            {
                                var bankarray = bankactive.ToArray();
                                var bank = bankarray[random.Next(0, bankarray.Length)];
                                bill.invoicebanknumber = bank.banknumber;
                                bill.invoicebankcode = bank.bankcode;
                                switch (selectShowQr)
                                {
                                    case SelectShowQr.monitor7inch:
                                        if (QrBank != null)
                                        {
                                            // Only one pending QR is allowed per display; an
                                            // existing wait stops this payment before any state
                                            // changes except the bank fields.
                                            if (QrBank.waitPay()) { MessageBox.Show("Đang có đơn đang đợi thanh toán QR!!!"); return; }
                                            QrBank.setIMG(bank.bankqr);
                                        }
                                        else
                                        {
                                            MessageBox.Show("Lỗi hiển thị QR!!!");
                                            return;
                                        }
                                        break;
                                    case SelectShowQr.typec35:
                                        if (aX206Service.showimage) { MessageBox.Show("Đang có đơn đang đợi thanh toán QR!!!"); return; }
                                        // The stored QR bytes are decoded into a bitmap and
                                        // converted by CusImg.imageToBytea to the display's width
                                        // and height before being sent.
                                        using (var ms = new System.IO.MemoryStream(bank.bankqr))
                                        using (var bitmap = new System.Drawing.Bitmap(ms))
                                        {
                                            aX206Service.SetScreen(CusImg.imageToBytea(bitmap, aX206Service.DisplayWidth, aX206Service.DisplayHeight));
                                        }
                                        break;
                                    default: break;
                                }
                            }
                            else
                            {
                                // Without a non-main bank no QR can be shown, so the screen stays
                                // in the ready state and nothing is committed.
                                MessageBox.Show("Chưa cài đặt bank cho tài khoản!!!");
                                NotWaitCharge = true;
                                return;
                            }
                            bill.invoicepaymethod = "Tiền mặt/ Chuyển khoản";
                            // The transfer amount is the sale total minus the return total, for
                            // example 150000 − 50000 = 100000.
                            bill.billtransfer = bill.billtotalamount - billReturn.billtotalamount;
                            // From here adding and this command are disabled and the two charge
                            // commands are enabled, until a charge or CancelItems completes.
                            NotWaitCharge = false;
                        }
                    }
                    else
                    {
                        // The return bill is stored first; if insertBill returns nothing, an error
                        // is shown and the screen keeps its contents.
                        var returnResult = tb_bill.insertBill(billReturn, billdetalsReturn.ToList());
                        if (!returnResult.Any())
                        {
                            MessageBox.Show("Lỗi thêm hóa đơn trả");
                        }
                        else
                        {
                            // With no sale lines only the return bill is stored and printed, using
                            // 0 as the second bill id.
                            if (billdetals.Count > 0)
                            {
                                bill.billuserid = Account.accountid;
                                bill.billusername = Account.accountName;
                                // The sale bill is stored with the return credit added to
                                // billcash, then restored: cash 100000 and return 50000 are stored
                                // as 150000 and go back to 100000 in memory.
                                bill.billcash += billReturn.billtotalamount;
                                var saleResult = tb_bill.insertBill(bill, billdetals.ToList());
                                bill.billcash -= billReturn.billtotalamount;
                                if (saleResult.Any())
                                {
                                    DocBillPos docBillPos = new DocBillPos(saleResult.First().billid, returnResult.First().billid);
                                    WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                    printpreview.ShowDialog();
                                }
                                else
                                {
                                    // At this point the return bill is already stored, so the
                                    // preview shows it alone and the screen is still reset below.
                                    MessageBox.Show("Hóa đơn trả đã xong, lỗi hóa đơn bán!! \r\n(Chú ý không trả lại nữa chỉ thêm bán)");
                                    DocBillPos docBillPos = new DocBillPos(returnResult.First().billid, 0);
                                    WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                    printpreview.ShowDialog();
                                }
                            }
                            else
                            { 
                                DocBillPos docBillPos = new DocBillPos(returnResult.First().billid, 0);
                                WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                printpreview.ShowDialog();
                            }
                            // The reset runs only after a successful return insert; a failed one
                            // leaves everything for another attempt.
                            loadNew();
                        }
                    }                                      
                }                
            }
            #endregion
            #region PayCharge Command
            /// <summary>
            /// Completes a pending QR transfer: it stores the bills exactly as the cash path does,
            /// then CancelItemsExec clears the QR and resets. Totals are not checked again here.
            /// </summary>
            public ICommand payCharge
            {
                get => new RelayCommand(obj => {
                    var returnResult = tb_bill.insertBill(billReturn, billdetalsReturn.ToList());
                    if (!returnResult.Any())
                    {
                        MessageBox.Show("Lỗi thêm hóa đơn trả");
                    }
                    else
                    {
                        if (billdetals.Count > 0)
                        {
                            bill.billuserid = Account.accountid;
                            bill.billusername = Account.accountName;
                            bill.billcash += billReturn.billtotalamount;
                            var saleResult = tb_bill.insertBill(bill, billdetals.ToList());
                            bill.billcash -= billReturn.billtotalamount;
                            if (saleResult.Any())
                            {
                                DocBillPos docBillPos = new DocBillPos(saleResult.First().billid, returnResult.First().billid);
                                WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                printpreview.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show("Hóa đơn trả đã xong, lỗi hóa đơn bán!! \r\n(Chú ý không trả lại nữa chỉ thêm bán)");
                                DocBillPos docBillPos = new DocBillPos(returnResult.First().billid, 0);
                                WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                printpreview.ShowDialog();
                            }
                        }
                        else
                        {
                            DocBillPos docBillPos = new DocBillPos(returnResult.First().billid, 0);
                            WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                            printpreview.ShowDialog();
                        }
                        CancelItemsExec(null);
                    }
                }, arg => !NotWaitCharge); }
            #endregion
            #region PayChargeWithCustomAccount Command
            public ICommand payChargeWithCustomAccount
            {
                // Lets the user pick the receiving bank by hand; the callback receives an object
                // array holding the bank and the dialog window, writes the bank number and code
                // onto the sale bill and closes the window. The bills are committed only when
                // ShowDialog returns true. Executable under the same customer and return-line
                // rules as payItemsReturn, but only while a QR payment is pending.
                get => new RelayCommand(obj => {
                    WindowChoseBank windowChoseBank =new WindowChoseBank();
                    WindowChoseBankVm windowChoseBankVm =new WindowChoseBankVm(windowChoseBank, new RelayCommand(obj2 =>
                    {
                        object[] array = (object[])obj2;
                        tb_bank tb_Bank = (tb_bank)array[0];
                        Window window = array[1] as Window;
                        bill.invoicebanknumber = tb_Bank.banknumber;
                        bill.invoicebankcode = tb_Bank.bankcode;
                        window?.Close();
                     }, arg => true));
                    windowChoseBank.DataContext = windowChoseBankVm;
                    if (windowChoseBank.ShowDialog().Value)
                    {
                        var returnResult = tb_bill.insertBill(billReturn, billdetalsReturn.ToList());
                        if (!returnResult.Any())
                        {
                            MessageBox.Show("Lỗi thêm hóa đơn trả");
                        }
                        else
                        {
                            if (billdetals.Count > 0)
                            {
                                bill.billuserid = Account.accountid;
                                bill.billusername = Account.accountName;
                                bill.billcash += billReturn.billtotalamount;
                                var saleResult = tb_bill.insertBill(bill, billdetals.ToList());
                                bill.billcash -= billReturn.billtotalamount;
                                if (saleResult.Any())
                                {
                                    DocBillPos docBillPos = new DocBillPos(saleResult.First().billid, returnResult.First().billid);
                                    WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                    printpreview.ShowDialog();
                                }
                                else
                                {
                                    MessageBox.Show("Hóa đơn trả đã xong, lỗi hóa đơn bán!! \r\n(Chú ý không trả lại nữa chỉ thêm bán)");
                                    DocBillPos docBillPos = new DocBillPos(returnResult.First().billid, 0);
                                    WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                    printpreview.ShowDialog();
                                }
                            }
                            else
                            {
                                DocBillPos docBillPos = new DocBillPos(returnResult.First().billid, 0);
                                WindowPrinterpriview printpreview = new WindowPrinterpriview(docBillPos, true);
                                printpreview.ShowDialog();
                            }
                            CancelItemsExec(null);
                        }
                    }
                }, arg => bill.billimportagentid> 0 && !string.IsNullOrEmpty(bill.billbuyer) && billdetalsReturn.Count > 0 && !NotWaitCharge); }
            #endregion
            /// <summary>
            /// Paying requires an agent id above zero, a buyer name and at least one return line;
            /// sale lines are optional. Paying is blocked while a QR payment is pending.
            /// </summary>
            private bool CanPayReturnItems(object arg)
            {
                return  bill.billimportagentid > 0 && !string.IsNullOrEmpty(bill.billbuyer) && billdetalsReturn.Count > 0 && NotWaitCharge;
            }
    }
}
