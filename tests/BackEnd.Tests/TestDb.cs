using System;
using Npgsql;
using Xunit;

// Setting is static: the tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    /// <summary>
    /// The PostgreSQL cluster and the SQL Server stand-in that test.sh starts.
    /// </summary>
    public static class TestDb
    {
        /// <summary>
        /// An unset or empty variable throws with the way to run the tests, instead of connecting
        /// with null.
        /// </summary>
        public static string Variable(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(value))
                throw new InvalidOperationException(name + " is not set: run the tests with bash test.sh");
            return value;
        }

        /// <summary>A new database of the test cluster holding the given tables; returns its connection string.</summary>
        public static string Create(string name, string ddl)
        {
            string admin = Variable("BACKEND_PG");
            // with (force) ends sessions still open on the database, so the drop does not fail.
            Execute(admin, "drop database if exists " + name + " with (force)");
            Execute(admin, "create database " + name);
            // The server and credentials stay the same as admin's; only the database changes.
            string conn = new NpgsqlConnectionStringBuilder(admin) { Database = name }.ConnectionString;
            Execute(conn, ddl);
            return conn;
        }

        public static object Execute(string conn, string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(conn))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// orders.customerid → customer.id is the single foreign key the schema tests expect.
        /// </summary>
        public const string SHOP =
            "create table customer(id serial primary key, name varchar(50) not null, created timestamp, vip bool);" +
            "create table orders(orderid serial primary key, customerid int4 references customer(id), amount float8, note text);";
    }
}
