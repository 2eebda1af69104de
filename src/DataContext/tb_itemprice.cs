/*
 * Models one row of tb_itemprice, a price for an item valid from a given date, as a bindable
 * object whose setters raise PropertyChanged. Two static lookups read it through dcBanThuoc.query.
 * getPriceItem returns the price in force now, and getPricesItem returns the whole price history,
 * newest first.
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
   public class tb_itemprice : INotifyPropertyChanged
   {
      private int _itempriceid;
      private int _itemid;
      private decimal _itemprice;
      private  DateTime _itempricedate;

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// CallerMemberName fills in the calling property's name, so each setter raises
      /// PropertyChanged for itself without passing a string.
      /// </summary>
      protected void OnPropertyChanged([CallerMemberName]string name = null)
      {
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
      }

      public int itempriceid
      {
         get { return _itempriceid; }
         set
         {
            _itempriceid = value;
            this.OnPropertyChanged();
         }
      }

      public int itemid
      {
         get { return _itemid; }
         set
         {
            _itemid = value;
            this.OnPropertyChanged();
         }
      }

      public decimal itemprice
      {
         get { return _itemprice; }
         set
         {
            _itemprice = value;
            this.OnPropertyChanged();
         }
      }

      public DateTime itempricedate
      {
         get { return _itempricedate; }
         set
         {
            _itempricedate = value;
            this.OnPropertyChanged();
         }
      }


      /// <summary>
      /// Skips rows dated in the future and takes the newest of the rest. For example, with 10.5
      /// from yesterday and 12 from next week, the 12 row is filtered out and 10.5 is returned.
      /// </summary>
      public static decimal getPriceItem(int itemid)
      {
         string sql = $@"SELECT * FROM tb_itemprice WHERE itemid = {itemid} and itempricedate <= CURRENT_TIMESTAMP ORDER BY itempricedate DESC;";
         IEnumerable<tb_itemprice> data;
         if(dcBanThuoc.query<tb_itemprice>(sql,out data))
         {
            if(data.Any())
            {
               return data.First().itemprice;
            }
         }
         // Zero is returned both when the item has no current price and when the query fails, and
         // callers cannot tell these apart.
         return decimal.Zero;
      }

      /// <summary>
      /// Returns every price row for the item, newest first, including future-dated ones. The list
      /// is empty when there are none or the query fails.
      /// </summary>
      public static List<tb_itemprice> getPricesItem(int itemid)
      {
         string sql = $@"SELECT * FROM tb_itemprice WHERE itemid = {itemid} ORDER BY itempricedate DESC;";
         IEnumerable<tb_itemprice> data;
         if(dcBanThuoc.query<tb_itemprice>(sql,out data))
         {
            if(data.Any())
            {
               return data.ToList();
            }
         }
         return new List<tb_itemprice>();
      }

   }
}
