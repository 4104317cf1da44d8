/*
 * Runs the console entry point against a fresh PostgreSQL shop database and checks the generated
 * solution on disk. It parses the .sln for its projects and each .csproj for its Compile and
 * Content entries, and asserts that every listed file exists. The stored-procedure script is
 * loaded back into the same database. The generated Ext form and Add control must reflect the
 * foreign key from orders to customer.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The console start writes a whole solution for a database.</summary>
    public class SolutionTests
    {
        [Fact]
        public void StartWritesTheSolutionForEveryTable()
        {
            // Given only a database type and an unreachable host, Main must return exit code 1.
            Assert.Equal(1, UI.Program.Main(new[] { "pgsql", "Host=nowhere" }));

            string conn = TestDb.Create("backend_solution", TestDb.SHOP);
            string folder = Path.Combine(Path.GetTempPath(), "backend_solution_" + Path.GetRandomFileName());
            // The arguments are database type, connection string, solution name, output folder and
            // procedure prefix; the prefix reappears in names such as up_add_customer.
            Assert.Equal(0, UI.Program.Main(new[] { "pgsql", conn, "Shop", folder, "up_" }));

            // Captures the folder part of each quoted Folder\Name.csproj path in the .sln;
            // Assert.Equal on arrays also checks project order.
            string[] projects = Regex.Matches(File.ReadAllText(Path.Combine(folder, "Shop.sln")), "\"(\\w+)\\\\\\w+\\.csproj\"")
                .Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "Model", "IDAL", "SqlServerDAL", "AccessDAL", "DALFactory", "BLL", "Common", "Web" }, projects);
            foreach (string project in projects)
            {
                string csproj = File.ReadAllText(Path.Combine(folder, project, project + ".csproj"));
                string[] files = Regex.Matches(csproj, "<(?:Compile|Content) Include=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToArray();
                Assert.Contains("Properties\\AssemblyInfo.cs", files);
                // Project paths use backslashes, so they are turned into slashes before
                // File.Exists on the output folder.
                foreach (string file in files)
                    Assert.True(File.Exists(Path.Combine(folder, project, file.Replace('\\', '/'))), project + ": " + file);
            }
            // Each table gets its own folder of user controls under Web/Controls, named after the
            // table.
            Assert.True(File.Exists(Path.Combine(folder, "Web", "Controls", "orders", "Modify.ascx.designer.cs")));
            Assert.True(File.Exists(Path.Combine(folder, "Model", "Model_customer.cs")));

            // every table's functions, in one file that loads into PostgreSQL
            string procs = File.ReadAllText(Path.Combine(folder, "Shop_Proc.sql"));
            Assert.Contains("up_add_customer", procs);
            Assert.Contains("up_add_orders", procs);
            // Running the whole script fails the test if any generated function does not load.
            TestDb.Execute(conn, procs);

            // the foreign key orders.customerid -> customer.id opens customer's grid in the Ext form
            string form = File.ReadAllText(Path.Combine(folder, "Web", "js", "customize", "grid", "ext_add_orders.js"));
            Assert.Contains("loadGrid(\"customer\", this, $('#hiddencustomerid' + idstr)[0],\"id\")", form);
            Assert.Contains("DropDownListcustomerid", File.ReadAllText(Path.Combine(folder, "Web", "Controls", "orders", "Add.ascx")));
            // The folder is removed only after every check passes.
            Directory.Delete(folder, true);

            // a bare file name is written to the current folder
            Common.IOHelper.WriteFile("text", "backend_bare_name.txt");
            Assert.Equal("text", File.ReadAllText("backend_bare_name.txt"));
            File.Delete("backend_bare_name.txt");
        }
    }
}
