/*
 * Reads the database type, connection string, namespace, output folder and optional procedure
 * prefix from the command line. It stores these and every value derived from them in the static
 * Setting fields, then has BuildFile write the whole solution. Exit code 1 means the arguments
 * were rejected and nothing was built; 0 means BuildALLFile returned.
 */
using System;
using System.IO;
using BLL;
using Common;

namespace UI
{
    /// <summary>
    /// 控制台启动：按参数填好 Setting，生成整个数据库的解决方案
    /// </summary>
    public static class Program
    {
        private const string USAGE = "usage: dotnet run --project UI -- <pgsql|mssql> \"<connection string>\" <namespace> <folder> [procedure prefix]";

        public static int Main(string[] args)
        {
            // Fewer than four arguments, or a first argument other than exactly pgsql or mssql
            // (case matters), prints the usage and stops.
            if (args.Length < 4 || (args[0] != "pgsql" && args[0] != "mssql"))
            {
                Console.WriteLine(USAGE);
                return 1;
            }
            BuilderFile builder = new BuilderFile();
            bool pgsql = args[0] == "pgsql";
            Setting.Dbtype = args[0];
            Setting.ConnString = args[1];
            Setting.NameSpaceCode = args[2];
            // A relative folder is resolved against the current directory, so the path printed at
            // the end is absolute.
            Setting.FileSavePath = Path.GetFullPath(args[3]);
            Setting.ProcPrefix = args.Length > 4 ? args[4] : "";
            Setting.SolutionName = args[2];
            // The namespace also names the solution and the script file: Shop gives Shop_Proc.sql.
            Setting.ProcFileName = args[2] + "_Proc.sql";
            // Each provider-specific name below comes from the same pgsql flag, so they always
            // belong to one provider.
            Setting.DBHelper = pgsql ? "NpgsqlHelper" : "SqlHelper";
            Setting.DBNamespace = pgsql ? "Npgsql" : "System.Data.SqlClient";
            Setting.DBParameter = pgsql ? "NpgsqlParameter" : "SqlParameter";
            Setting.DBTransaction = pgsql ? "NpgsqlTransaction" : "SqlTransaction";
            Setting.DBDataReader = pgsql ? "NpgsqlDataReader" : "SqlDataReader";
            Setting.DBDbType = pgsql ? "NpgsqlDbType" : "SqlDbType";
            // Eight fresh GUIDs, one per generated project, are stored before BuildALLFile runs;
            // BuildSolution writes them into the solution file.
            Setting.Model_Guid = builder.NewGuid();
            Setting.IDAL_Guid = builder.NewGuid();
            Setting.SqlServerDAL_Guid = builder.NewGuid();
            Setting.AccessDAL_Guid = builder.NewGuid();
            Setting.DALFactory_Guid = builder.NewGuid();
            Setting.BLL_Guid = builder.NewGuid();
            Setting.Common_Guid = builder.NewGuid();
            Setting.WEB_Guid = builder.NewGuid();
            builder.BuildALLFile();
            Console.WriteLine("The solution " + Setting.SolutionName + " is written to " + Setting.FileSavePath);
            return 0;
        }
    }
}
