// Stand-in for Finisar.SQLite, which no registry serves: only the members that Inventory calls,
// handed on to Mono.Data.Sqlite.
using System.Data;
using Mono.Data.Sqlite;

namespace Finisar.SQLite
{
    public class SQLiteConnection
    {
        internal SqliteConnection aCon;

        public SQLiteConnection(string connectionString)
        {
            aCon = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            aCon.Open();
        }

        public void Close()
        {
            aCon.Close();
        }

        public SQLiteCommand CreateCommand()
        {
            return new SQLiteCommand(aCon.CreateCommand());
        }
    }

    public class SQLiteCommand
    {
        private SqliteCommand aCmd;

        internal SQLiteCommand(SqliteCommand cmd)
        {
            aCmd = cmd;
        }

        /// <summary>
        /// CommandText and CommandType have only setters here, unlike the Finisar.SQLite command,
        /// whose properties can also be read.
        /// </summary>
        public string CommandText
        {
            set { aCmd.CommandText = value; }
        }

        public CommandType CommandType
        {
            set { aCmd.CommandType = value; }
        }

        public object ExecuteScalar()
        {
            return aCmd.ExecuteScalar();
        }
    }

    public class SQLiteDataAdapter
    {
        private SqliteDataAdapter aAdapter;

        public SQLiteDataAdapter(string commandText, SQLiteConnection connection)
        {
            aAdapter = new SqliteDataAdapter(commandText, connection.aCon);
        }

        public int Fill(DataSet dataSet)
        {
            return aAdapter.Fill(dataSet);
        }
    }
}
