/*
 * Builds the shop tables through a PostgreSQL connection and then reads their schema back through
 * BuilderFile with Setting switched to mssql. It checks table names and ids, and column names,
 * types, nullability and length. It also checks the single foreign key of orders.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Common;
using Model;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Reading a SQL Server schema, through the SQL Server stand-in.</summary>
    public class SqlServerTests
    {
        [Fact]
        public void ReadsTablesColumnsAndForeignKeys()
        {
            // Dropping both tables first lets repeated runs start from the same two tables.
            TestDb.Execute(TestDb.Variable("BACKEND_MSSQL_PG"), "drop table if exists orders, customer; " + TestDb.SHOP);
            // Setting is static and shared, so the database type and connection are set here,
            // ahead of every builder call.
            Setting.Dbtype = "mssql";
            Setting.ConnString = TestDb.Variable("BACKEND_MSSQL");
            BuilderFile builder = new BuilderFile();

            // Sorting by name fixes tables[0] as customer and tables[1] as orders.
            DataRow[] tables = builder.GetALLTables().Tables[0].Rows.Cast<DataRow>().OrderBy(r => r["tablename"]).ToArray();
            Assert.Equal(new[] { "customer", "orders" }, tables.Select(r => r["tablename"].ToString()));
            Assert.All(tables, r => Assert.True(int.Parse(r["id"].ToString()) > 0));

            List<Colum> customer = ClassConvert.ColConvertToList(builder.GetColums(tables[0]["id"].ToString()).Tables[0]);
            Assert.Equal(new[] { "id", "name", "created", "vip" }, customer.Select(c => c.ColumName));
            Assert.Equal(new[] { "int", "varchar", "datetime", "bit" }, customer.Select(c => c.ColumDbType));
            // The primary key and the not-null name are not nullable, while created and vip are.
            Assert.Equal(new[] { false, false, true, true }, customer.Select(c => c.IsNullAble));
            // Comes from varchar(50).
            Assert.Equal(50, customer[1].FieldLength);
            List<Colum> orders = ClassConvert.ColConvertToList(builder.GetColums(tables[1]["id"].ToString()).Tables[0]);
            Assert.Equal(new[] { "int", "int", "float", "text" }, orders.Select(c => c.ColumDbType));

            // GetFK takes a table name rather than an id, and Assert.Single fails on zero or
            // several keys.
            DataRow fk = Assert.Single(builder.GetFK("orders").Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "customerid", "customer", "id" }, new[] { fk["fkcolumname"], fk["tablename"], fk["pkcolumname"] });
        }
    }
}
