/*
 * Feeds one hand-built table description to the per-table generators: seven columns covering int,
 * varchar, text, datetime, bit and a foreign key. It checks that the model, data, business, stored
 * procedure, ExtJS and Web Forms output contains the expected fragments. The last two tests check
 * the type mapping rules and the conversion of a schema DataTable into Colum objects. The
 * constructor sets the SQL Server values in Setting before each test, and the last test changes
 * Setting.Dbtype itself.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Common;
using Model;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The generators, on one table of several column types; then the type rules.</summary>
    public class GeneratorTests
    {
        private readonly BuilderFile m_Builder = new BuilderFile();
        /// <summary>
        /// The columns are kept in table order, and generated field, parameter and column lists
        /// follow this order. That is why the parameter indices asserted for the Access insert are
        /// fixed.
        /// </summary>
        private readonly List<Colum> m_Colums;

        public GeneratorTests()
        {
            // Generated code takes its transaction type and namespace from these fields; for
            // example, the business class signatures mention SqlTransaction.
            Setting.Dbtype = "mssql";
            Setting.NameSpaceCode = "Shop";
            Setting.ProcPrefix = "up_";
            Setting.DBTransaction = "SqlTransaction";
            Setting.DBNamespace = "System.Data.SqlClient";
            // as ColConvertToList reads them from SQL Server: name, type, default, length, nullable
            m_Colums = new List<Colum> { new Colum("id", "int", "1", 4, 0), new Colum("name", "varchar", "0", 50, 0),
                new Colum("description", "text", "0", 16, 1), new Colum("stock", "int", "0", 4, 1),
                new Colum("created", "datetime", "0", 8, 1), new Colum("active", "bit", "0", 1, 1),
                new Colum("categoryid", "int", "0", 4, 1) { IsFK = true, FKTableName = "category", PKColumName = "id" } };
        }

        /// <summary>
        /// Checks only that each fragment occurs somewhere in the code, in any order. Whitespace
        /// inside a fragment must match exactly, such as the two spaces after the colon in the
        /// DAL_product class line.
        /// </summary>
        private static void AssertHolds(string code, params string[] texts)
        {
            foreach (string text in texts)
                Assert.Contains(text, code);
        }

        [Fact]
        public void LayerCodeNamesTheTableAndItsColumnTypes()
        {
            // id was built with nullable 0, yet the model still declares int? id. Value-type
            // properties come out nullable even for the non-null column, while strings stay
            // string.
            AssertHolds(m_Builder.BuildModelCsCode("product", m_Colums), "namespace Shop.Model", "[Table(TableName = \"product\")]",
                "public class Model_product", "public int? id", "public string name", "public string description", "public DateTime? created", "public bool? active");
            AssertHolds(m_Builder.BuildDALCsCode("product", m_Colums), "namespace Shop.SqlServerDAL", "class DAL_product :  SqlServerDALBase<Model_product>");
            AssertHolds(m_Builder.BuildBLLCsCode("product", m_Colums), "namespace Shop.BLL", "class BLL_product:IBLL<Model_product>",
                "Insert(SqlTransaction transaction, Model_product p_product)", "model.id = id;",
                "DALFactory.DataAccess.product;", "GetList((SqlTransaction)null, p_product)");
            // The Access insert leaves out id, so each parameter index is the column position
            // minus one. name is parameters[0], created (the fifth column) is parameters[3] as
            // Date, and active is parameters[4] as Boolean. A search string has its single quotes
            // doubled before it goes into the like clause.
            AssertHolds(m_Builder.BuildAccessDal("product", m_Colums), "namespace Shop.AccessDAL", "class DAL_product : Shop.IDAL.IDAL<Model_product>",
                "insert into product([name],[description],[stock],[created],[active],[categoryid]) values(@name,@description,@stock,@created,@active,@categoryid)",
                "parameters[0].OleDbType = OleDbType.VarChar", "parameters[3].OleDbType = OleDbType.Date", "parameters[4].OleDbType = OleDbType.Boolean",
                "model.stock=DbValueConvert<Int32>.ConvertByDbValue(dr[\"stock\"]);",
                "IDAL<Model_product>.GetList(Model_Pagination pagination, string sql)",
                "sqlWhere += \" and name like  '%\" + maxM.name.ToString().Replace(\"'\", \"''\") + \"%'\";", "Model_product model = p_product;");
        }

        [Fact]
        public void SqlServerProceduresCarryPrefixTableAndTypedParameters()
        {
            // Procedure names join Setting.ProcPrefix, the action and the table, here
            // up_add_product. The script drops the procedure before creating it. Varchar
            // parameters take the column length (name is varchar(50)), text ones take none, and
            // insert parameters default to null.
            AssertHolds(m_Builder.BuildSqlServerInsertProc("product", m_Colums), "drop procedure up_add_product", "CREATE PROCEDURE up_add_product",
                "@p_name varchar(50) = null", "@p_description text = null", "insert into product([name],[description],[stock],[created],[active],[categoryid])");
            // The update procedure builds its statement as a string and runs it through
            // sp_executesql. It converts datetime values with style 120, casts int values to
            // varchar(50), and uses id in the where clause. The declaration and argument lists
            // follow column order, with CRLF line breaks.
            AssertHolds(m_Builder.BuildUpdateSqlServerProc("product", m_Colums), "CREATE PROCEDURE up_update_product", "@p_name varchar(50),",
                "CONVERT(varchar, @p_created, 120 )", "cast(@p_stock as varchar(50))", "where id =",
                "'name = cast(@p_name as varchar(50)),'", "exec sp_executesql @strsql, N'\r\n@p_id int,\r\n@p_name varchar(50),", "', @p_id,@p_name,@p_description,");
            // Unlike the dynamic update, this one assigns columns directly from the parameters.
            AssertHolds(m_Builder.BuildUpdateAllowNullSqlServerProc("product", m_Colums), "update product set [name] = @p_name", "where id = @p_id");
            // For select, each int column gets a max and a min parameter (@p_max_stock,
            // @p_min_stock). The text column is matched through a varchar(4000) parameter, and
            // varchar columns are matched with like. The page query and the count query, which
            // adds an @a int output parameter, both pass every parameter through sp_executesql,
            // and the row limit is 100000.
            AssertHolds(m_Builder.BuildSelectSqlServerProc("product", m_Colums), "CREATE PROCEDURE up_select_product", "@p_max_stock int = null",
                "@p_min_stock int=null", "@p_name varchar(50) = null", "@p_description varchar(4000) = null", "@p_active bit = null", "set @FromStr = 'product'",
                "' and name like ''%'' + @p_name + ''%'''", "set @limit = 100000", "exec sp_executesql @PageSql, N'\r\n\t@p_max_id int,\r\n\t@p_min_id int,\r\n\t@p_name varchar(50),",
                "N'@a int output,\r\n\t@p_max_id int,", "@recordCount output,@p_max_id,@p_min_id,@p_name,@p_description,@p_max_stock,");
            // Select-equal takes one parameter per column and compares strings by equality after a
            // cast to varchar(2000).
            AssertHolds(m_Builder.BuildSelectEqualSqlServerProc("product", m_Colums), "CREATE PROCEDURE up_selectequal_product", "@p_stock int = null",
                "' and name = cast (@p_name as varchar(2000))'", "', @p_id,@p_name,");
            AssertHolds(m_Builder.BuildSelectSqlByWhereSqlServerProc("product", m_Colums), "CREATE PROCEDURE up_selectbywhere_product");
            AssertHolds(m_Builder.BuildSqlServerDeleteProc("product", m_Colums), "CREATE PROCEDURE  up_del_product (@p_id int)");
            AssertHolds(m_Builder.BuildDeleteListSqlServerProc("product", m_Colums), "CREATE PROCEDURE up_delarr_product");
            AssertHolds(m_Builder.BuildSqlServerDeleteByWhereProc("product", m_Colums), "up_delbywhere_product (@p_where varchar(2000))");
            AssertHolds(m_Builder.BuildExistsSqlServerProc("product", m_Colums), "CREATE PROCEDURE up_exists_product", "where id = @p_id");
            AssertHolds(m_Builder.BuildGetMaxIdSqlServerProc("product", m_Colums), "select max(id) from product");
            AssertHolds(m_Builder.BuildGetCountSqlServerProc("product", m_Colums), "CREATE PROCEDURE up_getcount_product");

            // a view gets no procedure that writes
            Assert.Equal("", m_Builder.BuildSqlServerInsertProc("view_sales", m_Colums));
            Assert.Equal("", m_Builder.BuildSqlServerDeleteProc("view_sales", m_Colums));
            Assert.Equal("", m_Builder.BuildDeleteListSqlServerProc("view_sales", m_Colums));
            Assert.Equal("", m_Builder.BuildUpdateAllowNullSqlServerProc("view_sales", m_Colums));
            // Only the writing builders return an empty string for view_sales; the select builder
            // still produces up_select_view_sales.
            Assert.Contains("up_select_view_sales", m_Builder.BuildSelectSqlServerProc("view_sales", m_Colums));
        }

        [Fact]
        public void ExtPageGridAndFormHoldTheColumnsAndTheForeignKey()
        {
            // BuildExtManagement reads only the tablename column, one row per table. Each table
            // appears as an element id, with script references such as ext_add_product.js and
            // ext_editgrid_category.js.
            DataTable tables = new DataTable();
            tables.Columns.Add("tablename");
            tables.Rows.Add("product");
            tables.Rows.Add("category");
            AssertHolds(m_Builder.BuildExtManagement(tables), "id=\"product\"", "id=\"category\"",
                "js/customize/grid/ext_add_product.js", "js/customize/grid/ext_editgrid_category.js");

            // The grid keys rows by id and shows created as a datecolumn parsed with Y-m-d H:i:s.
            // It edits numbers with a NumberField, renders active as a check column, and gives
            // columns filters typed numeric or boolean.
            AssertHolds(m_Builder.BuildExtGridCode("product", m_Colums), "function initproductGrid(", "id:'id',", "xtype: 'datecolumn',",
                "editor: new fm.NumberField(", "checkColumnForactive", "{name: 'created' , type: 'date', dateFormat: 'Y-m-d H:i:s' }",
                "{ type: 'numeric', dataIndex: 'stock' }", "{ type: 'boolean', dataIndex: 'active' }", "getJsonStore('product', 'id'");

            // Each column picks a form field type. The foreign key categoryid gets a hidden field
            // suffixed by idstr and a loadGrid call that fills it from the id column of category.
            string form = m_Builder.BuildExtAddCode("product", m_Colums);
            AssertHolds(form, "function initAddproductForm(", "xtype: 'numberfield'", "xtype: 'datefield'", "xtype: 'checkbox'", "xtype: 'myhtmleditor'",
                "id: 'hiddencategoryid' + idstr", "loadGrid(\"category\", this, $('#hiddencategoryid' + idstr)[0],\"id\")");
        }

        [Fact]
        public void AjaxHandlerAndItsPageNameTheTableClass()
        {
            // The per-table handler only derives from the generic Proc<Model_product>, with
            // Shop.Model imported.
            AssertHolds(m_Builder.BuildAjaxProc("product", m_Colums), "using Shop.Model;", "public class Proc_product : Proc<Model_product>");
            // The handler page names both the Proc_product code-behind file and the fully
            // qualified class.
            AssertHolds(m_Builder.BuildAjaxProcPage("product", m_Colums), "CodeBehind=\"Proc_product.ashx.cs\"", "Class=\"Web.Management.ProcRequest.Proc_product\"");
        }

        [Fact]
        public void UserControlsHoldAControlPerColumnAndTheBllCalls()
        {
            // The add control has no TextBox for id or created; created is set to DateTime.Now in
            // the code-behind. The foreign key categoryid becomes a DropDownList bound from
            // BLL_category.GetList().
            string add = m_Builder.BuildAddUCASCX("product", m_Colums);
            AssertHolds(add, "Inherits=\"Web.Controls.product.Add\"", "ID=\"TextBoxname\"", "ID=\"TextBoxstock\"", "ID=\"DropDownListcategoryid\"");
            Assert.DoesNotContain("TextBoxcreated", add);
            Assert.DoesNotContain("TextBoxid", add);
            // Int values are parsed with AuthenInfo.GetIntVal, from a TextBox or the drop-down's
            // SelectedValue, before Insert is called.
            AssertHolds(m_Builder.BuildAddUCCS("product", m_Colums), "m_BLL_product.Insert(model)", "new BLL_category().GetList()",
                "BindDropDownListcategoryid();", "model.created = DateTime.Now;", "model.stock = AuthenInfo.GetIntVal(TextBoxstock.Text);",
                "model.categoryid = AuthenInfo.GetIntVal(DropDownListcategoryid.SelectedValue);");
            AssertHolds(m_Builder.BuildAddUCDesigner("product", m_Colums), "System.Web.UI.WebControls.DropDownList DropDownListcategoryid;",
                "System.Web.UI.WebControls.TextBox TextBoxname;");

            AssertHolds(m_Builder.BuildShowListASCX("product", m_Colums), "<td><%#Eval(\"description\")%></td>", "Modify_product.aspx?id=<%#Eval(\"id\")%>");
            // The list control asks for every column, joined by commas in table order, through the
            // selector's pagination.
            AssertHolds(m_Builder.BuildShowListCS("product", m_Colums), "m_BLL_product.GetList(selector)",
                "selector.Pagination.Colums = \"id,name,description,stock,created,active,categoryid\"");
            AssertHolds(m_Builder.BuildShowListDesigner("product", m_Colums), "namespace Web.Controls.product");

            AssertHolds(m_Builder.BuildModifyASCX("product", m_Colums), "ID=\"TextBoxstock\"", "ID=\"DropDownListcategoryid\"");
            // Modify loads the row by id, copies each value into its control with ToString(), and
            // saves through UpdateAllowNull. The bit column active is edited through a TextBox
            // here.
            AssertHolds(m_Builder.BuildModifyCS("product", m_Colums), "m_BLL_product.GetModel(id)", "m_BLL_product.UpdateAllowNull(model)",
                "TextBoxname.Text = model.name.ToString();", "DropDownListcategoryid.SelectedValue = model.categoryid.ToString();");
            AssertHolds(m_Builder.BuildModifyDesigner("product", m_Colums), "DropDownList DropDownListcategoryid;", "TextBox TextBoxactive;");
        }

        [Fact]
        public void TypeRulesMapPostgreSqlNamesAndSqlServerCodes()
        {
            // GetTypeByDbType accepts both type names and the numeric codes listed here, and
            // returns undefined for a code it does not know, such as 999.
            string[,] csharp = { { "int4", "int" }, { "int2", "Int16" }, { "smallint", "Int16" }, { "bigint", "Int64" }, { "float8", "float" },
                { "varchar", "string" }, { "text", "string" }, { "bpchar", "string" }, { "inet", "string" }, { "bool", "bool" }, { "bit", "bool" },
                { "timestamp", "DateTime" }, { "date", "DateTime" }, { "datetime", "DateTime" }, { "money", "decimal" }, { "uniqueidentifier", "string" },
                { "56", "int" }, { "167", "string" }, { "35", "string" }, { "61", "DateTime" }, { "104", "bool" }, { "60", "decimal" }, { "999", "undefined" } };
            for (int i = 0; i < csharp.GetLength(0); i++)
                Assert.True(csharp[i, 1] == ClassConvert.GetTypeByDbType(csharp[i, 0]), csharp[i, 0]);

            // GetTYpeByDbTypeQFInt differs from GetTypeByDbType. int2, smallint, bigint,
            // timestamp, timestamptz and text keep database-style names, while varchar, int4 and
            // datetime still map to string, int and DateTime.
            string[,] framework = { { "int2", "smallint" }, { "smallint", "smallint" }, { "bigint", "bigint" }, { "timestamptz", "timestamptz" },
                { "timestamp", "timestamp" }, { "text", "text" }, { "varchar", "string" }, { "int4", "int" }, { "datetime", "DateTime" } };
            for (int i = 0; i < framework.GetLength(0); i++)
                Assert.True(framework[i, 1] == ClassConvert.GetTYpeByDbTypeQFInt(framework[i, 0]), framework[i, 0]);
        }

        [Fact]
        public void ColConvertToListMapsSqlServerCodesAndKeepsPostgreSqlNames()
        {
            // ColConvertToList reads these five columns by name whatever the database type. Each
            // row is named c plus its type code, and only c167 is marked not nullable.
            DataTable dt = new DataTable();
            foreach (string name in new[] { "attname", "typname", "adsrc", "atttypmod", "isnullable" })
                dt.Columns.Add(name);
            string[] codes = { "56", "167", "35", "36", "61", "104", "62", "127", "60", "99" };
            foreach (string code in codes)
                dt.Rows.Add("c" + code, code, "0", "8", code == "167" ? "0" : "1");

            Setting.Dbtype = "mssql";
            List<Colum> colums = ClassConvert.ColConvertToList(dt);
            // With mssql, each code becomes a type name in row order. Code 99, which has no
            // mapping, yields an empty type rather than an error.
            Assert.Equal(new[] { "int", "varchar", "text", "uniqueidentifier", "datetime", "bit", "float", "bigint", "money", "" }, colums.Select(c => c.ColumDbType));
            Assert.Equal(new[] { "c56", "c167" }, colums.Take(2).Select(c => c.ColumName));
            // isnullable 0 gives false and 1 gives true; atttypmod 8 becomes FieldLength 8.
            Assert.False(colums[1].IsNullAble);
            Assert.True(colums[0].IsNullAble);
            Assert.Equal(8, colums[0].FieldLength);

            // With pgsql, the type name is kept as read and a null default becomes an empty
            // string. A negative atttypmod such as -5 is kept unchanged.
            Setting.Dbtype = "pgsql";
            dt.Rows.Clear();
            dt.Rows.Add("id", "int4", null, "-5", null);
            Colum colum = Assert.Single(ClassConvert.ColConvertToList(dt));
            Assert.Equal(new[] { "id", "int4", "" }, new[] { colum.ColumName, colum.ColumDbType, colum.ColumDefaultValue });
            Assert.Equal(-5, colum.FieldLength);
        }
    }
}
