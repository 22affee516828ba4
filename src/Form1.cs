/*
 * Drives a directory inventory from a single window. A path is scanned by Inventory when it is
 * picked in the folder dialog or when the text box holds a path followed by a tab. Its
 * per-directory rows fill the Records grid from a_table1, and its saved scan history fills the
 * Catalog List grid from a_table2. Every scan goes through createNewDir, which resets the totals,
 * scans, saves the results to the database and reloads the catalog before rebinding both grids.
 * Clicking a catalog row reads one saved scan back into the Records grid. The form and Inventory
 * share state through aInv's public fields, mainly aDir, atblname, a_ckeys and the two tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace FilesInventory
{
    public partial class Form1 : Form
    {
        string asqlstmt = "";
        /// <summary>
        /// Field initializers run before the constructor body, so Inventory's database setup and
        /// table columns exist before InitializeComponent; both grids then bind to its DataTables
        /// directly.
        /// </summary>
        Inventory aInv = new Inventory();
        public Form1()
        {
            InitializeComponent();

            bindingSource1 = new BindingSource(aInv.a_table1, null);
            dataGridViewDir.DataSource = aInv.a_table1;
            dataGridViewCat.DataSource = aInv.a_table2;
        }
        private void Form1_Load(object sender, EventArgs e)
        {

        }

        private void txtbxDir_TextChanged(object sender, EventArgs e)
        {
            // Once the box has changed, runBatchJob starts sqlite3 with UseShellExecute, which
            // follows aforeground.
            aInv.aforeground = true;
            txtbxDir.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtbxDir.AutoCompleteSource = AutoCompleteSource.CustomSource;
            string asearch = txtbxDir.Text;
            AutoCompleteStringCollection slist = new AutoCompleteStringCollection();

            // A tab character in the text acts as the end of a path entry: the tab is stripped and
            // the path is scanned.
            if (asearch.Contains("\t"))
            {
                // Assigning Text raises this handler again; that nested call finds no tab, so it
                // only refreshes the suggestions before the scan below starts.
                txtbxDir.Text = asearch.Replace("\t", "");
                string adir = txtbxDir.Text;
                adir = adir.Replace("\"", "");
                adir = adir.Replace("\t", "\\");
                createNewDir(adir);
                showDataTable1();
                treeSelectView();
                // Recorded after the scan so later prefixes can suggest it; the list takes
                // duplicates as they come.
                aInv.a_listDirEntered.Add(txtbxDir.Text);
            }
            else
            {
                // An empty box drops all suggestions.
                if (string.IsNullOrEmpty(asearch))
                {
                    txtbxDir.Text = "";
                    txtbxDir.AutoCompleteCustomSource = new AutoCompleteStringCollection();

                }
                else
                {
                    // Case-sensitive prefix match against the directories entered so far or loaded
                    // from path_table_map; the source is only replaced when something matches, so
                    // a prefix with no match keeps the previous suggestions.
                    var entered_items = from fn in aInv.a_listDirEntered where fn.StartsWith(asearch) select fn;
                    if (entered_items.Count() > 0)
                    {
                        foreach (var item in entered_items)
                            slist.Add(item);
                        txtbxDir.AutoCompleteCustomSource = slist;
                    }
                }
            }
        }

        private void newDirectoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            openFolder(folderBrowserDialog1);
        }

        /// <summary>
        /// Cancelling the dialog does nothing; any exception while scanning the chosen folder is
        /// reported in a message box.
        /// </summary>
        private void openFolder(FolderBrowserDialog folderBrowserDialog1)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string sPath = folderBrowserDialog1.SelectedPath;
                    showCatalog(sPath);
                }
                catch
                {
                    MessageBox.Show("Fail reading the selected directory.");
                }
            }
        }

        /// <summary>
        /// With an empty path createNewDir only empties the Records table and rebinds it; clearing
        /// the box then also clears the suggestions through TextChanged.
        /// </summary>
        private void clearStringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            createNewDir("");
            txtbxDir.Text = "";
        }

        /// <summary>
        /// Rescans whatever path is in the box, which saves a new catalog entry for it.
        /// </summary>
        private void viewStringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (txtbxDir.Text.Length > 0)
            {
                createNewDir(txtbxDir.Text);
                showDataTable1();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void showDataTable1()
        {

            bindingSource1 = new BindingSource(aInv.a_table1, null);
            // A new view each time, so the grid shows the table as it is now.
            dataGridViewDir.DataSource = new DataView(aInv.a_table1);
        }

        /// <summary>
        /// Refreshes only when the table has both rows and columns; an empty result leaves the grid
        /// as it was.
        /// </summary>
        private void treeSelectView()
        {
            if ((aInv.a_table1.Rows.Count > 0) && (aInv.a_table1.Columns.Count > 0))
            {
                dataGridViewDir.Visible = true;
                dataGridViewDir.Update();
                dataGridViewDir.Refresh();
            }
        }

        /// <summary>
        /// Order matters. initcatalog sets aDir and atblname and makes sure the directory's table
        /// exists. The totals must be zero before listDirFiles adds to them. saveStatistics then
        /// writes the rows under a fresh catalog key, and getCatalog reads that key back into
        /// a_ckeys and a_table2. An empty path skips all of this and only clears.
        /// </summary>
        private void createNewDir(string sdir)
        {
            aInv.a_table1.Clear();
            if (sdir.Length > 0)
            {
                aInv.initcatalog(sdir);
                aInv.a_total_dir = 0;
                aInv.a_total_file = 0;
                // Scans aDir as initcatalog stored it, which equals sdir.
                aInv.listDirFiles(aInv.aDir);
                aInv.saveStatistics();
                aInv.getCatalog();
                showDataTable2();
            }
            showDataTable1();
        }

        /// <summary>
        /// Example: colWidth 100 with three columns gives (100 + 1) * 8 = 808, plus (3 - 1) * 10,
        /// so 828 pixels for the first column. Since 828 is at least 100, the form width becomes
        /// 610. colWidth then holds the pixel value, and a further call starts from it.
        /// </summary>
        private void setColumnWidth()
        {
            aInv.colWidth = (aInv.colWidth + 1) * 8;
            aInv.colWidth = ((aInv.a_table1.Columns.Count - 1) * 10) + aInv.colWidth;
            dataGridViewDir.Columns[0].Width = aInv.colWidth;
            if (aInv.colWidth < 100)
                Width = (6 * 75) + 10;
            else
                Width = (6 * 100) + 10;
        }

        private void showDataTable2()
        {
            bindingSource1 = new BindingSource(aInv.a_table2, null);
            dataGridViewCat.DataSource = aInv.a_table2;
        }

        /// <summary>
        /// Disables "View directory list" while the Records table is empty.
        /// </summary>
        private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            if (aInv.a_table1.Rows.Count == 0)
            {
                viewStringToolStripMenuItem.Enabled = false;
            }
            else
            {
                viewStringToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Needs a scanned directory (atblname set) and at least one key. Sorting leaves the keys
        /// ascending, so the last key is the largest. The loop checks indices Count - 1 down to 1
        /// for keys greater than it. getCatalog then clears a_ckeys and reloads it newest first
        /// from statistic_page, so the list and grid end as that query leaves them.
        /// </summary>
        private void next20CatalogColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            aInv.a_ckeys.Sort();
            if ((aInv.a_ckeys.Count > 0) && (aInv.atblname.Length > 0))
            {
                string acatalog = aInv.a_ckeys[aInv.a_ckeys.Count - 1];

                int acnt = aInv.a_ckeys.Count - 1;
                while (acnt > 0)
                {
                    if (string.Compare(aInv.a_ckeys[acnt], acatalog) > 0)
                        aInv.a_ckeys.Remove(aInv.a_ckeys[acnt]);
                    acnt--;
                }
                aInv.getCatalog();
                showDataTable2();
            }

        }

        /// <summary>
        /// Mirrors the handler above from the smallest key. The loop checks indices Count - 2 down
        /// to 1 for keys below it, and getCatalog again reloads a_ckeys and a_table2 from the
        /// database.
        /// </summary>
        private void previous20CatalogColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            aInv.a_ckeys.Sort();
            if ((aInv.a_ckeys.Count > 0) && (aInv.atblname.Length > 0))
            {
                string acatalog = aInv.a_ckeys[0];
                int acnt = aInv.a_ckeys.Count - 2;
                while (acnt > 0)
                {
                    if (string.Compare(aInv.a_ckeys[acnt], acatalog) < 0)
                        aInv.a_ckeys.Remove(aInv.a_ckeys[acnt]);
                    acnt--;
                }
                aInv.getCatalog();
                showDataTable2();

            }
        }

        private void showDetailedLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            aInv.getCatalog();
            showDataTable2();
        }

        /// <summary>
        /// deleteLog removes every row of the current directory's table and that directory's
        /// statistic_page rows; aDir and atblname must still name the directory last set by
        /// initcatalog.
        /// </summary>
        private void clearDatabasePathTableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            aInv.deleteLog();
            // A new empty table with the same columns: clearing the bound table while one of its
            // cells is current breaks the grid at its next rebinding on Mono.
            aInv.a_table2 = aInv.a_table2.Clone();
            showDataTable2();
        }

        /// <summary>
        /// Skips the rescan when the chosen folder is already the current one.
        /// </summary>
        private void showCatalog(string sPath)
        {

            if (aInv.aDir != sPath)
            {
                aInv.aDir = sPath;
                createNewDir(sPath);
                showDataTable2();
                // Setting the box raises TextChanged; the path holds no tab, so this only updates
                // suggestions.
                txtbxDir.Text = aInv.aDir;
            }

        }

        /// <summary>
        /// aThread makes any later sqlstmtWrt run its script on a worker thread; delTempSqls then
        /// removes the generated _20*.sql scripts from the working directory.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            aInv.aThread = true;
            aInv.delTempSqls();
        }

        /// <summary>
        /// Shows the directories recorded under the clicked catalog key. a_ckeys is newest first,
        /// so the entry after the clicked key is the scan before it, and the range ckey &lt;=
        /// selected and &gt; next covers only the clicked scan. Example: with keys [K3, K2, K1],
        /// clicking K2 gives acatalog K1 and reads the rows with K1 &lt; ckey &lt;= K2. When the
        /// clicked key is last or absent, acatalog stays a_ckeys[0], the newest key.
        /// </summary>
        private void dataGridViewCat_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            var sender_grid = (DataGridView)sender;

            // RowIndex -1 is the column header row.
            if (e.RowIndex < 0) return;

            if (sender_grid.Rows[e.RowIndex].Cells[0].Value == null) return;
            // initcatalog needs a folder, and an empty box names none.
            if (txtbxDir.Text.Length == 0) return;

            aInv.a_table1.Rows.Clear();
            aInv.aDir = txtbxDir.Text;
            aInv.atblname = "";
            // atblname is cleared so initcatalog derives it afresh from the box's path;
            // initcatalog also reloads a_listDirEntered from path_table_map.
            aInv.initcatalog(aInv.aDir);

            string selCatalog = sender_grid.Rows[e.RowIndex].Cells[0].Value.ToString();
            string acatalog = aInv.a_ckeys[0];
            int xrows = aInv.a_ckeys.Count();

            for (int i = 0; i < xrows - 1; i++)
                if (aInv.a_ckeys[i] == selCatalog)
                {
                    acatalog = aInv.a_ckeys[i + 1];
                    break;
                }

            // Single quotes are doubled so the keys stay inside their SQL string literals.
            string selCatalogSql = selCatalog.Replace("'", "''");
            string acatalogSql = acatalog.Replace("'", "''");

            // Reads the table that initcatalog named. Double quotes are doubled so the name stays
            // one identifier.
            string sSqlStmt = "select t1.dirpath, t1.sumfile from \"" + aInv.atblname.Replace("\"", "\"\"") + "\" t1 where t1.ckey <= '" + selCatalogSql + "' and t1.ckey > '" + acatalogSql + "' order by t1.dirpath;";

            aInv.aDT.Clear();
            aInv.sqlQueryToTable(sSqlStmt);

            // Only paths present in a_listDirEntered are shown; each added row fills the path and
            // file count and leaves aggregate empty.
            int dircount = aInv.aDT.Rows.Count;
            for (int i = 0; i < dircount; i++)
            {
                string path = aInv.aDT.Rows[i][0].ToString();
                if (aInv.a_listDirEntered.Contains(path))
                {
                    aInv.a_table1.Rows.Add(aInv.aDT.Rows[i][0], aInv.aDT.Rows[i][1]);
                }

            }
            showDataTable1();

            // Sums the statistic_page rows of every directory in the same key range, leaving out
            // rows with no files.
            string SqlStmt = "select t1.dirpath, t1.sumdir, t1.sumfile from statistic_page t1 where t1.ckey <= '" + selCatalogSql + "' and t1.ckey > '" + acatalogSql + "' and sumfile > 0 order by t1.ckey;";

            aInv.sqlQueryToTable(SqlStmt);
            // The next query replaces aDT, so a copy keeps these rows.
            DataTable aDT2 = aInv.aDT.Copy();

            decimal sumdir = aDT2.AsEnumerable().Sum(x => x.Field<Int32>("sumdir"));
            decimal sumfile = aDT2.AsEnumerable().Sum(x => x.Field<Int32>("sumfile"));

            // Leaves the catalog grid unchanged when the range has no directories or no files.
            if ((sumfile < 1) || (sumdir < 1)) return;

            // Writes the sums into the a_table2 row whose catalog equals acatalog, the key after
            // the clicked one in a_ckeys.
            dircount = aInv.a_table2.Rows.Count;
            for (int i = 0; i < dircount; i++)
            {
                if (aInv.a_table2.Rows[i][0].ToString() == acatalog)
                {
                    aInv.a_table2.Rows[i][1] = sumdir;
                    aInv.a_table2.Rows[i][2] = sumfile;
                    break;
                }
            }

            // aDT here holds the statistic_page result.
            if (aInv.aDT.Rows.Count > 0)
                treeSelectView();

        }
    }
}
