/*
 * Models a stored report definition from tb_report: its binary content in reportvalue, its SQL,
 * row settings, and the users allowed to use it. The class is bindable through PropertyChanged.
 * Static methods list enabled reports for selection, load one full report by id, and save a report
 * through dcBanThuoc. A reportid of zero marks a report that has not been saved yet.
 * insertUpdateData relies on this to choose between INSERT and UPDATE.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace medicine.DataContext
{
   public class tb_report : INotifyPropertyChanged
   {
      private int _reportid;
      private DateTime  _reportdate;
      private string _reportname;
      /// <summary>
      /// Raw bytes of the report content, sent as a bytea-style parameter on save.
      /// </summary>
      private byte[] _reportvalue;
      private int _reporttype;
      private int _reportuser;
      private int _report_masterid;
      private bool _reportenable;
      private int _reportprintsize;
      private string _reportsql;
      private int _reportrowname;
      private int _reportrowformat;
      private int _reportrowdata;
      /// <summary>
      /// An int array, which Npgsql maps to a PostgreSQL integer array column.
      /// </summary>
      private int[] _reportuseruse;
      private string _reportfilename;


      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged([CallerMemberName]string name = null)
      {
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
      }

      public int reportid
      {
         get { return _reportid; }
         set
         {
            _reportid = value;
            this.OnPropertyChanged();
         }
      }

      public DateTime reportdate
      {
         get { return _reportdate; }
         set
         {
            _reportdate = value;
            this.OnPropertyChanged();
         }
      }

      public string reportname
      {
         get { return _reportname; }
         set
         {
            _reportname = value;
            this.OnPropertyChanged();
         }
      }

      public byte[] reportvalue
      {
         get { return _reportvalue; }
         set
         {
            _reportvalue = value;
            this.OnPropertyChanged();
         }
      }

      public int reporttype
      {
         get { return _reporttype; }
         set
         {
            _reporttype = value;
            this.OnPropertyChanged();
         }
      }

      public int reportuser
      {
         get { return _reportuser; }
         set
         {
            _reportuser = value;
            this.OnPropertyChanged();
         }
      }

      public int report_masterid
      {
         get { return _report_masterid; }
         set
         {
            _report_masterid = value;
            this.OnPropertyChanged();
         }
      }

      public bool reportenable
      {
         get { return _reportenable; }
         set
         {
            _reportenable = value;
            this.OnPropertyChanged();
         }
      }

      public int reportprintsize
      {
         get { return _reportprintsize; }
         set
         {
            _reportprintsize = value;
            this.OnPropertyChanged();
         }
      }

      public string reportsql
      {
         get { return _reportsql; }
         set
         {
            _reportsql = value;
            this.OnPropertyChanged();
         }
      }

      public int reportrowname
      {
         get { return _reportrowname; }
         set
         {
            _reportrowname = value;
            this.OnPropertyChanged();
         }
      }

      public int reportrowformat
      {
         get { return _reportrowformat; }
         set
         {
            _reportrowformat = value;
            this.OnPropertyChanged();
         }
      }

      public int reportrowdata
      {
         get { return _reportrowdata; }
         set
         {
            _reportrowdata = value;
            this.OnPropertyChanged();
         }
      }

      public int[] reportuseruse
      {
         get { return _reportuseruse; }
         set
         {
            _reportuseruse = value;
            this.OnPropertyChanged();
         }
      }

      public string reportfilename
      {
         get { return _reportfilename; }
         set
         {
            _reportfilename = value;
            this.OnPropertyChanged();
         }
      }


      /// <summary>
      /// Only reportid and reportname are selected, so every other property of the returned objects
      /// keeps its default, for example a null reportvalue. These objects are suited to listing,
      /// not to saving back. The result is filtered to enabled reports whose reporttype is not 2.
      /// </summary>
      public static IEnumerable<tb_report> getReportShowName()
      {
         string sql = @"SELECT reportid, reportname  FROM tb_report WHERE reportenable AND reporttype != 2;";
         IEnumerable<tb_report> data;
         if(dcBanThuoc.query<tb_report>(sql,out data))
         {
            return data;
         }
         return null;
      }

      /// <summary>
      /// Returns the first matching row, or null both when no report has this id and when the query
      /// fails.
      /// </summary>
      public static tb_report getReportById(int id)
      {
         string sql = $@"SELECT * FROM tb_report WHERE reportid = {id};";
         IEnumerable < tb_report> data;
         if (dcBanThuoc.query<tb_report>(sql, out data))
         {
            if(data.Any())      
            {
               return data.First();
            }
         }
         return null;
      }

      public static bool insertUpdateData(tb_report report)
      {
         string sql = "";
         if( report.reportid == 0)
         {
            sql = @"INSERT INTO tb_report(reportname, reportvalue, reporttype, reportuser, report_masterid, reportprintsize, reportsql, reportrowname, reportrowformat, reportrowdata, reportuseruse, reportfilename) " +
                   " VALUES(@reportname, @reportvalue, @reporttype, @reportuser, @report_masterid, @reportprintsize, @reportsql, @reportrowname, @reportrowformat, @reportrowdata, @reportuseruse, @reportfilename);";
         }else
         {
            sql = @"UPDATE tb_report SET reportdate = @reportdate, reportname = @reportname, reportvalue = @reportvalue, reporttype = @reporttype, reportuser = @reportuser,"+
               " report_masterid = @report_masterid, reportenable = @reportenable, reportprintsize = @reportprintsize, reportsql = @reportsql, reportrowname = @reportrowname,"+
               " reportrowformat = @reportrowformat, reportrowdata = @reportrowdata, reportuseruse = @reportuseruse, reportfilename = @reportfilename WHERE reportid = @reportid";
         }
         // True only means no exception was thrown, so an UPDATE for an id that does not exist
         // still returns true.
         return dcBanThuoc.Execute(sql, report);
      }


   }
}
