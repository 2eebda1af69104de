/*
 * Keeps one process-wide Npgsql connection in a static field and runs Dapper queries and commands
 * through it, reporting success as a bool instead of throwing. The constructor replaces that
 * shared connection, so it must run before any query or Execute call, and any later instance
 * switches every caller to the new connection. Both helpers retry a failed call while the
 * connection is not open, giving up after the twentieth failure.
 */
using medicine;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using medicine.DataContext;

namespace medicine.DataContext
{
   public class dcBanThuoc
   {
      /// <summary>
      /// Static, so every tb_* class that calls query or Execute uses this one connection,
      /// whichever instance set it last.
      /// </summary>
      private static NpgsqlConnection _ConnectDB;
      public static NpgsqlConnection connectDB
      {
         get { return _ConnectDB; }
         set { _ConnectDB = value; }
      }

      public dcBanThuoc(string connectString)
      {
         connectDB = new NpgsqlConnection(connectString);
      }

      public static bool query<T>(string sqlquerry, out IEnumerable<T> dataReturn, object data = null)
      {
         int queryFailedCounter = 0;
         do
         {
            try
            {
               if (data is null)
               {
                  dataReturn = connectDB.Query<T>(sqlquerry);
               }
               else
               {
                  dataReturn = connectDB.Query<T>(sqlquerry, data);
               }

               return true;
            }
            catch (Exception)
            {
               queryFailedCounter += 1;

               // After 20 failed attempts, break leaves the loop and the method returns false. If
               // the connection was Open when an attempt failed, the while condition ends the loop
               // after that single attempt.
               if (queryFailedCounter == 20)
               {
                  break;
               }
            }
         }
         while (!(connectDB.State == ConnectionState.Open));

         dataReturn = null;
         return false;
      }

      /// <summary>
      /// Works like query but discards Dapper's affected-row count, so true means no exception was
      /// thrown, even if no row was changed.
      /// </summary>
      public static bool Execute(string sql, object data = null)
      {
         int queryFailedCounter = 0;
         do
         {
            try
            {
               if (data is null)
               {
                  connectDB.Execute(sql);
               }
               else
               {
                  connectDB.Execute(sql, data);
               }
               return true;
            }
            catch (Exception)
            {
               queryFailedCounter += 1;

               if (queryFailedCounter == 20)
               {
                  break;
               }
            }
         }
         while (!(connectDB.State == ConnectionState.Open));

         return false;


      }





   }


}
