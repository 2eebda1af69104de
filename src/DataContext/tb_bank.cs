/*
 * Holds one bank account row with change notification for binding, loads a user's rows from
 * tb_bank, and builds the payment QR text. getQRCode nests fields built by field (id, two-digit
 * length, value) and ends with a CRC-16 computed over everything before the checksum digits.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace medicine.DataContext
{
   /// <summary>
   /// A bank account of a user: bankcode is the bank's 6-digit BIN, bankqr the bank's own static
   /// QR image.
   /// </summary>
   public class tb_bank : INotifyPropertyChanged
   {
      private int _bankid;
      private int _userid;
      private string _bankcode;
      private string _banknumber;
      private string _bankname;
      private byte[] _bankqr;
      private bool _ismain;

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// CallerMemberName fills in the property's name, so each setter raises the event for itself.
      /// </summary>
      protected void OnPropertyChanged([CallerMemberName]string name = null)
      {
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
      }

      public int bankid
      {
         get { return _bankid; }
         set
         {
            _bankid = value;
            this.OnPropertyChanged();
         }
      }

      public int userid
      {
         get { return _userid; }
         set
         {
            _userid = value;
            this.OnPropertyChanged();
         }
      }

      public string bankcode
      {
         get { return _bankcode; }
         set
         {
            _bankcode = value;
            this.OnPropertyChanged();
         }
      }

      public string banknumber
      {
         get { return _banknumber; }
         set
         {
            _banknumber = value;
            this.OnPropertyChanged();
         }
      }

      public string bankname
      {
         get { return _bankname; }
         set
         {
            _bankname = value;
            this.OnPropertyChanged();
         }
      }

      public byte[] bankqr
      {
         get { return _bankqr; }
         set
         {
            _bankqr = value;
            this.OnPropertyChanged();
         }
      }

      public bool ismain
      {
         get { return _ismain; }
         set
         {
            _ismain = value;
            this.OnPropertyChanged();
         }
      }

      public static IEnumerable<tb_bank> getBanks(int userid)
      {
         string sql = @"SELECT * FROM tb_bank WHERE userid = @userid ORDER BY bankid;";
         IEnumerable<tb_bank> data;
         // When query returns false, the caller gets an empty list, never null.
         if (dcBanThuoc.query<tb_bank>(sql, out data, new { userid = userid }))
         {
            // ToList copies the rows into a list.
            return data.ToList();
         }
         return new List<tb_bank>();
      }

      /// <summary>
      /// The VietQR (EMVCo) text that a banking app scans to pay amount đồng to this account with
      /// content as the transfer message.
      /// </summary>
      public string getQRCode(decimal amount, string content)
      {
         // Placed inside field 38 as its sub-field 01: the bank BIN under 00, the account number
         // under 01.
         string beneficiary = field("00", bankcode) + field("01", banknumber);
         // Ids are two-digit tags, and each field adds its value's length as two digits:
         // field("58", "VN") gives "5802VN", and an amount of 150000 gives "5406150000". "6304" is
         // the checksum's own id and length, which the CRC must cover.
         string qr = field("00", "01") + field("01", "12")
            + field("38", field("00", "A000000727") + field("01", beneficiary) + field("02", "QRIBFTTA"))
            + field("53", "704")
            + field("54", amount.ToString("0", CultureInfo.InvariantCulture))
            + field("58", "VN")
            + field("62", field("08", content))
            + "6304";
         // X4 writes the CRC as four uppercase hex digits, filling the four characters that 6304
         // announced.
         return qr + crc16(qr).ToString("X4");
      }

      private static string field(string id, string value)
      {
         // Length counts the characters of value: field("53", "704") gives "5303704".
         return id + value.Length.ToString("00") + value;
      }

      /// <summary>
      /// CRC-16/CCITT-FALSE: polynomial 0x1021, start 0xFFFF.
      /// </summary>
      private static ushort crc16(string text)
      {
         ushort crc = 0xFFFF;
         foreach (byte b in Encoding.UTF8.GetBytes(text))
         {
            // The next byte goes into the high half of the register.
            crc ^= (ushort)(b << 8);
            for (int i = 0; i < 8; i++)
               crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
         }
         return crc;
      }
   }
}
