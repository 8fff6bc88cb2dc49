// Stand-in for System.Data.OleDb.OleDbConnection (Jet and SQL Server OLE DB providers), which Mono
// does not implement. It opens an SQLite file through Mono.Data.Sqlite instead:
//   - a Jet string (Data Source=<file>.mdb/.dat, no Initial Catalog) opens the SQLite file at that
//     path, which must exist (ADOX.CatalogClass.Create makes one);
//   - a SQL Server string (Initial Catalog=X or Database=X) opens <dir>/X.db, created when missing,
//     where <dir> is the PROGRAM_SQLITE_DIR environment variable, else the appSettings key
//     "SqliteDir", else the application base directory. There, sysdatabases lists the folder's
//     catalogs and CREATE DATABASE [X] (see OleDbCommand) makes <dir>/X.db. The folder's logins,
//     which SQLite lacks, are rows of its master.db (see OleDbSql.TranslateProcedures).
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private string m_ConnectionString;
        private SqliteConnection m_Inner;

        static OleDbConnection()
        {
            OleDbSql.RegisterFunctions();
        }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            m_ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return m_Inner; }
        }

        public override string ConnectionString
        {
            get { return m_ConnectionString ?? string.Empty; }
            set { m_ConnectionString = value; }
        }

        public override string Database
        {
            get { return Path.GetFileNameWithoutExtension(DataSource); }
        }

        /// <summary>The SQLite file this connection string stands for.</summary>
        public override string DataSource
        {
            get
            {
                bool isCatalog;
                return GetFilePath(ConnectionString, out isCatalog);
            }
        }

        public override string ServerVersion
        {
            get { return m_Inner == null ? string.Empty : m_Inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return m_Inner == null ? ConnectionState.Closed : m_Inner.State; }
        }

        public override void Open()
        {
            bool isCatalog;
            string file = GetFilePath(ConnectionString, out isCatalog);
            if (m_Inner == null)
            {
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                builder.DataSource = file;
                builder.FailIfMissing = !isCatalog;
                m_Inner = new SqliteConnection(builder.ToString());
            }
            m_Inner.Open();
            using (SqliteCommand command = m_Inner.CreateCommand())
            {
                command.CommandText = OleDbSql.CatalogViews;
                command.ExecuteNonQuery();
                // sysdatabases: the catalogs (*.db files) in this catalog's folder, each in status 0 (online).
                command.CommandText = "DROP TABLE IF EXISTS temp.sysdatabases; CREATE TEMP TABLE sysdatabases (name TEXT, status INTEGER DEFAULT 0)";
                command.ExecuteNonQuery();
                if (isCatalog)
                {
                    foreach (string catalog in Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(file)), "*.db"))
                    {
                        AddCatalog(Path.GetFileNameWithoutExtension(catalog));
                    }
                }
            }
        }

        /// <summary>
        /// The catalog folder's master.db (its logins, see OleDbSql.TranslateProcedures), attached as
        /// "master" once per open connection; a connection to master itself holds them in main.
        /// </summary>
        internal void AttachMaster()
        {
            bool isMaster = string.Equals(Database, "master", StringComparison.OrdinalIgnoreCase);
            using (SqliteCommand command = m_Inner.CreateCommand())
            {
                command.CommandText = "SELECT count(1) FROM pragma_database_list WHERE name = 'master'";
                if (!isMaster && Convert.ToInt64(command.ExecuteScalar()) == 0)
                {
                    command.CommandText = "ATTACH DATABASE ? AS master";
                    command.Parameters.Add(new SqliteParameter { Value = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DataSource)), "master.db") });
                    command.ExecuteNonQuery();
                    command.Parameters.Clear();
                }
                command.CommandText = isMaster ? OleDbSql.MasterTables.Replace("master.", "main.") : OleDbSql.MasterTables;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>CREATE DATABASE: a new empty catalog file beside this one.</summary>
        internal void CreateCatalog(string name)
        {
            string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DataSource)), name + ".db");
            if (File.Exists(file))
            {
                throw new InvalidOperationException("Database '" + name + "' already exists.");
            }
            SqliteConnection.CreateFile(file);
            AddCatalog(name);
        }

        private void AddCatalog(string name)
        {
            using (SqliteCommand command = m_Inner.CreateCommand())
            {
                command.CommandText = "INSERT INTO temp.sysdatabases (name) VALUES (?)";
                command.Parameters.Add(new SqliteParameter { Value = name });
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Whether a declared column type is SQL Server's row version (timestamp, rowversion).</summary>
        internal static bool IsRowVersionType(string declared)
        {
            declared = (declared ?? string.Empty).Trim();
            return string.Equals(declared, "timestamp", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(declared, "rowversion", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// SQL Server raises a row-version column (timestamp, rowversion) from one database-wide
        /// counter on each insert and update of its row; SQLite has no such type. Run after each
        /// CREATE or ALTER TABLE: each table with such a column gets two triggers that do it, over the
        /// counter in the table sqlitedbts (named sqlite... so that the catalog answers leave it out),
        /// and its rows without a value get one, as SQL Server gives them when the column is added.
        /// The triggers of a renamed table are made again under its name.
        /// </summary>
        internal void KeepRowVersions(SqliteTransaction transaction)
        {
            List<string[]> stale = new List<string[]>();
            List<string[]> wanted = new List<string[]>();
            using (SqliteCommand command = m_Inner.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = "SELECT name, NULL FROM main.sqlite_master WHERE type = 'trigger' AND name LIKE 'rowversion!_%' ESCAPE '!' "
                                      + "AND name NOT IN ('rowversion_insert_' || tbl_name, 'rowversion_update_' || tbl_name); "
                                      + "SELECT m.name, p.name FROM main.sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' "
                                      + "AND lower(trim(p.type)) IN ('timestamp', 'rowversion') AND NOT EXISTS (SELECT 1 FROM main.sqlite_master t "
                                      + "WHERE t.type = 'trigger' AND t.tbl_name = m.name AND t.name = 'rowversion_insert_' || m.name)";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    foreach (List<string[]> list in new[] { stale, wanted })
                    {
                        while (reader.Read())
                        {
                            list.Add(new[] { reader.GetString(0), reader.IsDBNull(1) ? null : reader.GetString(1) });
                        }
                        reader.NextResult();
                    }
                }
                if (stale.Count + wanted.Count == 0)
                {
                    return;
                }
                System.Text.StringBuilder sql = new System.Text.StringBuilder(
                    "CREATE TABLE IF NOT EXISTS sqlitedbts (dbts INTEGER); INSERT INTO sqlitedbts SELECT 0 WHERE NOT EXISTS (SELECT 1 FROM sqlitedbts);");
                foreach (string[] trigger in stale)
                {
                    sql.AppendFormat("DROP TRIGGER \"{0}\";", trigger[0]);
                }
                foreach (string[] column in wanted)
                {
                    foreach (string verb in new[] { "insert", "update" })
                    {
                        sql.AppendFormat("CREATE TRIGGER \"rowversion_{0}_{1}\" AFTER {0} ON \"{1}\" BEGIN UPDATE sqlitedbts SET dbts = dbts + 1; "
                                         + "UPDATE \"{1}\" SET \"{2}\" = (SELECT dbts FROM sqlitedbts) WHERE rowid = NEW.rowid; END;", verb, column[0], column[1]);
                    }
                    sql.AppendFormat("UPDATE \"{0}\" SET \"{1}\" = NULL WHERE \"{1}\" IS NULL;", column[0], column[1]);
                }
                command.CommandText = sql.ToString();
                command.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            if (m_Inner != null)
            {
                m_Inner.Close();
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("ChangeDatabase");
        }

        /// <summary>Answers Tables, Columns, Primary_Keys and Provider_Types from the SQLite catalog.</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            return OleDbSchemaTables.Get(m_Inner, schema, restrictions);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // SQLite knows only a deferred (ReadCommitted here) and an immediate (Serializable) start.
            IsolationLevel level = isolationLevel == IsolationLevel.Serializable ? IsolationLevel.Serializable : IsolationLevel.ReadCommitted;
            return new OleDbTransaction(this, m_Inner.BeginTransaction(level), isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            OleDbCommand command = new OleDbCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_Inner != null)
            {
                m_Inner.Dispose();
                m_Inner = null;
            }
            base.Dispose(disposing);
        }

        private static string GetFilePath(string connectionString, out bool isCatalog)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            string catalog = GetValue(builder, "Initial Catalog");
            if (catalog.Length == 0)
            {
                catalog = GetValue(builder, "Database");
            }
            isCatalog = catalog.Length > 0;
            if (isCatalog)
            {
                string folder = Environment.GetEnvironmentVariable("PROGRAM_SQLITE_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = ConfigurationManager.AppSettings["SqliteDir"];
                }
                if (string.IsNullOrEmpty(folder))
                {
                    folder = AppDomain.CurrentDomain.BaseDirectory;
                }
                return Path.Combine(folder, catalog + ".db");
            }
            string file = GetValue(builder, "Data Source");
            if (Path.DirectorySeparatorChar == '/')
            {
                file = file.Replace('\\', '/');
            }
            return file;
        }

        private static string GetValue(DbConnectionStringBuilder builder, string key)
        {
            object value;
            return builder.TryGetValue(key, out value) && value != null ? value.ToString().Trim() : string.Empty;
        }
    }
}
