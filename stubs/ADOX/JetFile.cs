// Helper of the ADOX and JRO stand-ins (COM ADOX/JRO over the Jet engine): a Jet connection
// string's Data Source stands for an SQLite file at that path, opened through Mono.Data.Sqlite.
using System;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace ADOX
{
    internal static class JetFile
    {
        /// <summary>
        /// Only Data Source is read; Provider, a database password and the other Jet keywords of
        /// the string are ignored.
        /// </summary>
        internal static string PathOf(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object value;
            string file = builder.TryGetValue("Data Source", out value) && value != null ? value.ToString().Trim() : string.Empty;
            return Path.DirectorySeparatorChar == '/' ? file.Replace('\\', '/') : file;
        }

        internal static SqliteConnection Open(string connectionString, bool mustExist)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = PathOf(connectionString);
            builder.FailIfMissing = mustExist;
            SqliteConnection connection = new SqliteConnection(builder.ToString());
            connection.Open();
            return connection;
        }

        internal static void Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (object value in values)
                {
                    command.Parameters.Add(new SqliteParameter { Value = value });
                }
                command.ExecuteNonQuery();
            }
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
