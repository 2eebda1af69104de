/*
 * Models a user row from tb_user as a bindable object and also implements the filter contract,
 * which lets a list of users be searched. Static methods load doctors, check a login, and insert
 * doctor rows. Most methods go through the shared dcBanThuoc connection. insertwithmuti is the
 * exception: it opens its own unpooled connection from settings in Application.Current.Properties.
 */
using medicine;
using Npgsql;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Dapper;


namespace medicine.DataContext
{
   public class tb_user : INotifyPropertyChanged, filter
   {
      private int _userid;
      private string _usercode;
      private string _userpassword;
      private int _usertypeid;
      private bool _userisdocter;
      private string _username;
      private string _usercode2;
      private int _user2id;
      private string _usergroup;
      private int _usergroupid;

      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged([CallerMemberName]string name = null)
      {
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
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

      public string usercode
      {
         get { return _usercode; }
         set
         {
            _usercode = value;
            this.OnPropertyChanged();
         }
      }

      public string userpassword
      {
         get { return _userpassword; }
         set
         {
            _userpassword = value;
            this.OnPropertyChanged();
         }
      }

      public int usertypeid
      {
         get { return _usertypeid; }
         set
         {
            _usertypeid = value;
            this.OnPropertyChanged();
         }
      }

      public bool userisdocter
      {
         get { return _userisdocter; }
         set
         {
            _userisdocter = value;
            this.OnPropertyChanged();
         }
      }

      public string username
      {
         get { return _username; }
         set
         {
            _username = value;
            this.OnPropertyChanged();
         }
      }

      public string usercode2
      {
         get { return _usercode2; }
         set
         {
            _usercode2 = value;
            this.OnPropertyChanged();
         }
      }

      public int user2id
      {
         get { return _user2id; }
         set
         {
            _user2id = value;
            this.OnPropertyChanged();
         }
      }

      public string usergroup
      {
         get { return _usergroup; }
         set
         {
            _usergroup = value;
            this.OnPropertyChanged();
         }
      }

      public int usergroupid
      {
         get { return _usergroupid; }
         set
         {
            _usergroupid = value;
            this.OnPropertyChanged();
         }
      }

      /// <summary>
      /// Returns users flagged userisdocter, ordered by userid. The list is empty when there are
      /// none or the query fails.
      /// </summary>
      public static List<tb_user> getDocters()
      {
         string sql = $@"SELECT * FROM tb_user WHERE userisdocter ORDER BY userid;";
         IEnumerable<tb_user> data;
         if(dcBanThuoc.query<tb_user>(sql,out data))
         {
            if(data.Any())
            {
               return data.ToList();
            }
         }
         return new List<tb_user>();
      }

      /// <summary>
      /// usercode is passed as a parameter, and the password is compared in memory against the
      /// first row found, as an exact, case-sensitive string match. Null is returned for an unknown
      /// code, a wrong password, or a failed query.
      /// </summary>
      public static tb_user login(tb_user user)
      {
         string sql = $@"SELECT * FROM tb_user WHERE usercode = @usercode;";
         IEnumerable<tb_user> data;
         if (dcBanThuoc.query<tb_user>(sql, out data,user))
         {
            if (data.Any())
            {
               if(user.userpassword == data.First().userpassword)
               return data.First();
            }
         }
         return null;
      }

      /// <summary>
      /// The INSERT does not set userpassword. RETURNING * brings back the stored row with its
      /// generated userid, and null is returned when the insert fails.
      /// </summary>
      public static tb_user insertDocter(tb_user doc)
      {
         string sql = @"INSERT INTO tb_user(usercode, usertypeid, userisdocter, username, usercode2, user2id, usergroup, usergroupid) "+
            " VALUES(@usercode, @usertypeid, @userisdocter, @username, @usercode2, @user2id, @usergroup, @usergroupid) RETURNING *;";
         IEnumerable<tb_user> data;
         if(dcBanThuoc.query<tb_user>(sql,out data,doc))
         {
            if(data.Any())
            {
               return data.First();
            }
         }
         return null;
      }

      /// <summary>
      /// Builds a connection string from five application properties and sets Pooling=false, so
      /// each call opens a fresh physical connection, which the using block closes. Unlike
      /// dcBanThuoc.Execute, this has no retry and no catch: exceptions reach the caller, and the
      /// return value is the inserted row count.
      /// </summary>
      public static int insertwithmuti(tb_user doc)
      {
         string connectString = @"Host=" + Application.Current.Properties["Host"] +
         ";Port=" + Application.Current.Properties["Port"] +
         ";Database=" + Application.Current.Properties["Database"] +
         ";User Id=" + Application.Current.Properties["UserId"] +
         ";Password=" + Application.Current.Properties["Password"] + ";Pooling=false";


         using (NpgsqlConnection connectDB = new NpgsqlConnection(connectString))
         {
            string sql = @"INSERT INTO tb_user(usercode, usertypeid, userisdocter, username, usercode2, user2id, usergroup, usergroupid) "+
            " VALUES(@usercode, @usertypeid, @userisdocter, @username, @usercode2, @user2id, @usergroup, @usergroupid);";
            return connectDB.Execute(sql, doc);
         }
      }

      /// <summary>
      /// A user matches when hotro.contans accepts the username; otherwise the usercode is checked.
      /// </summary>
      public bool filter(string input)
      {
         if (hotro.contans(username, input, false)) return true;
         if (hotro.contans(usercode, input, false)) return true;

         return false;
      }

      /// <summary>
      /// Case-insensitive exact match on usercode or on the decimal text of userid. For example,
      /// input "15" matches userid 15, and "AB" matches usercode "ab". A null input matches a user
      /// whose usercode is also null.
      /// </summary>
      public bool enter(string input)
      {
         if (usercode?.ToLower() == input?.ToLower()) return true;
         if (userid.ToString().ToLower() == input?.ToLower()) return true;
         return false;

      }

      /// <summary>
      /// The text form is the username alone, which is null when it is unset.
      /// </summary>
      public override string ToString()
      {
         return username;
      }
   }
}
