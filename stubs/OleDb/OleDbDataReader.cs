// Stand-in for System.Data.OleDb.OleDbDataReader, which Mono does not implement: the rows of a
// Mono.Data.Sqlite reader, handed on as they are except a row-version column (declared timestamp
// or rowversion, see OleDbConnection.KeepRowVersions), which SQL Server reads as 8 bytes, the
// counter's value with its highest byte first; SQLite keeps the number, which "(m_time + 0)",
// max() and comparisons with a number read.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader m_Inner;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            m_Inner = inner;
        }

        private bool IsRowVersion(int ordinal)
        {
            return OleDbConnection.IsRowVersionType(m_Inner.GetDataTypeName(ordinal));
        }

        public override object GetValue(int ordinal)
        {
            if (!IsRowVersion(ordinal) || m_Inner.IsDBNull(ordinal))
            {
                return m_Inner.GetValue(ordinal);
            }
            byte[] bytes = BitConverter.GetBytes(m_Inner.GetInt64(ordinal));
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override Type GetFieldType(int ordinal)
        {
            return IsRowVersion(ordinal) ? typeof(byte[]) : m_Inner.GetFieldType(ordinal);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            if (!IsRowVersion(ordinal))
            {
                return m_Inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
            }
            byte[] bytes = (byte[])GetValue(ordinal);
            if (buffer == null)
            {
                return bytes.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, bytes.Length - dataOffset));
            Array.Copy(bytes, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return m_Inner.Depth; } }
        public override int FieldCount { get { return m_Inner.FieldCount; } }
        public override bool HasRows { get { return m_Inner.HasRows; } }
        public override bool IsClosed { get { return m_Inner.IsClosed; } }
        public override int RecordsAffected { get { return m_Inner.RecordsAffected; } }
        public override void Close() { m_Inner.Close(); }
        public override DataTable GetSchemaTable() { return m_Inner.GetSchemaTable(); }
        public override bool NextResult() { return m_Inner.NextResult(); }
        public override bool Read() { return m_Inner.Read(); }
        public override bool GetBoolean(int ordinal) { return m_Inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return m_Inner.GetByte(ordinal); }
        public override char GetChar(int ordinal) { return m_Inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return m_Inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        /// <summary>
        /// Gives the column type as declared in the SQLite table, such as timestamp or
        /// nvarchar(50), where the OLE DB reader gives DBTYPE names such as DBTYPE_WVARCHAR.
        /// </summary>
        public override string GetDataTypeName(int ordinal) { return m_Inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return m_Inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return m_Inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return m_Inner.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override float GetFloat(int ordinal) { return m_Inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return m_Inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return m_Inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return m_Inner.GetInt32(ordinal); }
        /// <summary>
        /// On a row-version column this still reads the counter as a number through SQLite, while
        /// GetValue, GetFieldType and GetBytes here treat it as 8 bytes, the only form the OLE DB
        /// reader has for such a column.
        /// </summary>
        public override long GetInt64(int ordinal) { return m_Inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return m_Inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return m_Inner.GetOrdinal(name); }
        public override string GetString(int ordinal) { return m_Inner.GetString(ordinal); }
        public override bool IsDBNull(int ordinal) { return m_Inner.IsDBNull(ordinal); }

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
