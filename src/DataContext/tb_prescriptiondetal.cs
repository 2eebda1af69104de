/*
 * Models one prescribed item line from tb_prescriptiondetal, with the item, quantity, dosage and
 * usage text, as a bindable object. The line is tied to its header through prescriptionid.
 * selectPreDetal loads all lines of one prescription through the shared dcBanThuoc connection.
 */
using Npgsql;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;

namespace medicine.DataContext
{
   public class tb_prescriptiondetal : INotifyPropertyChanged
   {
      private int _prescriptiondetalid;
      /// <summary>
      /// Foreign value matching tb_prescription.prescriptionid; selectPreDetal filters on it.
      /// </summary>
      private int _prescriptionid;
      private int _pd_itemid;
      private string _pd_itemcode;
      private string _dosage;
      private string _usermanual;
      private string _pd_itemunit;
      private string _pd_itemname;
      /// <summary>
      /// Quantity is a double, so part-units such as 0.5 can be stored.
      /// </summary>
      private double _pd_itemquatity;


      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged([CallerMemberName]string name = null)
      {
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
      }

      public int prescriptiondetalid
      {
         get { return _prescriptiondetalid; }
         set
         {
            _prescriptiondetalid = value;
            this.OnPropertyChanged();
         }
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

      public int pd_itemid
      {
         get { return _pd_itemid; }
         set
         {
            _pd_itemid = value;
            this.OnPropertyChanged();
         }
      }

      public string pd_itemcode
      {
         get { return _pd_itemcode; }
         set
         {
            _pd_itemcode = value;
            this.OnPropertyChanged();
         }
      }

      public string dosage
      {
         get { return _dosage; }
         set
         {
            _dosage = value;
            this.OnPropertyChanged();
         }
      }

      public string usermanual
      {
         get { return _usermanual; }
         set
         {
            _usermanual = value;
            this.OnPropertyChanged();
         }
      }

      public string pd_itemunit
      {
         get { return _pd_itemunit; }
         set
         {
            _pd_itemunit = value;
            this.OnPropertyChanged();
         }
      }

      public string pd_itemname
      {
         get { return _pd_itemname; }
         set
         {
            _pd_itemname = value;
            this.OnPropertyChanged();
         }
      }

      public double pd_itemquatity
      {
         get { return _pd_itemquatity; }
         set
         {
            _pd_itemquatity = value;
            this.OnPropertyChanged();
         }
      }

      /// <summary>
      /// Returns all lines of the prescription, an empty sequence if it has none, or null if the
      /// query failed.
      /// </summary>
      public static IEnumerable<tb_prescriptiondetal> selectPreDetal(int prescriptionid)
      {
         string sql = $@"select * from tb_prescriptiondetal where prescriptionid = {prescriptionid};";

         IEnumerable<tb_prescriptiondetal> data;
         if(dcBanThuoc.query<tb_prescriptiondetal>(sql,out data))
         {
            return data;
         }
         return null;
      }



   }
}
