using Dapper;
using medicine.DataContext;
using System;
using System.IO;
using Xunit;

// dcBanThuoc holds one static connection: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace medicine.Tests
{
    /// <summary>
    /// Each test starts on an empty database made from schema.sql (see README).
    /// </summary>
    public abstract class DbTest
    {
        protected DbTest()
        {
            new dcBanThuoc("Host=127.0.0.1;Port=5432;Database=medicine_test;User Id=postgres;Password=postgres");
            Sql("DROP SCHEMA public CASCADE; CREATE SCHEMA public;" + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
        }

        protected static void Sql(string sql, object data = null)
        {
            dcBanThuoc.connectDB.Execute(sql, data);
        }
    }
}
