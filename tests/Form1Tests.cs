using System;
using System.IO;
using System.Windows.Forms;
using FilesInventory;
using Mono.Data.Sqlite;
using Xunit;

// The program works in its working folder, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FilesInventory.Tests
{
    public class Form1Tests : IDisposable
    {
        private string aWorkDir;

        /// <summary>
        /// Each test starts in a fresh working folder with the stand-in batchjob.bat and setup.sql
        /// beside it, as the start command has them beside the exe.
        /// </summary>
        public Form1Tests()
        {
            string binDir = AppDomain.CurrentDomain.BaseDirectory;
            aWorkDir = Path.Combine(Path.GetTempPath(), "inv_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(aWorkDir);
            File.Copy(Path.Combine(binDir, "batchjob.bat"), Path.Combine(aWorkDir, "batchjob.bat"));
            File.Copy(Path.Combine(binDir, "setup.sql"), Path.Combine(aWorkDir, "setup.sql"));
            Directory.SetCurrentDirectory(aWorkDir);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(aWorkDir, true);
        }

        private object dbScalar(string sql)
        {
            using (SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(aWorkDir, "inventory.db")))
            {
                con.Open();
                SqliteCommand cmd = con.CreateCommand();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void StartBuildsDatabaseFromSetupSql()
        {
            using (Form1 form = new Form1())
            {
                Assert.Equal(2L, dbScalar("select count(*) from sqlite_master where type = 'table' and name in ('statistic_page', 'path_table_map');"));
            }
        }
    }
}
