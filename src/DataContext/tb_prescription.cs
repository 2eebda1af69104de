/*
 * Models one prescription header from tb_prescription: patient details, doctor details, and the
 * list of prescribed items. Every setter raises PropertyChanged, so bound views refresh. selectPre
 * fills objects by matching column names to property names through Dapper. The detail lines come
 * from tb_prescriptiondetal, and selectPre does not load them into Medicines.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;

namespace medicine.DataContext
{
   public class tb_prescription : INotifyPropertyChanged
   {
      private int _prescriptionid;
      private string _prescriptioncode;
      private DateTime _prescriptiondate;
      /// <summary>
      /// Patient code is stored as an int, while doctorcode is a string.
      /// </summary>
      private int _patientcode;
      private string _patientname;
      private string _patientaddress;
      /// <summary>
      /// Age is free text, kept separately from patientbirthdayyear, and nothing here keeps the two
      /// consistent.
      /// </summary>
      private string _patientage;
      private string _patientdiagnose;
      private int _patientbirthdayyear;
      private string _doctorcode;
      private string _doctorname;
      private string _doctornote;
      private int _doctorroomid;
      private string _patientgender;
      /// <summary>
      /// Weight is a double, so fractional values are kept.
      /// </summary>
      private double _patientweight;
      private int _doctorid;
      private string _doctordepartmentname;


      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged([CallerMemberName]string name = null)
      {
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
      }

      public int prescriptionid
      {
         get { return _prescriptionid; }
         set
         {
            _prescriptionid = value;
            this.OnPropertyChanged();
         }
      }

      public string prescriptioncode
      {
         get { return _prescriptioncode; }
         set
         {
            _prescriptioncode = value;
            this.OnPropertyChanged();
         }
      }

      public DateTime prescriptiondate
      {
         get { return _prescriptiondate; }
         set
         {
            _prescriptiondate = value;
            this.OnPropertyChanged();
         }
      }

      public int patientcode
      {
         get { return _patientcode; }
         set
         {
            _patientcode = value;
            this.OnPropertyChanged();
         }
      }

      public string patientname
      {
         get { return _patientname; }
         set
         {
            _patientname = value;
            this.OnPropertyChanged();
         }
      }

      public string patientaddress
      {
         get { return _patientaddress; }
         set
         {
            _patientaddress = value;
            this.OnPropertyChanged();
         }
      }

      public string patientage
      {
         get { return _patientage; }
         set
         {
            _patientage = value;
            this.OnPropertyChanged();
         }
      }

      public string patientdiagnose
      {
         get { return _patientdiagnose; }
         set
         {
            _patientdiagnose = value;
            this.OnPropertyChanged();
         }
      }

      public int patientbirthdayyear
      {
         get { return _patientbirthdayyear; }
         set
         {
            _patientbirthdayyear = value;
            this.OnPropertyChanged();
         }
      }

      
      public string doctorcode
      {
         get { return _doctorcode; }
         set
         {
            _doctorcode = value;
            this.OnPropertyChanged();
         }
      }

      public string doctorname
      {
         get { return _doctorname; }
         set
         {
            _doctorname = value;
            this.OnPropertyChanged();
         }
      }

      public string doctornote
      {
         get { return _doctornote; }
         set
         {
            _doctornote = value;
            this.OnPropertyChanged();
         }
      }

      public int doctorroomid
      {
         get { return _doctorroomid; }
         set
         {
            _doctorroomid = value;
            this.OnPropertyChanged();
         }
      }

      public string patientgender
      {
         get { return _patientgender; }
         set
         {
            _patientgender = value;
            this.OnPropertyChanged();
         }
      }

      public double patientweight
      {
         get { return _patientweight; }
         set
         {
            _patientweight = value;
            this.OnPropertyChanged();
         }
      }

      public int doctorid
      {
         get { return _doctorid; }
         set
         {
            _doctorid = value;
            this.OnPropertyChanged();
         }
      }

      public string doctordepartmentname
      {
         get { return _doctordepartmentname; }
         set
         {
            _doctordepartmentname = value;
            this.OnPropertyChanged();
         }
      }


      /// <summary>
      /// Holds the detail lines of this prescription. selectPre never sets it, so it stays null
      /// until something assigns it.
      /// </summary>
      private IEnumerable<tb_prescriptiondetal> _Medicines;

      public IEnumerable<tb_prescriptiondetal> Medicines
      {
         get { return _Medicines; }
         set
         {
            _Medicines = value;
            this.OnPropertyChanged();
         }
      }

      /// <summary>
      /// These arrays repeat the fields of tb_prescriptiondetal, with one array per field. A SELECT
      /// * fills them only where the table has columns with these exact names. Nothing in this
      /// class keeps their lengths equal.
      /// </summary>
      public int[] pd_itemids { get; set; }
      public string[] pd_itemcodes { get; set; }
      public string[] dosages { get; set; }
      public string[] usermanuals { get; set; }
      public string[] pd_itemunits { get; set; }
      public double[] pd_itemquatitys { get; set; }
      public string[] pd_itemnames { get; set; }

      /// <summary>
      /// Returns every row with this prescriptionid: an empty sequence when none match, and null
      /// when the query fails after retries.
      /// </summary>
      public static IEnumerable<tb_prescription> selectPre(int prescriptionid)
      {
         string sql = $@"select * from tb_prescription where prescriptionid = {prescriptionid};";

         IEnumerable<tb_prescription> data;
         if (dcBanThuoc.query<tb_prescription>(sql, out data))
         {
            return data;
         }
         // Null here means the database call failed, which is different from an empty result, so
         // callers must check for both.
         return null;
      }



   }
}
