using System.Diagnostics;
using System.IO;

namespace Backend.Tests
{
    /// <summary>
    /// Fresh database files from the schema files, in the folder the tests' config names (testdb).
    /// </summary>
    public static class TestDatabases
    {
        public static void Create()
        {
            Directory.CreateDirectory("testdb");
            string schemas = Path.Combine(Path.GetDirectoryName(typeof(TestDatabases).Assembly.Location), "db");
            foreach (string name in new[] { "WS_DRS", "Management" })
            {
                string file = Path.Combine("testdb", name + ".sdf");
                File.Delete(file);
                Process sqlite = Process.Start(new ProcessStartInfo("sqlite3", file + " \".read " + Path.Combine(schemas, name + ".sql") + "\"") { UseShellExecute = false });
                sqlite.WaitForExit();
            }
        }
    }
}
