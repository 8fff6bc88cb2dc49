/*
 * Adapts an ADO.NET DataColumn to IClientDataColumn. Name reads and writes the wrapped column's
 * ColumnName directly, while Caption is held only in this object and starts empty.
 */
using System.Data;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 客户端数据列类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CClientDataColumn : IClientDataColumn
    {
        private DataColumn m_Column = null;
        private string m_Caption = string.Empty;
        /// <summary>
        /// The private constructor makes callers supply the column that Name depends on.
        /// </summary>
        private CClientDataColumn()
        {
        }
        public CClientDataColumn(DataColumn AColumn)
        {
            m_Column = AColumn;
        }

        /// <summary>
        /// 数据列名
        /// </summary>
        public string Name
        {
            get { return m_Column.ColumnName; }
            set { m_Column.ColumnName = value; }
        }

        /// <summary>
        /// 数据列标题
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }
    }
}
