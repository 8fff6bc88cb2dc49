/*
 * Abstract base for data entities that copy values between an ADO.NET DataRow and typed fields.
 * Derived classes must implement RowToObject and may override ObjectToRow. Each entity also
 * carries a key array, a string ID and its own error manager. The error manager is excluded from
 * serialization, and BinaryFormatter runs no field initializers, so on a deserialized entity that
 * field is null.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 实体基类
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class CBaseEntity
    {
        private string m_id;
        /// <summary>
        /// 主键值
        /// </summary>
        protected object[] m_Keys;
        //错误处理管理器
        [NonSerialized]
        protected ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        /// <summary>记录状态 m_rec_state: 正常, 已删除</summary>
        public const int RecStatusNormal = 0;
        public const int RecStatusDelete = 1;
        /// <summary>序列号的默认宽度</summary>
        public const int DefaultLenght = 6;

        public CBaseEntity()
        {
        }

        /// <summary>
        /// 从数据行中读取对象
        /// </summary>
        public abstract bool RowToObject(DataRow ADataRow);

        public virtual object[] Keys
        {
            get { return m_Keys; }
            set { m_Keys = value; }
        }

        public string ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// 将对象写入数据行
        /// </summary>
        public virtual bool ObjectToRow(ref DataRow ADataRow)
        {
            // The base version leaves the row untouched, and a false result means nothing was
            // written.
            return false;
        }
    }
}
