/*
 * Runs against a PostgreSQL server. Each test stores the connection string from TestDb.Create in
 * Setting. It then either reads the schema through BuildFile and ClassConvert, or loads the
 * generated functions and calls them with plain SQL through TestDb.Execute. The second test
 * depends on the order of its calls, since each assertion sees the rows left by the calls before
 * it.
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
    /// <summary>Reading a PostgreSQL schema, and the PostgreSQL functions at work.</summary>
    public class PostgreSqlTests
    {
        private readonly BuilderFile m_Builder = new BuilderFile();

        /// <summary>
        /// Fills the Setting fields the builders use. Each test calls it first with its own
        /// database name and gets the connection string back for TestDb.Execute.
        /// </summary>
        private string Use(string database)
        {
            Setting.Dbtype = "pgsql";
            Setting.ProcPrefix = "up_";
            Setting.ConnString = TestDb.Create(database, TestDb.SHOP);
            return Setting.ConnString;
        }

        [Fact]
        public void ReadsTablesColumnsInTableOrderAndForeignKeys()
        {
            Use("backend_schema");
            // Tables are sorted before comparing, so the order in which GetALLTables returns them
            // does not matter.
            Assert.Equal(new[] { "customer", "orders" }, ClassConvert.ConvertToList(m_Builder.GetALLTables().Tables[0]).OrderBy(t => t));

            List<Colum> colums = ClassConvert.ColConvertToList(m_Builder.GetColums("customer").Tables[0]);
            // Columns must come back in table order. The varchar name column reports FieldLength
            // 50, the serial id keeps its sequence default, and a column without a default gets an
            // empty string.
            Assert.Equal(new[] { "id", "name", "created", "vip" }, colums.Select(c => c.ColumName));
            Assert.Equal(new[] { "int4", "varchar", "timestamp", "bool" }, colums.Select(c => c.ColumDbType));
            Assert.Equal(50, colums[1].FieldLength);
            Assert.Equal("nextval('customer_id_seq'::regclass)", colums[0].ColumDefaultValue);
            Assert.Equal("", colums[1].ColumDefaultValue);

            // orders has exactly one foreign key, customerid referencing customer.id. customer has
            // none, so its result is an empty table rather than an error.
            DataRow fk = Assert.Single(m_Builder.GetFK("orders").Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "customerid", "customer", "id" }, new[] { fk["fkcolumname"], fk["tablename"], fk["pkcolumname"] });
            Assert.Empty(m_Builder.GetFK("customer").Rows);
        }

        [Fact]
        public void GeneratedFunctionsLoadAndDoTheirWork()
        {
            string conn = Use("backend_proc");
            List<Colum> colums = ClassConvert.ColConvertToList(m_Builder.GetColums("customer").Tables[0]);
            // The script from BuildProc is run before the other functions, on the same database;
            // every later call uses the up_ prefix set in Use.
            TestDb.Execute(conn, m_Builder.BuildProc("customer", colums));
            foreach (string function in new[] { m_Builder.BuildSelectEqualProc("customer", colums), m_Builder.BuildDeleteListProc("customer", colums),
                m_Builder.BuildExistsProc("customer", colums), m_Builder.BuildGetMaxId("customer", colums), m_Builder.BuildGetCount("customer", colums),
                m_Builder.BuildGetCountByFieldProc("customer", colums) })
                TestDb.Execute(conn, function);

            // up_add_customer takes id, name, created and vip and returns the row's id. When the
            // id is left null the sequence supplies 1; when 10 is given, 10 is kept.
            Assert.Equal(1, TestDb.Execute(conn, "select up_add_customer(null, 'Ann', '2024-01-02', true)"));
            Assert.Equal(10, TestDb.Execute(conn, "select up_add_customer(10, 'Bob', null, false)"));
            // select_: id and created as ranges (max, min), name by like, vip by equality
            Assert.Equal("Ann", TestDb.Execute(conn, "select name from up_select_customer(null, null, 'An', null, null, null)"));
            // A minimum id of 2 excludes Ann (id 1) and keeps Bob (id 10). With all arguments null
            // no filter applies, so both rows are counted.
            Assert.Equal("Bob", TestDb.Execute(conn, "select name from up_select_customer(null, 2, null, null, null, null)"));
            Assert.Equal(2L, TestDb.Execute(conn, "select count(*) from up_select_customer(null, null, null, null, null, null)"));
            // The equal variant takes one value per column; here only id 10 is given.
            Assert.Equal("Bob", TestDb.Execute(conn, "select name from up_select_equal_customer(10, null, null, null)"));

            // Update returns 1 when the id exists and -1 when it does not. The O''Brien call
            // checks that a quote in the value reaches the table intact.
            Assert.Equal(1, TestDb.Execute(conn, "select up_update_customer(10, 'Bobby', null, null)"));
            Assert.Equal("Bobby", TestDb.Execute(conn, "select name from customer where id = 10"));
            Assert.Equal(-1, TestDb.Execute(conn, "select up_update_customer(99, 'Nobody', null, null)"));
            Assert.Equal(1, TestDb.Execute(conn, "select up_update_customer(10, 'O''Brien', null, null)"));
            Assert.Equal("O'Brien", TestDb.Execute(conn, "select name from customer where id = 10"));

            Assert.Equal(2, TestDb.Execute(conn, "select up_getcount_customer()"));
            // Count-by-field takes the same six parameters as select; vip true matches only Ann.
            Assert.Equal(1, TestDb.Execute(conn, "select up_getcountbyfield_customer(null, null, null, null, null, true)"));
            Assert.Equal(true, TestDb.Execute(conn, "select up_exists_customer(10)"));
            Assert.Equal(false, TestDb.Execute(conn, "select up_exists_customer(99)"));
            Assert.Equal(10, TestDb.Execute(conn, "select up_getmaxid_customer()"));

            // Deleting row 1 a second time returns -1 because the row is gone. delarr takes the
            // ids as one string, and after both deletes the count is 0.
            Assert.Equal(1, TestDb.Execute(conn, "select up_del_customer(1)"));
            Assert.Equal(-1, TestDb.Execute(conn, "select up_del_customer(1)"));
            Assert.Equal(1, TestDb.Execute(conn, "select up_delarr_customer('10')"));
            Assert.Equal(0, TestDb.Execute(conn, "select up_getcount_customer()"));

            // a bigint column is searched by a range, as the select function's parameters say
            TestDb.Execute(conn, "create table ledger(id serial primary key, total bigint); insert into ledger(total) values (5000000000)");
            // Colum is built here with only a name and a type. The ledger select takes max and min
            // for id, then max and min for total. The last argument is therefore a minimum of
            // 4000000000, above the int range, and 5000000000 passes it.
            TestDb.Execute(conn, m_Builder.BuildSelectProc("ledger", new List<Colum> { new Colum("id", "int4"), new Colum("total", "bigint") }));
            Assert.Equal(5000000000L, TestDb.Execute(conn, "select total from up_select_ledger(null, null, null, 4000000000)"));
        }
    }
}
