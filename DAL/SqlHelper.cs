/*
 * Runs a command against SQL Server by handing the shared DataSetHelper the SqlClient factory.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace DAL
{
    public static class SqlHelper
    {
        public static DataSet ExecuteDataset(String connectionString, CommandType commandType, String commandText)
        {
            return DataSetHelper.ExecuteDataset(SqlClientFactory.Instance, connectionString, commandType, commandText);
        }
    }
}
