// Stand-in for System.Data.OleDb.OleDbParameter, which Mono does not implement: it carries the
// value, type and binding of one parameter to OleDbCommand, which hands it on to SQLite. A type
// that was never set follows the value, as OLE DB infers it.
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbParameter : DbParameter
    {
        private DbType m_DbType;
        private bool m_IsDbTypeSet;
        private ParameterDirection m_Direction = ParameterDirection.Input;
        private DataRowVersion m_SourceVersion = DataRowVersion.Current;
        private string m_ParameterName = string.Empty;
        private string m_SourceColumn = string.Empty;

        public override DbType DbType
        {
            get
            {
                if (m_IsDbTypeSet)
                {
                    return m_DbType;
                }
                object value = Value;
                if (value == null || value is DBNull)
                {
                    return DbType.Object;
                }
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.Boolean: return DbType.Boolean;
                    case TypeCode.Byte: return DbType.Byte;
                    case TypeCode.SByte: return DbType.SByte;
                    case TypeCode.Int16: return DbType.Int16;
                    case TypeCode.UInt16: return DbType.UInt16;
                    case TypeCode.Int32: return DbType.Int32;
                    case TypeCode.UInt32: return DbType.UInt32;
                    case TypeCode.Int64: return DbType.Int64;
                    case TypeCode.UInt64: return DbType.UInt64;
                    case TypeCode.Single: return DbType.Single;
                    case TypeCode.Double: return DbType.Double;
                    case TypeCode.Decimal: return DbType.Decimal;
                    case TypeCode.DateTime: return DbType.DateTime;
                    case TypeCode.String: return DbType.String;
                }
                if (value is byte[])
                {
                    return DbType.Binary;
                }
                // A value of any other type, a TimeSpan for one, gives Object here, where the OLE
                // DB parameter infers a time type for it.
                return value is Guid ? DbType.Guid : DbType.Object;
            }
            set
            {
                m_DbType = value;
                m_IsDbTypeSet = true;
            }
        }

        public override ParameterDirection Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return m_ParameterName; }
            set { m_ParameterName = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return m_SourceColumn; }
            set { m_SourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion
        {
            get { return m_SourceVersion; }
            set { m_SourceVersion = value; }
        }

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            m_IsDbTypeSet = false;
        }
    }
}
