/*
 * Turns query results into lists and maps database column type names or numeric type codes to the
 * type names used by generated code. ColConvertToList branches on the shared Setting.Dbtype: for
 * "pgsql" it copies four columns per row into Colum, otherwise it turns the numeric code in column
 * 1 into a type name and passes five columns. GetTYpeByDbTypeQFInt keeps a few database type names
 * as they are and hands the rest to GetTypeByDbType, which tries substring matches first and
 * numeric codes last. Setting.Dbtype must be set before ColConvertToList runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace Common
{
    /// <summary>
    /// Holds no state of its own; its only outside input is Setting.Dbtype.
    /// </summary>
    public static class ClassConvert
    {



        /// <summary>
        /// datatable 转 list
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<String> ConvertToList(DataTable dt)
        {
            // Only the first column of each row is read, and an empty table gives an empty list.
            List<String> ls = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {

                // A DBNull cell becomes an empty string here, not null.
                ls.Add(dr[0].ToString());
            }

            return ls;
        }

        /// <summary>
        /// datatable 转 list
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<Colum> ColConvertToList(DataTable dt)
        {
            List<Colum> ls = new List<Colum>();

            #region 数据库兼容
            // The comparison is exact and case sensitive, so "PGSQL" or null takes the
            // numeric-code path below.
            if (Setting.Dbtype == "pgsql")
            {
                foreach (DataRow dr in dt.Rows)
                {

                    // The type text in column 1 is passed through untranslated, and only four
                    // columns are read.
                    ls.Add(new Model.Colum(dr[0], dr[1], dr[2], dr[3]));
                }

                return ls;
            }
            #endregion
            String typex = "";
            foreach (DataRow dr in dt.Rows)
            {
                // Reset on every row so that an unknown code gives an empty string rather than the
                // previous row's type.
                typex = "";
                // Example: a row whose column 1 is "167" gets "varchar"; a code not listed, such
                // as "999", hits default and keeps "".
                switch (dr[1].ToString())
                {
                    case "56":
                        typex = "int";
                        break;
                    case "167":
                        typex = "varchar";
                        break;
                    case "35":
                        typex = "text";
                        break;
                    case "36":
                        typex = "uniqueidentifier";
                        break;
                    case "61":
                        typex = "datetime";
                        break;
                    case "104":
                        typex = "bit";
                        break;
                    case "62":
                        typex = "float";
                        break;
                    case "127":
                        typex = "bigint";
                        break;
                    case "60":
                        typex = "money";
                        break;

                    default:
                        break;
                }
                // This path reads five columns, so its query must return at least five, or dr[4]
                // throws.
                ls.Add(new Model.Colum(dr[0], typex, dr[2], dr[3], dr[4]));
            }

            return ls;
        }

        /// <summary>
        /// 针对框架原生类型做特殊处理返回，其他类型按GetTypeByDbType返回
        /// </summary>
        /// <param name="typex"></param>
        /// <returns></returns>
        public static String GetTYpeByDbTypeQFInt(String typex)
        {
            // Matches are substrings of the lowercased name, so order matters: "timestamptz" is
            // tested before "timestamp" because it contains it.
            String typex_lower = typex.ToLower();
            // Example: "int2" returns "smallint", while "integer" matches none of these and goes
            // to GetTypeByDbType, which returns "int".
            if (typex_lower.IndexOf("smallint") >= 0 || typex_lower.IndexOf("int2") >= 0)
            {
                return "smallint";
            }
            else if (typex_lower.IndexOf("bigint") >= 0)
            {
                return "bigint";
            }
            else if (typex_lower.IndexOf("timestamptz") >= 0)
            {
                return "timestamptz";
            }
            else if (typex_lower.IndexOf("timestamp") >= 0)
            {
                return "timestamp";
            }
            else if (typex_lower.IndexOf("text") >= 0)
            {
                return "text";
            }
            else
            {
                // The original-case string is passed, so numeric codes still reach the switch
                // there.
                return GetTypeByDbType(typex);
            }
        }


        /// <summary>
        /// 根据输入的数据库类型返回对应的c#类型
        /// </summary>
        /// <param name="typex"></param>
        /// <returns></returns>
        public static String GetTypeByDbType(String typex)
        {
            #region  pg相关
            // Each branch tests a substring and the first match wins. Example: "character varying"
            // has no "int" but contains "char", so it returns "string".
            String typex_lower = typex.ToLower();
            if (typex_lower.IndexOf("smallint") >= 0 || typex_lower.IndexOf("int2") >= 0)
            {
                return "Int16";
            }
            else if (typex_lower.IndexOf("bigint") >= 0)
            {
                return "Int64";
            }
            else if (typex_lower.IndexOf("int") >= 0 && typex_lower.IndexOf("interval") < 0 && typex_lower.IndexOf("point") < 0)
            {
                return "int";
            }
           
            else if (typex_lower.IndexOf("float") >= 0)
            {
                return "float";
            }
            else if (typex_lower.IndexOf("varchar") >= 0 || typex_lower.IndexOf("text") >= 0 || typex_lower.IndexOf("inet") >= 0 || typex_lower.IndexOf("char") >= 0)
            {
                return "string";
            }
            else if (typex_lower.IndexOf("bool") >= 0 || typex_lower.IndexOf("bit") >= 0)
            {
                return "bool";
            }
            else if (typex_lower.IndexOf("time") >= 0 || typex_lower.IndexOf("date") >= 0)
            {
                return "DateTime";
            }
            else if (typex_lower.IndexOf("money") >= 0)
            {
                return "decimal";
            }
            else if (typex_lower.IndexOf("uniqueidentifier") >= 0)
            {
                return "string";
            }
            #endregion

            // Reached only when no substring matched, in practice a numeric code. Example: "61"
            // gives "DateTime", and any unlisted value gives "undefined".
            switch (typex)
            {
                case "56":
                    typex = "int";
                    break;
                case "167":
                    typex = "string";
                    break;
                case "35":
                    typex = "string";
                    break;
                case "36":
                    typex = "string";
                    break;
                case "61":
                    typex = "DateTime";
                    break;
                case "104":
                    typex = "bool";
                    break;
                case "60":
                    typex = "decimal";
                    break;
                default:
                    typex = "undefined";
                    break;
            }

            return typex;
        }



    }
}
