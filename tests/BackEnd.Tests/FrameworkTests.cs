/*
 * Checks that the generators for the fixed framework files, and for the solution, project,
 * assembly and config files, fill in the values held in the static Setting fields. Each test sets
 * the Setting fields it relies on before calling a BuildFile method, because those fields are
 * shared by all tests. The assertions check only that expected fragments appear in the returned
 * text, not the exact output.
 */
using System;
using System.Collections.Generic;
using BLL;
using Common;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The framework classes and the Visual Studio files.</summary>
    public class FrameworkTests
    {
        /// <summary>
        /// xUnit creates a new test class instance for each test, so each test gets its own
        /// builder.
        /// </summary>
        private readonly BuilderFile m_Builder = new BuilderFile();

        [Fact]
        public void FrameworkClassesCarryTheNamespaceAndTheirTypes()
        {
            Setting.NameSpaceCode = "Shop";
            // Keys are the generated texts and values the fragments each must contain. If two
            // generators returned identical text, the dictionary initializer would throw on the
            // duplicate key before any assertion ran.
            Dictionary<string, string[]> expected = new Dictionary<string, string[]>
            {
                { m_Builder.BuildDefine(), new[] { "namespace Shop.IDAL", "enum DbExecuteState", "Succeed = 1", "NotExists = -1", "Failed = -2" } },
                { m_Builder.BuildPagination(), new[] { "namespace Shop.Model", "class Model_Pagination", "int RecordCount", "string AscOrDesc" } },
                { m_Builder.BuildSelector(), new[] { "namespace Shop.Model", "class Model_Selector<T>", "Model_Selector(T maxObj, T minObj, Model_Pagination pagination)" } },
                { m_Builder.BuildIDALInterFace(), new[] { "namespace Shop.IDAL", "interface IDAL<T>", "interface IGetTransaction<TTransaction>" } },
                { m_Builder.BuildSqlserverDalBase(), new[] { "namespace Shop.SqlServerDAL", "class SqlServerDALBase<T> : IDAL<T>", "\"selectequal\"", "\"delbywhere\"" } },
                { m_Builder.BuildSqlHelper(), new[] { "class SqlHelper : DbHelper<SqlConnection, SqlTransaction" } },
                { m_Builder.BuildNpgsqlHelper(), new[] { "class NpgsqlHelper : DbHelper<NpgsqlConnection" } },
                { m_Builder.BuildOledbHelper(), new[] { "class OleDbHelper : DbHelper<OleDbConnection" } },
                { m_Builder.BuildDBvalueConvert(), new[] { "class DbValueConvert<T>", "class StringConvert", "class ModelValueConvert" } },
                { m_Builder.BuildConnectionLib(), new[] { "class ConnectionStringLib", "ProcPrefix" } },
                { m_Builder.BuildJsonHelper(), new[] { "namespace Shop.Common", "ToJson(this object obj)" } },
                { m_Builder.BuildDataAccess(new[] { "customer", "orders" }), new[] { "namespace Shop.DALFactory", "IDAL<Model_customer> customer", "IDAL<Model_orders> orders" } },
                { m_Builder.BuildIBLLBase(), new[] { "namespace Shop.BLL", "interface IBLL<T>" } },
                { m_Builder.BuildBLL(), new[] { "namespace Shop.BLL", "public static IBLL<T> Create<T>()" } },
                { m_Builder.BuildProc(), new[] { "class Proc<T> : IHttpHandler", "Shop.BLL.BLL.Create<T>()", "\"getlist\"" } },
            };
            // Every generated file must have its [namespace] placeholder replaced, here by Shop,
            // and must contain no => token. Then each listed fragment must appear somewhere in it,
            // in any order.
            foreach (KeyValuePair<string, string[]> code in expected)
            {
                Assert.DoesNotContain("[namespace]", code.Key);
                Assert.DoesNotContain("=>", code.Key);
                foreach (string text in code.Value)
                    Assert.Contains(text, code.Key);
            }
        }

        [Fact]
        public void SolutionAndProjectFilesListTheTablesAndTheGuids()
        {
            // All eight GUIDs and the connection values are set here rather than relying on
            // whatever another test left in Setting.
            Setting.NameSpaceCode = "Shop";
            Setting.ConnString = "Host=db;Database=shop";
            Setting.ProcPrefix = "up_";
            Setting.Model_Guid = m_Builder.NewGuid();
            Setting.IDAL_Guid = m_Builder.NewGuid();
            Setting.SqlServerDAL_Guid = m_Builder.NewGuid();
            Setting.AccessDAL_Guid = m_Builder.NewGuid();
            Setting.DALFactory_Guid = m_Builder.NewGuid();
            Setting.BLL_Guid = m_Builder.NewGuid();
            Setting.Common_Guid = m_Builder.NewGuid();
            Setting.WEB_Guid = m_Builder.NewGuid();
            // Two consecutive NewGuid calls must differ, and the value must parse as a GUID, since
            // it is written inside braces in the solution and project files.
            Assert.NotEqual(Setting.Model_Guid, Setting.IDAL_Guid);
            Assert.True(Guid.TryParse(Setting.WEB_Guid, out _));

            string solution = m_Builder.BuildSolution();
            string[,] layers = { { "Model", Setting.Model_Guid }, { "IDAL", Setting.IDAL_Guid }, { "SqlServerDAL", Setting.SqlServerDAL_Guid },
                { "AccessDAL", Setting.AccessDAL_Guid }, { "DALFactory", Setting.DALFactory_Guid }, { "BLL", Setting.BLL_Guid },
                { "Common", Setting.Common_Guid }, { "Web", Setting.WEB_Guid } };
            // For each layer, the solution must reference Name\Name.csproj with that layer's GUID
            // in braces, for example "Model\Model.csproj", "{guid}". It must also list a Debug|Any
            // CPU build entry for the same GUID.
            for (int i = 0; i < layers.GetLength(0); i++)
            {
                Assert.Contains("\"" + layers[i, 0] + "\\" + layers[i, 0] + ".csproj\", \"{" + layers[i, 1] + "}\"", solution);
                Assert.Contains("{" + layers[i, 1] + "}.Debug|Any CPU.Build.0", solution);
            }

            // Each table name becomes per-table file entries. For example, orders gives
            // Model_orders.cs in the model project, BLL_orders.cs in the business project and
            // Controls\orders\Modify.ascx.designer.cs in the web project. Fixed files such as
            // Model_Selector.cs are listed alongside them.
            List<string> tables = new List<string> { "customer", "orders" };
            string model = m_Builder.BuildModelCsprj(tables);
            Assert.Contains("<ProjectGuid>{" + Setting.Model_Guid + "}</ProjectGuid>", model);
            Assert.Contains("<RootNamespace>Shop.Model</RootNamespace>", model);
            Assert.Contains("<Compile Include=\"Model_customer.cs\" />", model);
            Assert.Contains("<Compile Include=\"Model_orders.cs\" />", model);
            Assert.Contains("<Compile Include=\"Model_Selector.cs\" />", model);

            string bll = m_Builder.BuildBLLCsprj(tables);
            Assert.Contains("<Compile Include=\"BLL_orders.cs\" />", bll);
            // The business project must reference DALFactory both by relative path and by the GUID
            // stored in Setting.DALFactory_Guid.
            Assert.Contains("<ProjectReference Include=\"..\\DALFactory\\DALFactory.csproj\">", bll);
            Assert.Contains("<Project>{" + Setting.DALFactory_Guid + "}</Project>", bll);

            string web = m_Builder.BuildWebCsprj(tables);
            Assert.Contains("<ProjectGuid>{" + Setting.WEB_Guid + "}</ProjectGuid>", web);
            Assert.Contains("<Content Include=\"js\\customize\\grid\\ext_add_customer.js\" />", web);
            Assert.Contains("<Compile Include=\"Controls\\orders\\Modify.ascx.designer.cs\" />", web);
            Assert.Contains("<Content Include=\"Management\\ProcRequest\\Proc_orders.ashx\" />", web);
            Assert.Contains("Microsoft.WebApplication.targets", web);

            // The remaining builders are checked for one file entry each; BuildCommonCsprj takes
            // no table list and must still list NpgsqlHelper.cs.
            Assert.Contains("<Compile Include=\"DAL_customer.cs\" />", m_Builder.BuildSqlServerDALCsprj(tables));
            Assert.Contains("<Compile Include=\"DAL_orders.cs\" />", m_Builder.BuildAccessDALCsprj(tables));
            Assert.Contains("<Compile Include=\"Define.cs\" />", m_Builder.BuildIDALCsprj(tables));
            Assert.Contains("<Compile Include=\"DataAccess.cs\" />", m_Builder.BuildDALFactory(tables));
            Assert.Contains("<Compile Include=\"NpgsqlHelper.cs\" />", m_Builder.BuildCommonCsprj());
            // BuildAssemblyInfo writes the GUID it is given as the assembly Guid attribute.
            Assert.Contains("[assembly: Guid(\"" + Setting.BLL_Guid + "\")]", m_Builder.BuildAssemblyInfo("BLL", Setting.BLL_Guid));

            // The web config takes the connection string and the procedure prefix verbatim from
            // Setting.
            string config = m_Builder.BuildWebConfig();
            Assert.Contains("connectionString=\"Host=db;Database=shop\"", config);
            Assert.Contains("<add key=\"ProcPrefix\" value=\"up_\" />", config);
        }
    }
}
