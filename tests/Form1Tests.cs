/*
 * Drives Form1 through its named controls and File menu items against small folder trees, then
 * reads back the Records grid, the Catalog List grid and inventory.db. Each test gets its own
 * temporary working folder holding copies of batchjob.bat and setup.sql, which becomes the current
 * directory until Dispose leaves and deletes it. A scan is started by putting a path followed by a
 * tab into txtbxDir, and the grids are turned into short sorted or ordered strings for comparison.
 * The database is checked directly through Mono.Data.Sqlite on a separate connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            // The "N" format gives the Guid as 32 hex digits without dashes, so every test gets a
            // folder name of its own.
            aWorkDir = Path.Combine(Path.GetTempPath(), "inv_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(aWorkDir);
            File.Copy(Path.Combine(binDir, "batchjob.bat"), Path.Combine(aWorkDir, "batchjob.bat"));
            File.Copy(Path.Combine(binDir, "setup.sql"), Path.Combine(aWorkDir, "setup.sql"));
            // Relative names such as "inventory.db" and "_2099_left.sql" in the tests now resolve
            // inside this folder.
            Directory.SetCurrentDirectory(aWorkDir);
        }

        public void Dispose()
        {
            // Moves out of the work folder first, so the recursive delete does not target the
            // current directory.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(aWorkDir, true);
        }

        private object dbScalar(string sql, string dir = "")
        {
            using (SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(aWorkDir, "inventory.db")))
            {
                con.Open();
                SqliteCommand cmd = con.CreateCommand();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@dir", dir);
                return cmd.ExecuteScalar();
            }
        }

        private static T find<T>(Form1 form, string name) where T : Control
        {
            // Find searches nested controls too; indexing [0] throws if no control has that name,
            // and the cast throws if it has another type.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static ToolStripItem menuItem(Form1 form, string name)
        {
            // Treats the first top-level item of menuStrip1 as the File menu; the named lookup
            // gives null when no drop-down item has that name.
            ToolStripMenuItem file = (ToolStripMenuItem)find<MenuStrip>(form, "menuStrip1").Items[0];
            return file.DropDownItems[name];
        }

        /// <summary>
        /// inv holds f1 f2, a/g1, a/b/h1, a/b/h2 and c/k1: 4 folders, 6 files.
        /// </summary>
        private string makeTree()
        {
            string root = Path.Combine(aWorkDir, "inv");
            Directory.CreateDirectory(Path.Combine(root, "a", "b"));
            Directory.CreateDirectory(Path.Combine(root, "c"));
            foreach (string f in new[] { "f1", "f2", "a/g1", "a/b/h1", "a/b/h2", "c/k1" })
                File.WriteAllText(Path.Combine(root, f), "");
            return root;
        }

        /// <summary>
        /// The rows of Records as "dir files aggregate", sorted, with the tree's root cut to "inv".
        /// </summary>
        private string records(Form1 form)
        {
            List<string> rows = new List<string>();
            foreach (DataGridViewRow row in find<DataGridView>(form, "dataGridViewDir").Rows)
                rows.Add((row.Cells[0].Value + " " + row.Cells[1].Value + " " + row.Cells[2].Value).Replace(aWorkDir + "/", ""));
            // Ordinal sorting makes the result independent of the grid's row order and of culture.
            rows.Sort(StringComparer.Ordinal);
            return string.Join(";", rows);
        }

        /// <summary>
        /// The rows of Catalog List as "dirs files", in the grid's order.
        /// </summary>
        private static string catalog(Form1 form)
        {
            List<string> rows = new List<string>();
            foreach (DataGridViewRow row in find<DataGridView>(form, "dataGridViewCat").Rows)
                rows.Add(row.Cells[1].Value + " " + row.Cells[2].Value);
            return string.Join(";", rows);
        }

        private static void clickCatalog(Form1 form, int row)
        {
            DataGridView grid = find<DataGridView>(form, "dataGridViewCat");
            // OnCellClick is protected, so reflection calls it to raise CellClick on column 0 of
            // the given row, as a mouse click would.
            typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, row) });
        }

        /// <summary>
        /// Worked from makeTree: inv holds f1 and f2, so 2 files there and 6 below it; a has g1 and
        /// 3 in all; a\b has 2 and 2; c has 1 and 1. The subfolder parts carry backslashes, and
        /// ordinal sorting puts the rows in this order.
        /// </summary>
        private const string aTreeRows = "inv 2 6;inv\\a 1 3;inv\\a\\b 2 2;inv\\c 1 1";

        private Form1 scanTyped(string root)
        {
            Form1 form = new Form1();
            form.Show();
            // Sets the path with a trailing tab, the input these tests use to start a scan of that
            // folder.
            find<TextBox>(form, "txtbxDir").Text = root + "\t";
            return form;
        }

        [Fact]
        public void TypedPathScansEachFolderOnce()
        {
            using (Form1 form = scanTyped(makeTree()))
            {
                Assert.Equal(aTreeRows, records(form));
            }
        }

        [Fact]
        public void NewDirectoryScansChosenFolderOnce()
        {
            string root = makeTree();
            using (Form1 form = new Form1())
            {
                form.Show();
                // Accepts the folder dialog once it is open.
                Timer accept = new Timer();
                accept.Interval = 200;
                accept.Tick += (sender, e) =>
                {
                    // ToList copies OpenForms first, since accepting the dialog closes it and
                    // would change the collection during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if ((f != form) && (f.AcceptButton != null))
                            f.AcceptButton.PerformClick();
                };
                accept.Start();
                // openFolder is non-public and takes the dialog as its argument, so the test can
                // hand it one already set to the tree's root.
                System.Reflection.MethodInfo openFolder = typeof(Form1).GetMethod("openFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.SelectedPath = root;
                openFolder.Invoke(form, new object[] { dialog });
                // Stopped right after the dialog returns, so the timer cannot accept dialogs
                // opened later.
                accept.Stop();
                Assert.Equal(root, find<TextBox>(form, "txtbxDir").Text);
                Assert.Equal(aTreeRows, records(form));
            }
        }

        [Fact]
        public void ViewDirectoryListRescansWithoutDoubling()
        {
            string root = makeTree();
            using (Form1 form = scanTyped(root))
            {
                File.WriteAllText(Path.Combine(root, "c", "k2"), "");
                menuItem(form, "viewStringToolStripMenuItem").PerformClick();
                // Adding k2 under c raises c from 1 1 to 2 2 and the root's total from 6 to 7;
                // comparing the whole string also shows that no row appears twice after the
                // rescan.
                Assert.Equal(aTreeRows.Replace("inv 2 6", "inv 2 7").Replace("inv\\c 1 1", "inv\\c 2 2"), records(form));
            }
        }

        [Fact]
        public void ClearEnteredStringEmptiesRecordsAndLoneTabTouchesNoDatabase()
        {
            using (Form1 form = scanTyped(makeTree()))
            {
                menuItem(form, "clearStringToolStripMenuItem").PerformClick();
                Assert.Equal("", records(form));
                Assert.Equal("", find<TextBox>(form, "txtbxDir").Text);

                // The file's bytes are taken before the lone tab, so the next assert shows the
                // database was not written at all.
                byte[] db = File.ReadAllBytes("inventory.db");
                find<TextBox>(form, "txtbxDir").Text = "\t";
                Assert.Equal(db, File.ReadAllBytes("inventory.db"));
                Assert.Equal("", records(form));
            }
        }

        [Fact]
        public void AutocompleteSuggestsFolderEnteredBefore()
        {
            string root = makeTree();
            scanTyped(root).Dispose();
            using (Form1 form = new Form1())
            {
                TextBox box = find<TextBox>(form, "txtbxDir");
                // The text is the root minus its last two characters, so a match can only come
                // from the path stored by the earlier, disposed form.
                box.Text = root.Substring(0, root.Length - 2);
                Assert.True(box.AutoCompleteCustomSource.Contains(root));
            }
        }

        [Fact]
        public void ExitRemovesLeftoverScripts()
        {
            Form1 form = new Form1();
            form.Show();
            // The name follows the "_20*.sql" pattern that the final assert checks is empty after
            // Exit.
            File.WriteAllText("_2099_left.sql", "");
            menuItem(form, "exitToolStripMenuItem").PerformClick();
            // Takes the quit message that Exit posts, so later tests' dialogs still open.
            Application.DoEvents();
            Assert.Empty(Directory.GetFiles(aWorkDir, "_20*.sql"));
        }

        [Fact]
        public void EachScanIsKeptAsSnapshotAcrossRestart()
        {
            string root = makeTree();
            scanTyped(root).Dispose();
            using (Form1 form = scanTyped(root))
            {
                // Two scans of the same root, one from each form, give two catalog rows of 4
                // folders and 6 files; the root's own table holds one row per folder per scan, 4 ×
                // 2 = 8.
                Assert.Equal("4 6;4 6", catalog(form));
                Assert.Equal(2L, dbScalar("select count(*) from statistic_page where dirpath = @dir and sumdir = 4 and sumfile = 6;", root));
                Assert.Equal(8L, dbScalar("select count(*) from \"" + root + "\";"));
            }
        }

        [Fact]
        public void CatalogClickShowsSnapshotRowOfEnteredFolder()
        {
            string leaf = Path.Combine(makeTree(), "c");
            scanTyped(leaf).Dispose();
            // Keys are the time to the second.
            System.Threading.Thread.Sleep(1100);
            using (Form1 form = scanTyped(leaf))
            {
                clickCatalog(form, 0);
                // With c as the scanned folder, its row is "inv/c" with a slash, 1 file and an
                // empty third cell.
                Assert.Equal("inv/c 1 ", records(form));

                menuItem(form, "clearStringToolStripMenuItem").PerformClick();
                // With the entered string cleared, the same click must show no rows.
                clickCatalog(form, 0);
                Assert.Equal("", records(form));
            }
        }

        [Fact]
        public void NextAndPrevious20ReloadCatalog()
        {
            string root = makeTree();
            using (Form1 form = scanTyped(root))
            {
                // A year-2000 key is older than the scan's key, and after reloading it is listed
                // below the scan's row.
                dbScalar("insert into statistic_page (ckey, dirpath, sumdir, sumfile) values ('_2000 01/01 00:00:00', @dir, 1, 1);", root);
                menuItem(form, "next20CatalogColumnToolStripMenuItem").PerformClick();
                Assert.Equal("4 6;1 1", catalog(form));

                dbScalar("insert into statistic_page (ckey, dirpath, sumdir, sumfile) values ('_2000 01/01 00:00:01', @dir, 2, 2);", root);
                menuItem(form, "previous20CatalogColumnToolStripMenuItem").PerformClick();
                // The key one second later lands between the other two, so the list runs from
                // newest key to oldest.
                Assert.Equal("4 6;2 2;1 1", catalog(form));
            }
        }

        [Fact]
        public void ShowDetailedLogReloadsCatalog()
        {
            string root = makeTree();
            using (Form1 form = scanTyped(root))
            {
                dbScalar("insert into statistic_page (ckey, dirpath, sumdir, sumfile) values ('_2000 01/01 00:00:00', @dir, 1, 1);", root);
                menuItem(form, "showDetailedLogToolStripMenuItem").PerformClick();
                Assert.Equal("4 6;1 1", catalog(form));
            }
        }

        [Fact]
        public void ClearDatabasePathTableDropsFolderSnapshots()
        {
            string root = makeTree();
            using (Form1 form = scanTyped(root))
            {
                // A click on the current snapshot begins an edit of its cell, as the window does.
                DataGridView grid = find<DataGridView>(form, "dataGridViewCat");
                grid.CurrentCell = grid.Rows[0].Cells[0];
                grid.BeginEdit(true);
                // The menu item is used while the cell edit begun above is still open.
                menuItem(form, "clearDatabasePathTableToolStripMenuItem").PerformClick();
                Assert.Equal("", catalog(form));
                Assert.Equal(0L, dbScalar("select count(*) from statistic_page where dirpath = @dir;", root));
                Assert.Equal(0L, dbScalar("select count(*) from \"" + root + "\";"));

                find<TextBox>(form, "txtbxDir").Text = Path.Combine(root, "a") + "\t";
                // Scanning a afterwards gives one snapshot of 2 folders (a and a/b) and 3 files
                // (g1, h1, h2), so clearing did not block new snapshots.
                Assert.Equal("2 3", catalog(form));
            }
        }

        [Fact]
        public void StartBuildsDatabaseFromSetupSql()
        {
            using (Form1 form = new Form1())
            {
                // Only constructing the form, without Show, is enough for both tables to exist in
                // inventory.db.
                Assert.Equal(2L, dbScalar("select count(*) from sqlite_master where type = 'table' and name in ('statistic_page', 'path_table_map');"));
            }
        }
    }
}
