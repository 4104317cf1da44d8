/*
 * Runs a command against PostgreSQL by handing the shared DataSetHelper the Npgsql factory.
 */
using System;
using System.Data;
using Npgsql;

namespace DAL
{
    public static class NpgsqlHelper
    {
        public static DataSet ExecuteDataset(String connectionString, CommandType commandType, String commandText)
        {
            return DataSetHelper.ExecuteDataset(NpgsqlFactory.Instance, connectionString, commandType, commandText);
        }
    }
}
