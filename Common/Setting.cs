/*
 * Holds process-wide configuration as static string properties, each a plain get and set over a
 * private field with no checks or defaults, so every value is null until a caller assigns it.
 * ClassConvert reads Dbtype to pick between the "pgsql" column layout and the numeric-code layout,
 * so Dbtype must be set before columns are converted. The state is static and has no locking, so
 * every reader sees the last value written, and a change made midway affects all later steps.
 */
namespace Common
{
    /// <summary>
    /// 本程序通过执行Procname产生仿三层代码，执行FileNmae产生存储过程
    /// </summary>
    public static class Setting
    {
        /// <summary>
        /// Each private field backs exactly one public property below.
        /// </summary>
        private static string m_DBDbType;
        private static string m_DBTransaction;
        private static string m_DBDataReader;
        private static string m_DBNamespace;
        private static string m_DBParameter;
        private static string m_DBHelper;
        /// <summary>
        /// Backs Dbtype, which ClassConvert compares to "pgsql".
        /// </summary>
        private static string m_dbtype;
        private static string m_ConnString;
        private static string m_FileSavePath;
        private static string m_ProcPrefix;
        private static string m_ProSpliter;
        private static string m_ProcFileName;
        private static string m_NameSpaceCode;
        /// <summary>
        /// The *_Guid fields are plain strings; nothing here checks that they hold a valid GUID.
        /// </summary>
        private static string m_Model_Guid;
        private static string m_SqlServerDAL_Guid;
        private static string m_BLL_Guid;
        private static string m_IDAL_Guid;
        private static string m_AccessDAL_Guid;
        private static string m_DALFactory_Guid;
        private static string m_SolutionName;
        private static string m_WEB_Guid;
        private static string m_Common_Guid;
        public static string DBDbType
        {
            get { return m_DBDbType; }
            set { m_DBDbType = value; }
        }
        public static string DBTransaction
        {
            get { return m_DBTransaction; }
            set { m_DBTransaction = value; }
        }
        public static string DBDataReader
        {
            get { return m_DBDataReader; }
            set { m_DBDataReader = value; }
        }
        public static string DBNamespace
        {
            get { return m_DBNamespace; }
            set { m_DBNamespace = value; }
        }
        public static string DBParameter
        {
            get { return m_DBParameter; }
            set { m_DBParameter = value; }
        }
        public static string DBHelper
        {
            get { return m_DBHelper; }
            set { m_DBHelper = value; }
        }
        /// <summary>
        /// 数据库类型
        /// </summary>
        public static string Dbtype
        {
            get { return m_dbtype; }
            set { m_dbtype = value; }
        }
        /// <summary>
        /// 连接字符串
        /// </summary>
        public static string ConnString
        {
            get { return m_ConnString; }
            set { m_ConnString = value; }
        }
        /// <summary>
        /// 代码保存的路径
        /// </summary>
        public static string FileSavePath
        {
            get { return m_FileSavePath; }
            set { m_FileSavePath = value; }
        }
        /// <summary>
        /// 生成的代码的存储过程前缀
        /// </summary>
        public static string ProcPrefix
        {
            get { return m_ProcPrefix; }
            set { m_ProcPrefix = value; }
        }
        public static string ProSpliter
        {
            get { return m_ProSpliter; }
            set { m_ProSpliter = value; }
        }

        public static string ProcFileName
        {
            get { return m_ProcFileName; }
            set { m_ProcFileName = value; }
        }
        /// <summary>
        /// 生成代码的主体命名空间
        /// </summary>
        public static string NameSpaceCode
        {
            get { return m_NameSpaceCode; }
            set { m_NameSpaceCode = value; }
        }

        /// <summary>
        /// Like the other *_Guid properties, a plain string holder whose value is never read or
        /// changed here.
        /// </summary>
        public static string Model_Guid
        {
            get { return m_Model_Guid; }
            set { m_Model_Guid = value; }
        }

        public static string SqlServerDAL_Guid
        {
            get { return m_SqlServerDAL_Guid; }
            set { m_SqlServerDAL_Guid = value; }
        }
        public static string BLL_Guid
        {
            get { return m_BLL_Guid; }
            set { m_BLL_Guid = value; }
        }
        public static string IDAL_Guid
        {
            get { return m_IDAL_Guid; }
            set { m_IDAL_Guid = value; }
        }
        public static string AccessDAL_Guid
        {
            get { return m_AccessDAL_Guid; }
            set { m_AccessDAL_Guid = value; }
        }
        public static string DALFactory_Guid
        {
            get { return m_DALFactory_Guid; }
            set { m_DALFactory_Guid = value; }
        }

        public static string SolutionName
        {
            get { return m_SolutionName; }
            set { m_SolutionName = value; }
        }

        public static string WEB_Guid
        {
            get { return m_WEB_Guid; }
            set { m_WEB_Guid = value; }
        }

        public static string Common_Guid
        {
            get { return m_Common_Guid; }
            set { m_Common_Guid = value; }
        }
    }
}
