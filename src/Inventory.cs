/*
 * Scans a directory tree into in-memory tables and keeps a history of scans in the SQLite file
 * inventory.db. Reads go through the Finisar.SQLite adapter into aDT. Writes are collected as SQL
 * text in a_sqls, saved to a time-stamped .sql script, and run by batchjob.bat, which pipes the
 * script into the sqlite3 command-line tool. The database holds path_table_map (directory to table
 * name), statistic_page (totals for each scan) and a table per scanned directory with a row per
 * subdirectory per scan. Each scan is tagged by a catalog key, ckey.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.Threading; 
using Finisar.SQLite;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;


namespace FilesInventory
{
    internal class Inventory
    {
        private SQLiteConnection asql_con;
        private SQLiteCommand asql_cmd;
        private SQLiteDataAdapter aDB;
        private DataSet aDS = new DataSet();
        /// <summary>
        /// Result of the latest sqlQueryToTable; each query replaces it, so callers copy it before
        /// running the next one.
        /// </summary>
        internal DataTable aDT = new DataTable();
        private DataSet aDS_Topic = new DataSet();
        private DataSet aDS_Subtopic = new DataSet();

        /// <summary>
        /// Table of the current directory, derived from the path by initcatalog; it stays empty
        /// until a directory is set.
        /// </summary>
        public string atblname = "";
        public string aDir = "";
        /// <summary>
        /// Counts the scripts written in this run, so two names made in the same second still
        /// differ.
        /// </summary>
        int ascriptcount = 0;
        public string a_dbname = "inventory.db";
        public bool aDebug = false;

        /// <summary>
        /// Catalog keys of aDir as getCatalog reads them, newest first.
        /// </summary>
        public List<string> a_ckeys = new List<string>();
        /// <summary>
        /// Directory paths used for autocomplete and for filtering rows read back from the
        /// database.
        /// </summary>
        public List<string> a_listDirEntered = new List<string>();

        /// <summary>
        /// Rows of the current scan: the path, the files directly in it, and the files in its whole
        /// subtree.
        /// </summary>
        public DataTable a_table1 = new DataTable();
        /// <summary>
        /// One row per saved scan of aDir; getCatalog replaces it with a copy of its query result.
        /// </summary>
        public DataTable a_table2 = new DataTable();
        /// <summary>
        /// Statements for the next script; each method that fills it clears it first, while
        /// sqlstmtWrt leaves it as it is.
        /// </summary>
        public List<string> a_sqls = new List<string>();

        public int a_total_dir = 0;
        public int a_total_file = 0;
        /// <summary>
        /// Key written by the latest saveStatistics call; the first save replaces this initial
        /// value.
        /// </summary>
        public string a_catalog = "t_190001010000";

        /// <summary>
        /// Longest scanned path length seen, never below 100.
        /// </summary>
        public int colWidth = 100;
        /// <summary>
        /// Passed as UseShellExecute when sqlite3 runs synchronously.
        /// </summary>
        public bool aforeground = false;
        /// <summary>
        /// When true, sqlstmtWrt runs scripts on abatchthread instead of waiting on the caller's
        /// thread.
        /// </summary>
        public bool aThread = false;
        Thread abatchthread = null;
        /// <summary>
        /// Compared against the subdirectory count in listDirFiles.
        /// </summary>
        const int anull = 0;

        /// <summary>
        /// Database setup runs before the tables get their columns. atblname is still empty here,
        /// so no directory table is created, but an existing database does fill a_listDirEntered.
        /// </summary>
        public Inventory()
        {
            dbInitSetup();
            table1_setColumn();
            table2_setColumn();
        }


        private void table1_setColumn()
        {
            a_table1.Columns.Add("dir", typeof(string));
            a_table1.Columns.Add("number of file in directory", typeof(int));
            a_table1.Columns.Add("aggregate", typeof(int));
        }

        private void table2_setColumn()
        {
            a_table2.Columns.Add("catalog", typeof(string));
            a_table2.Columns.Add("dirs", typeof(int));
            a_table2.Columns.Add("files", typeof(int));
        }

        /// <summary>
        /// Makes text safe for a SQL string literal by doubling single quotes, so it's becomes
        /// it''s; null becomes an empty literal body.
        /// </summary>
        private static string sqlQuote(string value)
        {
            return (value == null) ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name as a double-quoted SQL identifier, doubling any inner double quotes; null
        /// gives an empty identifier.
        /// </summary>
        private static string sqlName(string name)
        {
            return "\"" + ((name == null) ? "" : name.Replace("\"", "\"\"")) + "\"";
        }

        /// <summary>
        /// Deletes the database file from the working directory and returns its name.
        /// </summary>
        public string deleteDatabase()
        {
            System.IO.File.Delete(a_dbname);
            return (a_dbname);
        }

        /// <summary>
        /// Both deletes run in one script: all rows of the current directory's table, and that
        /// directory's statistic_page rows. The in-memory tables are left untouched.
        /// </summary>
        public void deleteLog()
        {
            //  Clear logs
            a_sqls.Clear();
            string sqlstmt = "delete from " + sqlName(atblname) + ";";
            a_sqls.Add(sqlstmt);

            sqlstmt = "delete from statistic_page where dirpath = '" + sqlQuote(aDir) + "';";
            a_sqls.Add(sqlstmt);

            sqlstmtWrt();
        }

        /// <summary>
        /// The pattern matches the script names sqlstmtWrt makes, which begin with an underscore
        /// and the year. Returns the matched paths, or a one-element array holding an empty string
        /// when listing the directory throws. Errors are only written to the console.
        /// </summary>
        public string[] delTempSqls()
        {
            string[] filePaths = new string[] { "" };
            try
            {
                filePaths = Directory.GetFiles(Directory.GetCurrentDirectory(), "_20*.sql");
                System.Console.WriteLine("The number of files starting with {0} _20*.sql is {1}.", Directory.GetCurrentDirectory(), filePaths.Length);
                foreach (string fileName in filePaths)
                {
                    System.IO.File.Delete(fileName);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("The process failed: {0}", e.ToString());
            }

            return filePaths;
        }

        /// <summary>
        /// With a database present, this makes sure the current directory's table is registered and
        /// reloads the entered-directory list. Without one, it writes batchjob.bat if missing and
        /// runs setup.sql through it; the list is not loaded in that case.
        /// </summary>
        public void dbInitSetup()
        {
            if (System.IO.File.Exists(a_dbname))
            {
                createPathTableIfNotExisted();
                previousEnteredDirList();
            }
            else
            {
                if (!System.IO.File.Exists("batchjob.bat"))
                {
                    using (System.IO.StreamWriter file = new System.IO.StreamWriter("batchjob.bat"))
                    {
                        // %1 is the database file and %2 the script; the script goes to sqlite3 on
                        // standard input and is then appended to sqlstmt_history.txt.
                        file.WriteLine("sqlite3 %1 < %2");
                        file.WriteLine("echo end of sqlite3 %1 %2");
                        file.WriteLine("type %2 >> sqlstmt_history.txt");
                        file.Close();
                    }
                }

                string args = a_dbname + " " + "setup.sql";
                runBatchJob("batchjob.bat", args);
            }

        }

        /// <summary>
        /// Builds a new connection object on each call; nothing is opened here.
        /// </summary>
        private void setConnection(string db)
        {
            string ConnectionString = @"Data Source=" + db
                           + ";Version=3;New=False;Compress=True;";

            asql_con = new SQLiteConnection(ConnectionString);
        }

 
        /// <summary>
        /// Replaces a_listDirEntered with the distinct paths in path_table_map, sorted.
        /// </summary>
        private void previousEnteredDirList()
        {
            //  Load entered directory list from database to a_listDirEntered;
            string sSqlStmt = "select distinct dirpath from path_table_map order by dirpath;";

            sqlQueryToTable(sSqlStmt);

            a_listDirEntered.Clear();
            for (int i = 0; i < aDT.Rows.Count;i++)
            {
                a_listDirEntered.Add(aDT.Rows[i][0].ToString());
            }
            a_listDirEntered.Sort();
        }

        /// <summary>
        /// DataAdapter.Fill opens and closes the connection itself, so the query actually runs
        /// inside Fill. Reset drops the previous query's tables, so Tables[0] is this query's
        /// result.
        /// </summary>
        internal void sqlQueryToTable(string CommandText)
        {
            setConnection(a_dbname);
            asql_con.Open();
            asql_cmd = asql_con.CreateCommand();
            aDB = new SQLiteDataAdapter(CommandText, asql_con);
            asql_con.Close();
            aDS.Reset();
            aDB.Fill(aDS);
            aDT = aDS.Tables[0];
        }

        /// <summary>
        /// Loads aDir's saved scans from statistic_page, newest first, into a_ckeys. When any exist
        /// they also go into a_table2 with the columns catalog, total_dir and total_file; otherwise
        /// a_table2 keeps its previous contents. Drive letters are completed first, so "C" and "C:"
        /// both become "C:\".
        /// </summary>
        public void getCatalog()
        {

            if (aDir.Length <= 0) return;
            if (aDir.Length == 1) aDir += ":\\";
            if (aDir.Length == 2) aDir += "\\";

            string sSqlStmt = "select ckey as 'catalog', sumdir as 'total_dir', sumfile as 'total_file' from statistic_page where dirpath = '" + sqlQuote(aDir) + "' order by ckey desc;";
            sqlQueryToTable(sSqlStmt);

            a_ckeys.Clear();
            int num_rows = aDT.Rows.Count;
            for (int i = 0; i < num_rows; i++)
                a_ckeys.Add(aDT.Rows[i][0].ToString());

            if (aDT.Rows.Count > 0)
                a_table2 = aDT.Copy();
        }

        /// <summary>
        /// Does nothing when the table already exists or when aDir or atblname is empty. Otherwise
        /// one script creates the table (no, ckey, dirpath, sumfile) and records the
        /// directory-to-table mapping in path_table_map.
        /// </summary>
        private void createPathTableIfNotExisted()
        {
            if (!isTableExists(atblname)) 
            {
                if ((string.IsNullOrEmpty(aDir)) || (string.IsNullOrEmpty(atblname) == true)) return;
                if (aDir.Length == 1) aDir += ":\\";
                if (aDir.Length == 2) aDir += "\\";

                a_sqls.Clear();
                string sqlstmt = "create table " + sqlName(atblname) + "(no INTEGER PRIMARY KEY, ckey  varchar(20), dirpath varchar(500), sumfile integer);";
                a_sqls.Add(sqlstmt);

                sqlstmt = "insert into path_table_map (dirpath, tblname) values ('" + sqlQuote(aDir) + "', '" + sqlQuote(atblname) + "');";
                a_sqls.Add(sqlstmt);

                sqlstmtWrt();
            }
        }

        /// <summary>
        /// sDir must not be empty, since Substring(0, 1) needs a character. A root such as "C:\"
        /// gives the table name "C". A longer path has its backslashes and colons replaced, so
        /// "C:\Data\Docs" gives "C__Data_Docs". dbInitSetup then creates that table if needed.
        /// </summary>
        public void initcatalog(string sDir)
        {
            if (sDir.Length <= 3)
                atblname = sDir.Substring(0, 1);
            else
                atblname = sDir.Replace("\\", "_").Replace(":", "_");
            aDir = sDir;

            dbInitSetup();
        }

        /// <summary>
        /// The key is the current local time in fixed-width fields, so string order follows time
        /// order; "/" and ":" in the format are the culture's date and time separators. One script
        /// holds a statistic_page row with the totals and one row per scanned directory for the
        /// directory's table, all under the same key.
        /// </summary>
        public void saveStatistics()
        {
            
            DateTime localDate = DateTime.Now;
            a_catalog = localDate.ToString("_yyyy MM/dd HH:mm:ss");

            a_sqls.Clear();
            // When the table is new, this runs its own script first so the table exists before the
            // inserts below.
            createPathTableIfNotExisted();

            //  Create log insert statement
            string sqlstmt = "insert into statistic_page (ckey, dirpath, sumdir, sumfile) values ('" +
                        a_catalog + "', '" + sqlQuote(aDir) + "', " + a_total_dir.ToString() + ", " + a_total_file.ToString() + ");";
            a_sqls.Add(sqlstmt);

            for (int i = 0; i < a_table1.Rows.Count; i++)
            {
                // Only the path and the direct file count are stored; the subtree count in column
                // 2 is not saved.
                sqlstmt = "insert into " + sqlName(atblname) + " (ckey, dirpath, sumfile) values ('"
                                       + a_catalog + "', '" + sqlQuote(Convert.ToString(a_table1.Rows[i][0])) + "', " + a_table1.Rows[i][1] + ");";

                a_sqls.Add(sqlstmt);
            }

            sqlstmtWrt();

            //  End:  Create log insert statement

            a_table2.Rows.Add(a_catalog, a_total_dir, a_total_file);

        }

        /// <summary>
        /// Writes a_sqls to a new script named like "_yyyy_MMdd_HHmm_ss_N.sql", where N is
        /// ascriptcount, and runs it against a_dbname. Synchronous mode waits for sqlite3 to exit,
        /// so a query right after it sees the changes. Thread mode returns while the script may
        /// still be running.
        /// </summary>
        private void sqlstmtWrt()
        {

            string sqlscriptlabel = System.DateTime.Now.ToString("_yyyy_MMdd_HHmm_ss_");  
            ascriptcount += 1;
            string aOutputFile = sqlscriptlabel + ascriptcount.ToString() + ".sql";
            using (StreamWriter outputFile = new StreamWriter(aOutputFile))
            {
                foreach (string lines in a_sqls)
                {
                    outputFile.WriteLine(lines);
                }
                outputFile.Close();
            }

            if (System.IO.File.Exists(aOutputFile))
            {
                string args = a_dbname + " " + aOutputFile;
                if (aThread)
                {
                    // The previous script finishes before batch.cmd is written again, so each
                    // thread reads its own arguments and the scripts run in the order written.
                    if (abatchthread != null) abatchthread.Join();
                    using (StreamWriter outputFile = new StreamWriter("batch.cmd"))
                    {
                        // The worker thread splits this line at the comma into "batchjob.bat" and
                        // that program's argument string.
                        outputFile.WriteLine("batchjob.bat, " + args);
                        outputFile.Close();
                    }

                    abatchthread = new Thread(new ThreadStart(runBatchJobWithThread));
                    abatchthread.Start();
                }
                else
                {
                    runBatchJob("batchjob.bat", args);
                }               
            }
        }

        /// <summary>
        /// Counts the sqlite_master entries of type table with exactly this name.
        /// </summary>
        private bool isTableExists(string tableName)
        {
            setConnection(a_dbname);
            asql_con.Open();

            asql_cmd = asql_con.CreateCommand();
            asql_cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = '" + sqlQuote(tableName) + "';";
            asql_cmd.CommandType = CommandType.Text;

            int acount = Convert.ToInt32(asql_cmd.ExecuteScalar());

            asql_con.Close();

            return (acount > 0);
        }

        /// <summary>
        /// Reads the program and arguments that sqlstmtWrt left in batch.cmd and runs them through
        /// the shell, waiting for the exit on this worker thread. Nothing runs when batch.cmd or
        /// the program is missing.
        /// </summary>
        private void runBatchJobWithThread()
        {

            string[] args = { "", "" };
            if (System.IO.File.Exists("batch.cmd"))
            {
                using (StreamReader myTextReader = new StreamReader("batch.cmd"))
                {
                    string line;
                    if ((line = myTextReader.ReadLine()) != null)
                    {
                        args = line.Split(',');
                    }
                }

                if (System.IO.File.Exists(args[0]))
                {
                    Process runjob = new Process();
                    runjob.StartInfo.FileName = args[0];
                    runjob.StartInfo.Arguments = args[1];
                    runjob.StartInfo.RedirectStandardError = false;
                    runjob.StartInfo.RedirectStandardOutput = false;
                    runjob.StartInfo.UseShellExecute = true;
                    runjob.StartInfo.CreateNoWindow = true;
                    runjob.Start();
                    runjob.WaitForExit();
                }
            }
        }
        
        /// <summary>
        /// Runs prog with args and blocks until it exits; does nothing when prog is missing.
        /// </summary>
        private void runBatchJob(string prog, string args)
        {
            if (System.IO.File.Exists(prog))
            {
                Process runjob = new Process();
                runjob.StartInfo.FileName = prog;
                runjob.StartInfo.Arguments = args;
                runjob.StartInfo.RedirectStandardError = false;
                runjob.StartInfo.RedirectStandardOutput = false;
                runjob.StartInfo.UseShellExecute = aforeground;
                runjob.StartInfo.CreateNoWindow = true;
                runjob.Start();
                runjob.WaitForExit();
            }
        }

        /// <summary>
        /// Recursive scan adding one row per directory: files directly in it, then files in its
        /// whole subtree. Example: a root with 2 files and one subfolder with 3 gives rows (root,
        /// 2, 5) and (sub, 3, 3), and adds 2 to a_total_dir and 5 to a_total_file. The caller
        /// starts the totals at 0 before each scan.
        /// </summary>
        public void listDirFiles(string startFolder)
        {
            try
            {
                if (Directory.Exists(startFolder))
                {
                    a_total_dir += 1;
                    int atotalfile = Directory.GetFiles(startFolder, "*.*", SearchOption.TopDirectoryOnly).Length;
                    // AllDirectories walks the whole subtree. If any listing throws, for example
                    // on a denied folder, the catch below prints the message. That folder then
                    // gets no row and its subfolders are not visited, though a_total_dir already
                    // counts it.
                    int atotalinsubdirfiles = Directory.GetFiles(startFolder, "*.*", SearchOption.AllDirectories).Length;
                    a_total_file += atotalfile;
                    // colWidth tracks the longest path seen.
                    if (startFolder.Length > colWidth)
                        colWidth = startFolder.Length;
                    a_table1.Rows.Add(startFolder, atotalfile, atotalinsubdirfiles);

                }

                // Runs even when startFolder does not exist; GetDirectories then throws into the
                // catch.
                DirectoryInfo dir = new DirectoryInfo(startFolder);
                DirectoryInfo[] dirs = dir.GetDirectories("*.*", SearchOption.TopDirectoryOnly);

                if (dirs.Count() <= anull) return;

                foreach (System.IO.DirectoryInfo subDir in dirs)
                {
                    string subPath;
                    // Avoids a doubled backslash after a root such as "C:\".
                    if (startFolder.EndsWith(@"\"))
                        subPath = startFolder + subDir.Name;
                    else
                        subPath = startFolder + @"\" + subDir.Name;

                    listDirFiles(subPath);
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// A second scan that checks permissions. Unreadable folders get a row with -1 and -1 and
        /// are not descended into. The third column is the running a_total_file after this folder,
        /// not a subtree count: a root with 2 files and then a subfolder with 3 gives (root, 2, 2)
        /// and (sub, 3, 5).
        /// </summary>
        public void countlistdir(string sFolder)
        {
            try
            {
                if (Directory.Exists(sFolder))
                {

                    DirectoryInfo myDir = new DirectoryInfo(sFolder);

                    a_total_dir += 1;

                    if (Inventory.IsDirectoryReadable(myDir))
                    {
                        // Obtain directory list of specified directory

                        int numfileinfo = myDir.GetFiles("*").Count();
                        a_total_file += numfileinfo;

                        if (sFolder.Length > colWidth)
                            colWidth = sFolder.Length;

                        a_table1.Rows.Add(myDir.FullName, numfileinfo, a_total_file);

                        DirectoryInfo[] dirs = myDir.GetDirectories("*");

                        if (aDebug) Console.WriteLine("Number of directories: {0}", dirs.Length);
                        foreach (DirectoryInfo dir in dirs)
                        {
                            if (Inventory.IsDirectoryReadable(dir))
                            {
                                if (aDebug) Console.WriteLine("The number of files and directories in {0} = {1}", dir, dir.GetFileSystemInfos("*").Length);
                            }
                            countlistdir(dir.FullName);
                        }
                    }
                    else
                    {
                        a_table1.Rows.Add(sFolder, -1, -1);

                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("The process failed: {0}", ex.ToString());
            }

        }

        /// <summary>
        /// Decides from the folder's Windows access rules, explicit and inherited. The first rule
        /// that includes Read and whose identity passes principal.IsInRole gives the answer: true
        /// for Allow, false for Deny. No such rule, or any exception while reading the rules, gives
        /// false.
        /// </summary>
        public static bool IsDirectoryReadable(DirectoryInfo dInfo)
        {
            try
            {
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                foreach (FileSystemAccessRule rule in dSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    if (principal.IsInRole((SecurityIdentifier)rule.IdentityReference))
                    {
                        if ((FileSystemRights.Read & rule.FileSystemRights) == FileSystemRights.Read)
                        {
                            if (rule.AccessControlType == AccessControlType.Allow)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Returns the file's whole text, or an empty string when the file does not exist.
        /// </summary>
        static string GetFileText(string name)
        {
            string fileContents = String.Empty;

            // If the file exists, read all of its text.
            if (System.IO.File.Exists(name))
            {
                fileContents = System.IO.File.ReadAllText(name);
            }
            return fileContents;
        }
    }

}
