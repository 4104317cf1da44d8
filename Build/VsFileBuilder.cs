/*
 * Produces the text of a Visual Studio 2008 solution for eight generated projects: one .csproj per
 * layer, the .sln that lists them, AssemblyInfo.cs and Web.config. Each is built by token
 * replacement in a string template. Project GUIDs come from Setting through GetGuid, so a layer
 * gets the same GUID in its own .csproj, in every ProjectReference pointing at it and in the
 * solution; these must agree for references to resolve. Table names arrive as lists and become
 * per-table file entries. Each method returns a string and writes nothing itself.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Common;

namespace Build
{
    /// <summary>
    /// 生成 Visual Studio 2008 的解决方案、项目文件、AssemblyInfo.cs 与 Web.config
    /// </summary>
    public class VsFileBuilder
    {
        #region 模版
        /// <summary>
        /// BuildCsprj fills the bracketed tokens. [guid] becomes the layer's GUID and
        /// [rootnamespace] fills both RootNamespace and AssemblyName. [projecttypeguids] and
        /// [webtargets] are empty except for Web. The three list tokens receive generated XML
        /// lines.
        /// </summary>
        private const string CODE_CSPROJ =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Project ToolsVersion=""3.5"" DefaultTargets=""Build"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup>
    <Configuration Condition="" '$(Configuration)' == '' "">Debug</Configuration>
    <Platform Condition="" '$(Platform)' == '' "">AnyCPU</Platform>
    <ProductVersion>9.0.30729</ProductVersion>
    <SchemaVersion>2.0</SchemaVersion>
    <ProjectGuid>{[guid]}</ProjectGuid>[projecttypeguids]
    <OutputType>Library</OutputType>
    <AppDesignerFolder>Properties</AppDesignerFolder>
    <RootNamespace>[rootnamespace]</RootNamespace>
    <AssemblyName>[rootnamespace]</AssemblyName>
    <TargetFrameworkVersion>v3.5</TargetFrameworkVersion>
  </PropertyGroup>
  <PropertyGroup Condition="" '$(Configuration)|$(Platform)' == 'Debug|AnyCPU' "">
    <DebugSymbols>true</DebugSymbols>
    <DebugType>full</DebugType>
    <Optimize>false</Optimize>
    <OutputPath>bin\Debug\</OutputPath>
    <DefineConstants>DEBUG;TRACE</DefineConstants>
  </PropertyGroup>
  <PropertyGroup Condition="" '$(Configuration)|$(Platform)' == 'Release|AnyCPU' "">
    <DebugType>pdbonly</DebugType>
    <Optimize>true</Optimize>
    <OutputPath>bin\Release\</OutputPath>
    <DefineConstants>TRACE</DefineConstants>
  </PropertyGroup>
  <ItemGroup>
    <Reference Include=""System"" />
    <Reference Include=""System.Core"" />
    <Reference Include=""System.Data"" />[references]
  </ItemGroup>
  <ItemGroup>[items]
    <Compile Include=""Properties\AssemblyInfo.cs"" />
  </ItemGroup>
  <ItemGroup>[projectreferences]
  </ItemGroup>
  <Import Project=""$(MSBuildToolsPath)\Microsoft.CSharp.targets"" />[webtargets]
</Project>
";

        /// <summary>
        /// One block is emitted per dependency. The relative path assumes every project sits in a
        /// sibling folder named after its layer, as LAYERS describes.
        /// </summary>
        private const string CODE_PROJECTREFERENCE =
@"
    <ProjectReference Include=""..\[layer]\[layer].csproj"">
      <Project>{[guid]}</Project>
      <Name>[layer]</Name>
    </ProjectReference>";

        /// <summary>
        /// Inserted only into the Web project, just after ProjectGuid, to mark it as a web
        /// application project.
        /// </summary>
        private const string CODE_WEBPROJECTTYPE = "\r\n    <ProjectTypeGuids>{349c5851-65df-11da-9384-00065b846f21};{fae04ec0-301f-11d3-bf4b-00c04f79efbc}</ProjectTypeGuids>";
        /// <summary>
        /// Appended after the C# targets import, only in the Web project.
        /// </summary>
        private const string CODE_WEBTARGETS = "\r\n  <Import Project=\"$(MSBuildExtensionsPath)\\Microsoft\\VisualStudio\\v9.0\\WebApplications\\Microsoft.WebApplication.targets\" />";

        /// <summary>
        /// BuildAssemblyInfo fills this template. Here [guid] becomes the assembly's Guid attribute
        /// and is supplied by the caller, separately from the project GUIDs held in Setting.
        /// </summary>
        private const string CODE_ASSEMBLYINFO =
@"using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle(""[layername]"")]
[assembly: AssemblyDescription("""")]
[assembly: AssemblyConfiguration("""")]
[assembly: AssemblyProduct(""[solutionname]"")]
[assembly: ComVisible(false)]
[assembly: Guid(""[guid]"")]
[assembly: AssemblyVersion(""1.0.0.0"")]
[assembly: AssemblyFileVersion(""1.0.0.0"")]
";

        /// <summary>
        /// BuildSolution replaces [projects] and [configurations] with the concatenated entries for
        /// every layer in LAYERS.
        /// </summary>
        private const string CODE_SOLUTION =
@"
Microsoft Visual Studio Solution File, Format Version 10.00
# Visual Studio 2008
[projects]Global
	GlobalSection(SolutionConfigurationPlatforms) = preSolution
		Debug|Any CPU = Debug|Any CPU
		Release|Any CPU = Release|Any CPU
	EndGlobalSection
	GlobalSection(ProjectConfigurationPlatforms) = postSolution
[configurations]	EndGlobalSection
	GlobalSection(SolutionProperties) = preSolution
		HideSolutionNode = FALSE
	EndGlobalSection
EndGlobal
";

        /// <summary>
        /// One entry per layer. The first GUID is the same for all eight layers, Web included; the
        /// second is the layer's own GUID from GetGuid.
        /// </summary>
        private const string CODE_SOLUTIONPROJECT =
@"Project(""{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"") = ""[layer]"", ""[layer]\[layer].csproj"", ""{[guid]}""
EndProject
";

        /// <summary>
        /// Maps the layer's GUID to both the Debug and Release builds for Any CPU.
        /// </summary>
        private const string CODE_SOLUTIONCONFIGURATION =
@"		{[guid]}.Debug|Any CPU.ActiveCfg = Debug|Any CPU
		{[guid]}.Debug|Any CPU.Build.0 = Debug|Any CPU
		{[guid]}.Release|Any CPU.ActiveCfg = Release|Any CPU
		{[guid]}.Release|Any CPU.Build.0 = Release|Any CPU
";

        /// <summary>
        /// BuildWebConfig XML-escapes the values before inserting them. The key names ProcPrefix
        /// and ConnectionString are the ones ConnectionStringLib reads.
        /// </summary>
        private const string CODE_WEBCONFIG =
@"<?xml version=""1.0""?>
<configuration>
  <appSettings>
    <add key=""ProcPrefix"" value=""[procprefix]"" />
  </appSettings>
  <connectionStrings>
    <add name=""ConnectionString"" connectionString=""[connstring]"" />
  </connectionStrings>
  <system.web>
    <compilation debug=""true"" />
  </system.web>
</configuration>
";
        #endregion

        /// <summary>
        /// 解决方案的八个项目，目录名与项目名相同
        /// </summary>
        private static readonly string[] LAYERS = { "Model", "IDAL", "SqlServerDAL", "AccessDAL", "DALFactory", "BLL", "Common", "Web" };

        /// <summary>
        /// Written before each generated XML line, so every item starts on its own line after its
        /// template token.
        /// </summary>
        private string lineStr = "\r\n";

        #region 生成项目文件
        public string BuildModelCsprj(List<string> tableList)
        {
            // One Model_<table>.cs per table, plus the two shared model classes added below.
            List<string> files = GetTableFiles(tableList, "Model_{0}.cs");
            files.Add("Model_Pagination.cs");
            files.Add("Model_Selector.cs");
            return BuildCsprj("Model", new string[] { "XDbFramework" }, files);
        }

        public string BuildIDALCsprj(List<string> tableList)
        {
            // The IDAL project has fixed content, only the two shared files, and depends on Model
            // alone.
            return BuildCsprj("IDAL", new string[0], new List<string>(new string[] { "IDAL.cs", "Define.cs" }), "Model");
        }

        public string BuildSqlServerDALCsprj(List<string> tableList)
        {
            List<string> files = GetTableFiles(tableList, "DAL_{0}.cs");
            files.Add("SqlServerDALBase.cs");
            // References Model, IDAL and Common; SqlServerDALBase needs Common for SqlHelper,
            // ConnectionStringLib and the value converters.
            return BuildCsprj("SqlServerDAL", new string[] { "XDbFramework" }, files, "Model", "IDAL", "Common");
        }

        public string BuildAccessDALCsprj(List<string> tableList)
        {
            // Compiles the same per-table DAL_<table>.cs files as SqlServerDAL, but without the
            // shared base class file.
            return BuildCsprj("AccessDAL", new string[0], GetTableFiles(tableList, "DAL_{0}.cs"), "Model", "IDAL", "Common");
        }

        public string BuildDALFactory(List<string> tableList)
        {
            // DALFactory references SqlServerDAL but not AccessDAL.
            return BuildCsprj("DALFactory", new string[] { "XDbFramework" }, new List<string>(new string[] { "DataAccess.cs" }), "Model", "IDAL", "SqlServerDAL");
        }

        public string BuildBLLCsprj(List<string> tableList)
        {
            List<string> files = GetTableFiles(tableList, "BLL_{0}.cs");
            files.Add("BLL.cs");
            files.Add("IBLLBase.cs");
            // BLL references Npgsql only when Setting.Dbtype equals "pgsql" exactly; any other
            // value, including a different letter case, adds nothing.
            string[] references = Setting.Dbtype == "pgsql" ? new string[] { "Npgsql" } : new string[0];
            return BuildCsprj("BLL", references, files, "Model", "IDAL", "DALFactory");
        }

        public string BuildCommonCsprj()
        {
            List<string> files = new List<string>(new string[] { "DBValueConvert.cs", "ConnectionStringLib.cs", "JsonHelper.cs", "SqlHelper.cs", "NpgsqlHelper.cs", "OleDbHelper.cs" });
            // Npgsql is referenced whatever the database type, because NpgsqlHelper.cs is always
            // in this file list.
            return BuildCsprj("Common", new string[] { "System.Configuration", "System.Web.Extensions", "Npgsql" }, files);
        }

        public string BuildWebCsprj(List<string> tableList)
        {
            // BuildCsprj turns Web.config and Management.html into Content items and Proc.cs into
            // a Compile item, judging only by the .cs suffix.
            List<string> files = new List<string>(new string[] { "Web.config", "Management.html", "Management\\ProcRequest\\Proc.cs" });
            files.AddRange(GetTableFiles(tableList, "js\\customize\\grid\\ext_add_{0}.js"));
            files.AddRange(GetTableFiles(tableList, "js\\customize\\grid\\ext_editgrid_{0}.js"));
            files.AddRange(GetTableFiles(tableList, "Management\\ProcRequest\\Proc_{0}.ashx"));
            files.AddRange(GetTableFiles(tableList, "Management\\ProcRequest\\Proc_{0}.ashx.cs"));
            // For each of the three controls, every table gets markup, code-behind and designer
            // files. For table User this gives Controls\User\Add.ascx, Add.ascx.cs and
            // Add.ascx.designer.cs.
            foreach (string control in new string[] { "Add", "ShowList", "Modify" })
            {
                files.AddRange(GetTableFiles(tableList, "Controls\\{0}\\" + control + ".ascx"));
                files.AddRange(GetTableFiles(tableList, "Controls\\{0}\\" + control + ".ascx.cs"));
                files.AddRange(GetTableFiles(tableList, "Controls\\{0}\\" + control + ".ascx.designer.cs"));
            }
            return BuildCsprj("Web", new string[] { "System.Web", "System.Web.Extensions", "System.Configuration" }, files, "Model", "IDAL", "BLL", "Common");
        }

        /// <summary>
        /// Puts each table name into {0} of format and keeps the list order. "DAL_{0}.cs" with User
        /// and Order gives DAL_User.cs then DAL_Order.cs; an empty table list gives an empty list.
        /// </summary>
        private List<string> GetTableFiles(List<string> tableList, string format)
        {
            List<string> files = new List<string>();
            foreach (string tablename in tableList)
                files.Add(String.Format(format, tablename));
            return files;
        }

        /// <summary>
        /// Builds the reference, item and project-reference lines, then fills the template. A file
        /// counts as Compile only if its path ends in .cs, so Proc_X.ashx.cs compiles while
        /// Proc_X.ashx is Content. Web is singled out by name: its root namespace is the fixed
        /// "Web", and it gets the web project type and targets. Every other layer uses
        /// Setting.NameSpaceCode + "." + layer.
        /// </summary>
        private string BuildCsprj(string layer, string[] references, List<string> files, params string[] projectReferences)
        {
            string referenceItems = "";
            foreach (string reference in references)
                referenceItems += lineStr + "    <Reference Include=\"" + reference + "\" />";
            string items = "";
            foreach (string file in files)
                items += lineStr + "    <" + (file.EndsWith(".cs") ? "Compile" : "Content") + " Include=\"" + file + "\" />";
            string projectItems = "";
            foreach (string project in projectReferences)
                projectItems += CODE_PROJECTREFERENCE.Replace("[layer]", project).Replace("[guid]", GetGuid(project));
            bool isWeb = layer == "Web";
            return CODE_CSPROJ.Replace("[guid]", GetGuid(layer)).Replace("[rootnamespace]", isWeb ? "Web" : Setting.NameSpaceCode + "." + layer)
                .Replace("[projecttypeguids]", isWeb ? CODE_WEBPROJECTTYPE : "").Replace("[webtargets]", isWeb ? CODE_WEBTARGETS : "")
                .Replace("[references]", referenceItems).Replace("[items]", items).Replace("[projectreferences]", projectItems);
        }

        private string GetGuid(string layer)
        {
            // A name that matches none of the seven cases falls to the default and receives the
            // Web GUID.
            switch (layer)
            {
                case "Model":
                    return Setting.Model_Guid;
                case "IDAL":
                    return Setting.IDAL_Guid;
                case "SqlServerDAL":
                    return Setting.SqlServerDAL_Guid;
                case "AccessDAL":
                    return Setting.AccessDAL_Guid;
                case "DALFactory":
                    return Setting.DALFactory_Guid;
                case "BLL":
                    return Setting.BLL_Guid;
                case "Common":
                    return Setting.Common_Guid;
                default:
                    return Setting.WEB_Guid;
            }
        }
        #endregion

        public string BuildAssemblyInfo(string layerName, string guid)
        {
            // The caller supplies the GUID for the Guid attribute; the solution name comes from
            // Setting.
            return CODE_ASSEMBLYINFO.Replace("[layername]", layerName).Replace("[solutionname]", Setting.SolutionName).Replace("[guid]", guid);
        }

        public string BuildWebConfig()
        {
            // SecurityElement.Escape turns &, <, >, double quote and apostrophe into XML entities,
            // so values containing them still form valid attribute text.
            return CODE_WEBCONFIG.Replace("[connstring]", SecurityElement.Escape(Setting.ConnString)).Replace("[procprefix]", SecurityElement.Escape(Setting.ProcPrefix));
        }

        public string NewGuid()
        {
            // Guid.ToString gives 32 hex digits with hyphens and no braces; uppercasing matches
            // the GUID style of the templates, which add their own braces.
            return Guid.NewGuid().ToString().ToUpper();
        }

        public string BuildSolution()
        {
            string projects = "";
            string configurations = "";
            // Walks LAYERS in declared order, so projects appear in the solution in that order.
            // Each layer adds one Project entry and four configuration lines, keyed by the same
            // GUID its .csproj uses.
            foreach (string layer in LAYERS)
            {
                projects += CODE_SOLUTIONPROJECT.Replace("[layer]", layer).Replace("[guid]", GetGuid(layer));
                configurations += CODE_SOLUTIONCONFIGURATION.Replace("[guid]", GetGuid(layer));
            }
            return CODE_SOLUTION.Replace("[projects]", projects).Replace("[configurations]", configurations);
        }
    }
}
