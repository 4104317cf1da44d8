/*
 * Reads the table list and each table's columns from the database, marks foreign-key columns, then
 * writes a generated multi-layer solution under Setting.FileSavePath. BuildALLFile drives the run:
 * for each table, BuldFile writes that table's source files and returns its stored-procedure text,
 * which is collected and written as one file after the loop. Shared framework classes, project
 * files, AssemblyInfo files and the solution file are written afterwards. Every other member
 * forwards unchanged to one of five builder objects or to the database reader.
 */
using System.Collections.Generic;
using System.IO;
using Model;
using System.Data;
using Common;
using Build;
using DAL;

namespace BLL
{
    /// <summary>
    /// The builder fields are created once per BuilderFile, so one generation run reuses the same
    /// builder instances for every table.
    /// </summary>
    public class BuilderFile
    {
        /// <summary>
        /// m_StringBuild produces per-table code and procedure text, m_VsFileBuilder produces
        /// project and solution files, and m_ClassBuilder produces the shared framework classes.
        /// </summary>
        private StringBuild m_StringBuild = new StringBuild();
        private DBOpretor m_DBOpretor = new DBOpretor();
        private VsFileBuilder m_VsFileBuilder = new VsFileBuilder();
        private ClassBuider m_ClassBuilder = new ClassBuider();
        private AjaxProc ajaxproc = new AjaxProc();
        private UserControlBuilder userControlBuilder = new UserControlBuilder();

        /// <summary>
        /// Returns true once every write call has returned; the method has no path that returns
        /// false.
        /// </summary>
        public bool BuildALLFile()
        {
            string path = Setting.FileSavePath;
            // Only the first table of the returned DataSet is read. Its rows must have a
            // "tablename" column, and an "id" column when Dbtype is "mssql".
            DataTable tables = GetALLTables().Tables[0];
            // tableList comes from the same DataTable and goes to DataAccess and to the
            // project-file builders.
            List<string> tableList = ClassConvert.ConvertToList(tables);
            // If there are no tables, the loop does nothing and the procedure file is still
            // written with empty text.
            string procText = "";
            foreach (DataRow table in tables.Rows)
            {
                string tablename = table["tablename"].ToString();
                // When Dbtype is exactly "mssql", columns are looked up by the row's "id" value;
                // any other value, including a different casing, looks them up by table name.
                List<Colum> colums = ClassConvert.ColConvertToList(GetColums(Setting.Dbtype == "mssql" ? table["id"].ToString() : tablename).Tables[0]);
                // Each FK row is matched to columns by comparing its "fkcolumname" with ColumName.
                // The match sets IsFK and copies the row's "tablename" and "pkcolumname". For
                // example, a row (fkcolumname "UserId", tablename "Users", pkcolumname "Id") marks
                // column UserId with FKTableName "Users". If two FK rows name the same column, the
                // later row wins.
                foreach (DataRow fk in GetFK(tablename).Rows)
                {
                    foreach (Colum colum in colums)
                    {
                        if (colum.ColumName == fk["fkcolumname"].ToString())
                        {
                            colum.IsFK = true;
                            colum.FKTableName = fk["tablename"].ToString();
                            colum.PKColumName = fk["pkcolumname"].ToString();
                        }
                    }
                }
                // Columns are marked before this call because BuldFile hands the same list to
                // every builder. The call writes the table's files as a side effect, and its
                // return value is only the procedure text.
                procText += BuldFile(tablename, colums, path);
            }
            // This is written after the loop so the text holds every table's procedures in row
            // order.
            WriteFile(path, Setting.ProcFileName, procText);

            // These shared files do not depend on any table's columns. Only DataAccess and the
            // management page get table data.
            WriteFile(path, "Model/Model_Pagination.cs", BuildPagination());
            WriteFile(path, "Model/Model_Selector.cs", BuildSelector());
            WriteFile(path, "IDAL/IDAL.cs", BuildIDALInterFace());
            WriteFile(path, "IDAL/Define.cs", BuildDefine());
            WriteFile(path, "SqlServerDAL/SqlServerDALBase.cs", BuildSqlserverDalBase());
            WriteFile(path, "DALFactory/DataAccess.cs", BuildDataAccess(tableList.ToArray()));
            WriteFile(path, "BLL/BLL.cs", BuildBLL());
            WriteFile(path, "BLL/IBLLBase.cs", BuildIBLLBase());
            WriteFile(path, "Common/DBValueConvert.cs", BuildDBvalueConvert());
            WriteFile(path, "Common/ConnectionStringLib.cs", BuildConnectionLib());
            WriteFile(path, "Common/JsonHelper.cs", BuildJsonHelper());
            WriteFile(path, "Common/SqlHelper.cs", BuildSqlHelper());
            WriteFile(path, "Common/NpgsqlHelper.cs", BuildNpgsqlHelper());
            WriteFile(path, "Common/OleDbHelper.cs", BuildOledbHelper());
            WriteFile(path, "Web/Management/ProcRequest/Proc.cs", BuildProc());
            // This receives the whole tables DataTable, not a single table's columns.
            WriteFile(path, "Web/Management.html", BuildExtManagement(tables));
            WriteFile(path, "Web/Web.config", BuildWebConfig());

            // Each project-file builder gets tableList, the same names that appear in the
            // per-table file paths written above.
            WriteFile(path, "Model/Model.csproj", BuildModelCsprj(tableList));
            WriteFile(path, "IDAL/IDAL.csproj", BuildIDALCsprj(tableList));
            WriteFile(path, "SqlServerDAL/SqlServerDAL.csproj", BuildSqlServerDALCsprj(tableList));
            WriteFile(path, "AccessDAL/AccessDAL.csproj", BuildAccessDALCsprj(tableList));
            WriteFile(path, "DALFactory/DALFactory.csproj", BuildDALFactory(tableList));
            WriteFile(path, "BLL/BLL.csproj", BuildBLLCsprj(tableList));
            WriteFile(path, "Common/Common.csproj", BuildCommonCsprj());
            WriteFile(path, "Web/Web.csproj", BuildWebCsprj(tableList));
            // Each AssemblyInfo gets its layer name and that layer's GUID from Setting.
            WriteFile(path, "Model/Properties/AssemblyInfo.cs", BuildAssemblyInfo("Model", Setting.Model_Guid));
            WriteFile(path, "IDAL/Properties/AssemblyInfo.cs", BuildAssemblyInfo("IDAL", Setting.IDAL_Guid));
            WriteFile(path, "SqlServerDAL/Properties/AssemblyInfo.cs", BuildAssemblyInfo("SqlServerDAL", Setting.SqlServerDAL_Guid));
            WriteFile(path, "AccessDAL/Properties/AssemblyInfo.cs", BuildAssemblyInfo("AccessDAL", Setting.AccessDAL_Guid));
            WriteFile(path, "DALFactory/Properties/AssemblyInfo.cs", BuildAssemblyInfo("DALFactory", Setting.DALFactory_Guid));
            WriteFile(path, "BLL/Properties/AssemblyInfo.cs", BuildAssemblyInfo("BLL", Setting.BLL_Guid));
            WriteFile(path, "Common/Properties/AssemblyInfo.cs", BuildAssemblyInfo("Common", Setting.Common_Guid));
            WriteFile(path, "Web/Properties/AssemblyInfo.cs", BuildAssemblyInfo("Web", Setting.WEB_Guid));
            // The solution file name is Setting.SolutionName with ".sln" appended.
            WriteFile(path, Setting.SolutionName + ".sln", BuildSolution());
            return true;
        }

        /// <summary>
        /// 生成一个表的文件，返回该表的存储过程
        /// </summary>
        public string BuldFile(string tablename, List<Colum> colums, string path)
        {
            // Procedure text builds up here while the file writes happen directly.
            string text = "";
            // Each path is relative to path and embeds tablename. For example, table Orders gives
            // Model/Model_Orders.cs, SqlServerDAL/DAL_Orders.cs and
            // Web/Management/ProcRequest/Proc_Orders.ashx.
            WriteFile(path, "Model/Model_" + tablename + ".cs", BuildModelCsCode(tablename, colums));
            WriteFile(path, "SqlServerDAL/DAL_" + tablename + ".cs", BuildDALCsCode(tablename, colums));
            WriteFile(path, "AccessDAL/DAL_" + tablename + ".cs", BuildAccessDal(tablename, colums));
            WriteFile(path, "BLL/BLL_" + tablename + ".cs", BuildBLLCsCode(tablename, colums));
            WriteFile(path, "Web/js/customize/grid/ext_add_" + tablename + ".js", BuildExtAddCode(tablename, colums));
            WriteFile(path, "Web/js/customize/grid/ext_editgrid_" + tablename + ".js", BuildExtGridCode(tablename, colums));
            WriteFile(path, "Web/Management/ProcRequest/Proc_" + tablename + ".ashx", BuildAjaxProcPage(tablename, colums));
            WriteFile(path, "Web/Management/ProcRequest/Proc_" + tablename + ".ashx.cs", BuildAjaxProc(tablename, colums));
            // There is one folder per table. The trailing slash lets the control file names be
            // appended directly, giving Web/Controls/Orders/Add.ascx.
            string controls = "Web/Controls/" + tablename + "/";
            WriteFile(path, controls + "Add.ascx", BuildAddUCASCX(tablename, colums));
            WriteFile(path, controls + "Add.ascx.cs", BuildAddUCCS(tablename, colums));
            WriteFile(path, controls + "Add.ascx.designer.cs", BuildAddUCDesigner(tablename, colums));
            WriteFile(path, controls + "ShowList.ascx", BuildShowListASCX(tablename, colums));
            WriteFile(path, controls + "ShowList.ascx.cs", BuildShowListCS(tablename, colums));
            WriteFile(path, controls + "ShowList.ascx.designer.cs", BuildShowListDesigner(tablename, colums));
            WriteFile(path, controls + "Modify.ascx", BuildModifyASCX(tablename, colums));
            WriteFile(path, controls + "Modify.ascx.cs", BuildModifyCS(tablename, colums));
            WriteFile(path, controls + "Modify.ascx.designer.cs", BuildModifyDesigner(tablename, colums));
            // The same exact "mssql" test as in BuildALLFile picks twelve SQL Server procedure
            // builders in a fixed order. Every other database type gets the five procedures from
            // BuildProc(tablename, colums).
            if (Setting.Dbtype == "mssql")
            {
                text += BuildSqlServerInsertProc(tablename, colums);
                text += BuildUpdateSqlServerProc(tablename, colums);
                text += BuildUpdateAllowNullSqlServerProc(tablename, colums);
                text += BuildSqlServerDeleteProc(tablename, colums);
                text += BuildDeleteListSqlServerProc(tablename, colums);
                text += BuildSqlServerDeleteByWhereProc(tablename, colums);
                text += BuildSelectSqlServerProc(tablename, colums);
                text += BuildSelectEqualSqlServerProc(tablename, colums);
                text += BuildSelectSqlByWhereSqlServerProc(tablename, colums);
                text += BuildExistsSqlServerProc(tablename, colums);
                text += BuildGetMaxIdSqlServerProc(tablename, colums);
                text += BuildGetCountSqlServerProc(tablename, colums);
            }
            else
                text += BuildProc(tablename, colums);
            // The caller writes this text; this method never writes it.
            return text;
        }

        /// <summary>
        /// Joins the output root and a relative name with Path.Combine. IOHelper.WriteFile takes
        /// the text first and the full path second.
        /// </summary>
        private static void WriteFile(string path, string file, string text)
        {
            IOHelper.WriteFile(text, Path.Combine(path, file));
        }

        /// <summary>
        /// The returned rows are read in BuildALLFile through the columns "tablename",
        /// "fkcolumname" and "pkcolumname".
        /// </summary>
        public DataTable GetFK(string tablename)
        {
            return m_DBOpretor.GetFK(tablename);
        }

        /// <summary>
        /// BuildText starts as null, but C# string concatenation treats null as empty. The result
        /// is therefore a string, empty if every builder returns null or empty text. The order is
        /// insert, update, delete, select, delete-list.
        /// </summary>
        public string BuildProc(string tablename, List<Colum> colums)
        {
            string BuildText = null;
            BuildText += BuildInsertProc(tablename, colums);
            BuildText += BuildUpdateProc(tablename, colums);
            BuildText += BuildDeleteProc(tablename, colums);
            BuildText += BuildSelectProc(tablename, colums);
            BuildText += BuildDeleteListProc(tablename, colums);
            return BuildText;
        }

        #region 生成代码方法

        /// <summary>
        /// Each method in this region passes its arguments unchanged to m_StringBuild, and each
        /// call regenerates the text.
        /// </summary>
        public string BuildBLLCsCode(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildBLLCsCode(tablename, colums);
        }
        public string BuildDALCsCode(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildDALCsCode(tablename, colums);
        }
        public string BuildModelCsCode(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildModelCsCode(tablename, colums);
        }
        public string BuildAccessDal(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildAccessDal(tablename,colums);
        }
        public string BuildInsertProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildInsertProc(tablename, colums);
        }
        /// <summary>
        /// SQL Server variants sit beside the generic builders; BuldFile chooses between the two
        /// sets by Setting.Dbtype.
        /// </summary>
        public string BuildSqlServerInsertProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSqlServerInsertProc(tablename, colums);
        }
        public string BuildUpdateProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildUpdateProc(tablename, colums);

        }
        public string BuildDeleteProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildDeleteProc(tablename, colums);
        }
        public string BuildSqlServerDeleteProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSqlServerDeleteProc(tablename, colums);
        }
        public string BuildSqlServerDeleteByWhereProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSqlServerDeleteByWhereProc(tablename, colums);
        }
        /// <summary>
        /// BuldFile emits this after BuildUpdateSqlServerProc, so the two update procedures appear
        /// in that order in the file.
        /// </summary>
        public string BuildUpdateAllowNullSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildUpdateAllowNullSqlServerProc(tablename, colums);
        }
        public string BuildUpdateSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildUpdateSqlServerProc(tablename, colums);
        }


        public string BuildDeleteListProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildDeleteListProc(tablename, colums);
        }
        public string BuildDeleteListSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildDeleteListSqlServerProc(tablename, colums);
        }

        public string BuildSelectProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSelectProc(tablename, colums);

        }
        public string BuildSelectSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSelectSqlServerProc(tablename, colums);
        }


        public string BuildSelectSqlByWhereSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSelectSqlByWhereSqlServerProc(tablename, colums);
        }
        public string BuildSelectEqualProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSelectEqualProc(tablename, colums);

        }
        public string BuildSelectEqualSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildSelectEqualSqlServerProc(tablename, colums);
        }
        public string BuildExistsProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildExistsProc(tablename, colums);
        }
        public string BuildExistsSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildExistsSqlServerProc(tablename, colums);
        }
        public string BuildGetMaxId(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildGetMaxId(tablename, colums);

        }
        public string BuildGetMaxIdSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildGetMaxIdSqlServerProc(tablename, colums);
        }
        public string BuildGetCount(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildGetCount(tablename, colums);
        }
        public string BuildGetCountSqlServerProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildGetCountSqlServerProc(tablename, colums);
        }
        /// <summary>
        /// Takes the full tables DataTable so one management page can cover every table.
        /// </summary>
        public string BuildExtManagement(DataTable tables)
        {
            return m_StringBuild.BuildExtManagement(tables);
        }
        public string BuildExtGridCode(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildExtGridCode(tablename, colums);
        }
        public string BuildExtAddCode(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildExtAddCode(tablename, colums);
        }

        public string BuildGetCountByFieldProc(string tablename, List<Colum> colums)
        {
            return m_StringBuild.BuildGetCountByFieldProc(tablename, colums);
        }

        #endregion 生成代码方法
        #region 取得表和列
        /// <summary>
        /// Returns the whole DataSet; BuildALLFile uses only Tables[0].
        /// </summary>
        public DataSet GetALLTables()
        {
           return m_DBOpretor.GetALLTables();
        }
        /// <summary>
        /// The parameter is named tablename, but for "mssql" BuildALLFile passes the table's "id"
        /// value here.
        /// </summary>
        public DataSet GetColums(string tablename)
        {
            return m_DBOpretor.GetColums(tablename);
        }
        #endregion

        #region 生成解决方案
        /// <summary>
        /// The methods in this region forward to m_VsFileBuilder. The project builders take the
        /// table-name list; the rest take no table data.
        /// </summary>
        public string BuildIDALCsprj(List<string> tableList)
        {
            return m_VsFileBuilder.BuildIDALCsprj(tableList);
        }
        public string BuildDALFactory(List<string> tableList)
        {
            return m_VsFileBuilder.BuildDALFactory(tableList);
        }
        public string BuildAccessDALCsprj(List<string> tableList)
        {
            return m_VsFileBuilder.BuildAccessDALCsprj(tableList);
        }

        /// <summary>
        /// BuildALLFile calls this with a layer name and that layer's GUID from Setting.
        /// </summary>
        public string BuildAssemblyInfo(string layerName, string guid)
        {
            return m_VsFileBuilder.BuildAssemblyInfo(layerName, guid);
        }
        public string BuildSqlServerDALCsprj(List<string> tableList)
        {
            return m_VsFileBuilder.BuildSqlServerDALCsprj(tableList);
        }
        public string BuildModelCsprj(List<string> tableList)
        {
            return m_VsFileBuilder.BuildModelCsprj(tableList);
        }
        public string BuildBLLCsprj(List<string> tableList)
        {
            return m_VsFileBuilder.BuildBLLCsprj(tableList);

        }
        public string BuildWebCsprj(List<string> tableList)
        {
            return m_VsFileBuilder.BuildWebCsprj(tableList);
        }
        public string BuildWebConfig()
        {
            return m_VsFileBuilder.BuildWebConfig();
        }
        public string BuildCommonCsprj()
        {
            return m_VsFileBuilder.BuildCommonCsprj();
        }
        /// <summary>
        /// Forwards to m_VsFileBuilder and returns its string unchanged.
        /// </summary>
        public string NewGuid()
        {
            return m_VsFileBuilder.NewGuid();
        }
        public string BuildSolution()
        {
            return m_VsFileBuilder.BuildSolution();
        }
        #endregion 生成解决方案

        #region 生成框架类

        /// <summary>
        /// The methods in this region forward to m_ClassBuilder and take no table data, except
        /// BuildDataAccess, which gets the table names.
        /// </summary>
        public string BuildSqlserverDalBase()
        {
            return m_ClassBuilder.BuildSqlserverDalBase();
        }

        /// <summary>
        /// BuildALLFile passes tableList converted to an array.
        /// </summary>
        public string BuildDataAccess(string[] tablenames)
        {
            return m_ClassBuilder.BuildDataAccess(tablenames);
        }

        public string BuildOledbHelper()
        {
            return m_ClassBuilder.BuildOledbHelper();
        }

        public string BuildDBvalueConvert()
        {
            return m_ClassBuilder.BuildDBvalueConvert();
        }
        
        public string BuildIDALInterFace()
        {
            return m_ClassBuilder.BuildIDALInterFace();
        }
        public string BuildBLL()
        {
            return m_ClassBuilder.BuildBLL();
        }
        public string BuildNpgsqlHelper()
        {
            return m_ClassBuilder.BuildNpgsqlHelper();
        }

        public string BuildSqlHelper()
        {
            return m_ClassBuilder.BuildSqlHelper();
        }
        public string BuildJsonHelper()
        {
            return m_ClassBuilder.BuildJsonHelper();
        }

        /// <summary>
        /// This parameterless BuildProc is a separate overload from BuildProc(tablename, colums).
        /// It returns m_ClassBuilder output written to Web/Management/ProcRequest/Proc.cs, not
        /// stored-procedure text.
        /// </summary>
        public string BuildProc()
        {
            return m_ClassBuilder.BuildProc();
        }
        public string BuildConnectionLib()
        {
            return m_ClassBuilder.BuildConnectionLib();
        }

        public string BuildSelector()
        {
            return m_ClassBuilder.BuildSelector();
        }

        public string BuildPagination()
        {
            return m_ClassBuilder.BuildPagination();
        }

        public string BuildDefine()
        {
            return m_ClassBuilder.BuildDefine();
        }

        public string BuildIBLLBase()
        {
            return m_ClassBuilder.BuildIBLLBase();

        }
        #endregion 生成框架类


        #region 生成新的内容
        /// <summary>
        /// AjaxProc supplies each table's .ashx.cs handler code; BuildAjaxProcPage supplies the
        /// matching .ashx page. BuldFile writes both under the same Proc_ name.
        /// </summary>
        public string BuildAjaxProc(string tablename, List<Colum> colums)
        {
            return ajaxproc.BuildAjaxProc(tablename, colums);
        }

        public string BuildAjaxProcPage(string tablename, List<Colum> colums)
        {
            return ajaxproc.BuildAjaxProcPage(tablename, colums);
        }
        #endregion 生成新的内容

        #region 生成Web UserControl
        /// <summary>
        /// UserControlBuilder produces three controls per table: Add, ShowList and Modify. Each has
        /// markup, code-behind and designer text, and BuldFile writes them into the table's
        /// Controls folder.
        /// </summary>
        public string BuildAddUCASCX(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildAddUCASCX(tablename, colums);
        }
        public string BuildAddUCCS(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildAddUCCS(tablename, colums);
        }
        /// <summary>
        /// Written as ShowList.ascx beside its ShowList.ascx.cs and ShowList.ascx.designer.cs.
        /// </summary>
        public string BuildShowListASCX(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildShowListASCX(tablename, colums);
        }
        public string BuildShowListCS(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildShowListCS(tablename, colums);
        }

        /// <summary>
        /// Written as Modify.ascx; its code-behind and designer text come from the two methods
        /// below.
        /// </summary>
        public string BuildModifyASCX(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildModifyASCX(tablename, colums);
        }

        public string BuildModifyCS(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildModifyCS(tablename, colums);
        }

        public string BuildModifyDesigner(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildModifyDesigner(tablename, colums);
        }

        public string BuildShowListDesigner(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildShowListDesigner(tablename, colums);
        }

        /// <summary>
        /// Written as Add.ascx.designer.cs after Add.ascx and Add.ascx.cs.
        /// </summary>
        public string BuildAddUCDesigner(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildAddUCDesigner(tablename, colums);
        }
         

        #endregion

    }
}
