using System.Collections.Generic;
using Model;
using System.Data;
using Build;
using DAL;

namespace BLL
{
    public class BuilderFile
    {
        private StringBuild m_StringBuild = new StringBuild();
        private DBOpretor m_DBOpretor = new DBOpretor();
        private VsFileBuilder m_VsFileBuilder = new VsFileBuilder();
        private ClassBuider m_ClassBuilder = new ClassBuider();
        private AjaxProc ajaxproc = new AjaxProc();
        private UserControlBuilder userControlBuilder = new UserControlBuilder();

        public bool BuildALLFile()
        {
            return true;
        }

        public string BuldFile(string tablename, List<Colum> colums, string path)
        {
            string text = "";
            return text;
        }

        public DataTable GetFK(string tablename)
        {
            return m_DBOpretor.GetFK(tablename);
        }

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
        public DataSet GetALLTables()
        {
           return m_DBOpretor.GetALLTables();
        }
        public DataSet GetColums(string tablename)
        {
            return m_DBOpretor.GetColums(tablename);
        }
        #endregion

        #region 生成解决方案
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

        public string BuildSqlserverDalBase()
        {
            return m_ClassBuilder.BuildSqlserverDalBase();
        }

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
        public string BuildAddUCASCX(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildAddUCASCX(tablename, colums);
        }
        public string BuildAddUCCS(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildAddUCCS(tablename, colums);
        }
        public string BuildShowListASCX(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildShowListASCX(tablename, colums);
        }
        public string BuildShowListCS(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildShowListCS(tablename, colums);
        }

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

        public string BuildAddUCDesigner(string tablename, List<Colum> colums)
        {
            return userControlBuilder.BuildAddUCDesigner(tablename, colums);
        }
         

        #endregion

    }
}
