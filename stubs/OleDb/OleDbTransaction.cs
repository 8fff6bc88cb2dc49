// Stand-in for System.Data.OleDb.OleDbTransaction, which Mono does not implement: a transaction
// on the SQLite connection behind an OleDbConnection.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbTransaction : DbTransaction
    {
        private readonly OleDbConnection m_Connection;
        private readonly SqliteTransaction m_Inner;
        private readonly IsolationLevel m_IsolationLevel;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            m_Connection = connection;
            m_Inner = inner;
            m_IsolationLevel = isolationLevel;
        }

        internal SqliteTransaction Inner
        {
            get { return m_Inner; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return m_IsolationLevel; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
        }

        public override void Commit()
        {
            m_Inner.Commit();
        }

        public override void Rollback()
        {
            m_Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
