/*
 * Runs one command through any ADO.NET provider factory and returns every result set it produces
 * in a DataSet. NpgsqlHelper and SqlHelper differ only in the factory they pass.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// NpgsqlHelper 与 SqlHelper 共用：执行一条命令并把结果填入 DataSet
    /// </summary>
    internal static class DataSetHelper
    {
        public static DataSet ExecuteDataset(DbProviderFactory factory, String connectionString, CommandType commandType, String commandText)
        {
            using (DbConnection conn = factory.CreateConnection())
            {
                conn.ConnectionString = connectionString;
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandType = commandType;
                cmd.CommandText = commandText;
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = cmd;
                DataSet ds = new DataSet();
                // Fill opens the still-closed connection itself and closes it afterwards. The
                // using block then disposes the connection, after the DataSet is already filled.
                adapter.Fill(ds);
                return ds;
            }
        }
    }
}
