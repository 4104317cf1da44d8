/*
 * Each public method returns generated C# source by taking a template string constant and
 * replacing every "[namespace]" placeholder with the namespace configured in
 * Common.Setting.NameSpaceCode. No method here writes any state, so they can be called in any
 * order and repeatedly. BuildDataAccess goes one step further: it expands a per-table property
 * snippet for every table name it is given and splices the result into an "[IDALFactoryCreate]"
 * placeholder.
 */
using System;

namespace Build
{
    public partial class ClassBuider
    {

        #region //产生BLL文件的c#代码
        public string BuildBLL()
        {

            // String.Replace swaps every occurrence of the placeholder; a template without it
            // comes back unchanged.
            return CODE_BLL.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }
        #endregion

        #region//生成SQLSERVERDALBASE.CS文件的C#代码
        /// <summary>
        /// 生成SQLSERVERDALBASE.CS文件的C#代码
        /// </summary>
        public string BuildSqlserverDalBase()
        {
            return CODE_SQLSERVERDALBASE.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }
        #endregion

        #region //生成DataAccess文件的c#代码
        /// <summary>
        /// 生成DataAccess文件的c#代码
        /// </summary>
        public string BuildDataAccess(string[] tablenames)
        {
            // The namespace is substituted before the table code is inserted, so a "[namespace]"
            // inside a table name would survive into the output.
            string _codeDataAccess = CODE_DATAACCESS.Replace("[namespace]", Common.Setting.NameSpaceCode);
            // Each expansion yields a static property typed IDAL<Model_X> and named X, whose
            // getter calls CreateTDal<Model_X>(); for "User" that is "public static
            // IDAL<Model_User> User".
            string _codeTemp = " public static IDAL<Model_[tablename]> [tablename]\r\n        { \r\n            get\r\n            {\r\n                return XDbFramework.DataAccess.CreateTDal<Model_[tablename]>();\r\n            }\r\n        }";
            string _codeTableDAL = "";
            foreach (string _tablename in tablenames)
            {
                // The snippet begins with a space and ends at "}" with no newline, so
                // {"User","Order"} produces the User property followed by " public static
                // IDAL<Model_Order> Order…" on the same line.
                _codeTableDAL += _codeTemp.Replace("[tablename]", _tablename);
            }

            // An empty tablenames array replaces the placeholder with an empty string, leaving a
            // DataAccess class with no table properties.
            return _codeDataAccess.Replace("[IDALFactoryCreate]", _codeTableDAL);


        }
        #endregion

        #region//生成OleDBHelper.cs文件的C#代码
        /// <summary>
        /// 生成OleDBHelper.cs文件的C#代码
        /// </summary>
        public string BuildOledbHelper()
        {
            return CODE_OLEDBHELPER.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }



        #endregion

        #region//生成DBValueConvert.cs文件的C#代码

        public string BuildDBvalueConvert()
        {
            return CODE_DBVALUECONVERT.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }



        #endregion

        #region //生成IDAL接口文件的c#代码
        public string BuildIDALInterFace()
        {
            return CODE_IDAL.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }
        #endregion


        #region //产生一个Proc类
        public string BuildProc()
        {

            return CODE_PROC.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }
        #endregion

        #region 生成JSONHelper.cs文件的C#代码
        public string BuildJsonHelper()
        {
            return CODE_JSONHELPER.Replace("[namespace]", Common.Setting.NameSpaceCode);

        }
        #endregion




        #region//生成ConnectionLib.cs文件的C#代码
        /// <summary>
        /// 生成ConnectionLib.cs文件的C#代码
        /// </summary>
        public string BuildConnectionLib()
        {
            return CODE_CONNSTRINGLIB.Replace("[namespace]", Common.Setting.NameSpaceCode);

        }

        #endregion

        #region//生成NpgsqlHelper.cs文件的C#代码
        /// <summary>
        /// 生成NpgsqlHelper.cs文件的C#代码
        /// </summary>
        public string BuildNpgsqlHelper()
        {
            return CODE_NPGSQLHELPER.Replace("[namespace]", Common.Setting.NameSpaceCode);

        }
        #endregion

        #region//生成SqlHelper.cs文件的C#代码
        /// <summary>
        /// 生成SqlHelper.cs文件的C#代码
        /// </summary>
        public string BuildSqlHelper()
        {
            return CODE_SQLHELPER.Replace("[namespace]", Common.Setting.NameSpaceCode);

        }
        #endregion


        #region//生成Pagination.cs文件的C#代码

        /// <summary>
        /// 生成Pagination.cs文件的C#代码
        /// </summary>
        public string BuildPagination()
        {
            return CODE_PAGINATION.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }


        #endregion

        #region//生成Selector.cs文件的C#代码

        /// <summary>
        /// 生成Selector.cs文件的C#代码
        /// </summary>
        public string BuildSelector()
        {

            return CODE_SELECTOR.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }


        #endregion

        #region//生成Define.cs文件的C#代码

        /// <summary>
        /// 生成Define.cs文件的C#代码
        /// </summary>
        public string BuildDefine()
        {

            return CODE_DEFINE.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }


        #endregion

        #region//生成IBLLBase.cs文件的C#代码

        /// <summary>
        /// 生成IBLLBase.cs文件的C#代码
        /// </summary>
        public string BuildIBLLBase()
        {

            // Like every builder here, this reads the namespace setting at call time, so a changed
            // setting shows up in the next generated output.
            return CODE_IBLLBASE.Replace("[namespace]", Common.Setting.NameSpaceCode);
        }


        #endregion



    }
}
