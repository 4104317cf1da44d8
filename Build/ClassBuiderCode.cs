/*
 * Holds, as string constants, the C# source templates of a layered data-access framework: IDAL
 * contracts, pagination and selector models, a generic SQL Server DAL built on stored procedures,
 * shared database helpers and value converters, a factory shell, a BLL locator and a generic HTTP
 * handler. Every template uses the token [namespace], and DataAccess also uses
 * [IDALFactoryCreate]; both must be replaced with real text before the output compiles. In the
 * generated code, Proc<T> gets an IBLL<T> from BLL.Create and answers with JSON.
 * SqlServerDALBase<T> turns Model_Selector and Model_Pagination into stored-procedure parameters,
 * runs the procedures through SqlHelper using names from ConnectionStringLib, and maps the readers
 * back into entity lists.
 */
using System;

namespace Build
{
    /// <summary>
    /// ClassBuider 的模版：生成的框架类（.NET 3.5，C# 3.0）
    /// </summary>
    public partial class ClassBuider
    {
        #region IDAL 层：Define.cs、IDAL.cs
        /// <summary>
        /// SqlServerDALBase casts a procedure's scalar result straight to DbExecuteState through
        /// ToInt. A null or empty result therefore arrives as 0, and any other code keeps its
        /// number even when it matches no member. Proc&lt;T&gt; treats only Succeed as success.
        /// </summary>
        private const string CODE_DEFINE =
@"using System;

namespace [namespace].IDAL
{
    public class Define
    {
        /// <summary>
        /// 存储过程的执行结果：1 成功，-1 记录不存在，-2 失败
        /// </summary>
        public enum DbExecuteState
        {
            Succeed = 1,
            NotExists = -1,
            Failed = -2
        }
    }
}
";

        /// <summary>
        /// SqlServerDALBase&lt;T&gt; implements IDAL&lt;T&gt;. Members taking a DbTransaction
        /// accept null, which runs them on a fresh connection built from ConnectionStringLib.
        /// UpdateSingle, Exists, GetMaxId and the parameterless GetCount take no transaction and
        /// always run outside one. IGetTransaction narrows the general DbTransaction to the
        /// provider type that the helper's transaction overloads require.
        /// </summary>
        private const string CODE_IDAL =
@"using System;
using System.Collections.Generic;
using System.Data.Common;
using [namespace].Model;

namespace [namespace].IDAL
{
    public interface IDAL<T>
    {
        int Insert(DbTransaction transaction, T model);
        Define.DbExecuteState Delete(DbTransaction transaction, int id);
        Define.DbExecuteState Delete(DbTransaction transaction, string idstr);
        int DeleteByWhere(DbTransaction transaction, string where);
        Define.DbExecuteState Update(DbTransaction transaction, T model);
        Define.DbExecuteState UpdateAllowNull(DbTransaction transaction, T model);
        Define.DbExecuteState UpdateSingle(int id, string columName, object columValue);
        List<T> GetEqualList(DbTransaction trans, Model_Selector<T> selector);
        bool Exists(int id);
        DbDataReader GetDataReader(DbTransaction transaction, Model_Selector<T> selector);
        DbDataReader GetDataReader(Model_Pagination pagination, string sql);
        List<T> GetList(DbTransaction transaction, Model_Selector<T> selector);
        List<T> GetList(Model_Pagination pagination, string sql);
        int GetMaxId();
        int GetCount();
        int GetCount(DbTransaction trans, Model_Selector<T> selector);
    }

    public interface IGetTransaction<TTransaction>
    {
        TTransaction GetTransactionType(DbTransaction trans);
    }
}
";
        #endregion

        #region Model 层：Model_Pagination.cs、Model_Selector.cs
        /// <summary>
        /// One object carries paging input and output. PageSize, Offset, OrderBy, AscOrDesc and
        /// Colums go into the stored procedure, while ReadList writes RecordCount back from a
        /// second result set. Offset is zero-based. When PageIndex is positive and Offset is not,
        /// GetPagerParameters derives Offset in place: PageIndex 3 with PageSize 20 gives Offset
        /// 40. Callers read the total from the same instance they passed in.
        /// </summary>
        private const string CODE_PAGINATION =
@"using System;

namespace [namespace].Model
{
    [Serializable]
    public class Model_Pagination
    {
        private int m_PageSize;
        private int m_PageIndex;
        private int m_Offset;
        private int m_RecordCount;
        private string m_OrderBy;
        private string m_AscOrDesc;
        private string m_Colums;

        public int PageSize
        {
            get { return m_PageSize; }
            set { m_PageSize = value; }
        }
        public int PageIndex
        {
            get { return m_PageIndex; }
            set { m_PageIndex = value; }
        }
        public int Offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }
        public int RecordCount
        {
            get { return m_RecordCount; }
            set { m_RecordCount = value; }
        }
        public string OrderBy
        {
            get { return m_OrderBy; }
            set { m_OrderBy = value; }
        }
        public string AscOrDesc
        {
            get { return m_AscOrDesc; }
            set { m_AscOrDesc = value; }
        }
        public string Colums
        {
            get { return m_Colums; }
            set { m_Colums = value; }
        }
    }
}
";

        private const string CODE_SELECTOR =
@"using System;

namespace [namespace].Model
{
    /// <summary>
    /// 查询条件：MaxObj 为上限（或相等条件），MinObj 为下限
    /// </summary>
    [Serializable]
    public class Model_Selector<T>
    {
        private T m_MaxObj;
        private T m_MinObj;
        private Model_Pagination m_Pagination;

        public Model_Selector()
        {
        }

        public Model_Selector(T maxObj, T minObj, Model_Pagination pagination)
        {
            m_MaxObj = maxObj;
            m_MinObj = minObj;
            m_Pagination = pagination;
        }

        public T MaxObj
        {
            get { return m_MaxObj; }
            set { m_MaxObj = value; }
        }
        public T MinObj
        {
            get { return m_MinObj; }
            set { m_MinObj = value; }
        }
        public Model_Pagination Pagination
        {
            get { return m_Pagination; }
            set { m_Pagination = value; }
        }
    }
}
";
        #endregion

        #region SqlServerDAL 层：SqlServerDALBase.cs
        private const string CODE_SQLSERVERDALBASE =
@"using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;
using [namespace].IDAL;
using [namespace].Model;

namespace [namespace].SqlServerDAL
{
    /// <summary>
    /// 通过表的存储过程实现 IDAL：表名为 T 的类名去掉 Model_，第一个属性为主键，存储过程前缀取自 ConnectionStringLib
    /// </summary>
    public class SqlServerDALBase<T> : IDAL<T>, IGetTransaction<SqlTransaction> where T : new()
    {
        private static readonly PropertyInfo[] Props = typeof(T).GetProperties();
        private static readonly string TableName = typeof(T).Name.Replace(""Model_"", """");

        public SqlTransaction GetTransactionType(DbTransaction trans)
        {
            return (SqlTransaction)trans;
        }

        #region 参数与执行
        private static SqlParameter Par(string name, object value)
        {
            return new SqlParameter(name, ModelValueConvert.ConvertByModelValue(value));
        }

        private static object GetValue(PropertyInfo prop, T model)
        {
            return null == model ? null : prop.GetValue(model, null);
        }

        private static bool IsRange(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(int) || type == typeof(short) || type == typeof(long) || type == typeof(float)
                || type == typeof(double) || type == typeof(decimal) || type == typeof(DateTime);
        }

        private static SqlParameter[] GetParameters(T model)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            foreach (PropertyInfo prop in Props)
                paras.Add(Par(""@p_"" + prop.Name, GetValue(prop, model)));
            return paras.ToArray();
        }

        private static List<SqlParameter> GetPagerParameters(Model_Pagination pagination)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            if (null == pagination)
                return paras;
            if (pagination.PageIndex > 0 && pagination.Offset <= 0)
                pagination.Offset = (pagination.PageIndex - 1) * pagination.PageSize;
            paras.Add(Par(""@start"", pagination.Offset));
            paras.Add(Par(""@limit"", pagination.PageSize));
            paras.Add(Par(""@colums"", pagination.Colums));
            if (!string.IsNullOrEmpty(pagination.OrderBy))
                paras.Add(Par(""@OrderByStr"", pagination.OrderBy + "" "" + pagination.AscOrDesc));
            return paras;
        }

        private static SqlParameter[] GetSelectParameters(Model_Selector<T> selector, bool range)
        {
            if (null == selector)
                selector = new Model_Selector<T>();
            List<SqlParameter> paras = GetPagerParameters(selector.Pagination);
            foreach (PropertyInfo prop in Props)
            {
                if (range && IsRange(prop.PropertyType))
                {
                    paras.Add(Par(""@p_max_"" + prop.Name, GetValue(prop, selector.MaxObj)));
                    paras.Add(Par(""@p_min_"" + prop.Name, GetValue(prop, selector.MinObj)));
                }
                else
                    paras.Add(Par(""@p_"" + prop.Name, GetValue(prop, selector.MaxObj)));
            }
            return paras.ToArray();
        }

        private string ProcName(string action)
        {
            return ConnectionStringLib.ProcPrefix + action + ""_"" + TableName;
        }

        private SqlDataReader ExecuteReader(DbTransaction trans, string action, params SqlParameter[] paras)
        {
            if (null == trans)
                return SqlHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.StoredProcedure, ProcName(action), paras);
            return SqlHelper.ExecuteReader(CommandType.StoredProcedure, GetTransactionType(trans), ProcName(action), paras);
        }

        private object ExecuteScalar(DbTransaction trans, string action, params SqlParameter[] paras)
        {
            if (null == trans)
                return SqlHelper.ExecuteScalar(ConnectionStringLib.ConnectionString, CommandType.StoredProcedure, ProcName(action), paras);
            return SqlHelper.ExecuteScalar(CommandType.StoredProcedure, GetTransactionType(trans), ProcName(action), paras);
        }

        private static int ToInt(object value)
        {
            return DbValueConvert<int>.ConvertByDbValue(value) ?? 0;
        }

        private static Define.DbExecuteState ToState(object value)
        {
            return (Define.DbExecuteState)ToInt(value);
        }

        private static object ToPropertyType(PropertyInfo prop, object value)
        {
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
        }

        private static List<T> ReadList(SqlDataReader dr, Model_Pagination pagination)
        {
            List<T> list = new List<T>();
            using (dr)
            {
                while (dr.Read())
                {
                    T model = new T();
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        PropertyInfo prop = typeof(T).GetProperty(dr.GetName(i), BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                        if (null != prop && DBNull.Value != dr[i])
                            prop.SetValue(model, ToPropertyType(prop, dr[i]), null);
                    }
                    list.Add(model);
                }
                if (null != pagination && dr.NextResult() && dr.Read())
                    pagination.RecordCount = ToInt(dr[""recordCount""]);
            }
            return list;
        }
        #endregion

        #region IDAL<T> 成员
        public int Insert(DbTransaction transaction, T model)
        {
            return ToInt(ExecuteScalar(transaction, ""add"", GetParameters(model)));
        }

        public Define.DbExecuteState Delete(DbTransaction transaction, int id)
        {
            return ToState(ExecuteScalar(transaction, ""del"", Par(""@p_"" + Props[0].Name, id)));
        }

        public Define.DbExecuteState Delete(DbTransaction transaction, string idstr)
        {
            return ToState(ExecuteScalar(transaction, ""delarr"", Par(""@p_instr"", idstr)));
        }

        public int DeleteByWhere(DbTransaction transaction, string where)
        {
            if (null == transaction)
                return SqlHelper.ExecuteNonQuery(ConnectionStringLib.ConnectionString, CommandType.StoredProcedure, ProcName(""delbywhere""), Par(""@p_where"", where));
            return SqlHelper.ExecuteNonQuery(CommandType.StoredProcedure, GetTransactionType(transaction), ProcName(""delbywhere""), Par(""@p_where"", where));
        }

        public Define.DbExecuteState Update(DbTransaction transaction, T model)
        {
            return ToState(ExecuteScalar(transaction, ""update"", GetParameters(model)));
        }

        public Define.DbExecuteState UpdateAllowNull(DbTransaction transaction, T model)
        {
            return ToState(ExecuteScalar(transaction, ""updateallownull"", GetParameters(model)));
        }

        public Define.DbExecuteState UpdateSingle(int id, string columName, object columValue)
        {
            T model = new T();
            PropertyInfo prop = typeof(T).GetProperty(columName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            if (null == prop)
                throw new ArgumentException(""该表不含有此字段"");
            Props[0].SetValue(model, id, null);
            prop.SetValue(model, ToPropertyType(prop, columValue), null);
            return Update(null, model);
        }

        public List<T> GetEqualList(DbTransaction trans, Model_Selector<T> selector)
        {
            return ReadList(ExecuteReader(trans, ""selectequal"", GetSelectParameters(selector, false)), null == selector ? null : selector.Pagination);
        }

        public bool Exists(int id)
        {
            return ToInt(ExecuteScalar(null, ""exists"", Par(""@p_"" + Props[0].Name, id))) == 1;
        }

        public DbDataReader GetDataReader(DbTransaction transaction, Model_Selector<T> selector)
        {
            return ExecuteReader(transaction, ""select"", GetSelectParameters(selector, true));
        }

        public DbDataReader GetDataReader(Model_Pagination pagination, string sql)
        {
            List<SqlParameter> paras = GetPagerParameters(pagination);
            paras.Add(Par(""@WhereStr"", sql));
            return ExecuteReader(null, ""selectbywhere"", paras.ToArray());
        }

        public List<T> GetList(DbTransaction transaction, Model_Selector<T> selector)
        {
            return ReadList((SqlDataReader)GetDataReader(transaction, selector), null == selector ? null : selector.Pagination);
        }

        public List<T> GetList(Model_Pagination pagination, string sql)
        {
            return ReadList((SqlDataReader)GetDataReader(pagination, sql), pagination);
        }

        public int GetMaxId()
        {
            return ToInt(ExecuteScalar(null, ""getmaxid""));
        }

        public int GetCount()
        {
            return ToInt(ExecuteScalar(null, ""getcount""));
        }

        public int GetCount(DbTransaction trans, Model_Selector<T> selector)
        {
            Model_Pagination pagination = new Model_Pagination();
            pagination.Colums = ""count(1)"";
            if (null == selector)
                selector = new Model_Selector<T>();
            return ToInt(ExecuteScalar(trans, ""select"", GetSelectParameters(new Model_Selector<T>(selector.MaxObj, selector.MinObj, pagination), true)));
        }
        #endregion
    }
}
";
        #endregion

        #region Common 层：数据库帮助类、值转换、连接字符串、JSON
        /// <summary>
        /// DbHelper is generic over the ADO.NET provider, so SqlHelper, NpgsqlHelper and
        /// OleDbHelper share one body. The connection-string overloads open their own connection
        /// and close it when finished. ExecuteReader is the exception: it hands the open connection
        /// to the reader through CommandBehavior.CloseConnection, closing it itself only if
        /// execution throws. The transaction overloads run on trans.Connection and leave opening,
        /// closing and committing to the caller. Parameters are added in array order, and a null
        /// array adds none.
        /// </summary>
        private const string CODE_SQLHELPER =
@"using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace [namespace]
{
    /// <summary>
    /// SqlHelper、NpgsqlHelper、OleDbHelper 的共同实现
    /// </summary>
    public abstract class DbHelper<TConnection, TTransaction, TReader, TParameter>
        where TConnection : DbConnection, new()
        where TTransaction : DbTransaction
        where TReader : DbDataReader
        where TParameter : DbParameter
    {
        private static DbCommand CreateCommand(DbConnection conn, DbTransaction trans, CommandType commandType, string commandText, TParameter[] paras)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandType = commandType;
            cmd.CommandText = commandText;
            if (null != paras)
                foreach (TParameter para in paras)
                    cmd.Parameters.Add(para);
            return cmd;
        }

        private static DbCommand CreateCommand(string connectionString, CommandType commandType, string commandText, TParameter[] paras)
        {
            TConnection conn = new TConnection();
            conn.ConnectionString = connectionString;
            conn.Open();
            return CreateCommand(conn, null, commandType, commandText, paras);
        }

        public static TReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params TParameter[] paras)
        {
            DbCommand cmd = CreateCommand(connectionString, commandType, commandText, paras);
            try
            {
                return (TReader)cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                cmd.Connection.Close();
                throw;
            }
        }

        public static TReader ExecuteReader(CommandType commandType, TTransaction trans, string commandText, params TParameter[] paras)
        {
            return (TReader)CreateCommand(trans.Connection, trans, commandType, commandText, paras).ExecuteReader();
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params TParameter[] paras)
        {
            DbCommand cmd = CreateCommand(connectionString, commandType, commandText, paras);
            using (cmd.Connection)
                return cmd.ExecuteNonQuery();
        }

        public static int ExecuteNonQuery(CommandType commandType, TTransaction trans, string commandText, params TParameter[] paras)
        {
            return CreateCommand(trans.Connection, trans, commandType, commandText, paras).ExecuteNonQuery();
        }

        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params TParameter[] paras)
        {
            DbCommand cmd = CreateCommand(connectionString, commandType, commandText, paras);
            using (cmd.Connection)
                return cmd.ExecuteScalar();
        }

        public static object ExecuteScalar(CommandType commandType, TTransaction trans, string commandText, params TParameter[] paras)
        {
            return CreateCommand(trans.Connection, trans, commandType, commandText, paras).ExecuteScalar();
        }
    }

    public class SqlHelper : DbHelper<SqlConnection, SqlTransaction, SqlDataReader, SqlParameter>
    {
    }
}
";

        /// <summary>
        /// Binds DbHelper to the Npgsql provider types. The Common project that VsFileBuilder
        /// writes lists Npgsql as a reference so this file compiles.
        /// </summary>
        private const string CODE_NPGSQLHELPER =
@"using Npgsql;

namespace [namespace]
{
    public class NpgsqlHelper : DbHelper<NpgsqlConnection, NpgsqlTransaction, NpgsqlDataReader, NpgsqlParameter>
    {
    }
}
";

        /// <summary>
        /// Binds DbHelper to the System.Data.OleDb types, which ship in System.Data and need no
        /// extra reference.
        /// </summary>
        private const string CODE_OLEDBHELPER =
@"using System.Data.OleDb;

namespace [namespace]
{
    public class OleDbHelper : DbHelper<OleDbConnection, OleDbTransaction, OleDbDataReader, OleDbParameter>
    {
    }
}
";

        /// <summary>
        /// DbValueConvert&lt;T&gt; returns null for null, DBNull and any value whose string form is
        /// empty, and otherwise calls Convert.ChangeType. A request value of "" gives null, but
        /// "abc" for int throws FormatException. StringConvert maps null and DBNull to null.
        /// ModelValueConvert works in the other direction, mapping null to DBNull.Value so that
        /// every parameter built by Par carries an explicit SQL NULL.
        /// </summary>
        private const string CODE_DBVALUECONVERT =
@"using System;

namespace [namespace]
{
    /// <summary>
    /// 数据库的值或请求的字符串转为可空的值类型，空值为 null
    /// </summary>
    public static class DbValueConvert<T> where T : struct
    {
        public static T? ConvertByDbValue(object value)
        {
            if (null == value || DBNull.Value == value || value.ToString().Length == 0)
                return null;
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public static class StringConvert
    {
        public static string Convert(object value)
        {
            return null == value || DBNull.Value == value ? null : value.ToString();
        }
    }

    /// <summary>
    /// 实体的值转为参数的值，null 为 DBNull
    /// </summary>
    public static class ModelValueConvert
    {
        public static object ConvertByModelValue(object value)
        {
            return value ?? DBNull.Value;
        }
    }
}
";

        /// <summary>
        /// Reads the connection string named ConnectionString and the ProcPrefix app setting on
        /// every access; these are the two keys the Web.config template in VsFileBuilder writes. If
        /// the connection-string entry is absent, the indexer returns null and the property throws
        /// NullReferenceException. An absent ProcPrefix yields null, which the concatenation in
        /// ProcName treats as empty.
        /// </summary>
        private const string CODE_CONNSTRINGLIB =
@"using System.Configuration;

namespace [namespace]
{
    /// <summary>
    /// 取自 Web.config 的连接字符串与存储过程前缀
    /// </summary>
    public static class ConnectionStringLib
    {
        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings[""ConnectionString""].ConnectionString; }
        }

        public static string ProcPrefix
        {
            get { return ConfigurationManager.AppSettings[""ProcPrefix""]; }
        }
    }
}
";

        /// <summary>
        /// Adds ToJson as an extension method on every object, serialising with
        /// JavaScriptSerializer from System.Web.Extensions. Proc&lt;T&gt; uses it for the rows of a
        /// getlist reply.
        /// </summary>
        private const string CODE_JSONHELPER =
@"using System.Web.Script.Serialization;

namespace [namespace].Common
{
    public static class JsonHelper
    {
        public static string ToJson(this object obj)
        {
            return new JavaScriptSerializer().Serialize(obj);
        }
    }
}
";
        #endregion

        #region DALFactory 层：DataAccess.cs
        /// <summary>
        /// The class body is only the token [IDALFactoryCreate]. The text that replaces it supplies
        /// the factory members, so this template becomes valid C# only after that substitution.
        /// </summary>
        private const string CODE_DATAACCESS =
@"using [namespace].IDAL;
using [namespace].Model;

namespace [namespace].DALFactory
{
    public class DataAccess
    {
        [IDALFactoryCreate]
    }
}
";
        #endregion

        #region BLL 层：IBLLBase.cs、BLL.cs
        /// <summary>
        /// The per-table business contract that Proc&lt;T&gt; calls. Delete receives the raw idstr
        /// request value. After GetList, Proc&lt;T&gt; reads RecordCount from the selector's
        /// Pagination to report totalCount.
        /// </summary>
        private const string CODE_IBLLBASE =
@"using System.Collections.Generic;
using [namespace].IDAL;
using [namespace].Model;

namespace [namespace].BLL
{
    public interface IBLL<T>
    {
        int Insert(T model);
        Define.DbExecuteState Update(T model);
        Define.DbExecuteState Delete(string idstr);
        Define.DbExecuteState UpdateSingle(int id, string columName, object columValue);
        List<T> GetList(Model_Selector<T> selector);
    }
}
";

        /// <summary>
        /// Finds the business class by naming convention inside BLL's own assembly and namespace.
        /// For T named Model_User it loads [namespace].BLL.BLL_User and creates it with its
        /// parameterless constructor. If no such type exists, GetType returns null and
        /// Activator.CreateInstance throws ArgumentNullException. A type that does not implement
        /// IBLL&lt;T&gt; fails the cast with InvalidCastException.
        /// </summary>
        private const string CODE_BLL =
@"using System;

namespace [namespace].BLL
{
    /// <summary>
    /// 按实体类型取得表的业务类：Model_表名 对应 BLL_表名
    /// </summary>
    public class BLL
    {
        public static IBLL<T> Create<T>()
        {
            Type type = typeof(BLL).Assembly.GetType(typeof(BLL).Namespace + ""."" + typeof(T).Name.Replace(""Model_"", ""BLL_""));
            return (IBLL<T>)Activator.CreateInstance(type);
        }
    }
}
";
        #endregion

        #region Web 层：Proc.cs
        /// <summary>
        /// Answers ?action= requests with JSON. The actions add, update, del and modify reply
        /// {"success":true|false}, and getlist replies {"totalCount":n,"rows":[...]}; unknown or
        /// missing actions reply success false. GetModel fills a new T from request fields named
        /// like its properties, skipping empty values, so unset properties keep their defaults. For
        /// getlist, a missing start becomes 0 and a missing limit 30. Offset is set directly, so
        /// PageIndex stays 0 and is never used. modify needs a numeric id, or int.Parse throws. The
        /// namespace is fixed rather than [namespace], matching the Web project's root namespace.
        /// </summary>
        private const string CODE_PROC =
@"using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using [namespace];
using [namespace].BLL;
using [namespace].Common;
using [namespace].IDAL;
using [namespace].Model;

namespace Web.Management.ProcRequest
{
    /// <summary>
    /// 所有 Proc_表名 的基类：回答 Ext JS 的请求 ?action=add|update|del|getlist|modify，结果为 JSON
    /// </summary>
    public class Proc<T> : IHttpHandler where T : new()
    {
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            IBLL<T> bll = [namespace].BLL.BLL.Create<T>();
            HttpRequest request = context.Request;
            string json;
            switch (request[""action""])
            {
                case ""add"":
                    json = GetResult(bll.Insert(GetModel(request)) > 0);
                    break;
                case ""update"":
                    json = GetResult(bll.Update(GetModel(request)) == Define.DbExecuteState.Succeed);
                    break;
                case ""del"":
                    json = GetResult(bll.Delete(request[""idstr""]) == Define.DbExecuteState.Succeed);
                    break;
                case ""modify"":
                    json = GetResult(bll.UpdateSingle(int.Parse(request[""id""]), request[""field""], request[""value""]) == Define.DbExecuteState.Succeed);
                    break;
                case ""getlist"":
                    Model_Selector<T> selector = new Model_Selector<T>(default(T), default(T), new Model_Pagination());
                    selector.Pagination.Offset = DbValueConvert<int>.ConvertByDbValue(request[""start""]) ?? 0;
                    selector.Pagination.PageSize = DbValueConvert<int>.ConvertByDbValue(request[""limit""]) ?? 30;
                    selector.Pagination.OrderBy = request[""sort""];
                    selector.Pagination.AscOrDesc = request[""dir""];
                    List<T> list = bll.GetList(selector);
                    json = ""{\""totalCount\"":"" + selector.Pagination.RecordCount + "",\""rows\"":"" + list.ToJson() + ""}"";
                    break;
                default:
                    json = GetResult(false);
                    break;
            }
            context.Response.ContentType = ""application/json"";
            context.Response.Write(json);
        }

        private static string GetResult(bool success)
        {
            return ""{\""success\"":"" + success.ToString().ToLower() + ""}"";
        }

        private static T GetModel(HttpRequest request)
        {
            T model = new T();
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                string value = request[prop.Name];
                if (!string.IsNullOrEmpty(value))
                    prop.SetValue(model, Convert.ChangeType(value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType), null);
            }
            return model;
        }
    }
}
";
        #endregion
    }
}
