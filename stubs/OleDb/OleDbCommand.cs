// Stand-in for System.Data.OleDb.OleDbCommand, which Mono does not implement. Each execution
// hands the command text, after OleDbSql.Translate, and its parameters to a Mono.Data.Sqlite
// command on the connection's SQLite file. Positional '?' parameters bind in order.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        // CREATE DATABASE [name] ... (T-SQL) makes a new catalog file; SQLite has no such statement.
        private static readonly Regex s_CreateDatabase = new Regex(@"^\s*create\s+database\s+\[((?:[^\]]|\]\])+)\]", RegexOptions.IgnoreCase);
        // After these the row-version columns are kept (OleDbConnection.KeepRowVersions).
        private static readonly Regex s_TableChange = new Regex(@"\b(create|alter)\s+table\b|\bsp_rename\b", RegexOptions.IgnoreCase);

        private OleDbConnection m_Connection;
        private OleDbTransaction m_Transaction;
        private readonly OleDbParameterCollection m_Parameters = new OleDbParameterCollection();
        private string m_CommandText = string.Empty;
        private int m_CommandTimeout = 30;
        private CommandType m_CommandType = CommandType.Text;
        private UpdateRowSource m_UpdatedRowSource = UpdateRowSource.Both;

        public override string CommandText
        {
            get { return m_CommandText; }
            set { m_CommandText = value ?? string.Empty; }
        }

        public override int CommandTimeout
        {
            get { return m_CommandTimeout; }
            // Any value is stored here, negative ones too, while the real OleDbCommand throws
            // ArgumentException for a negative timeout.
            set { m_CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return m_CommandType; }
            // The value is only stored: execution here always runs the text as given, while the
            // real class treats StoredProcedure and TableDirect differently.
            set { m_CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return m_UpdatedRowSource; }
            set { m_UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set { m_Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return m_Transaction; }
            set { m_Transaction = (OleDbTransaction)value; }
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery()
        {
            Match createDatabase = s_CreateDatabase.Match(m_CommandText);
            if (createDatabase.Success && m_Connection != null && m_Connection.State == ConnectionState.Open)
            {
                m_Connection.CreateCatalog(createDatabase.Groups[1].Value.Replace("]]", "]"));
                return -1;
            }
            using (SqliteCommand command = CreateSqliteCommand())
            {
                int result = command.ExecuteNonQuery();
                if (s_TableChange.IsMatch(m_CommandText))
                {
                    m_Connection.KeepRowVersions(command.Transaction);
                }
                return result;
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return command.ExecuteScalar();
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new OleDbDataReader(CreateSqliteCommand().ExecuteReader(behavior));
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        private SqliteCommand CreateSqliteCommand()
        {
            if (m_Connection == null || m_Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The command needs an open connection.");
            }
            string text = OleDbSql.TranslateProcedures(OleDbSql.Translate(m_CommandText), m_Connection.Database);
            if (Regex.IsMatch(text, @"\bmaster\.", RegexOptions.IgnoreCase))
            {
                m_Connection.AttachMaster();
            }
            SqliteCommand command = m_Connection.Inner.CreateCommand();
            command.CommandText = text;
            command.CommandTimeout = m_CommandTimeout;
            if (m_Transaction != null)
            {
                command.Transaction = m_Transaction.Inner;
            }
            // Names are handed on only to text that has no '?' (e.g. "@name" forms); otherwise the
            // values bind by position, as OLE DB binds them.
            bool named = m_CommandText.IndexOf('?') < 0;
            foreach (OleDbParameter parameter in m_Parameters)
            {
                SqliteParameter sqliteParameter = new SqliteParameter();
                if (named && !string.IsNullOrEmpty(parameter.ParameterName))
                {
                    sqliteParameter.ParameterName = parameter.ParameterName;
                }
                // OLE DB converts a DateTime sent as text itself; SQLite is given it as a date.
                sqliteParameter.DbType = parameter.Value is DateTime ? DbType.DateTime : parameter.DbType;
                // Each parameter is sent as input and nothing is read back, so output and
                // return-value parameters are never filled, unlike the real class.
                sqliteParameter.Value = parameter.Value;
                command.Parameters.Add(sqliteParameter);
            }
            return command;
        }
    }

    /// <summary>Stand-in for System.Data.OleDb.OleDbParameterCollection: a plain list of OleDbParameter.</summary>
    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> m_Items = new List<OleDbParameter>();

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)m_Items).SyncRoot; }
        }

        public override int Add(object value)
        {
            m_Items.Add((OleDbParameter)value);
            return m_Items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            m_Items.Clear();
        }

        public override bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_Items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return m_Items.IndexOf(value as OleDbParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return m_Items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_Items.Insert(index, (OleDbParameter)value);
        }

        public override void Remove(object value)
        {
            m_Items.Remove((OleDbParameter)value);
        }

        public override void RemoveAt(int index)
        {
            m_Items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            m_Items.RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_Items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return m_Items[IndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_Items[index] = (OleDbParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            m_Items[IndexOf(parameterName)] = (OleDbParameter)value;
        }
    }
}
