/*
 * Generates source text for a table-driven code generator. Each public Build method takes a table
 * name and its column list, treats the first column as the key, and returns one finished artifact:
 * an Ext JS management page, add form or grid script, a C# model, BLL or DAL class, a PostgreSQL
 * plpgsql function, or a SQL Server stored procedure. Each artifact starts from a constant
 * template with bracketed placeholders and is completed by chained string.Replace calls and by
 * lists built in a loop over the columns. Private helpers map a database type name through
 * ClassConvert to parameter declarations, where fragments, parameter-type expressions and
 * converter calls, so one column type drives matching choices across several artifacts. The static
 * Setting values (namespace, helper and parameter type names, procedure prefix, Dbtype) are read
 * on every call and must be set beforehand.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using Model;
using Common;

namespace Build
{
    /// <summary>
    /// Holds every template as a field and exposes one builder per artifact. The builders share no
    /// mutable state, so they can be called in any order, and each returns a new string.
    /// string.Replace leaves alone any placeholder a template does not contain, and it removes a
    /// placeholder outright when the replacement value is null. Builders that read colums[0] need a
    /// non-empty list, and most of them also need at least one entry in each list they trim a
    /// trailing comma from.
    /// </summary>
    public class StringBuild
    {
        /// <summary>
        /// Page shell for the management screen. BuildExtManagement fills [listoftable] with one
        /// link per table in the west region and [gridjs] with the per-table script tags. The
        /// [gridjs] slot comes after every shared script tag, and browsers run blocking script tags
        /// in document order. So the generated table scripts run only after all the shared files
        /// above them have loaded. Moving the slot higher would let table scripts run before those
        /// files.
        /// </summary>
        private const string JSCODE_EXT2_2_MANAGEMENT =	
@"<html>
<head>
    <title>会员管理平台</title>
    <link href=""js/ext-2.2.1/resources/css/ext-all_2.2.css"" rel=""stylesheet"" type=""text/css"" />
    <link id=""theme"" rel=""stylesheet"" type=""text/css"" href=""css/empty.css"" />
    <link href=""css/management.css"" rel=""stylesheet"" type=""text/css"" />
    <!-- 设置图标-->
    <link href=""css/file-upload.css"" rel=""stylesheet"" type=""text/css"" />
    <link href=""js/customize/UploadDialog/css/Ext.ux.UploadDialog.css"" rel=""stylesheet""
        type=""text/css"" />
    <link href=""css/organizer.css"" rel=""stylesheet"" type=""text/css"" />
    <style type=""text/css"">
        body
        {
            margin-left: 0px;
            margin-top: 0px;
            margin-right: 0px;
            margin-bottom: 0px;
        }
        .STYLE1
        {
            font-size: 12px;
            color: #000000;
        }
        .STYLE5
        {
            font-size: 12;
        }
        .STYLE7
        {
            font-size: 12px;
            color: #FFFFFF;
        }
        .STYLE7 a
        {
            font-size: 12px;
            color: #FFFFFF;
        }
        a img
        {
            border: none;
        }
    </style>
</head>
<body>
    <div id=""loading-mask"" style="""">
    </div>
    <div id=""loading"">
        <div class=""loading-indicator"">
            <img alt=""loading"" src=""images/extanim32.gif"" width=""32"" height=""32"" style=""margin-right: 8px;
                float: left; vertical-align: top;"" />会员管理平台<br />
            <span id=""loading-msg"">正在加载图片、样式、脚本，请稍候...</span></div>
    </div>
    <div id=""westupdate"">
       
        <p>
            <a id=""btnlogout"" href=""#"">注销登录</a></p>
    </div>
    <div id=""west"">     
        [listoftable]
    </div>
   <!-- <div id=""westsettings"">
       
        
       
    </div>-->
    <div id=""north"" style=""background-image: url(images/hd-bg.gif); color: White;"">
      
        <div style=""margin-right: 2px; margin-top: 4px; float: right;"">
                                    <div id=""themect"">
                                    </div>
                                    <div id=""layout"">
                                    </div>
                                </div>
                                <div style=""margin-right: 2px; margin-top: 10px; float: right; color: white;"">
                                    主题：
                                </div>
                                  <h1 style=""margin-left:100px;margin-top: 8px; float: left;"">会员管理平台</h1>
    </div>
    <div id=""loginWin"" class=""x-hidden"">
        <div class=""x-window-header"">
            登录窗口</div>
        <div class=""x-window-body"">
        </div>
    </div>
    <div id=""updateCustomerServicesContent"" class=""x-hidden"">
        <div>
        </div>
        <input type=""button"" id=""btn_update_CustomerServices"" value=""更新"" />
    </div>
    <div id=""center-startpage"">
        欢迎
    </div>
    <div id=""props-panel"" style=""width: 200px; height: 200px; overflow: hidden;"">
    </div>
    <div id=""south"">
    </div>
  
    <!-- 样式脚本开始 -->

    <script src=""js/ext-2.2.1/adapter/jquery/jquery.js"" type=""text/javascript""></script>

    <script src=""js/customize/jquery.cookie.js"" type=""text/javascript""></script>

    <script src=""js/ext-2.2.1/adapter/jquery/ext-jquery-adapter.js"" type=""text/javascript""></script>

    <script type=""text/javascript"" src=""js/ext-2.2.1/adapter/ext/ext-base.js""></script>

    <script type=""text/javascript"" src=""js/ext-2.2.1/ext-all.js""></script>

    <script src=""js/ext-2.2.1/source/locale/ext-lang-zh_CN.js"" type=""text/javascript""></script>

    <script src=""js/customize/DateUnit.js"" type=""text/javascript""></script>

    <script src=""js/customize/TabCloseMenu.js"" type=""text/javascript""></script>

    <script src=""js/customize/EditableItem.js"" type=""text/javascript""></script>

    <script src=""js/customize/RangeMenu.js"" type=""text/javascript""></script>

    <script src=""js/customize/filter/GridFilters.js"" type=""text/javascript""></script>

    <script src=""js/customize/filter/Filter.js"" type=""text/javascript""></script>

    <script src=""js/customize/filter/StringFilter.js"" type=""text/javascript""></script>

    <script src=""js/customize/filter/DateFilter.js"" type=""text/javascript""></script>

    <script src=""js/customize/filter/NumericFilter.js"" type=""text/javascript""></script>

    <script src=""js/customize/filter/BooleanFilter.js"" type=""text/javascript""></script>

    <script src=""js/customize/jquery.xml2json.pack.js"" type=""text/javascript""></script>

    <script src=""js/customize/declare-ext-checkmodel.js"" type=""text/javascript""></script>

    <script src=""js/customize/myHtmlEditor.js"" type=""text/javascript""></script>

    <script src=""js/customize/RowExpander.js"" type=""text/javascript""></script>

    <script src=""js/customize/ModifyForm.js"" type=""text/javascript""></script>

    <script src=""js/customize/FileUploadField.js"" type=""text/javascript""></script>

    <script src=""js/customize/fileUpload.js"" type=""text/javascript""></script>

    <script src=""js/customize/ChangeTheme.js"" type=""text/javascript""></script>

    <script src=""js/customize/UploadDialog/Ext.ux.UploadDialog.packed.js"" type=""text/javascript""></script>

    <!--    <script src=""js/customize/UploadDialog/uplaoddialog.js"" type=""text/javascript""></script>-->

    <script src=""js/customize/UploadDialog/locale/zh_cn.utf-8.js"" type=""text/javascript""></script>

    <script src=""js/customize/data-view-plugins.js"" type=""text/javascript""></script>

    <script src=""js/customize/organizer.js"" type=""text/javascript""></script>

    <script src=""js/customize/JsForManagement.js"" type=""text/javascript""></script>

    <script src=""js/customize/grid-shared/pub-storeandrenderer.js"" type=""text/javascript""></script>



    <!--Grid开始-->
    [gridjs]
    <!--Grid结束-->

   

    <!-- 样式脚本结束 -->
</body>
</html>
";

        /// <summary>
        /// Per-table add/edit form script, filled by BuildExtAddCode. The hidden key field is
        /// always the first item, so every generated entry in [formitems] has to start with a
        /// leading comma. [tablename]IdStr falls back to containerid when idstr is missing. When
        /// rowObj is given, each field is pre-filled through rowObj.get. The [FKPopSelectWindow]
        /// and [UpLoadWindow] handlers select fields by id with jQuery, so they sit after the
        /// FormPanel constructor whose renderTo creates those elements. The form is also added to a
        /// component named containerid + '_tab' when one exists.
        /// </summary>
        private const string JSCODE_EXT2_2_ADD =	
@"
var [tablename]AddPostUrl = ""/proc/[tablename]/?action=add"";
var [tablename]UpdatePostUrl = ""/proc/[tablename]/?action=update"";
var [tablename]Form;
var [tablename]IdStr;
function initAdd[tablename]Form(containerid, idstr,rowObj) {
            if (!idstr)
                [tablename]IdStr = containerid;
            else
                [tablename]IdStr = idstr;
            [tablename]Form = new Ext.FormPanel({
                labelWidth: 100, // label settings here cascade unless overridden
                url: [tablename]AddPostUrl,
                frame: true,
                bodyStyle: 'padding:5px 5px 0',
                buttonAlign: 'left',
                defaults: { width: 350 },
                defaultType: 'textfield',
                renderTo: containerid,
                items: [
                    {
                    xtype: 'hidden',
                    name: '[columid]',
                    id: '[columid]' + idstr,
                    value: null == rowObj ? null : rowObj.get(""[columid]""),
                    readOnly: true
                  }
                  [formitems]  
                ],
                buttons: getAddOrEditButton(""[tablename]"")
});
            [FKPopSelectWindow]
            [UpLoadWindow]
            if (Ext.getCmp(containerid + '_tab'))
                Ext.getCmp(containerid + '_tab').add([tablename]Form);

            }";


        /// <summary>
        /// Per-table editable grid script, filled by BuildExtGridCode. [checkmodellist] declares
        /// the CheckColumn variables before the ColumnModel, because [colummodellist] and the
        /// plugin array (through the ',[checkModel]' slot) refer to them by name. The store sorts
        /// by key descending and loads the first page: start 0, limit 30. A missing or non-positive
        /// popHeight becomes 620, and a tbar passed by the caller replaces the default toolbar.
        /// Cell edits go to the modify URL through the afteredit handler.
        /// </summary>
        private const string JSCODE_EXT2_2_GRID =
@"var [tablename]grid;
var [tablename]store;
var [tablename]limit = 30;  //每页显示条数
var [tablename]ListPostUrl = ""/proc/[tablename]/?action=getlist"";
var [tablename]ModifyPostUrl = ""/proc/[tablename]/?action=modify"";
var [tablename]DeletePostUrl = ""/proc/[tablename]/?action=del"";


function init[tablename]Grid(containerid,popHeight,callBack, tbar) {
[checkmodellist]
    var sm = new Ext.grid.CheckboxSelectionModel();
    var cm = new Ext.grid.ColumnModel([
            new Ext.grid.RowNumberer(),
            sm,
 [colummodellist]

    ]);

   
    cm.defaultSortable = true;
 
    var fileds = [[fieldlistforext]];
    [tablename]store = getJsonStore('[tablename]', '[columid]', fileds, [tablename]ListPostUrl);
    [tablename]store.setDefaultSort('[columid]', 'desc');
     var filters = new Ext.ux.grid.GridFilters({ filters: [[filterlist]] });
    var pagingBar = getPagingToolbar([tablename]limit, [tablename]store);
    if (!popHeight || popHeight <= 0)
        popHeight = 620;
    var tabar = tbar ? tbar : getNormalTbar(""[tablename]"", ""[columid]"");
    [tablename]grid = getEditGrid([tablename]store, cm, sm, tabar, pagingBar, [filters,[checkModel]], popHeight, containerid, '[columid]');
    [tablename]store.load({ params: { start: 0, limit: [tablename]limit} });
    [tablename]grid.on(""afteredit"", getAfterEdit(""[columid]"", [tablename]ModifyPostUrl), [tablename]grid);
    [tablename]store.on(""load"", getOnLoadF(callBack,""[columid]""));
};
    ";



        /// <summary>
        /// C# business-layer template, filled by BuildBLLCsCode. Each method forwards to the object
        /// from DALFactory.DataAccess.[tablename], and the overloads without a transaction pass
        /// null. Casts such as ([DBTransaction])null choose between overloads that a bare null
        /// would fit equally. GetModel(int) returns a new empty model, not null, for ids of zero or
        /// below. GetList(model) sets the same object as both MaxObj and MinObj, so where a DAL
        /// reads these as &lt;= and &gt;= bounds (as the OleDb template does), a numeric column
        /// matches only that value.
        /// </summary>
        private const string CODE_BLL_CS =
@"using System;
using System.Collections.Generic;
using System.Text;
using [namespace].IDAL;
using [namespace].DALFactory;
using [namespace].Model;
using [DBNamespace];
using System.Data.Common;
namespace [namespace].BLL
{
    public class BLL_[tablename]:IBLL<Model_[tablename]>
    {
        private IDAL<Model_[tablename]> dal = DALFactory.DataAccess.[tablename];

        public int Insert(Model_[tablename] p_[tablename])
        {
            return dal.Insert(null, p_[tablename]);
        }

        public int Insert([DBTransaction] transaction, Model_[tablename] p_[tablename])
        {
            return dal.Insert(transaction, p_[tablename]);
        }

       
        public Define.DbExecuteState Delete(int id)
        {
            return dal.Delete(null, id);
        }

        public Define.DbExecuteState Delete(string idstr)
        {
            return dal.Delete(null, idstr);
        }

        public Define.DbExecuteState Delete([DBTransaction] transaction, int id)
        {
            return dal.Delete(transaction, id);
        }

        public Define.DbExecuteState Delete([DBTransaction] transaction, string idstr)
        {
            return dal.Delete(transaction, idstr);
        }

        public int DeleteByWhere(string where)
        {
            return dal.DeleteByWhere(null, where);
        }

        public int DeleteByWhere([DBTransaction] transaction, string where)
        {
            return dal.DeleteByWhere(transaction, where);
        }

        public Define.DbExecuteState Update(Model_[tablename] p_[tablename])
        {
            return dal.Update(null, p_[tablename]);
        }

        public Define.DbExecuteState Update([DBTransaction] transaction, Model_[tablename] p_[tablename])
        {
            return dal.Update(transaction, p_[tablename]);
        }

        public Define.DbExecuteState UpdateAllowNull(Model_[tablename] p_[tablename])
        {
            return dal.UpdateAllowNull(null, p_[tablename]);
        }

        public Define.DbExecuteState UpdateAllowNull(DbTransaction transaction, Model_[tablename] p_[tablename])
        {
            return dal.UpdateAllowNull(transaction, p_[tablename]);
        }

        

        public Define.DbExecuteState UpdateSingle(int id, string columName, object columValue)
        {
            return dal.UpdateSingle(id, columName, columValue);
        }

        public Model_[tablename] GetModel(Model_[tablename] p_[tablename])
        {
            return GetModel(null, p_[tablename]);
        }

        public Model_[tablename] GetModel([DBTransaction] trans, Model_[tablename] p_[tablename])
        {
            List<Model_[tablename]> modelList = null;
            modelList = GetList(trans, p_[tablename]);
            if (null != modelList && modelList.Count > 0)
                return modelList[0];
            return null;
        }

        public Model_[tablename] GetModel(int id)
        {
            Model_[tablename] model = new Model_[tablename]();
            if (id <= 0)
                return model;
            model.[columid] = id;
            return GetModel(model);
        }

        public Model_[tablename] GetEqualModel(Model_[tablename] p_[tablename])
        {
            List<Model_[tablename]> modelList = null;
            modelList = GetEqualList(p_[tablename]);
            if (null != modelList && modelList.Count > 0)
                return modelList[0];
            return null;
        }

        public List<Model_[tablename]> GetEqualList([DBTransaction] trans, Model_[tablename] model)
        {
            Model_Selector<Model_[tablename]> selector = new Model_Selector<Model_[tablename]>();
            selector.MaxObj = model;
            return GetEqualList(trans, selector);
        }

        public List<Model_[tablename]> GetEqualList([DBTransaction] trans, Model_Selector<Model_[tablename]> selector)
        {
            return dal.GetEqualList(trans, selector);
        }

        public bool Exists(int id)
        {
            return dal.Exists(id);
        }
        public bool Exists(Model_[tablename] model)
        {
            List<Model_[tablename]> ModelList = GetList(model);
            return (ModelList != null && ModelList.Count > 0);
        }

        public DbDataReader GetDataReader([DBTransaction] trans, Model_Selector<Model_[tablename]> selector)
        {
            return dal.GetDataReader(trans, selector);
        }

        public DbDataReader GetDataReader(Model_Selector<Model_[tablename]> selector)
        {
            return dal.GetDataReader(null, selector);
        }

        public DbDataReader GetDataReader(Model_Pagination pagination, string sql)
        {
            return dal.GetDataReader(pagination, sql);
        }

        public List<Model_[tablename]> GetList(Model_Selector<Model_[tablename]> selector)
        {
            return dal.GetList(([DBTransaction])null, selector);
        }

        public List<Model_[tablename]> GetList(Model_Pagination pagination, string sql)
        {
            return dal.GetList(pagination, sql);
        }

        public List<Model_[tablename]> GetList(Model_[tablename] p_[tablename])
        {
            return GetList(([DBTransaction])null, p_[tablename]);
        }

        public List<Model_[tablename]> GetList([DBTransaction] trans, Model_[tablename] p_[tablename])
        {
            Model_Selector<Model_[tablename]> selector = new Model_Selector<Model_[tablename]>();
            selector.MaxObj = p_[tablename];
            selector.MinObj = p_[tablename];
            return dal.GetList(trans, selector);

        }

        public List<Model_[tablename]> GetList()
        {
            return GetList((Model_Selector<Model_[tablename]>)null);
        }

        public bool EqualExists(Model_[tablename] p_[tablename])
        {
            List<Model_[tablename]> ModelList = GetEqualList(p_[tablename]);
            return (null != ModelList && ModelList.Count > 0);
        }

        public List<Model_[tablename]> GetEqualList(Model_[tablename] p_[tablename])
        {
            return GetEqualList(null, p_[tablename]);
        }

        public List<Model_[tablename]> GetEqualList(Model_Selector<Model_[tablename]> selector)
        {
            return dal.GetEqualList(null, selector);
        }

        public int GetMaxId()
        {
            return dal.GetMaxId();
        }

        public int GetCount()
        {
            return dal.GetCount();
        }

        public int GetCount(Model_Selector<Model_[tablename]> selector)
        {
            return dal.GetCount(null, selector);
        }

        public int GetCount([DBTransaction] trans, Model_Selector<Model_[tablename]> selector)
        {
            return dal.GetCount(trans, selector);
        }
    }
}
";
        /// <summary>
        /// Minimal SQL Server DAL template: the generated class only inherits
        /// SqlServerDALBase&lt;Model_[tablename]&gt;, so all of its data access comes from that
        /// base class. Its only placeholders are [namespace] and [tablename].
        /// </summary>
        private const string CODE_SQLSERVERDAL_CS =
@"using [namespace].Model;
using XDbFramework;
namespace [namespace].SqlServerDAL
{
    public class DAL_[tablename] :  SqlServerDALBase<Model_[tablename]>
    {
    }
}

";

        private const string GETANDPAGERPARAMETERCODE =
 @"
            [DBParameter][] parmsx = new [DBParameter][] 
                        {
			                new [DBParameter](""@start"", [DBdbType].Int),
				            new [DBParameter](""@limit"", [DBdbType].Int),
				            new [DBParameter](""@colums"", [DBdbType].VarChar,1000),
				            new [DBParameter](""@OrderByStr"", [DBdbType].VarChar,1000),
                            new [DBParameter](""@recordCount"", [DBdbType].Int),
                            new [DBParameter](""@CountPage"", [DBdbType].Int)
                        };
            if (pagination.PageIndex > 0 && pagination.Offset <= 0)  //当pagination.PageIndex和pagination.Offset都存在的情况下以pagination.Offset为准
                pagination.Offset = (pagination.PageIndex - 1) * pagination.PageSize;
            parmsx[0].Value = pagination.Offset;
            parmsx[1].Value = pagination.PageSize;
            parmsx[2].Value = pagination.Colums;
            if (!string.IsNullOrEmpty(pagination.OrderBy) && !string.IsNullOrEmpty(pagination.AscOrDesc))            
                parmsx[3].Value = "" "" + pagination.OrderBy + "" "" + pagination.AscOrDesc + "" "";
            parmsx[4].Direction = ParameterDirection.Output;
            parmsx[5].Direction = ParameterDirection.Output;

            [DBParameter][] resultParas = new [DBParameter][paras.Length + 6];
            int i = 0;
            foreach ([DBParameter] par in paras)
            {
                resultParas[i] = paras[i];
                i++;
            }
            i = 0;
            foreach ([DBParameter] par in parmsx)
            {
                resultParas[paras.Length + i] = parmsx[i];
                i++;
            }
            return resultParas;

";
        /// <summary>
        /// Entity class template, filled by BuildModelCsCode. [privatearrlist] receives the backing
        /// fields and [attributelist] the public properties. The Table attribute carries the raw
        /// table name.
        /// </summary>
        private const string CODE_MODEL_CS =
 @"using System;
using XDbFramework;
namespace [namespace].Model
{
	/// <summary>
	/// 实体类Model_[tablename] 
	/// </summary>
    [Serializable]
    [Table(TableName = ""[tablename]"")]
	public class Model_[tablename]
	{
		public Model_[tablename]()
		{}
		#region Model
[privatearrlist]
		
[attributelist]
		
		#endregion Model

	}
}

";
        /// <summary>
        /// PostgreSQL insert function. When the caller supplies the key, it inserts every column
        /// and returns that key. When the key is null, it uses the lists chosen by BuildInsertProc
        /// and returns currval of [tablename]_[columid]_seq, which is the value that sequence last
        /// produced in the current session. For a table orders with key id, that sequence is
        /// orders_id_seq.
        /// </summary>
        private const string SQL_INSERT = @"CREATE OR REPLACE FUNCTION [functionname] ([parameterlist]) RETURNS [returntype] AS
$body$
BEGIN
    if(p_[columid] is not null) then
        insert into [tablename]([columnamelist]) values([valuelist]);
        return p_[columid];
    else
        insert into [tablename]([columnamelistforeclosecolumid]) values([valuelistforeclosecolumid]);
        return (currval('[tablename]_[columid]_seq'));
    end if;
END;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;";

        private const string SQL_INSERTFORSQLSERVER = @"CREATE PROCEDURE [functionname]
[parameterlist]

AS
        if(@p_[columid] is null or @p_[columid] = 0) 
        begin
            insert into [tablename]([columnamelistforeclosecolumid]) values([valuelistforeclosecolumid]);
            select @@identity
        end
        else
        begin
            insert into [tablename]([columnamelistforecolumid]) values([valuelistforecolumid]);
            select @p_[columid]
        end
		 
    GO
";
        /// <summary>
        /// PostgreSQL delete-by-key function. It uses the status codes shared by the other
        /// generated procedures: -1 when no row has the key, 1 after deleting, and -2 when any
        /// error is raised inside the body.
        /// </summary>
        private const string SQL_DELETE = @"CREATE OR REPLACE FUNCTION  [functionname] (p_[columid] integer) RETURNS integer AS
$body$
BEGIN
	
    if(not exists(select 1 from [tablename] where [columid] = p_[columid])) then
    	return -1;
    end if;
	delete from [tablename] where [columid] = p_[columid];
    return 1;
	Exception
    when others then
    	return -2;

END;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;";
        private const string SQL_DELETEFORSQLSERVER = @"CREATE PROCEDURE  [functionname] (@p_[columid] int)
AS

	
    if(not exists(select 1 from [tablename] where [columid] = @p_[columid])) 
    begin
    	select -1;
    	return;
    end
	delete from [tablename] where [columid] = @p_[columid];
	if @@error<>0
    	select -2;
    else
        select 1;

Go
";

        /// <summary>
        /// PostgreSQL update that changes only the columns whose parameters are not null. Each
        /// piece appends 'column = $n,', substring cuts the last character, and 'execute ... using'
        /// passes every parameter in column order, so $n always finds its value. Example: with
        /// columns id (defaulted), name and age, and only p_age set with id 5, the text becomes
        /// 'update t set age = $3 where id =5'. If nothing is appended, the cut removes the space
        /// after 'set', execution fails, and the exception block returns -2.
        /// </summary>
        private const string SQL_UPDATE = @"CREATE OR REPLACE FUNCTION [functionname] ([parameterlist]) RETURNS [returntype] AS
$body$
declare 
	strsql varchar(4000);
	
begin
    if(not exists(select 1 from [tablename] where [columid] = p_[columid])) then
    		return -1;
    end if;
    strsql:= 'update [tablename] set ';
    
[parameterlistisnotnullupdate]
    

    strsql:= substring(strsql from 1 for char_length(strsql)-1);
    strsql:= strsql || ' where [columid] =' || cast(p_[columid] as varchar(20));
    execute strsql using [usingvalues];
    return 1; 
    EXCEPTION
	WHEN others THEN
   	return -2;
end;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;";

        private const string SQL_UPDATEFORSQLSERVER = @"CREATE PROCEDURE [functionname] ([parameterlist]) AS
declare @strsql nvarchar(max);

    if(not exists(select 1 from [tablename] where [columid] = @p_[columid])) 
    begin
    		select -1;
    		return;
    end
    set @strsql= 'update [tablename] set ';
    
[parameterlistisnotnullupdate]
    
    if(@strsql<>'update [tablename] set ')
	begin
		set @strsql = substring(@strsql,1, len(@strsql)-1);
		set @strsql = @strsql +  ' where [columid] =' +  cast(@p_[columid] as varchar(20));
		exec sp_executesql @strsql, N'[executeparameters]', [executevalues];
		if @@error<>0
			select -2;
		else
			select 1; 
	end
    else
        select -1;
GO
";


        private const string SQL_UPDATEALLOWNULLFORSQLSERVER = @"CREATE PROCEDURE [functionname] ([parameterlist]) AS

    if(not exists(select 1 from [tablename] where [columid] = @p_[columid])) 
    begin
    		select -1;
    		return;
    end
    
 [parameterlistupdateallownull]
    if @@error<>0
    	    select -2;
    else
            select 1;
GO
";


        /// <summary>
        /// PostgreSQL set-returning select. 'where 1=1' lets every generated filter line begin with
        /// 'and'. Each filter is written as 'parameter is null or ...', so a null argument turns
        /// that filter off.
        /// </summary>
        private const string SQL_SELECT =
@"CREATE OR REPLACE FUNCTION [functionname] ([parameterlist]) RETURNS SETOF [tablename] AS
$body$
begin
  return query(  
  	select [columnamelist] from [tablename] where 1=1 
[wheresql]
  );
	
end;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;
";

        private const string SQL_SELECTFORSQLSERVER =
@"CREATE PROCEDURE [functionname] 
    @start int=0,
    @limit int=100000,
    @colums varchar(2000) = '*',
    @OrderByStr varchar(1000)='',
    @recordCount int=0 output, 
    @CountPage int=0 output,
----------------------------------------------------------------------------------------------------------------------------------------------
	[parameterlist] 
----------------------------------------------------------------------------------------------------------------------------------------------
AS
    if(@start is null)
		set @start = 0
	if(@limit is null or @limit = 0)
		set @limit = 100000
	if(@colums is null)
		set @colums = '*'
	if @OrderByStr <> ''
	    set @OrderByStr = ' order by ' + @OrderByStr
	else
	    set @OrderByStr = ' order by [columid]'
----------------------------------------------------------------------------------------------------------------------------------------------
    declare @FdName varchar(100)
	declare @FromStr  varchar(1000)
    set @FdName = '[columid]'
    set @FromStr = '[tablename]'
    declare @WhereStr varchar(2000)
	declare @Id1 varchar(20),@Id2 varchar(20)
	declare @CountSql nvarchar(4000) 
	declare @TmpStr varchar(2000) 
    declare @PageCurrent int 

	set @PageCurrent = FLOOR((@start+@limit -1) / @limit) + 1
	set  @WhereStr = ' where 1=1'
----------------------------------------------------------------------------------------------------------------------------------------------
	[wheresql]  
----------------------------------------------------------------------------------------------------------------------------------------------
	declare @PageSql nvarchar(max)
	set @colums = ltrim(rtrim(@colums))
    declare @aggregate varchar(10)
	set @aggregate = substring(@colums,1,3)
	if(@aggregate = 'sum' or substring(@colums,1,5) = 'count' or @aggregate = 'max' or @aggregate = 'min' or @aggregate='avg')
    begin 
		set @PageSql = 'select ' + @colums  + ' FROM [tablename] ' + @WhereStr
        exec sp_executesql @PageSql, N'[executeparameters]', [executevalues]
        return
	end
	else
    begin
	    set @PageSql = 'WITH OrderedResults AS (SELECT ' 
	    + @colums 
	    + ', ROW_NUMBER() OVER (' 
	    + @OrderByStr
	    + ' ) as RowNumber FROM [tablename] ' 
	    + @WhereStr 
	    + ')  SELECT ' 
	    + @colums 
	    + ' FROM OrderedResults WHERE RowNumber between ' 
	    + cast(@start +1 as varchar(10)) + ' and '  
	    + cast(@start + @limit as varchar(10))
        exec sp_executesql @PageSql, N'[executeparameters]', [executevalues]
    end
	
----------------------------------------------------------------------------------------------------------------------------------------------
	set @CountSql = 'select @a=count(1)  from ' + @FromStr + @WhereStr
	exec sp_executesql @CountSql,N'@a int output,[executeparameters]',@recordCount output,[executevalues]
	-----返回总页数
	if @recordCount <= @limit
	    set @CountPage = 1
	else
	begin
	    set @CountPage = @recordCount / @limit
	    if (@recordCount % @limit) > 0
	       set @CountPage = @CountPage + 1
	end
	select @countpage as countPage,@recordCount  as recordCount
----------------------------------------------------------------------------------------------------------------------------------------------
GO

";

        private const string SQL_SELECTFBYWHEREORSQLSERVER =
@"CREATE PROCEDURE [functionname] 
        @start int=0,
	    @limit int=100000,
	    @colums varchar(2000) = '*',
	    @OrderByStr varchar(1000)='',
	    @recordCount int=0 output, 
	    @CountPage int=0 output,
        @WhereStr varchar(2000)



AS
    if(@start is null)
		set @start = 0
	if(@limit is null or @limit = 0)
		set @limit = 100000
	if(@colums is null)
		set @colums = '*'
	 
    declare @FdName varchar(100)
	declare @FromStr  varchar(1000)
    set @FdName = '[columid]'
    set @FromStr = '[tablename]'
	declare @SelectStr varchar(2000)

	declare @Id1 varchar(20),@Id2 varchar(20)
	declare @OrderBySqls varchar(1000)
	declare @WhereSqls varchar(2000)
	declare @Sqls nvarchar(4000) 
	declare @TmpStr varchar(2000) 
	declare @PageSize int
    declare @PageCurrent int 

	set @PageSize = @limit 
	set @PageCurrent = FLOOR((@start+@limit -1) / @PageSize) + 1
 
	

 

	set @SelectStr = @colums
	 
	

	 

if @OrderByStr <> ''
	    set @OrderBySqls = ' order by '+@OrderByStr
	else
	    set @OrderBySqls = ''
	--------

	if @WhereStr <> ''
	    set @WhereSqls = ' where '+@WhereStr
	else
	    set @WhereSqls = ''
	--------

	set @TmpStr = @WhereSqls
	
	if @PageCurrent<=1 
	begin
	   select @Id1=cast(@PageSize as varchar(20))
	    exec('select top '+@Id1+' '+@SelectStr+' from '+@FromStr+@WhereSqls+@OrderBySqls)
	    goto LabelRes
	end

	select @Id1=cast(@PageSize as varchar(20))
	      ,@Id2=cast((@PageCurrent-1)*@PageSize as varchar(20))
	
	if @WhereSqls <> ''
	    set @WhereSqls = @WhereSqls + ' and (' + @FdName+' not in(select top '+@Id2+' '+@FdName+' from '+@FromStr+@WhereSqls+@OrderBySqls+'))'
	else
	    set @WhereSqls = ' where ' + @FdName+' not in(select top '+@Id2+' '+@FdName+' from '+@FromStr+@WhereSqls+@OrderBySqls+')'


	set @Sqls = 'select top '+@Id1+ ' '+ @SelectStr+' from '+@FromStr+@WhereSqls+@OrderBySqls
	exec (@Sqls)

	LabelRes:

	set @Sqls = 'select @a=count(1)  from '+@FromStr+@TmpStr
	exec sp_executesql @sqls,N'@a int output',@recordCount output 
	--select @Sqls
	-----返回总页数
	if @recordCount <= @PageSize
	    set @CountPage = 1
	else
	begin
	    set @CountPage = @recordCount/@PageSize
	    if (@recordCount%@PageSize) > 0
	       set @CountPage = @CountPage + 1
	end
	print (@Sqls)
	select @countpage as countPage,@recordCount  as recordCount
	GO


";

        /// <summary>
        /// PostgreSQL equality select, paired with the 'is null or column = parameter' filters from
        /// GetSelectEqualWhereSqlByDbType.
        /// </summary>
        private const string SQL_SELECT_EQUAL =
@"CREATE OR REPLACE FUNCTION [functionname] ([parameterlist]) RETURNS SETOF [tablename] AS
$body$
begin
  return query(  
  	select [columnamelist] from [tablename] where 1=1 
[wheresql]
  );
	
end;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;
";

        /// <summary>
        /// PostgreSQL count function. It takes the same optional filters as the select function and
        /// returns how many rows match.
        /// </summary>
        private const string SQL_GETCOUNTBYFIELD =
@"CREATE OR REPLACE FUNCTION [functionname] ([parameterlist]) RETURNS integer AS
$body$
begin
  return (  
  	select count(1) from [tablename] where 1=1 
[wheresql]
  );
	
end;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;
";

        private const string SQL_DELETEBYWHERE = @"CREATE PROCEDURE  [dbo].[functionname] (@p_where varchar(2000))
AS
    exec('delete from [tablename] where ' +@p_where)
go
";
        /// <summary>
        /// PostgreSQL existence check; $1 is the positional reference to the first argument,
        /// p_[columid].
        /// </summary>
        private const string SQL_EXISTS = @"CREATE OR REPLACE FUNCTION [functionname] (p_[columid] integer) RETURNS boolean AS
$body$
BEGIN
   return (exists(select 1 from [tablename] where [columid] = $1));
END;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;";

        /// <summary>
        /// SQL Server existence check that selects 1 or 0. The parameter defaults to null, and a
        /// null key never compares equal to a stored value, so calling it without a key yields 0.
        /// </summary>
        private const string SQL_EXISTSFORSQLSERVER =
@"
        CREATE PROCEDURE [functionname] 
@p_[columid] int = null
as
	if exists(select 1 from [tablename] where [columid] = @p_[columid])
		select 1
	else
		select 0

go

";

        /// <summary>
        /// PostgreSQL function returning the largest key. max over an empty table is null.
        /// </summary>
        private const string SQL_GETMAXID =
@"CREATE OR REPLACE FUNCTION [functionname]() RETURNS integer AS
$body$
BEGIN
  return (select max([columid]) from [tablename]);
END;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;";

        /// <summary>
        /// SQL Server counterpart; it selects the largest key, or null for an empty table.
        /// </summary>
        private const string SQL_GETMAXIDFORSQLSERVER =
@"
    CREATE PROCEDURE [functionname]
as
	select max([columid]) from [tablename]

go
";


        /// <summary>
        /// PostgreSQL function returning the total row count of the table.
        /// </summary>
        private const string SQL_GETCOUNT =
@"CREATE OR REPLACE FUNCTION [functionname] () RETURNS integer AS
$body$
BEGIN
	return (select count(1) from [tablename]);
END;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;";

        /// <summary>
        /// SQL Server counterpart that selects the row count as a one-row result set.
        /// </summary>
        private const string SQL_GETCOUNTFORSQLSERVER =
@"
          CREATE PROCEDURE [functionname]
as
	select count(1) from [tablename]

go
";

        /// <summary>
        /// PostgreSQL delete of several keys. p_instr becomes the body of an IN list, so '3,5,9'
        /// runs 'delete from t where id in (3,5,9 )'. The result is 1, or -2 if the statement
        /// raises an error, including one caused by malformed input.
        /// </summary>
        private const string SQL_DELETELIST =
@"CREATE OR REPLACE FUNCTION [functionname] (p_instr varchar) RETURNS integer AS
$body$
declare 
	strsql varchar(2000);
BEGIN
	strsql := 'delete from [tablename] where [columid] in (' || $1  ||  ' )';
    execute(strsql);
    return 1;
EXCEPTION
	when others then
    return -2;  
END;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;";

        private const string SQL_DELETELISTFORSQLSERVER = @" CREATE PROCEDURE [functionname]
    @p_instr varchar(1000) = null
as
    declare @delSql varchar(4000)
	set @delSql = 'delete from [tablename] where [columid] in (' + @p_instr +')'
	 
	exec(@delSql) 
	if @@error<>0
    	select -2;
	else
		select 1
go
";
        public string BuildAccessDal(string tablename, List<Colum> colums)
        {
           
            string str = null;
            // [tablename] is replaced first. The template's 'delete from [[tablename]]' therefore
            // becomes a bracketed identifier, for example 'delete from [orders]'. [columid] and
            // [idcolum] both receive the key column name.
            str = CODE_ACCESSDAL.Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName).Replace("[idcolum]", colums[0].ColumName).Replace("[namespace]", Setting.NameSpaceCode);
            string propStr = "";
            // Per-parameter snippet for GetInsertPar. Replacing [i] turns 'parameters[[i]]' into,
            // for example, 'parameters[0]', and each value passes through ModelValueConvert.
            string parameterforinsert =
"          parameters[[i]].OleDbType = [OleDbType];\r\n" +
"            parameters[[i]].ParameterName = \"@[columname]\";\r\n" +
"            parameters[[i]].Value = ModelValueConvert.ConvertByModelValue(t.[columname]);\r\n\r\n";
            // For three columns, [fieldcount] is 3 and [fieldcount-1] is 2. The insert array holds
            // the two non-key values, and the update array adds the key third as @ID. The two
            // placeholders never overlap as text, so the order of these two calls does not matter.
            str = str.Replace("[fieldcount-1]", (colums.Count - 1).ToString());
            str = str.Replace("[fieldcount]", (colums.Count).ToString());

            string hasnoid = "";
            string fieldlist = "";
            string fieldlist1 = "";
            string castypebreak = "";
            string casegetvalbreak = "";

            int p = 0;
            string strIsNull = "";
            string dbType = null;
            bool isNullAble;
            string appendCode = "";
            string lostCode = "";


            foreach (Colum item in colums)
            {
                // Both kinds of where-code are built for every column. GetGetListByWhere gives
                // range filtering for when MaxObj and MinObj are both set; GetGetListByWhereX
                // gives exact matching for when only MaxObj is set.
                appendCode += GetGetListByWhere(item.ColumDbType, item.ColumName);
                lostCode += GetGetListByWhereX(item.ColumDbType, item.ColumName);
                // This is a reference comparison with the first list element, which identifies the
                // key column. Only non-key columns get insert parameters, field-list entries and
                // an UpdateSingle case.
                if (item != colums[0])
                {
                    dbType = GetDbTypeForParameterForAccess(item.ColumDbType, item.FieldLength);
                    propStr += parameterforinsert.Replace("[OleDbType]", dbType).Replace("[columname]", item.ColumName).Replace("[i]", p.ToString());
                    p++;
                    hasnoid += "[" + item.ColumName + "]" + ",";
                    fieldlist += "@" + item.ColumName + ",";
                    fieldlist1 += "[" + item.ColumName + "]" + " = @" + item.ColumName + ",";
                    // Adds a switch case, keyed by the lower-cased column name, that sets the
                    // OleDb type of UpdateSingle's value parameter. The key column gets no case,
                    // so calling UpdateSingle on it reaches the default branch and throws
                    // ArgumentException.
                    castypebreak = castypebreak + lineStr + "case \"" + item.ColumName.ToLower() + "\":" + "\r\n                    parms[0].OleDbType = " + dbType + ";\r\n                    break;";
                }
                // Columns that CheckIsNullable reports as value types are read through a typed
                // converter from GetStrForConvertType. String and text columns use ToString on the
                // reader value instead.
                isNullAble = CheckIsNullable(item.ColumDbType);
                strIsNull = "";
                if (isNullAble)
                    strIsNull = "=" + GetStrForConvertType(item.ColumDbType, "dr[\"" + item.ColumName + "\"]") + ";";
                else
                    strIsNull = "= dr[\"" + item.ColumName + "\"].ToString();";
                // Builds the reader switch case used inside the generated GetList loop, matched
                // against the lower-cased field name.
                casegetvalbreak = casegetvalbreak + lineStr + "case \"" + item.ColumName.ToLower() + "\":" + lineStr + "model." + item.ColumName + strIsNull + lineStr + "break;";

            }

            // Each list ends with a comma, which Substring removes. With no column besides the
            // key, these strings stay empty and Substring(0, -1) throws
            // ArgumentOutOfRangeException.
            str = str.Replace("[fieldlistnoid]", hasnoid.Substring(0, hasnoid.Length - 1));
            str = str.Replace("[@fieldlistnoid]", fieldlist.Substring(0, fieldlist.Length - 1));
            str = str.Replace("[getinsertparameters]", propStr);
            str = str.Replace("[field=@field]", fieldlist1.Substring(0, fieldlist1.Length - 1));
            str = str.Replace("[casecolumtypebreak]", castypebreak);
            str = str.Replace("[casegetdrvalbreak]", casegetvalbreak);
            // The range where-code and the exact where-code go into the two branches of the
            // generated GetList(selector).
            str = str.Replace("[accessdalgetlistisminmaxnotnull]", appendCode);
            str = str.Replace("[accessdalgetlistminisnull]", lostCode);


            return str;
        }

        /// <summary>
        /// Returns a script that drops the named procedure if it exists, followed by 'go'. CREATE
        /// PROCEDURE must be the first statement in its batch, so the separator lets the same
        /// script recreate the name. Each SQL Server builder below prepends this block to its
        /// result.
        /// </summary>
        private string GetDropProc(string procname)
        {
            string outstr = "if exists (select 1 from sys.sysobjects where type = 'P' and name = '" + procname +
"') \r\n drop procedure " + procname + "\r\n go\r\n";
            return outstr;
        }

        /// <summary>
        /// 动态 SQL 以参数执行：sp_executesql 的参数表为存储过程的参数（去掉默认值），参数值为同名参数
        /// </summary>
        private string ReplaceExecuteParameters(string str, string parameterlist)
        {
            // Collects every @p_ name in declaration order. The pattern also matches range names
            // such as @p_max_age and @p_min_age, so both bounds are passed on.
            string values = "";
            foreach (Match m in Regex.Matches(parameterlist, @"@p_\w+"))
                values += m.Value + ",";
            // Trace: '\r\n@p_id int = null,\r\n@p_name varchar(50) = null' becomes '\r\n@p_id
            // int,\r\n@p_name varchar(50)' for [executeparameters], and '@p_id,@p_name' for
            // [executevalues]. A list containing no @p_ name leaves values empty, and the final
            // Substring then throws.
            return str.Replace("[executeparameters]", Regex.Replace(parameterlist, @"\s*=\s*null", "")).Replace("[executevalues]", values.Substring(0, values.Length - 1));
        }

        /// <summary>
        /// Builds the management page from a DataTable whose rows carry a 'tablename' column.
        /// </summary>
        public string BuildExtManagement(DataTable tables)
        {
            string str = JSCODE_EXT2_2_MANAGEMENT;
            string listoftable = null;
            string gridjs = null;


            // Each table adds a link with class btnOfList, whose id is the table name, plus its
            // ext_add_ and ext_editgrid_ script tags. With no rows both strings stay null, and
            // Replace with null removes the two placeholders.
            foreach (DataRow row in tables.Rows)
            {
                listoftable += @"<p><a class=""btnOfList"" id=""" + row["tablename"] + @""" href=""#"">" + row["tablename"] + "</a></p>\r\n";
                gridjs += "<script src=\"js/customize/grid/ext_add_" + row["tablename"] + ".js\" type=\"text/javascript\"></script>\r\n";
                gridjs += "<script src=\"js/customize/grid/ext_editgrid_" + row["tablename"] + ".js\" type=\"text/javascript\"></script>\r\n";
            }
            return str.Replace("[listoftable]", listoftable).Replace("[gridjs]", gridjs);
        }
        /// <summary>
        /// Builds the add/edit form script. The key column is skipped in the loop because the
        /// template already holds it as the hidden first field.
        /// </summary>
        public string BuildExtAddCode(string tablename, List<Colum> colums)
        {
            string str = null;
            str = JSCODE_EXT2_2_ADD.Replace("[tablename]", tablename).Replace("[planlist]", "").
            Replace("[columid]", colums[0].ColumName).Replace("[DBHelper]", Setting.DBHelper);
            string formitems = null;
            string upload = "";
            string FKWindow = "";
            foreach (Colum col in colums)
            {
                if (col == colums[0])
                    continue;
                // Column names ending in 'url', in any case, get a double-click handler that opens
                // an UploadImageWindowX and writes the uploaded path into that field.
                if (col.ColumName.ToLower().EndsWith("url"))
                {
                    upload += @"$('#[columname]' + idstr).dblclick(function() {
            var win = new UploadImageWindowX({ modal: false, iconCls: ""icon-img"",
                buttons: [{ text: ""确定"", handler: function() {
                    win.upload(function(path) {
                    $('#[columname]' + idstr).val(path);
                        win.close();
                    });
                    }, scope: this
                }, { text: ""取消"", handler: function() { win.close(); } }]
            });
            win.show();

        });".Replace("[columname]", col.ColumName);
                }

                // Field template. Every placeholder is resolved below, and the height and width
                // entries are dropped when no branch fills them.
                string formitem = @"
                 ,{
                    xtype: '[xtype]',
                    fieldLabel: '[fieldLabel]',
                    height: [height],width:[width],
                    name: '[name]',
                    allowBlank: [allowBlank],
                    value: null == rowObj ? null : rowObj.get(""[name]""),
                    id: '[name]' + idstr
                 }";

                // A foreign-key column becomes a hidden field carrying the column's real name. The
                // visible field is renamed to a comma plus the column name plus '_lost', so the
                // value posted under the real name comes from the hidden field. Focusing the
                // visible field calls loadGrid with the foreign table, the hidden input as target,
                // and the referenced key column.
                if (col.IsFK == true)
                {
                    string keyfiled = @" 
                  ,{
                    xtype:'hidden',
                    name:'[name]',
                    id: 'hidden[name]' + idstr,
                    value: null == rowObj ? null : rowObj.get(""[name]"")
                 }";
                    keyfiled = keyfiled.Replace("[name]", col.ColumName);
                    formitems += keyfiled;
                    formitem = formitem.Replace("name: '[name]'", "name: '," + col.ColumName + "_lost'");
                    FKWindow += @"      $('#[columname]' + idstr).focus(function() {
                        loadGrid(""[tablename]"", this, $('#hidden[columname]' + idstr)[0],""[idcolum]"");
        });

            ".Replace("[columname]", col.ColumName).Replace("[tablename]", col.FKTableName).Replace("[idcolum]", col.PKColumName);

                }
                formitem = formitem.Replace("[fieldLabel]", col.ColumName);

                // IsNullAble decides whether the field may be left blank (allowBlank true or
                // false).
                if (col.IsNullAble)
                    formitem = formitem.Replace("[allowBlank]", "true");
                else
                    formitem = formitem.Replace("[allowBlank]", "false");

                // Only the first branch that fills [xtype] takes effect, because later Replace
                // calls find nothing left to replace; textfield is the final fallback. A text
                // column 'content' becomes a 600 by 400 myhtmleditor. A text column whose name
                // contains 'title' skips that branch and becomes a textarea 70 high if its
                // FieldLength is at least 150.
                if (col.ColumDbType == "text" && col.ColumName.IndexOf("title") < 0)
                {
                    formitem = formitem.Replace("[xtype]", "myhtmleditor");
                    formitem = formitem.Replace("[height]", "400");
                    formitem = formitem.Replace("[width]", "600");
                }
                else if ((col.ColumDbType.IndexOf("int") >= 0 || col.ColumDbType.IndexOf("float") >= 0) && col.IsFK != true)
                {
                    formitem = formitem.Replace("[xtype]", "numberfield");
                }
                else if (col.FieldLength >= 150)
                {
                    formitem = formitem.Replace("[xtype]", "textarea");
                    formitem = formitem.Replace("[height]", "70");
                }

                // A datetime value is shown only when rowObj holds a real Date. It is formatted as
                // 'Y-m-d H:i:s', and the field gets the same format.
                if (col.ColumDbType == "datetime")
                {
                    formitem = formitem.Replace("[xtype]", "datefield");
                    formitem = formitem.Replace("value: null == rowObj ? null : rowObj.get(\"[name]\")", "value: null == rowObj || !Ext.isDate(rowObj.get(\"" + col.ColumName + "\")) ? null : rowObj.get(\"" + col.ColumName + "\").dateFormat('Y-m-d H:i:s'),format:'Y-m-d H:i:s'");
                }

                // Checkboxes reuse the same rowObj expression, but under 'checked:' instead of
                // 'value:'.
                if (col.ColumDbType == "bool" || col.ColumDbType == "bit")
                {
                    formitem = formitem.Replace("[xtype]", "checkbox");
                    formitem = formitem.Replace("value:", "checked:");
                }

                // Cleanup: an unfilled xtype becomes textfield, and unfilled size entries are
                // removed. [name] is replaced last because the datetime and foreign-key
                // replacements above match on the literal '[name]' text.
                formitem = formitem.Replace("[xtype]", "textfield");
                formitem = formitem.Replace("height: [height],", "");
                formitem = formitem.Replace("width:[width],", "");
                formitem = formitem.Replace("[name]", col.ColumName);

                formitems += formitem;
            }
            // The field items, foreign-key focus handlers and upload handlers are inserted only
            // after the loop. With no column besides the key, formitems stays null and Replace
            // removes [formitems].
            str = str.Replace("[formitems]", formitems);
            str = str.Replace("[FKPopSelectWindow]", FKWindow);
            str = str.Replace("[UpLoadWindow]", upload);
            return str;
        }

        /// <summary>
        /// Builds the editable grid script. Every column, key included, gets a store field and a
        /// filter entry. Non-bool columns also get a column config; bool and bit columns get a
        /// CheckColumn instead.
        /// </summary>
        public string BuildExtGridCode(string tablename, List<Colum> colums)
        {
            string str = null;
            str = JSCODE_EXT2_2_GRID.Replace("[tablename]", tablename).Replace("[planlist]", "").Replace("[columid]", colums[0].ColumName).Replace("[DBHelper]", Setting.DBHelper);

            string columnmodels = null;
            string modelstr;
            string filedlist = null;
            string filterlist = null;
            string boolcloum = null;
            string boolColumList = null;
            string checkModel = null;

            foreach (Colum col in colums)
            {
                // Column config template. '[xtype: 'datecolumn',]' is the name of a placeholder,
                // not a value; each branch either fills it or blanks it.
                modelstr = "\r\n            {\r\n                [id:idcolum]\r\n" +
                "                [xtype: 'datecolumn',]\r\n"
                + "                header: '[header]',\r\n" +
                "                dataIndex: '[dataIndex]',\r\n" +
                "                sortable: [sortable],\r\n" +
                "                width:[width],\r\n" +
                "                [format]\r\n" +
                "                editor: new fm.[fieldtype]({\r\n" +
                "                    allowBlank: [allowBlank]\r\n" +
                "                    [dateformat]\r\n" +
                "                })\r\n            },";
                // Only the key column gets an id in the ColumnModel.
                if (col == colums[0])
                    modelstr = modelstr.Replace("[id:idcolum]", "id:'" + col.ColumName + "',");
                else
                    modelstr = modelstr.Replace("[id:idcolum]", "");


                // Date types get a datecolumn with a 'Y-m-d H:i:s' display and editor format.
                // float and money get a numbercolumn with two decimals, money with a '¥' prefix.
                // The two Replace calls after the chain blank whatever format slots are still
                // unfilled.
                if (col.ColumDbType == "date" || col.ColumDbType == "datetime")
                {
                    modelstr = modelstr.Replace("[xtype: 'datecolumn',]", "xtype: 'datecolumn',");
                    modelstr = modelstr.Replace("[dateformat]", ",format: 'Y-m-d H:i:s'");
                    modelstr = modelstr.Replace("[format]", "format: 'Y-m-d H:i:s',");
                }
                else if (col.ColumDbType == "float")
                {
                    modelstr = modelstr.Replace("[xtype: 'datecolumn',]", "xtype:'numbercolumn',");
                    modelstr = modelstr.Replace("[format]", "format: '0,0.00',");
                }
                else if (col.ColumDbType == "money")
                {
                    modelstr = modelstr.Replace("[xtype: 'datecolumn',]", "xtype:'numbercolumn',");
                    modelstr = modelstr.Replace("[format]", "format: '¥0,0.00',");
                }
                else
                    modelstr = modelstr.Replace("[xtype: 'datecolumn',]", "");
                modelstr = modelstr.Replace("[format]", "");
                modelstr = modelstr.Replace("[dateformat]", "");

                // The editor's allowBlank follows the column's nullability, lower-cased to the
                // JavaScript literal true or false.
                modelstr = modelstr.Replace("[allowBlank]", col.IsNullAble.ToString().ToLower());

                // Store field list. Date fields declare type 'date' with the same 'Y-m-d H:i:s'
                // format that the column and editor use.
                if (col.ColumDbType == "date" || col.ColumDbType == "datetime")
                    filedlist += "{name: '" + col.ColumName + "' , type: 'date', dateFormat: 'Y-m-d H:i:s' },";
                else
                    filedlist += "{name: '" + col.ColumName + "' },";

                // One GridFilters entry per column, typed by GetExtFilterType.
                filterlist += " { type: '" + GetExtFilterType(col.ColumDbType) + "', dataIndex: '" + col.ColumName + "' },";

                if (col.ColumDbType != "bool" && col.ColumDbType != "bit")
                {
                    modelstr = modelstr.Replace("[header]", col.ColumName).Replace("[dataIndex]", col.ColumName);

                    // Columns with 'title' in the name use a TextField 120 wide. Because the width
                    // is then already filled, the width from the type branch below has no effect.
                    // Otherwise a text column gets sortable false and width 550, an int-like type
                    // width 70, and anything else width 120.
                    if (col.ColumName.IndexOf("title") < 0)
                        modelstr = modelstr.Replace("[fieldtype]", GetExtFieldType(col.ColumDbType));
                    else
                    {
                        modelstr = modelstr.Replace("[fieldtype]", "TextField");
                        modelstr = modelstr.Replace("[width]", "120");
                    }

                    if (col.ColumDbType.ToLower() == "text")
                    {
                        modelstr = modelstr.Replace("[sortable]", "false");
                        modelstr = modelstr.Replace("[width]", "550");
                    }
                    else if (col.ColumDbType.ToLower().IndexOf("int") >= 0)
                    {
                        modelstr = modelstr.Replace("[width]", "70");
                        modelstr = modelstr.Replace("[sortable]", "true");
                    }
                    else
                    {
                        modelstr = modelstr.Replace("[sortable]", "true");
                        modelstr = modelstr.Replace("[width]", "120");
                    }
                    columnmodels += modelstr;
                }
                else
                {
                    modelstr = modelstr.Replace("[sortable]", "true");
                    // Bool and bit columns appear in the column model by variable name. They are
                    // declared as CheckColumn in checkModel and passed as plugins through
                    // boolColumList.
                    boolcloum = boolcloum + ",checkColumnFor" + col.ColumName;
                    columnmodels = columnmodels + "checkColumnFor" + col.ColumName + ",";

                    checkModel = checkModel + " \r\n        var checkColumnFor[columname] = new Ext.grid.CheckColumn({\r\n        header: \"[columname]\",\r\n        dataIndex: '[columname]',\r\n        width: 70\r\n    });".Replace("[columname]", col.ColumName) + lineStr;
                    boolColumList = boolColumList + ",checkColumnFor" + col.ColumName;
                }






            }
            // Every config and every check-column entry ends with a comma, so one character is
            // trimmed; the field and filter lists are trimmed the same way. An empty colums list
            // already throws earlier, when colums[0] is read.
            columnmodels = columnmodels.Substring(0, columnmodels.Length - 1);
            boolcloum = boolcloum != null && boolcloum.IndexOf(",") > 0 ? boolcloum.Substring(0, boolcloum.Length - 1) : boolcloum;


            filedlist = filedlist.Substring(0, filedlist.Length - 1);
            filterlist = filterlist.Substring(0, filterlist.Length - 1);



            str = str.Replace("[colummodellist]", columnmodels);
            str = str.Replace("[fieldlistforext]", filedlist);
            str = str.Replace("[filterlist]", filterlist);
            str = str.Replace("[checkmodellist]", checkModel);
            str = str.Replace("[boolcloum]", boolcloum);
            // boolColumList starts with a comma. For a bool column named active,
            // '[filters,[checkModel]]' becomes '[filters,checkColumnForactive]'. With no bool
            // columns the list is null and the result is '[filters]'.
            str = str.Replace(",[checkModel]", boolColumList);
            return str;
        }
        /// <summary>
        /// Fills the BLL template with the namespace, table name, key column and database type
        /// names taken from Setting.
        /// </summary>
        public string BuildBLLCsCode(string tablename, List<Colum> colums)
        {
            string str = null;
            str = CODE_BLL_CS.Replace("[namespace]", Setting.NameSpaceCode).Replace("[tablename]", tablename)
                .Replace("[DBHelper]", Setting.DBHelper).Replace("[columid]", colums[0].ColumName)
                .Replace("[DBTransaction]", Setting.DBTransaction).Replace("[DBdbType]", Setting.DBDbType).Replace("[DBDataReader]", Setting.DBDataReader)
                .Replace("[DBNamespace]", Setting.DBNamespace);
            return str;
        }

        /// <summary>
        /// Builds the DAL class text. Setting.Dbtype 'mssql' selects stored-procedure reader
        /// snippets and output-parameter paging. Any other value selects Npgsql text queries that
        /// page with limit and offset.
        /// </summary>
        public string BuildDALCsCode(string tablename, List<Colum> colums)
        {
            string str = null;

            if (Setting.Dbtype == "mssql")
            {
                // SQL Server branch. The record count is read from the next-to-last parameter,
                // which is where GETANDPAGERPARAMETERCODE puts @recordCount, and is skipped when
                // that value is DBNull. The reader snippets choose between the connection-string
                // and transaction overloads of ExecuteReader depending on whether a transaction
                // was passed.
                str = CODE_SQLSERVERDAL_CS.Replace("[GetAndPagerParameterCode]", GETANDPAGERPARAMETERCODE);
                str = str.Replace("[usingNpgTypes]", "");
                str = str.Replace("[GetRecordCount]",
@"if (DBNull.Value != paras[paras.Length - 2].Value)
                    pagination.RecordCount = Convert.ToInt32( paras[paras.Length - 2].Value);");
                str = str.Replace("[npgsqlstrdeclare]", "");
                str = str.Replace("[npgsqlorsqlprocequalpager]", "   //[DBDataReader] tmpdr = null;  \r\n" +
                    "                if (null == trans)\r\n" +
                    "                    tmpdr = [DBHelper].ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.StoredProcedure, SQL_SELECT_EQUAL, paras);\r\n" +
                    "                else\r\n" +
                    "                    tmpdr = [DBHelper].ExecuteReader(CommandType.StoredProcedure,  GetTransactionType(trans), SQL_SELECT_EQUAL, paras); ");
                string tmpStr1 = "//[DBDataReader] tmpdr;\r\n" +
                    "                if (null == transaction)\r\n" +
                    "                    tmpdr = [DBHelper].ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.StoredProcedure, SQL_SELECT, paras);\r\n" +
                    "                else\r\n" +
                    "                    tmpdr = [DBHelper].ExecuteReader(CommandType.StoredProcedure, GetTransactionType(transaction), SQL_SELECT, paras);";
                str = str.Replace("[npgsqlorsqlprocpager]", tmpStr1);
                str = str.Replace("[getselectsqlfunction]", "");
                str = str.Replace("[GetSqlStrForGetList]", "");
                str = str.Replace("[GetSqlStrForGetEqualList]", "");
            }
            else
            {
                // Other databases: the parameters are returned unchanged, and the record count
                // comes from a separate GetCount(selector) call.
                str = CODE_SQLSERVERDAL_CS.Replace("[GetAndPagerParameterCode]", "return paras;");

                str = str.Replace("[usingNpgTypes]", "using NpgsqlTypes;");
                str = str.Replace("[GetRecordCount]", "pagination.RecordCount = GetCount(selector);");
                // Npgsql SQL pieces: a column list, an order clause, a limit/offset page clause,
                // and the two argument lists used to call the select functions.
                str = str.Replace("[npgsqlstrdeclare]", "private const string SqlSelectColum = \"select [colums] from \";\r\n" +
    "        private const string SqlOrderBy = \" order by [orderbycolums] [ascordesc]\";\r\n" +
    "        private const string SqlSplitPage = \" limit [pagesize] offset (([pageindex] - 1) * [pagesize]);\";\r\n" +
    "        private const string SqlColumPara = \"([inparameterlist])\";\r\n" +
    "        private const string SqlEqualColumPara = \"([equalinparameterlist])\";");
                str = str.Replace("[npgsqlorsqlprocequalpager]", "NpgsqlDataReader tmpdr = NpgsqlHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, sqlStr, paras);");
                str = str.Replace("[npgsqlorsqlprocpager]", " NpgsqlDataReader tmpdr = NpgsqlHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, sqlStr, paras);");
                // GetSelectSql concatenates the column list, the SelectSql argument, the argument
                // list, the order clause and the page clause. PageSize 20 with PageIndex 3 gives '
                // limit 20 offset ((3 - 1) * 20);', which the database evaluates. No PageIndex but
                // Offset 15 gives ' limit 20 offset 15;'. Without a page size the clause is just
                // ';'. A null pagination selects '*' with no order.
                str = str.Replace("[getselectsqlfunction]",
@"private string GetSelectSql(Model_Pagination pagination,string SelectSql)
         {
             string SqlOrderByCopy = null;
             string SqlSplitPageCopy = null;
             string SqlSelectColumCopy = SqlSelectColum.Replace(""[colums]"", null == pagination || null == pagination.Colums ? ""*"" : pagination.Colums);
             if (null != pagination && !string.IsNullOrEmpty(pagination.OrderBy) && !string.IsNullOrEmpty(pagination.AscOrDesc))
                 SqlOrderByCopy = SqlOrderBy.Replace(""[orderbycolums]"", pagination.OrderBy).Replace(""[ascordesc]"", pagination.AscOrDesc);
             else
                 SqlOrderByCopy = string.Empty;
             if (null != pagination && pagination.PageSize > 0 && pagination.PageIndex > 0)
                 SqlSplitPageCopy = SqlSplitPage.Replace(""[pagesize]"", pagination.PageSize.ToString()).Replace(""[pageindex]"", pagination.PageIndex.ToString());
             else if (null != pagination && pagination.PageSize > 0 && pagination.Offset >= 0)
                 SqlSplitPageCopy = "" limit "" + pagination.PageSize + "" offset "" + pagination.Offset + "";"";
             else
                 SqlSplitPageCopy = "";"";
             string sqlStr = SqlSelectColumCopy + SelectSql + SqlColumPara + SqlOrderByCopy + SqlSplitPageCopy;
             return sqlStr;
         }
");
                str = str.Replace("[GetSqlStrForGetList]", "string sqlStr = GetSelectSql(selector.Pagination, SQL_SELECT);");
                str = str.Replace("[GetSqlStrForGetEqualList]", "string sqlStr = GetSelectSql(selector.Pagination, SQL_SELECT_EQUAL);");
            }



            // These shared replacements run after the branch because the snippets inserted above
            // themselves contain [DBHelper] and [DBDataReader], which get their values only here.
            str = str.Replace("[namespace]", Setting.NameSpaceCode).Replace("[tablename]", tablename).Replace("[procprefix]", Setting.ProcPrefix).Replace("[columid]", colums[0].ColumName)
                .Replace("[DBHelper]", Setting.DBHelper).Replace("[DBParameter]", Setting.DBParameter).Replace("[DBNamespace]", Setting.DBNamespace)
                .Replace("[DBDataReader]", Setting.DBDataReader).Replace("[DBTransaction]", Setting.DBTransaction).Replace("[DBdbType]", Setting.DBDbType);

            string parameteritem = null;
            string parameteritemallownull = null;
            string parameterForSelect = null;
            string columitem = null;
            string propnamestr = null;
            string selectparameteritem = null;
            string equalselectparameteritem = null;
            string copyequalmaxobjtoparas = null;
            string inparameterlist = null;
            string equalinparameterlist = null;
            string selectparametervalueitem = null;
            int index = 0;
            int selectIndex = 0;
            int newindex = 0;
            string selectparameteritemforupdate = "";

            // index is the column's position, so paras[index] in the insert, update and allow-null
            // snippets follows the declared parameter order one to one. selectIndex advances
            // separately because each range type takes two select parameters.
            foreach (Colum colum in colums)
            {
                parameteritem = parameteritem + indentStr + "paras[" + index + "].Value = ModelValueConvert.ConvertByModelValue(p_" + tablename + "." + colum.ColumName + ");" + lineStr;
                selectparameteritemforupdate = selectparameteritemforupdate + indentStr + "paras[" + index + "].Value = ModelValueConvert.ConvertByModelValue(p_" + tablename + "." + colum.ColumName + ");" + lineStr;
                parameteritemallownull = parameteritemallownull + indentStr + "paras[" + index + "].Value = ModelValueConvert.ConvertByModelValue(p_" + tablename + "." + colum.ColumName + ");" + lineStr;
                // Reader switch case that converts tmpdr values through GetStrForConvertType.
                // propnamestr builds the same kind of case for a single columValue and leaves out
                // the key.
                columitem = columitem + indentStr + "case \"" + colum.ColumName.ToLower() + "\":" + lineStr + indentStr + "\tmodel." + colum.ColumName + " = " + GetStrForConvertType(colum.ColumDbType, "tmpdr[\"" + colum.ColumName + "\"]") + ";" + lineStr + indentStr + "break;" + lineStr;
                if (colum != colums[0])
                    propnamestr = propnamestr + indentStr + "case \"" + colum.ColumName.ToLower() + "\":" + lineStr + indentStr + "\tmodel." + colum.ColumName + " = " + GetStrForConvertType(colum.ColumDbType, "columValue") + ";" + lineStr + indentStr + "break;" + lineStr;
                // Parameter declaration for each column. GetDbTypeForParameter already appends a
                // length to the type text where one is needed.
                parameterForSelect = parameterForSelect + lineStr + indentStr + "\tnew " + Setting.DBParameter + "(\"p_" + colum.ColumName + "\", " + GetDbTypeForParameter(colum.ColumDbType, colum.FieldLength) + "),";
                selectparameteritem = selectparameteritem + lineStr + GetSelectParameterByDbType(colum.ColumDbType, colum.ColumName, colum.FieldLength);
                equalselectparameteritem = equalselectparameteritem + lineStr + GetSelectEqualParameterByDbType(colum.ColumDbType, colum.ColumName, colum.FieldLength);
                inparameterlist += GetSelectInParameter(colum.ColumDbType, colum.ColumName);
                equalinparameterlist += GetSelectEqualInParameter(colum.ColumName);
                // GetSelectParameterValue returns the next free index through newindex. For
                // columns id (int), name (varchar) and created (datetime), the values fill
                // paras[0] max id, paras[1] min id, paras[2] name, paras[3] max created and
                // paras[4] min created.
                selectparametervalueitem += GetSelectParameterValue(colum.ColumDbType, colum.ColumName, selectIndex, out newindex);
                // The equality select has one parameter per column, so it uses index directly and
                // takes every value from maxObj.
                copyequalmaxobjtoparas = copyequalmaxobjtoparas + "paras[" + index + "].Value = maxObj." + colum.ColumName + ";\r\n";
                selectIndex = newindex;
                index++;
            }

            // Each list loses its last character: a trailing comma for most lists, and the final
            // newline for columitem. propnamestr is checked first because a table with only its
            // key produces no cases; the other lists always have an entry once colums is
            // non-empty.
            parameterForSelect = parameterForSelect.Substring(0, parameterForSelect.Length - 1);
            columitem = columitem.Substring(0, columitem.Length - 1);
            if (!string.IsNullOrEmpty(propnamestr))
                propnamestr = propnamestr.Substring(0, propnamestr.Length - 1);
            selectparameteritem = selectparameteritem.Substring(0, selectparameteritem.Length - 1);
            equalselectparameteritem = equalselectparameteritem.Substring(0, equalselectparameteritem.Length - 1);
            inparameterlist = inparameterlist.Substring(0, inparameterlist.Length - 1);
            equalinparameterlist = equalinparameterlist.Substring(0, equalinparameterlist.Length - 1);

            // Template lines of the form '[x] = [y]' are replaced whole by the generated statement
            // blocks.
            str = str.Replace("[parametervalueitem] = [parameteritem]", parameteritem);
            str = str.Replace("[parametervalueitemforupdate] = [parameteritemforupdate]", selectparameteritemforupdate);
            str = str.Replace("[parametervalueitemallownull] = [parameteritemallownull]", parameteritemallownull);
            str = str.Replace("[selectparametervalueitem] = [selectparameteritem]", selectparametervalueitem);
            str = str.Replace("[equalselectparametervalueitem] = [equalselectparameteritem]", copyequalmaxobjtoparas);

            str = str.Replace("[modelitemvalue] = [columitemvalue]", columitem);
            str = str.Replace("[casemodelattribute] = [modelvalue]", propnamestr);
            str = str.Replace("[inparameterlist]", inparameterlist);
            str = str.Replace("[equalinparameterlist]", equalinparameterlist);
            str = str.Replace("[dbparameterlist]", parameterForSelect);
            // [idcolum] becomes the parameter-style name p_ plus the key, while [prototypeidcolum]
            // keeps the bare key name.
            str = str.Replace("[idcolum]", "p_" + colums[0].ColumName);
            str = str.Replace("[prototypeidcolum]", colums[0].ColumName);
            str = str.Replace("[dbselectparameterlist]", selectparameteritem);
            str = str.Replace("[dbselectequalparameterlist]", equalselectparameteritem);
            return str;
        }
        /// <summary>
        /// Builds the entity class: one private field and one public property per column, typed
        /// through ClassConvert.GetTypeByDbType.
        /// </summary>
        public string BuildModelCsCode(string tablename, List<Colum> colums)
        {
            string str = null;
            str = CODE_MODEL_CS.Replace("[namespace]", Setting.NameSpaceCode).Replace("[tablename]", tablename);
            string privatearr = null;
            string fullAttribute = null;
            string dbtype;

            foreach (Colum c in colums)
            {
                dbtype = ClassConvert.GetTypeByDbType(c.ColumDbType);
                // Types that CheckIsNullable marks as value types get '?', so an int or datetime
                // column yields a nullable property that can hold null when no value is set.
                if (CheckIsNullable(c.ColumDbType))
                    dbtype += "?";
                privatearr = privatearr + indentStr + "private " + dbtype + " m_" + c.ColumName + ";" + lineStr;
                // Only the key column gets the primary-key Column attribute, with Index 1.
                if (c == colums[0])
                    fullAttribute = fullAttribute + indentStr + "[Column(KeyType = KeyTypeEnum.PrimaryKey,Index=1)]" + lineStr;
                fullAttribute = fullAttribute + indentStr + "public " + dbtype + " " + c.ColumName + lineStr + indentStr + "{" + lineStr;
                fullAttribute = fullAttribute + indentStr + "get{return m_" + c.ColumName + ";}" + lineStr;
                fullAttribute = fullAttribute + indentStr + "set{m_" + c.ColumName + " = value;}" + lineStr + indentStr + "}" + lineStr;
            }
            str = str.Replace("[privatearrlist]", privatearr);
            str = str.Replace("[attributelist]", fullAttribute);
            return str;
        }

        /// <summary>
        /// Builds the PostgreSQL insert function, named ProcPrefix + 'add_' + table. Every column
        /// becomes a p_ parameter declared with its raw database type.
        /// </summary>
        public string BuildInsertProc(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_INSERT.Replace("[functionname]", Setting.ProcPrefix + "add_" + tablename).Replace("[tablename]", tablename).Replace("[returntype]", "integer").Replace("[columid]", colums[0].ColumName);
            string parameterlist = null;
            string columnamelist = null;
            string columnamelistforeclosecolumid = null;
            string valuelist = null;
            string valuelistforeclosecolumid = null;
            foreach (Colum c in colums)
            {
                // The lists used for the null-key branch leave out the key only when it has a
                // default value. Otherwise both branches list the same columns.
                if (c != colums[0] || String.IsNullOrEmpty(c.ColumDefaultValue))
                {
                    columnamelistforeclosecolumid = columnamelistforeclosecolumid + c.ColumName + ",";
                    valuelistforeclosecolumid = valuelistforeclosecolumid + "p_" + c.ColumName + ",";
                }
                parameterlist = parameterlist + "p_" + c.ColumName + " " + c.ColumDbType + ",";

                columnamelist = columnamelist + c.ColumName + ",";
                valuelist = valuelist + "p_" + c.ColumName + ",";
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            columnamelist = columnamelist.Substring(0, columnamelist.Length - 1);
            valuelist = valuelist.Substring(0, valuelist.Length - 1);
            // These two lists are empty when the table has only a defaulted key, hence the guards.
            // The unguarded lists always hold at least one column.
            if (!String.IsNullOrEmpty(columnamelistforeclosecolumid))
                columnamelistforeclosecolumid = columnamelistforeclosecolumid.Substring(0, columnamelistforeclosecolumid.Length - 1);
            if (!String.IsNullOrEmpty(valuelistforeclosecolumid))
                valuelistforeclosecolumid = valuelistforeclosecolumid.Substring(0, valuelistforeclosecolumid.Length - 1);

            str = str.Replace("[parameterlist]", parameterlist);
            str = str.Replace("[columnamelist]", columnamelist);
            str = str.Replace("[valuelist]", valuelist);
            str = str.Replace("[columnamelistforeclosecolumid]", columnamelistforeclosecolumid);
            str = str.Replace("[valuelistforeclosecolumid]", valuelistforeclosecolumid);
            return str;
        }

        /// <summary>
        /// Builds the SQL Server insert procedure. Names longer than four characters that start
        /// with 'view', in any case, return an empty string: 'viewOrders' is skipped, but a table
        /// named exactly 'view' is not.
        /// </summary>
        public string BuildSqlServerInsertProc(string tablename, List<Colum> colums)
        {
            if (tablename.Length > 4 && tablename.Substring(0, 4).ToLower() == "view")
                return "";
            string str = null;
            str = SQL_INSERTFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "add_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            string parameterlist = null;
            string columnamelist = null;
            string columnamelistforeclosecolumid = null;
            string valuelist = null;
            string valuelistforeclosecolumid = null;
            string columnamelistforecolumid = null;
            string valuelistforecolumid = null;
            string dblen = null;
            foreach (Colum c in colums)
            {
                if (c != colums[0] || String.IsNullOrEmpty(c.ColumDefaultValue))
                {
                    columnamelistforeclosecolumid = columnamelistforeclosecolumid + "[" + c.ColumName + "],";
                    valuelistforeclosecolumid = valuelistforeclosecolumid + "@p_" + c.ColumName + ",";
                }

                columnamelistforecolumid = columnamelistforecolumid + "[" + c.ColumName + "],";
                valuelistforecolumid = valuelistforecolumid + "@p_" + c.ColumName + ",";
                // Only varchar columns with a positive FieldLength get a length, for example
                // '@p_name varchar(50) = null'. Every parameter defaults to null, so callers may
                // leave any of them out.
                if (c.FieldLength > 0 && c.ColumDbType == "varchar")
                    dblen = "(" + c.FieldLength + ")";
                else
                    dblen = "";
                parameterlist = parameterlist + lineStr + "@p_" + c.ColumName + " " + c.ColumDbType + dblen + " = null,";

                columnamelist = columnamelist + c.ColumName + ",";
                valuelist = valuelist + "@p_" + c.ColumName + ",";
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            if (!String.IsNullOrEmpty(columnamelistforeclosecolumid))
                columnamelistforeclosecolumid = columnamelistforeclosecolumid.Substring(0, columnamelistforeclosecolumid.Length - 1);
            if (!String.IsNullOrEmpty(valuelistforeclosecolumid))
                valuelistforeclosecolumid = valuelistforeclosecolumid.Substring(0, valuelistforeclosecolumid.Length - 1);

            columnamelist = columnamelist.Substring(0, columnamelist.Length - 1);
            valuelist = valuelist.Substring(0, valuelist.Length - 1);
            columnamelistforecolumid = columnamelistforecolumid.Substring(0, columnamelistforecolumid.Length - 1);
            valuelistforecolumid = valuelistforecolumid.Substring(0, valuelistforecolumid.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = str.Replace("[columnamelist]", columnamelist);
            str = str.Replace("[valuelist]", valuelist);
            str = str.Replace("[columnamelistforeclosecolumid]", columnamelistforeclosecolumid);
            str = str.Replace("[valuelistforeclosecolumid]", valuelistforeclosecolumid);
            str = str.Replace("[columnamelistforecolumid]", columnamelistforecolumid);
            str = str.Replace("[valuelistforecolumid]", valuelistforecolumid);
            return GetDropProc(Setting.ProcPrefix + "add_" + tablename) + str;
        }
        /// <summary>
        /// PostgreSQL delete-by-key function, named with 'del_'. Views are skipped by the same
        /// 'view' prefix rule.
        /// </summary>
        public string BuildDeleteProc(string tablename, List<Colum> colums)
        {
            if (tablename.Length > 4 && tablename.Substring(0, 4).ToLower() == "view")
                return "";
            string str = null;
            str = SQL_DELETE.Replace("[functionname]", Setting.ProcPrefix + "del_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return str;
        }
        public string BuildSqlServerDeleteProc(string tablename, List<Colum> colums)
        {
            if (tablename.Length > 4 && tablename.Substring(0, 4).ToLower() == "view")
                return "";

            string str = null;
            str = SQL_DELETEFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "del_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return GetDropProc(Setting.ProcPrefix + "del_" + tablename) + str;
        }
        /// <summary>
        /// Builds the SQL Server delete-by-condition procedure. Unlike the other delete builders it
        /// has no name check, so it also runs for names starting with 'view'.
        /// </summary>
        public string BuildSqlServerDeleteByWhereProc(string tablename, List<Colum> colums)
        {

            string str = null;
            str = SQL_DELETEBYWHERE.Replace("[functionname]", Setting.ProcPrefix + "delbywhere_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return GetDropProc(Setting.ProcPrefix + "delbywhere_" + tablename) + str;
        }
        /// <summary>
        /// Multi-key delete builders for PostgreSQL and, in the next method, SQL Server. Both are
        /// named with 'delarr_' and skip names starting with 'view'.
        /// </summary>
        public string BuildDeleteListProc(string tablename, List<Colum> colums)
        {
            if (tablename.Length > 4 && tablename.Substring(0, 4).ToLower() == "view")
                return "";
            string str = null;
            str = SQL_DELETELIST.Replace("[functionname]", Setting.ProcPrefix + "delarr_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return str;
        }
        public string BuildDeleteListSqlServerProc(string tablename, List<Colum> colums)
        {
            if (tablename.Length > 4 && tablename.Substring(0, 4).ToLower() == "view")
                return "";
            string str = null;
            str = SQL_DELETELISTFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "delarr_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return GetDropProc(Setting.ProcPrefix + "delarr_" + tablename) + str;
        }
        /// <summary>
        /// Builds the PostgreSQL partial update. Each piece's $n is colums.IndexOf(c) + 1, which
        /// matches that column's position in usingvalues, since usingvalues lists every column in
        /// declaration order. For columns id, name and age, the name piece is 'name = $2,'.
        /// </summary>
        public string BuildUpdateProc(string tablename, List<Colum> colums)
        {
            if (tablename.Length > 4 && tablename.Substring(0, 4).ToLower() == "view")
                return "";
            string str = null;
            str = SQL_UPDATE.Replace("[functionname]", Setting.ProcPrefix + "update_" + tablename).Replace("[tablename]", tablename).Replace("[returntype]", "integer");
            string parameterlist = null;
            string parameterlistisnotnullupdate = null;
            string usingvalues = null;
            foreach (Colum c in colums)
            {
                // The key column is offered in the set list only when it has no default value.
                if (c != colums[0] || String.IsNullOrEmpty(c.ColumDefaultValue))
                    parameterlistisnotnullupdate = parameterlistisnotnullupdate + lineStr + "\tif(p_" + c.ColumName + " is not null) then \r\n " + indentStr + "strsql:= strsql || '" + c.ColumName + " = $" + (colums.IndexOf(c) + 1) + ",' ; " + indentStr + "\r\n\tend if;";

                parameterlist = parameterlist + "p_" + c.ColumName + " " + c.ColumDbType + ",";
                usingvalues = usingvalues + "p_" + c.ColumName + ",";
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = str.Replace("[usingvalues]", usingvalues.Substring(0, usingvalues.Length - 1));
            str = str.Replace("[parameterlistisnotnullupdate]", parameterlistisnotnullupdate);
            str = str.Replace("[columid]", colums[0].ColumName);
            return str;
        }
        /// <summary>
        /// Builds the SQL Server partial update. Each non-null value enters the dynamic SQL as a
        /// cast of its own parameter, so the width chosen below only sizes that varchar conversion.
        /// </summary>
        public string BuildUpdateSqlServerProc(string tablename, List<Colum> colums)
        {

            string str = null;
            str = SQL_UPDATEFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "update_" + tablename).Replace("[tablename]", tablename);
            string parameterlist = null;
            string parameterlistisnotnullupdate = null;
            foreach (Colum c in colums)
            {
                if (c != colums[0] || String.IsNullOrEmpty(c.ColumDefaultValue))
                {
                    string fieldlenstr = "4000";
                    string colType = c.ColumDbType.ToLower();

                    // Cast width: any type containing 'text' gets max; then int, date or float get
                    // 50; varchar gets its FieldLength; bit or bool get 20; anything else gets
                    // 4000. The tests run in this order, so datetime and bigint fall under the 50
                    // rule.
                    if (colType.IndexOf("text") >= 0)
                        fieldlenstr = "max";
                    else if (colType.IndexOf("int") >= 0 || colType.IndexOf("date") >= 0 || colType.IndexOf("float") >= 0)
                        fieldlenstr = "50";
                    else if (colType.IndexOf("varchar") >= 0)
                        fieldlenstr = c.FieldLength.ToString();
                    else if (colType.IndexOf("bit") >= 0 || colType.IndexOf("bool") >= 0)
                        fieldlenstr = "20";
                    // Date types are converted with style 120, which writes them as yyyy-mm-dd
                    // hh:mi:ss, instead of using a plain cast.
                    if (c.ColumDbType == "datetime" || c.ColumDbType == "date")
                        parameterlistisnotnullupdate = parameterlistisnotnullupdate + lineStr + "\tif(@p_" + c.ColumName + " is not null)  \r\n " + indentStr + "set  @strsql = @strsql + '" + c.ColumName + " = CONVERT(varchar, @p_" + c.ColumName + ", 120 ),' ; " + indentStr + "\r\n\t";
                    else
                        parameterlistisnotnullupdate = parameterlistisnotnullupdate + lineStr + "\tif(@p_" + c.ColumName + " is not null)  \r\n " + indentStr + "set  @strsql = @strsql + '" + c.ColumName + " = cast(@p_" + c.ColumName + " as varchar(" + fieldlenstr + ")),' ; " + indentStr + "\r\n\t";


                }
                string dblen = null;
                if (c.FieldLength > 0 && c.ColumDbType == "varchar")
                    dblen = "(" + c.FieldLength + ")";
                else
                    dblen = "";
                // These procedure parameters have no '= null' default, so callers must pass every
                // one, and ReplaceExecuteParameters finds nothing to strip.
                parameterlist = parameterlist + lineStr + "@p_" + c.ColumName + " " + c.ColumDbType + dblen + ",";
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            // [parameterlist] is replaced first, and ReplaceExecuteParameters receives the same
            // text, so sp_executesql declares exactly the procedure's own parameters.
            str = ReplaceExecuteParameters(str, parameterlist);
            str = str.Replace("[parameterlistisnotnullupdate]", parameterlistisnotnullupdate);
            str = str.Replace("[columid]", colums[0].ColumName);

            return GetDropProc(Setting.ProcPrefix + "update_" + tablename) + str;
        }
        public string BuildUpdateAllowNullSqlServerProc(string tablename, List<Colum> colums)
        {
            if (tablename.Length > 4 && tablename.Substring(0, 4).ToLower() == "view")
                return "";
            string str = null;
            str = SQL_UPDATEALLOWNULLFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "updateallownull_" + tablename).Replace("[tablename]", tablename);
            string parameterlist = null;
            string parameterlistupdateallownull = "   update " + tablename + " set ";
            foreach (Colum c in colums)
            {
                if (c != colums[0] || String.IsNullOrEmpty(c.ColumDefaultValue))
                    parameterlistupdateallownull = parameterlistupdateallownull + "[" + c.ColumName + "] = @p_" + c.ColumName + ",";
                string dblen = null;
                if (c.FieldLength > 0 && c.ColumDbType == "varchar")
                    dblen = "(" + c.FieldLength + ")";
                else
                    dblen = "";
                parameterlist = parameterlist + lineStr + "@p_" + c.ColumName + " " + c.ColumDbType + dblen + ",";
            }
            parameterlistupdateallownull = parameterlistupdateallownull.Substring(0, parameterlistupdateallownull.Length - 1);
            // After the comma is trimmed, the key condition is appended. For id (defaulted), name
            // and age this gives 'update t set [name] = @p_name,[age] = @p_age where id = @p_id'.
            parameterlistupdateallownull = parameterlistupdateallownull + " where " + colums[0].ColumName + " = @p_" + colums[0].ColumName;
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = str.Replace("[parameterlistupdateallownull]", parameterlistupdateallownull);
            str = str.Replace("[columid]", colums[0].ColumName);

            return GetDropProc(Setting.ProcPrefix + "updateallownull_" + tablename) + str;
        }
        /// <summary>
        /// Builds the PostgreSQL range select, named ProcPrefix + 'select_' + table, from an inline
        /// copy of the select template.
        /// </summary>
        public string BuildSelectProc(string tablename, List<Colum> colums)
        {
            string str = null;
            str = @"CREATE OR REPLACE FUNCTION [functionname] ([parameterlist]) RETURNS SETOF [tablename] AS
$body$
begin
  return query(  
  	select [columnamelist] from [tablename] where 1=1 
[wheresql]
  );
	
end;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;
".Replace("[functionname]", Setting.ProcPrefix + "select_" + tablename).Replace("[tablename]", tablename);

            string parameterlist = null;
            string wheresql = null;
            string columnamelist = null;
            foreach (Colum c in colums)
            {
                columnamelist = columnamelist + c.ColumName + ",";
                // Range types contribute p_max_ and p_min_ parameters. GetSelectWhereSqlByDbType
                // emits the matching filters in PostgreSQL form unless Setting.Dbtype is 'mssql'.
                parameterlist += GetSelectParameter(c.ColumDbType, c.ColumName);
                wheresql = wheresql + lineStr + GetSelectWhereSqlByDbType(c.ColumDbType, c.ColumName);
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            columnamelist = columnamelist.Substring(0, columnamelist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = str.Replace("[wheresql]", wheresql);
            str = str.Replace("[columnamelist]", columnamelist);
            return str;
        }
        /// <summary>
        /// Builds the SQL Server range select from the paging template. Its parameters carry '=
        /// null' defaults from GetSelectSqlServerParameter, and ReplaceExecuteParameters strips
        /// those defaults for the sp_executesql definition.
        /// </summary>
        public string BuildSelectSqlServerProc(string tablename, List<Colum> colums)
        {
            string str = null;

            str = SQL_SELECTFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "select_" + tablename).Replace("[tablename]", tablename).Replace
                ("[columid]", colums[0].ColumName);
            string parameterlist = null;
            string wheresql = null;
            string columnamelist = null;
            foreach (Colum c in colums)
            {
                columnamelist = columnamelist + c.ColumName + ",";
                parameterlist += GetSelectSqlServerParameter(c.ColumDbType, c.ColumName, c.FieldLength);
                wheresql = wheresql + lineStr + GetSelectWhereSqlByDbType(c.ColumDbType, c.ColumName);
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            columnamelist = columnamelist.Substring(0, columnamelist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = ReplaceExecuteParameters(str, parameterlist);
            str = str.Replace("[wheresql]", wheresql);
            str = str.Replace("[columnamelist]", columnamelist);
            return GetDropProc(Setting.ProcPrefix + "select_" + tablename) + str;
        }
        /// <summary>
        /// Builds the condition-driven select; only the procedure name, table name and key need
        /// filling.
        /// </summary>
        public string BuildSelectSqlByWhereSqlServerProc(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_SELECTFBYWHEREORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "selectbywhere_" + tablename).Replace("[tablename]", tablename).Replace
                ("[columid]", colums[0].ColumName);
            string columnamelist = null;
            foreach (Colum c in colums)
            {
                columnamelist = columnamelist + c.ColumName + ",";
            }
            columnamelist = columnamelist.Substring(0, columnamelist.Length - 1);
            str = str.Replace("[columnamelist]", columnamelist);
            return GetDropProc(Setting.ProcPrefix + "selectbywhere_" + tablename) + str;
        }
        /// <summary>
        /// Builds the SQL Server equality select from the same paging template. It declares one '=
        /// null' parameter per column and one filter per column that compares for equality when a
        /// value is given.
        /// </summary>
        public string BuildSelectEqualSqlServerProc(string tablename, List<Colum> colums)
        {
            string str = null;

            str = SQL_SELECTFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "selectequal_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            string parameterlist = null;
            string wheresql = null;
            string columnamelist = null;
            string dblen = null;
            foreach (Colum c in colums)
            {
                columnamelist = columnamelist + c.ColumName + ",";
                if (c.FieldLength > 0 && c.ColumDbType == "varchar")
                    dblen = "(" + c.FieldLength + ")";
                else
                    dblen = "";
                parameterlist = parameterlist + lineStr + "@p_" + c.ColumName + " " + c.ColumDbType + dblen + " = null,";
                wheresql = wheresql + lineStr + GetSelectSqlServerEqualWhereSqlByDbType(c.ColumDbType, c.ColumName);
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            columnamelist = columnamelist.Substring(0, columnamelist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = ReplaceExecuteParameters(str, parameterlist);
            str = str.Replace("[wheresql]", wheresql);
            str = str.Replace("[columnamelist]", columnamelist);



            return GetDropProc(Setting.ProcPrefix + "selectequal_" + tablename) + str;
        }
        /// <summary>
        /// Builds the PostgreSQL equality select, named with 'select_equal_'. It declares one
        /// parameter per column, of the column's raw type.
        /// </summary>
        public string BuildSelectEqualProc(string tablename, List<Colum> colums)
        {
            string str = null;

            str = @"CREATE OR REPLACE FUNCTION [functionname] ([parameterlist]) RETURNS SETOF [tablename] AS
$body$
begin
  return query(  
  	select [columnamelist] from [tablename] where 1=1 
[wheresql]
  );
	
end;
$body$
LANGUAGE 'plpgsql' VOLATILE CALLED ON NULL INPUT SECURITY INVOKER;
".Replace("[functionname]", Setting.ProcPrefix + "select_equal_" + tablename).Replace("[tablename]", tablename);
            string parameterlist = null;
            string wheresql = null;
            string columnamelist = null;
            foreach (Colum c in colums)
            {
                columnamelist = columnamelist + c.ColumName + ",";
                parameterlist = parameterlist + "p_" + c.ColumName + " " + c.ColumDbType + ",";


                wheresql = wheresql + lineStr + GetSelectEqualWhereSqlByDbType(c.ColumDbType, c.ColumName);
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            columnamelist = columnamelist.Substring(0, columnamelist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = str.Replace("[wheresql]", wheresql);
            str = str.Replace("[columnamelist]", columnamelist);



            return str;
        }
        /// <summary>
        /// Builds the PostgreSQL count-by-filter function, using the same parameters and filters as
        /// BuildSelectProc.
        /// </summary>
        public string BuildGetCountByFieldProc(string tablename, List<Colum> colums)
        {
            string str = null;

            str = SQL_GETCOUNTBYFIELD.Replace("[functionname]", Setting.ProcPrefix + "getcountbyfield_" + tablename).Replace("[tablename]", tablename);
            string parameterlist = null;
            string wheresql = null;
            foreach (Colum c in colums)
            {
                parameterlist += GetSelectParameter(c.ColumDbType, c.ColumName);
                wheresql = wheresql + lineStr + GetSelectWhereSqlByDbType(c.ColumDbType, c.ColumName);
            }
            parameterlist = parameterlist.Substring(0, parameterlist.Length - 1);
            str = str.Replace("[parameterlist]", parameterlist);
            str = str.Replace("[wheresql]", wheresql);
            return str;
        }
        /// <summary>
        /// The remaining builders only fill names into fixed templates; the SQL Server versions
        /// also prepend the drop script.
        /// </summary>
        public string BuildExistsProc(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_EXISTS.Replace("[functionname]", Setting.ProcPrefix + "exists_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return str;
        }

        public string BuildExistsSqlServerProc(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_EXISTSFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "exists_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return GetDropProc(Setting.ProcPrefix + "exists_" + tablename) + str;
        }

        public string BuildGetMaxId(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_GETMAXID.Replace("[functionname]", Setting.ProcPrefix + "getmaxid_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return str;
        }

        public string BuildGetMaxIdSqlServerProc(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_GETMAXIDFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "getmaxid_" + tablename).Replace("[tablename]", tablename).Replace("[columid]", colums[0].ColumName);
            return GetDropProc(Setting.ProcPrefix + "getmaxid_" + tablename) + str;
        }
        public string BuildGetCount(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_GETCOUNT.Replace("[functionname]", Setting.ProcPrefix + "getcount_" + tablename).Replace("[tablename]", tablename);
            return str;
        }

        public string BuildGetCountSqlServerProc(string tablename, List<Colum> colums)
        {
            string str = null;
            str = SQL_GETCOUNTFORSQLSERVER.Replace("[functionname]", Setting.ProcPrefix + "getcount_" + tablename).Replace("[tablename]", tablename);
            return GetDropProc(Setting.ProcPrefix + "getcount_" + tablename) + str;
        }

        /// <summary>
        /// Parameter declarations for the PostgreSQL select. Types that ClassConvert maps to
        /// datetime, int, int16, float or int64 get a max/min pair, for example 'p_max_age
        /// int,p_min_age int,'. Every other type gets a single p_ parameter. Each piece ends with a
        /// comma for the caller to trim.
        /// </summary>
        private string GetSelectParameter(string dbtype, string colname)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "datetime" || lowerType == "int" || lowerType == "int16" || lowerType == "float" ||
                lowerType == "int64")
                return "p_max_" + colname + " " + dbtype + ",p_min_" + colname + " " + dbtype + ",";
            else
                return "p_" + colname + " " + dbtype + ",";
        }

        /// <summary>
        /// SQL Server version. Decimal also counts as a range type, varchar keeps its length, text
        /// is declared as varchar(4000), and every parameter defaults to null.
        /// </summary>
        private string GetSelectSqlServerParameter(string dbtype, string colname, int filedlen)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "datetime" || lowerType == "int" || lowerType == "int16" || lowerType == "float" ||
                lowerType == "int64" || lowerType == "decimal")
                return "\r\n\t@p_max_" + colname + " " + dbtype + " = null,\r\n\t@p_min_" + colname + " " + dbtype + "=null,";
            else if (dbtype == "varchar")
                return "\r\n\t@p_" + colname + " " + dbtype + "(" + filedlen + ") = null,";
            else if (dbtype == "text")
                return "\r\n\t@p_" + colname + " varchar(4000) = null,";
            else
                return "\r\n\t@p_" + colname + " " + dbtype + " = null,";
        }

        /// <summary>
        /// Argument-list entries, split into range pairs and single parameters the same way as the
        /// declarations.
        /// </summary>
        private string GetSelectInParameter(string dbtype, string colname)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "datetime" || lowerType == "int" || lowerType == "int16" || lowerType == "float" || lowerType == "int64" || lowerType == "decimal")
                return "@p_max_" + colname + ",@p_min_" + colname + ",";
            else
                return "@p_" + colname + ",";
        }
        private string GetSelectEqualInParameter(string colname)
        {
            return "@p_" + colname + ",";
        }
        /// <summary>
        /// Emits value assignments from maxObj, plus minObj for range types, starting at index i,
        /// and reports the next free index. With i = 3, an int column writes paras[3] and paras[4]
        /// and sets index to 5.
        /// </summary>
        private string GetSelectParameterValue(string dbtype, string colname, int i, out int index)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            string starttab = "\t\t\t\t";
            if (lowerType == "datetime" || lowerType == "int" || lowerType == "float" || lowerType == "int16" || lowerType == "int64")

            {
                index = i + 2;
                return starttab + "paras[" + i + "].Value = maxObj." + colname + ";\r\n" + starttab + "paras[" + (++i) + "].Value = minObj." + colname + ";\r\n";
            }

            else
            {
                index = i + 1;
                return starttab + "paras[" + i + "].Value = maxObj." + colname + ";\r\n";


            }

        }

        private string GetSelectParameterByDbType(string dbtype, string colname, int fieldLength)
        {
            string param = GetDbTypeForParameter(dbtype, fieldLength);
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            string starttab = "\t\t\t\t";
            if (lowerType == "datetime" || lowerType == "int" || lowerType == "int16" || lowerType == "float" || lowerType == "int64" || lowerType == "decimal")
                return starttab + "new " + Setting.DBParameter + "(\"@p_max_" + colname + "\", " + param + "),\r\n" +
                starttab + "new " + Setting.DBParameter + "(\"@p_min_" + colname + "\", " + param + "),";
            else
                return starttab + "new " + Setting.DBParameter + "(\"@p_" + colname + "\", " + param + "),";

        }
        private string GetSelectEqualParameterByDbType(string dbtype, string colname, int fieldLength)
        {
            string param = GetDbTypeForParameter(dbtype, fieldLength);
            string starttab = "\t\t\t\t";

            return starttab + "new " + Setting.DBParameter + "(\"@p_" + colname + "\", " + param + "),";


        }

        /// <summary>
        /// PostgreSQL filter for one column. Each test starts with 'parameter is null or', so a
        /// null argument disables it. Range types compare with &lt;= max and &gt;= min, strings
        /// match anywhere through like '%' || value || '%', and other types compare for equality.
        /// </summary>
        private string GetSelectWhereSqlByDbType(string dbtype, string colname)
        {
            if (Setting.Dbtype == "mssql")
                return GetSelectSqlServerWhereSqlByDbType(dbtype, colname);
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "datetime" || lowerType == "int" || lowerType == "samllint" || lowerType == "int16" || lowerType == "float" || lowerType == "int64")
                return indentStr + "and (p_max_" + colname + " is null or " + colname + " <= p_max_" + colname + ") \r\n" +
                indentStr + "and (p_min_" + colname + " is null or " + colname + " >= p_min_" + colname + ") \r\n";
            else if (lowerType == "string")
                return indentStr + "and (p_" + colname + " is null or " + colname + " like '%' ||p_" + colname + " || '%')";
            else
                return indentStr + "and (p_" + colname + " is null or " + colname + " = p_" + colname + ")";
        }

        /// <summary>
        /// Generates C# for the OleDb GetList(selector) when both bounds are set; the values are
        /// concatenated into sqlWhere. Numbers give ' and age &lt;=30 and age &gt;=18', dates are
        /// wrapped in # delimiters, and bools compare directly. Any other type uses like with
        /// single quotes doubled, so O'Neil becomes O''Neil.
        /// </summary>
        private string GetGetListByWhere(string dbtype, string colname)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "int" || lowerType == "int16" || lowerType == "float" || lowerType == "int64")
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " <=\" + maxM." + colname + ";  \r\n\t" + " if (minM." + colname + " != null) \r\n\t  sqlWhere += \" and " + colname + " >=\" + minM." + colname + ";";
            else if (lowerType == "datetime")
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " <=#\" + maxM." + colname + " +  \"#\";   \r\n\t" + " if (minM." + colname + " != null) \r\n\t  sqlWhere += \" and " + colname + " >=#\" + minM." + colname + "+ \"#\";";
            else if (lowerType == "bool")
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " =\" + maxM." + colname + "; ";
            else
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " like  '%\" + maxM." + colname + ".ToString().Replace(\"'\", \"''\") + \"%'\"; ";
        }

        /// <summary>
        /// Exact-match form, used when MinObj is null: every type compares with =, and strings are
        /// compared as quoted literals with their quotes doubled.
        /// </summary>
        private string GetGetListByWhereX(string dbtype, string colname)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "int" || lowerType == "int16" || lowerType == "float" || lowerType == "int64")
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " =\" + maxM." + colname + ";";
            else if (lowerType == "datetime")
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " =#\" + maxM." + colname + " + \"#\"; ";
            else if (lowerType == "bool")
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " =\" + maxM." + colname + "; ";
            else
                return lineStr + "if (maxM." + colname + " != null) \r\n\t sqlWhere += \" and " + colname + " =  '\" + maxM." + colname + ".ToString().Replace(\"'\", \"''\") + \"'\"; ";
        }
        private string GetSelectSqlServerWhereSqlByDbType(string dbtype, string colname)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "int" || lowerType == "int16" || lowerType == "float" || lowerType == "int64" || lowerType == "decimal")
                return "\tif(@p_max_" + colname + " is not null) \r\n\t " +
                "set  @WhereStr =  @WhereStr + ' and " + colname + " <= ' + cast (@p_max_" + colname + " as varchar(20)) \r\n\t " +
                "if(@p_min_" + colname + " is not null) \r\n\t " +
                "set  @WhereStr =  @WhereStr + ' and " + colname + " >= ' + cast (@p_min_" + colname + " as varchar(20))";
            else if (lowerType == "datetime")
                return "\tif(@p_max_" + colname + " is not null) \r\n\t " +
                "set  @WhereStr =  @WhereStr + ' and " + colname + " <= ''' + cast (@p_max_" + colname + " as varchar(20)) + ''''  \r\n\t " +
                "if(@p_min_" + colname + " is not null) \r\n\t " +
                "set  @WhereStr =  @WhereStr + ' and " + colname + " >= ''' + cast (@p_min_" + colname + " as varchar(20)) + ''''";
            else if (lowerType == "bool")
                return "\tif(@p_" + colname + " is not null)\r\n\t\tset  @WhereStr =  @WhereStr + ' and " + colname + " = ' + cast( @p_" + colname + " as varchar(10))";
            else
                return "\tif(@p_" + colname + " is not null)\r\n\t\tset  @WhereStr =  @WhereStr + ' and " + colname + " like ''%'' + @p_" + colname + " + ''%'''";


        }
        /// <summary>
        /// PostgreSQL equality filter, written the same way for every column type.
        /// </summary>
        private string GetSelectEqualWhereSqlByDbType(string dbtype, string colname)
        {
            return indentStr + "and (p_" + colname + " is null or " + colname + " = p_" + colname + ")";
        }

        private string GetSelectSqlServerEqualWhereSqlByDbType(string dbtype, string colname)
        {
            return "\tif(@p_" + colname + " is not null) \r\n\t " +
                "set  @WhereStr =  @WhereStr + ' and " + colname + " = cast (@p_" + colname + " as varchar(2000))'";
        }


        /// <summary>
        /// Returns the C# expression that converts a reader value. Numbers, dates and bools use
        /// typed DbValueConvert, with money read as float. Strings and any unmatched type use
        /// StringConvert.Convert.
        /// </summary>
        private string GetStrForConvertType(string dbtype, string sourcestr)
        {

            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "int16")
                return "DbValueConvert<Int16>.ConvertByDbValue(" + sourcestr + ")";
            else if (lowerType == "int")
                return "DbValueConvert<Int32>.ConvertByDbValue(" + sourcestr + ")";
            else if (lowerType == "int64")
                return "DbValueConvert<Int64>.ConvertByDbValue(" + sourcestr + ")";
            else if (lowerType == "float")
                return "DbValueConvert<float>.ConvertByDbValue(" + sourcestr + ")";
            else if (lowerType == "datetime")
                return "DbValueConvert<DateTime>.ConvertByDbValue(" + sourcestr + ")";
            else if (lowerType == "bool")
                return "DbValueConvert<bool>.ConvertByDbValue(" + sourcestr + ")";
            else if (lowerType == "string")
                return "StringConvert.Convert(" + sourcestr + ")";
            else if (lowerType == "money")
                return "DbValueConvert<float>.ConvertByDbValue(" + sourcestr + ")";
            else
                return "StringConvert.Convert(" + sourcestr + ")";
        }

        /// <summary>
        /// Overload without a length; it passes -1, which shows up only in the string and float
        /// results.
        /// </summary>
        private string GetDbTypeForParameter(string dbtype)
        {
            return GetDbTypeForParameter(dbtype, -1);
        }

        /// <summary>
        /// Npgsql parameter type, mapped through ClassConvert.GetTYpeByDbTypeQFInt. String and
        /// float append a comma and the length, so the text works as constructor arguments.
        /// Unmatched types produce the text 'undefined' in the generated code. When Setting.Dbtype
        /// is 'mssql', the SQL Server mapping is used instead.
        /// </summary>
        private string GetDbTypeForParameter(string dbtype, int fieldLength)
        {
            if (Setting.Dbtype == "mssql")
                return GetDbTypeForParameterForSqlserver(dbtype, fieldLength);
            string lowerType = ClassConvert.GetTYpeByDbTypeQFInt(dbtype).ToLower();
            if (lowerType == "int")
                return "NpgsqlDbType.Integer";
            else if (lowerType == "smallint")
                return "NpgsqlDbType.Smallint";
            else if (lowerType == "timestamp")
                return "NpgsqlDbType.Timestamp";
            else if (lowerType == "timestamptz")
                return "NpgsqlDbType.TimestampTZ";
            else if (lowerType == "datetime")
                return "NpgsqlDbType.Timestamp";
            else if (lowerType == "bool")
                return "DbType.Boolean";
            else if (lowerType == "text")
                return "NpgsqlDbType.Text";
            else if (lowerType == "string")
                return "NpgsqlDbType.Varchar," + fieldLength;
            else if (lowerType == "float")
                return "NpgsqlDbType.Float," + fieldLength;
            else
                return "undefined";
        }

        /// <summary>
        /// SQL Server parameter types. Both timestamp types and datetime map to DateTime, bool maps
        /// to Bit, and only string carries a length, as in 'SqlDbType.VarChar,50'.
        /// </summary>
        private string GetDbTypeForParameterForSqlserver(string dbtype, int fieldLength)
        {
            string lowerType = ClassConvert.GetTYpeByDbTypeQFInt(dbtype).ToLower();
            if (lowerType == "int")
                return "SqlDbType.Int";
            else if (lowerType == "smallint")
                return "SqlDbType.SmallInt";
            else if (lowerType == "int64")
                return "SqlDbType.BigInt";
            else if (lowerType == "timestamp")
                return "SqlDbType.DateTime";
            else if (lowerType == "timestamptz")
                return "SqlDbType.DateTime";
            else if (lowerType == "datetime")
                return "SqlDbType.DateTime";
            else if (lowerType == "bool")
                return "SqlDbType.Bit";
            else if (lowerType == "text")
                return "SqlDbType.Text";
            else if (lowerType == "string")
                return "SqlDbType.VarChar," + fieldLength;
            else if (lowerType == "float")
                return "SqlDbType.Float";
            else if (lowerType == "bigint")
                return "SqlDbType.BigInt";
            else if (lowerType == "money")
                return "SqlDbType.Money";
            else
                return "undefined";
        }

        /// <summary>
        /// OleDb parameter types for the OleDb DAL. Text and string both map to VarChar, money to
        /// Currency, and datetime to Date.
        /// </summary>
        private string GetDbTypeForParameterForAccess(string dbtype, int fieldLength)
        {
            string lowerType = ClassConvert.GetTYpeByDbTypeQFInt(dbtype).ToLower();
            if (lowerType == "int")
                return "OleDbType.Integer";
            else if (lowerType == "smallint")
                return "OleDbType.SmallInt";
            else if (lowerType == "bigint")
                return "OleDbType.BigInt";
            else if (lowerType == "timestamp")
                return "OleDbType.DBTimeStamp";
            else if (lowerType == "timestamptz")
                return "OleDbType.DBTimeStamp";
            else if (lowerType == "datetime")
                return "OleDbType.Date";
            else if (lowerType == "bool")
                return "OleDbType.Boolean";
            else if (lowerType == "text")
                return "OleDbType.VarChar";
            else if (lowerType == "string")
                return "OleDbType.VarChar";
            else if (lowerType == "float")
                return "OleDbType.Single";
            else if (lowerType == "bigint")
                return "OleDbType.BigInt";
            else if (lowerType == "money")
                return "OleDbType.Currency";
            else
                return "undefined";
        }

        /// <summary>
        /// GridFilters type for a column: numbers become numeric, datetime date, bool boolean, and
        /// everything else string.
        /// </summary>
        private string GetExtFilterType(string dbtype)
        {
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "int16" || lowerType == "int" || lowerType == "float" || lowerType == "int64")
                return "numeric";
            else if (lowerType == "datetime")
                return "date";
            else if (lowerType == "bool")
                return "boolean";
            else if (lowerType == "string")
                return "string";
            else
                return "string";
        }

        /// <summary>
        /// Decides which types get a nullable '?' in the model and a typed reader conversion.
        /// Numbers, dates, timestamps, bool, money and decimal return true; text, string and any
        /// unknown type return false.
        /// </summary>
        private bool CheckIsNullable(string dbtype)
        {
            string lowerType = ClassConvert.GetTYpeByDbTypeQFInt(dbtype).ToLower();
            if (lowerType == "int")
                return true;
            else if (lowerType == "int64")
                return true;
            else if (lowerType == "int16")
                return true;
            else if (lowerType == "timestamp")
                return true;
            else if (lowerType == "timestamptz")
                return true;
            else if (lowerType == "datetime")
                return true;
            else if (lowerType == "bool")
                return true;
            else if (lowerType == "text")
                return false;
            else if (lowerType == "string")
                return false;
            else if (lowerType == "float")
                return true;
            else if (lowerType == "bigint")
                return true;
            else if (lowerType == "money")
                return true;
            else if (lowerType == "decimal")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Maps a database type to a C# type name. smallint becomes Int16, bigint Int64, money
        /// float, and unknown types 'undefined'.
        /// </summary>
        private string GetCSharpType(string dbtype)
        {
            string lowerType = ClassConvert.GetTYpeByDbTypeQFInt(dbtype).ToLower();
            if (lowerType == "int")
                return "int";
            else if (lowerType == "smallint")
                return "Int16";
            else if (lowerType == "timestamp")
                return "DateTime";
            else if (lowerType == "timestamptz")
                return "DateTime";
            else if (lowerType == "datetime")
                return "DateTime";
            else if (lowerType == "bool")
                return "bool";
            else if (lowerType == "text")
                return "string";
            else if (lowerType == "string")
                return "string";
            else if (lowerType == "float")
                return "float";
            else if (lowerType == "bigint")
                return "Int64";
            else if (lowerType == "money")
                return "float";
            else
                return "undefined";
        }

        /// <summary>
        /// Ext editor class for a grid column, written after 'fm.'. A raw 'text' type gets
        /// myHtmlEditor before any mapping; numbers get NumberField, datetime DateField, and
        /// everything else TextField.
        /// </summary>
        private string GetExtFieldType(string dbtype)
        {
            if (dbtype.ToLower() == "text")
                return "myHtmlEditor";
            string lowerType = ClassConvert.GetTypeByDbType(dbtype).ToLower();
            if (lowerType == "int16" || lowerType == "int" || lowerType == "float")
                return "NumberField";
            else if (lowerType == "datetime")
                return "DateField";
            else if (lowerType == "bool")
                return "TextField";
            else if (lowerType == "string")
                return "TextField";
            else
                return "TextField";
        }
        /// <summary>
        /// Line break used throughout the generated text; every generated line ends in CRLF.
        /// </summary>
        private string lineStr = "\r\n";
        /// <summary>
        /// Indent placed before generated statements and declarations.
        /// </summary>
        private string indentStr = "\t\t";
        private string CODE_ACCESSDAL =
 @"using System;
using System.Collections.Generic;
using System.Text;
using [namespace].Model;
using System.Data.OleDb;
using System.Data.Common;
using System.Data;
using [namespace].IDAL;

namespace [namespace].AccessDAL
{
    public class DAL_[tablename] : [namespace].IDAL.IDAL<Model_[tablename]>, [namespace].IDAL.IGetTransaction<OleDbTransaction>
    {

        #region IDAL<DbTransaction,Model_[tablename]> 成员

        private OleDbParameter[] GetUpdatePar(Model_[tablename] t)
        {
            OleDbParameter[] parameters = new OleDbParameter[[fieldcount]];
            OleDbParameter[] insertpar = GetInsertPar(t);
            for (int i = 0; i < [fieldcount-1]; i++)
            {
                parameters[i] = insertpar[i];
            }
            parameters[[fieldcount-1]] = new OleDbParameter();
            parameters[[fieldcount-1]].OleDbType = OleDbType.Integer;
            parameters[[fieldcount-1]].ParameterName = ""@ID"";
            parameters[[fieldcount-1]].Value = t.[idcolum];
            return parameters;
        }

        private OleDbParameter[] GetInsertPar(Model_[tablename] t)
        {

            OleDbParameter[] parameters = new OleDbParameter[[fieldcount-1]];
            for (int i = 0; i < [fieldcount-1]; i++)
            {
                parameters[i] = new OleDbParameter();
            }
            [getinsertparameters]
            
            return parameters;
        }

        public int Insert(DbTransaction transaction, Model_[tablename] t)
        {
            OleDbDataReader dr = null;
            try
            {
                OleDbParameter[] parameters = GetInsertPar(t);
                string strSql = @""insert into [tablename]([fieldlistnoid]) values([@fieldlistnoid])"";
                if (null == transaction)
                    dr = OleDbHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, strSql, parameters);
                else
                    dr = OleDbHelper.ExecuteReader(CommandType.Text, GetTransactionType(transaction), strSql, parameters);
                
                return 0;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (null != dr && !dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }


        }


        private static OleDbParameter[] GetDeleteParameters(int id)
        {
            OleDbParameter[] parms;


            parms = new OleDbParameter[] 
                {
                    new OleDbParameter(""@ID"", DbType.Int32)
                };
            parms[0].OleDbType = OleDbType.Integer;
            parms[0].Value = id;
            return parms;

        }


        public [namespace].IDAL.Define.DbExecuteState Delete(DbTransaction transaction, int id)
        {
            OleDbDataReader dr = null;
            try
            {
                OleDbParameter[] paras = GetDeleteParameters(id);

                string strSql = ""delete from [tablename] where [idcolum] = @ID"";
                if (null == transaction)
                    dr = OleDbHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, strSql, paras);
                else
                    dr = OleDbHelper.ExecuteReader(CommandType.Text, GetTransactionType(transaction), strSql, paras);

                return Define.DbExecuteState.Succeed;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (null != dr && !dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }
        }

        public [namespace].IDAL.Define.DbExecuteState Delete(DbTransaction transaction, string idstr)
        {
            throw new NotImplementedException();
        }

        public int DeleteByWhere(DbTransaction transaction, string where)
        {
            string strSql = ""delete from [[tablename]] where 1=1 and "" + where;
            OleDbDataReader dr = null;
            try
            {
                if (null == transaction)
                    dr = OleDbHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, strSql, null);
                else
                    dr = OleDbHelper.ExecuteReader(CommandType.Text, GetTransactionType(transaction), strSql, null);
                return 0;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (null != dr && !dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }
        }

        public [namespace].IDAL.Define.DbExecuteState UpdateAllowNull(DbTransaction transaction, Model_[tablename] p_[tablename])
        {
            throw new NotImplementedException();
        }

        public [namespace].IDAL.Define.DbExecuteState Update(DbTransaction transaction, Model_[tablename] p_[tablename])
        {
            OleDbDataReader dr = null;
            try
            {
                if (p_[tablename].[columid] == null || p_[tablename].[columid] <= 0)
                {
                    Model_[tablename] model = p_[tablename];
                    Model_Selector<Model_[tablename]> selector = new Model_Selector<Model_[tablename]>(model,null,null);
                    List<Model_[tablename]> modelList = GetList(transaction, selector);
                    if (modelList == null || modelList.Count <= 0)
                        throw new Exception(""更新的实体在数据库不存在！"");
                    p_[tablename].[columid] = modelList[0].[columid];
                }
                OleDbParameter[] parameters = GetUpdatePar(p_[tablename]);
                string strSql = ""update [tablename] set [field=@field] where [idcolum] =@ID"";
                if (null == transaction)
                    dr = OleDbHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, strSql, parameters);
                else
                    dr = OleDbHelper.ExecuteReader(CommandType.Text, GetTransactionType(transaction), strSql, parameters);

                return Define.DbExecuteState.Succeed;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (null != dr && !dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }

        }

        public [namespace].IDAL.Define.DbExecuteState UpdateSingle(int id, string columName, object columValue)
        {
            string strSql = ""update [tablename] set ["" + columName + ""] = @columValue where [idcolum] = @ID"";
            OleDbParameter[] parms = new OleDbParameter[2];
            parms[0] = new OleDbParameter();
            parms[0].Value = columValue;
            parms[0].ParameterName = ""@columValue"";
            parms[1] = new OleDbParameter();
            parms[1].Value = id;
            parms[1].ParameterName = ""@ID"";
            parms[1].OleDbType = OleDbType.Integer;
            switch (columName.ToLower())
            {
                [casecolumtypebreak]
                default:
                    throw new ArgumentException(""该表不含有此字段"");
                    break;

            }


            OleDbHelper.ExecuteNonQuery(ConnectionStringLib.ConnectionString, CommandType.Text, strSql, parms);
            return Define.DbExecuteState.Succeed;
        }

        public bool Exists(int id)
        {
            throw new NotImplementedException();
        }

        public int GetMaxId()
        {
            throw new NotImplementedException();
        }

        public int GetCount()
        {
            throw new NotImplementedException();
        }

        public int GetCount(DbTransaction trans, Model_Selector<Model_[tablename]> selector)
        {
            throw new NotImplementedException();
        }

        public List<Model_[tablename]> GetEqualList(DbTransaction trans, Model_Selector<Model_[tablename]> selector)
        {
            throw new NotImplementedException();
        }

        public System.Data.OleDb.OleDbDataReader GetDataReader(DbTransaction transaction, Model_Selector<Model_[tablename]> selector)
        {
            throw new NotImplementedException();
        }

        public System.Data.OleDb.OleDbDataReader GetDataReader(Model_Pagination pagination, string sql)
        {
            throw new NotImplementedException();
        }

        public List<Model_[tablename]> GetList(DbTransaction transaction,  Model_Pagination pagination, string sql)
        {
            OleDbDataReader dr = null;
            OleDbDataReader oleDr = null;
            try
            {
                List<Model_[tablename]> resultList = new List<Model_[tablename]>();
                string tmpSql = """";
                if (pagination != null)
                {
                    pagination.OrderBy = pagination.OrderBy ?? ""[columid]"";
                    pagination.Colums = pagination.Colums ?? ""*"";
                     if (pagination.PageIndex <= 1)
                    {
                        pagination.PageIndex = 1;
                        tmpSql = ""select top {0} {1} from [tablename] where 1=1 and {2} order by {3}"";
                        string[] strArr = { pagination.PageSize.ToString(), pagination.Colums, sql, pagination.OrderBy + "" "" + pagination.AscOrDesc };
                        tmpSql = string.Format(tmpSql, strArr);
                    }
                    else
                    {
                        tmpSql = @""select top {0} {1} from [tablename] where   1=1 and  {2}   and ([columid] not in(select top {3} [columid] from [tablename] where  1=1 and {4}  order by {5})) order by {6}  "";
                        string[] strArr = { pagination.PageSize.ToString(), pagination.Colums, sql, ((pagination.PageIndex - 1) * pagination.PageSize).ToString(), sql, pagination.OrderBy + "" "" + pagination.AscOrDesc, pagination.OrderBy + "" "" + pagination.AscOrDesc };
                        tmpSql = string.Format(tmpSql, strArr);
                    }
                    string pageSql = ""select count(1) from [tablename] where 1=1 and "" + sql;
                    if (transaction != null)
                        oleDr = OleDbHelper.ExecuteReader(CommandType.Text, GetTransactionType(transaction), pageSql, (OleDbParameter[])null);
                    else
                        oleDr = OleDbHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, pageSql, (OleDbParameter[])null);
                    oleDr.Read();
                     
                        pagination.RecordCount = Convert.ToInt32(oleDr[0]);
                    oleDr.Close();
                    oleDr.Dispose();

                    
                    

                }
                else
                {
                    tmpSql = ""select * from [tablename] where 1=1 and "" + sql;
                }
                if(transaction != null)
                    dr = OleDbHelper.ExecuteReader(CommandType.Text,GetTransactionType(transaction), tmpSql, (OleDbParameter[])null);
                else
                    dr = OleDbHelper.ExecuteReader(ConnectionStringLib.ConnectionString, CommandType.Text, tmpSql, (OleDbParameter[])null);
                while (dr.Read())
                {
                    Model_[tablename] model = new Model_[tablename]();
                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        switch (dr.GetName(j).ToLower())
                        {
                            [casegetdrvalbreak]
                        }
                    }

                    resultList.Add(model);
                }

                dr.Close();
                dr.Dispose();
               
                return resultList;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (null != dr && !dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                }
                if (null != oleDr && !oleDr.IsClosed)
                {
                    oleDr.Close();
                    oleDr.Dispose();
                }
            }

        }

        public List<Model_[tablename]> GetList(DbTransaction transaction, Model_Selector<Model_[tablename]> selector)
        {
            OleDbDataReader dr = null;
            try
            {
                string sqlWhere = ""1=1 "";
                Model_[tablename] maxM = null;
                Model_[tablename] minM = null;
                Model_Pagination pagination = null;
                if (selector != null)
                {
                    maxM = selector.MaxObj;
                    minM = selector.MinObj;
                    pagination = selector.Pagination;
                }
                if (maxM != null)
                {
                    if (minM != null)
                    {
                        [accessdalgetlistisminmaxnotnull]
                    }

                    else
                    {
                        [accessdalgetlistminisnull]

                    }
                }                

                return GetList(transaction, pagination, sqlWhere);

            }
            catch
            {
                throw;
            }
            finally
            {
                if (null != dr && !dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }

        }





        #endregion

        #region IGetTransaction<OleDbTransaction> 成员

        public OleDbTransaction GetTransactionType(DbTransaction trans)
        {
            return (OleDbTransaction)trans;
        }

        #endregion

        #region IDAL<Model_[tablename]> 成员



        #endregion

        #region IDAL<Model_[tablename]> 成员


        DbDataReader IDAL<Model_[tablename]>.GetDataReader(DbTransaction transaction, Model_Selector<Model_[tablename]> selector)
        {
            throw new NotImplementedException();
        }

        DbDataReader IDAL<Model_[tablename]>.GetDataReader(Model_Pagination pagination, string sql)
        {
            throw new NotImplementedException();
        }

        List<Model_[tablename]> IDAL<Model_[tablename]>.GetList(Model_Pagination pagination, string sql)
        {
            return GetList(null, pagination, sql);
        }

        public Model_[tablename] GetModel(int id)
        {
            List<Model_[tablename]> mList= GetList(null, null, ""[idcolum]="" + id);
            if (mList != null && mList.Count > 0)
                return mList[0];
            return null;
        }
        #endregion
    }
}
";
    }
}
