/*
 * Generates C# source text for a generic request-handler class and its matching .ashx directive
 * line from a table name and a list of columns. Templates held in constants contain square-bracket
 * tokens, which string.Replace fills with the table name and the namespace configured in
 * Common.Setting. Two private helpers build per-column code snippets. Each maps the column's
 * database type through Common.ClassConvert, lowercases the result and picks a conversion call by
 * comparing it to fixed type names.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Build
{
    public class AjaxProc
    {
        /// <summary>
        /// Class template whose [namespace] and [tablename] tokens are filled in BuildAjaxProc.
        /// </summary>
        private const string PROC_CODE = 
            "using [namespace].Model;\r\n" +
            "namespace Web.Management.ProcRequest\r\n" +
            "{\r\n" +
            "    public class Proc_[tablename] : Proc<Model_[tablename]>\r\n" +
            "    {\r\n" +
            "    }\r\n" +
            "}\r\n";
        /// <summary>
        /// WebHandler directive template in which [tablename] appears twice, in the code-behind
        /// file name and in the class name; Replace swaps every occurrence.
        /// </summary>
        private const string PROCAJAXCODE = "<%@ WebHandler Language=\"C#\" CodeBehind=\"Proc_[tablename].ashx.cs\" Class=\"Web.Management.ProcRequest.Proc_[tablename]\" %>";

        public string BuildAjaxProc(string tablename,List<Model.Colum> colums)
        {
            string txt = null;
            // colums[0] is read before the loop, so an empty column list throws
            // ArgumentOutOfRangeException here.
            txt = PROC_CODE.Replace("[tablename]", tablename).Replace("[namespace]", Common.Setting.NameSpaceCode)
                           .Replace("[columid]",colums[0].ColumName);
            string strmodelvalue =null;
            string strcolums = null;
            string strmodelvalueattr = null;
            // The three accumulators start as null, and += on a null string concatenates as if it
            // were empty, so the first column needs no special case.
            foreach (var item in colums)
            {
                strcolums += item.ColumName + ",";
                strmodelvalue += GetStrByColumType(item.ColumDbType, item.ColumName);
                strmodelvalueattr += GetModelattrStr(item.ColumDbType, item.ColumName);
            }
            // Drops the trailing comma; for example, columns Id and Name give "Id,Name".
            strcolums = strcolums.Substring(0, strcolums.Length - 1);
            txt = txt.Replace("[colums]", strcolums);
            txt = txt.Replace("[modelitem=modelvalue]", strmodelvalue);
            txt = txt.Replace("[modelattr=requestattrvalue]", strmodelvalueattr);
            return txt;
        }        

        public string BuildAjaxProcPage(string tablename, List<Model.Colum> colums) 
        {
            string txt = PROCAJAXCODE;
            txt = txt.Replace("[tablename]", tablename).Replace("[namespace]", Common.Setting.NameSpaceCode);
            return txt;
        }

        /// <summary>
        /// CRLF placed in front of every generated statement, so concatenated snippets land on
        /// separate lines.
        /// </summary>
        string lineStr = "\r\n";

        /// <summary>
        /// Builds one assignment that copies the request field of the same name into model,
        /// converted to the column's mapped type. For example, a column Age whose type maps to
        /// "int" yields model.Age =
        /// DbValueConvert&lt;int&gt;.ConvertByDbValue(context.Request["Age"]); any unmatched type
        /// falls through to StringConvert.Convert.
        /// </summary>
        private string GetModelattrStr(string dbtype,string sourcestr) 
        {
            string value = Common.ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (value == "int16") 
            {
                return lineStr + "model." + sourcestr + " = DbValueConvert<Int16>.ConvertByDbValue(context.Request[\"" + sourcestr + "\"]);";
            }
            else if (value == "int") 
            {
                return lineStr + "model." + sourcestr + " = DbValueConvert<int>.ConvertByDbValue(context.Request[\"" + sourcestr + "\"]);";
            }
            else if (value == "int64") 
            {
                return lineStr + "model." + sourcestr + " = DbValueConvert<Int64>.ConvertByDbValue(context.Request[\"" + sourcestr + "\"]);";

            }
            else if (value == "float") 
            {
                return  lineStr + "model." + sourcestr + " = DbValueConvert<float>.ConvertByDbValue(context.Request[\"" + sourcestr + "\"]);";
            }
            else if (value == "datetime" || value == "date") 
            {
                // Both "datetime" and "date" map to DateTime here, while GetStrByColumType matches
                // only "datetime" and sends "date" to its final branch.
                return lineStr + "model." + sourcestr + " = DbValueConvert<DateTime>.ConvertByDbValue(context.Request[\"" + sourcestr + "\"]);";
            }
            else if (value == "bool") 
            {
                return lineStr + "model." + sourcestr + " = DbValueConvert<bool>.ConvertByDbValue(context.Request[\"" + sourcestr + "\"]);";
            }
            else 
            {
                return lineStr + "model." + sourcestr + " = StringConvert.Convert(context.Request[\"" + sourcestr + "\"]);";
            }
        }

        /// <summary>
        /// Builds range-filter assignments. For the numeric and datetime types it emits two lines,
        /// which set modelMax and modelMin from GetRequestMaxValue and GetRequestMinValue, each
        /// called with the column name and context.
        /// </summary>
        private string GetStrByColumType(string dbtype, string sourcestr) 
        {
            string value = Common.ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (value == "int16") 
            {
                return lineStr + "modelMax." + sourcestr + " = DbValueConvert<Int16>.ConvertByDbValue(GetRequestMaxValue(\"" + sourcestr + "\",context));" +
                       lineStr + "modelMin." + sourcestr + " = DbValueConvert<Int16>.ConvertByDbValue(GetRequestMinValue(\"" + sourcestr + "\",context));";
            }
            else if (value == "int") 
            {
                return lineStr + "modelMax." + sourcestr + " = DbValueConvert<Int32>.ConvertByDbValue(GetRequestMaxValue(\"" + sourcestr + "\",context));" +
                       lineStr + "modelMin." + sourcestr + " = DbValueConvert<Int32>.ConvertByDbValue(GetRequestMinValue(\"" + sourcestr + "\",context));";
            }
            else if (value == "int64") 
            {
                return lineStr + "modelMax." + sourcestr + " = DbValueConvert<Int64>.ConvertByDbValue(GetRequestMaxValue(\"" + sourcestr + "\",context));" +
                       lineStr + "modelMin." + sourcestr + " =  DbValueConvert<Int64>.ConvertByDbValue(GetRequestMinValue(\"" + sourcestr + "\",context));";
   
            }
            else if (value == "float") 
            {
                return lineStr + "modelMax." + sourcestr + " = DbValueConvert<float>.ConvertByDbValue(GetRequestMaxValue(\"" + sourcestr + "\",context));" +
                       lineStr + "modelMin." + sourcestr + " = DbValueConvert<float>.ConvertByDbValue(GetRequestMinValue(\"" + sourcestr + "\",context));";
            }
            else if (value == "datetime") 
            {
                return lineStr + "modelMax." + sourcestr + " = DbValueConvert<DateTime>.ConvertByDbValue(GetRequestMaxValue(\"" + sourcestr + "\",context));" +
                       lineStr + "modelMin." + sourcestr + " = DbValueConvert<DateTime>.ConvertByDbValue(GetRequestMinValue(\"" + sourcestr + "\",context));";
            }
            else if (value == "bool")
            {
                // For bool, reads the "name[eq]" request key. A missing or empty value sets
                // modelMax to null, the exact text "true" gives true and any other text gives
                // false; modelMin is not assigned.
                return lineStr + "if (string.IsNullOrEmpty(context.Request[\"" + sourcestr + "[eq]\"])) " + lineStr + 
                                 "   modelMax." + sourcestr + " = null; " + lineStr + "        else   " + lineStr + 
                                 "    modelMax." + sourcestr + " = context.Request[\"" + sourcestr + "[eq]\"] == \"true\" ? true : false;";
            }
            else 
            {
                // Every other type copies the raw "name[eq]" request value into modelMax without
                // conversion.
                return  lineStr + "modelMax." + sourcestr + " = context.Request[\"" + sourcestr + "[eq]\"];";
            }
        }

    }
}
