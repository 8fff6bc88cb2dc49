using System;

namespace quaveTia.Common.Data
{
    /// <summary>
    /// 包结构体，用于描述包格式的基本结构
    /// </summary>
    [Serializable]
    internal struct DataPackerStruct
    {
        /// <summary>
        /// Packer head size
        /// </summary>
        private int m_uintPackerHeaderSize;
        /// <summary>
        /// get or set the Packer head size
        /// </summary>
        public int PackerHeaderSize
        {
            // Setters accept any value, including negative sizes and counts; nothing here checks
            // them against each other.
            get { return m_uintPackerHeaderSize; }
            set { m_uintPackerHeaderSize = value; }
        }
        
        /// <summary>
        /// Packer size
        /// </summary>
        private long m_ulngPackerSize;
        /// <summary>
        /// get or set the Packer size
        /// </summary>
        public long PackerSize
        {
            get { return m_ulngPackerSize; }
            set { m_ulngPackerSize = value; }
        }
        

        /// <summary>
        /// Number of fields
        /// </summary>
        private int m_intFieldsCount;
        /// <summary>
        /// get or set the number of fields
        /// </summary>
        public int FieldsCount
        {
            get { return m_intFieldsCount; }
            set { m_intFieldsCount = value; }
        }
        
        /// <summary>
        /// Number of rows
        /// </summary>
        private int m_intRowCount;
        /// <summary>
        /// get or set the number of rows
        /// </summary>
        public int RowCount
        {
            get { return m_intRowCount; }
            set { m_intRowCount = value; }
        }
        
        /// <summary>
        /// Fields types
        /// </summary>
        private byte[] m_bytFieldsType;
        /// <summary>
        /// get or set the fields types
        /// </summary>
        public byte[] FieldsType
        {
            // Only the array reference is stored; copies of this struct share the same arrays, so
            // changing their bytes shows through every copy. A default instance has null arrays.
            get { return m_bytFieldsType; }
            set { m_bytFieldsType = value; }
        }

        /// <summary>
        /// Fields name
        /// </summary>
        private byte[] m_bytFieldsName;
        /// <summary>
        /// get or set the Fields name
        /// </summary>
        public byte[] FieldsName
        {
            get { return m_bytFieldsName; }
            set { m_bytFieldsName = value; }
        }

        /// <summary>
        /// 表名
        /// </summary>
        private byte[] m_TableName;
        /// <summary>
        /// get or set the name of table
        /// </summary>
        public byte[] TableName
        {
            get { return m_TableName; }
            set { m_TableName = value; }
        }

        /// <summary>
        /// 附加数据
        /// Attach data
        /// </summary>
        private byte[] m_AttachData;
        /// <summary>
        /// get or set the 附加数据
        /// Attach data
        /// </summary>
        public byte[] AttachData
        {
            get { return m_AttachData; }
            set { m_AttachData = value; }
        }

    }
}
