/*
 * Turns an ExDataSet into one byte array and reads such an array back into tables. The array
 * starts with a header: a 4-byte header size, an 8-byte total size, a 4-byte table count, a name
 * block, and one 8-byte length per table. The bytes of each table follow, back to back, with
 * numbers in the machine's byte order through BitConverter. DataPack fills the DataStruct field as
 * it writes, and lngDataUnPack refills it as it reads. lngDataUnPack checks each stored length
 * against the array before copying and returns 1 on success or -1 on any failure. Because
 * DataStruct is an instance field, concurrent calls on one instance share it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Remoting.Contexts;


namespace quaveTia.Common.Data
{
    /// <summary>
    /// 描述数据包中的数据集、数据表集信息;
    /// </summary>
    [Serializable]
    struct DataSetPackerStruct
    {
        private int m_PackerHeaderSize;//packer头长度
        private long m_PackerSize;//packer总长度
        private int m_TableCount;//表个数
        private Byte[] m_DataSetName;//数据集名称
        private Byte[] m_bytTableSize;//表长度数据集合

        /// <summary>
        /// packer头长度
        /// </summary>
        public int PackerHeaderSize
        {
            get { return m_PackerHeaderSize; }
            set { m_PackerHeaderSize = value; }
        }
        /// <summary>
        /// packer总长度
        /// </summary>
        public long PackerSize
        {
            get { return m_PackerSize; }
            set { m_PackerSize = value; }
        }
        /// <summary>
        ///  表个数
        /// </summary>
        public int TableCount
        {
            get { return m_TableCount; }
            set { m_TableCount = value; }
        }
        /// <summary>
        /// 数据集名称
        /// </summary>
        public Byte[] DataSetName
        {
            get { return m_DataSetName; }
            set { m_DataSetName = value; }
        }
        /// <summary>
        /// 表长度数据集合
        /// </summary>
        public Byte[] TableSize
        {
            get { return m_bytTableSize; }
            set { m_bytTableSize = value; }
        }
    }

    /// <summary>
    /// 把外部的dataset以特定封装代码进行封装。
    /// </summary>
    [Serializable]
    public class DataSetFormater : IDataSetPackerFormatter
    {
        /// <summary>
        /// Each table length takes 8 bytes, because it is written as a long.
        /// </summary>
        private const Byte c_bytTableAddressSize = 8;//数据表地址数据集合长度（固定值）
        /// <summary>
        /// The name length is written as a UInt16 at offset 1 of the name block, right after the
        /// flag byte.
        /// </summary>
        private const Byte c_bytNameHeaderSize = 2;//数据集名称头长度（数据集名称头长度（固定值））	 
        /// <summary>
        /// Every pack or unpack call overwrites this value, so it describes the most recently
        /// handled packet.
        /// </summary>
        private DataSetPackerStruct DataStruct = new DataSetPackerStruct();

        public DataSetFormater() { }

        /// <summary>
        /// 该函数用于将dataset进行封装，以便传输。
        /// </summary>
        /// <param name="p_ExDataSet"></param>
        /// <returns></returns>
        public byte[] DataPack(ref ExDataSet p_ExDataSet, EditState p_EditState)
        {
            long lngTotalTableSize = 0;
            Byte[] bytTempArray = null;
            long lngPacketAddress = 0;
            Byte[] bytDataSetNameArray = null;

            Byte[][] bytTableDataPackArray = null;
            long[] TableSizeArray = null;

            if (p_ExDataSet != null)
            {
                bytTableDataPackArray = new Byte[p_ExDataSet.Tables.Count][];
                DataStruct.PackerHeaderSize = 0;
                DataStruct.PackerSize = 0;
                DataStruct.TableCount = p_ExDataSet.Tables.Count;
                if (!p_ExDataSet.DataSetName.Equals(string.Empty))
                {//数据集非空				 
                    bytDataSetNameArray = Encoding.UTF8.GetBytes(p_ExDataSet.DataSetName);
                    // For the name Orders, the block is 9 bytes: flag 0, the length 6 in two
                    // bytes, then the six UTF-8 bytes.
                    DataStruct.DataSetName = new byte[bytDataSetNameArray.Length + c_bytNameHeaderSize + 1];
                    DataStruct.DataSetName[0] = 0;//用于区分数据名称为null类型（0，表示非空）
                    BitConverter.GetBytes((UInt16)bytDataSetNameArray.Length).CopyTo(DataStruct.DataSetName, 1);
                    Array.Copy(bytDataSetNameArray, 0, DataStruct.DataSetName, 3, bytDataSetNameArray.Length);
                }
                else
                {
                    // An empty name is a single flag byte of 1, with no length field after it.
                    DataStruct.DataSetName = new byte[1];
                    DataStruct.DataSetName[0] = 1;//（1，表示为空）
                }

                TableSizeArray = new long[DataStruct.TableCount];

                //分包逻辑
                ExDataTable tmpExDataTable = new ExDataTable((IDataPackerFormatter)null);
                for (int i = 0; i < DataStruct.TableCount; i++)
                {
                    // A table that is already an ExDataTable is used as it is. Any other table is
                    // copied into a new ExDataTable with CustomCopy and given the same name, so
                    // its bytes can come from Delta or Vdata.
                    if (p_ExDataSet.Tables[i] is ExDataTable)
                    {
                        tmpExDataTable = (ExDataTable)p_ExDataSet.Tables[i];
                    }
                    else
                    {
                        tmpExDataTable = new ExDataTable((IDataPackerFormatter)null);
                        tmpExDataTable.CustomCopy(p_ExDataSet.Tables[i]);
                        tmpExDataTable.TableName = p_ExDataSet.Tables[i].TableName;                        
                    }
                    if (p_EditState == EditState.ds_AllChanged)
                    {
                        bytTableDataPackArray[i] = tmpExDataTable.Delta;
                    }
                    else
                    {
                        bytTableDataPackArray[i] = tmpExDataTable.Vdata;
                    }
                    
                    // Each length is kept both for the header's length list and for the running
                    // total that sizes the packet.
                    TableSizeArray[i] = bytTableDataPackArray[i].Length;

                    lngTotalTableSize += TableSizeArray[i];

                }

                lngPacketAddress = 0;
                // The header is 4 + 8 + 4 bytes, plus the name block, plus 8 bytes per table. With
                // the name Orders and 2 tables that is 16 + 9 + 16 = 41, so the first table starts
                // at offset 41.
                DataStruct.PackerHeaderSize = 4 + 8 + 4 + DataStruct.DataSetName.Length + DataStruct.TableCount * c_bytTableAddressSize;
                DataStruct.PackerSize = DataStruct.PackerHeaderSize + lngTotalTableSize;
                // The array is sized exactly, so every later write has to land inside it.
                bytTempArray = new byte[DataStruct.PackerSize];

                //写入数据包头信息
                BitConverter.GetBytes(DataStruct.PackerHeaderSize).CopyTo(bytTempArray, 0);
                lngPacketAddress += 4;

                // The fixed layout is header size at 0, total size at 4, table count at 12 and the
                // name block from 16. lngDataUnPack reads these same positions.
                BitConverter.GetBytes(DataStruct.PackerSize).CopyTo(bytTempArray, lngPacketAddress);
                lngPacketAddress += 8;

                BitConverter.GetBytes(DataStruct.TableCount).CopyTo(bytTempArray, lngPacketAddress);
                lngPacketAddress += 4;

                //写入数据集名称
                Array.Copy(DataStruct.DataSetName, 0, bytTempArray, lngPacketAddress, DataStruct.DataSetName.Length);
                lngPacketAddress += DataStruct.DataSetName.Length;

                //写入datatable大小
                long lngTableSizeTemp = 0;
                // Lengths are written in table order, and this order must match the order in which
                // the table bytes follow.
                for (int i = 0; i < DataStruct.TableCount; i++)
                {
                    lngTableSizeTemp = TableSizeArray[i];
                    BitConverter.GetBytes(lngTableSizeTemp).CopyTo(bytTempArray, lngPacketAddress);
                    lngPacketAddress += 8;
                }

                //写入数据表信息
                if (p_ExDataSet.Tables.Count > 0)
                {
                    // All table arrays go to CCommonOperation.CustomCopyTo together with the
                    // current offset. With zero tables the call is skipped and the packet is the
                    // header alone.
                    CCommonOperation.CustomCopyTo(bytTableDataPackArray, 0, ref bytTempArray, lngPacketAddress);
                }
            }
            return bytTempArray;
        }

        /// <summary>
        /// 把以封装的dataset的数据包进行解压，重新还原为dataset 
        /// </summary>
        /// <param name="p_DataArr">需要还原的原始数据</param>
        /// <param name="p_ExDataSet">待填充的目标dataset</param>
        /// <returns>描述成功或者失败的标志。</returns>
        public long lngDataUnPack(byte[] p_DataArr, ref ExDataSet p_ExDataSet)
        {
            // This stays -1 unless every step completes, and it becomes 1 only at the end of the
            // try.
            long lngSysHander = -1;
            long lngPacketAddress = 0;
            short shNameSize = 0;
            int intTableAddressArraySize = 0;
            Byte bytIsNullFlag = 0;
            long lngTableSize = 0;//cs public 数据表单长度。
            Byte[] bytTableArray = null;
            LogManagerHelper log = new LogManagerHelper();
            // A null array returns -1 and leaves p_ExDataSet untouched.
            if (p_DataArr != null)
            {
                try
                {
                    // The fixed fields are read from offsets 0, 4 and 12. An array shorter than 17
                    // bytes throws inside the try and ends as -1.
                    DataStruct.PackerHeaderSize = BitConverter.ToInt32(p_DataArr, 0);
                    DataStruct.PackerSize = BitConverter.ToInt64(p_DataArr, 4);
                    DataStruct.TableCount = BitConverter.ToInt32(p_DataArr, 12);
                    bytIsNullFlag = p_DataArr[16];//数据集名称头标志
                    if (bytIsNullFlag == 0)
                    {
                        shNameSize = BitConverter.ToInt16(p_DataArr, 17);
                        // This bound keeps the name copy inside the array. For a 100-byte array,
                        // the name may be at most 100 - 17 - 2 = 81 bytes.
                        if (shNameSize < 0 || shNameSize > p_DataArr.Length - 17 - c_bytNameHeaderSize)
                        {
                            return lngSysHander;
                        }
                        DataStruct.DataSetName = new Byte[shNameSize];
                        Array.Copy(p_DataArr, 17 + c_bytNameHeaderSize, DataStruct.DataSetName, 0, shNameSize);
                        // The dataset's name is set before any table is read, so a later failure
                        // still leaves the new name in place.
                        p_ExDataSet.DataSetName = Encoding.UTF8.GetString(DataStruct.DataSetName);
                        shNameSize += 3;//数据集名称头标志1+ 数据集名称长度头2
                    }
                    else
                    {
                        shNameSize = 1;
                    }
                    // The table count is bounded so that its 8-byte lengths fit after the name
                    // block. For example, 100 bytes with a 9-byte name block allow at most (100 -
                    // 16 - 9) / 8 = 9 tables.
                    if (DataStruct.TableCount < 0 || DataStruct.TableCount > (p_DataArr.Length - 16 - shNameSize) / c_bytTableAddressSize)
                    {
                        return lngSysHander;
                    }
                    intTableAddressArraySize = DataStruct.TableCount * 8;
                    DataStruct.TableSize = new Byte[intTableAddressArraySize];
                    Array.Copy(p_DataArr, 16 + shNameSize, DataStruct.TableSize, 0, intTableAddressArraySize);
                    if (DataStruct.PackerHeaderSize < 0 || DataStruct.PackerHeaderSize > p_DataArr.Length)
                    {
                        return lngSysHander;
                    }
                    // Table bytes are read from the stored header size, not from the end of the
                    // length list just copied.
                    lngPacketAddress = DataStruct.PackerHeaderSize;
                    for (int i = 0; i < DataStruct.TableCount; i++)
                    {
                        ExDataTable tmpTable = new ExDataTable((IDataPackerFormatter)null);
                        // The length of table i sits at byte i * 8 of the copied length list.
                        lngTableSize = BitConverter.ToInt64(DataStruct.TableSize, i * (int)c_bytTableAddressSize);
                        // A length that is negative or runs past the end of the array stops the
                        // unpack with -1.
                        if (lngTableSize < 0 || lngTableSize > p_DataArr.Length - lngPacketAddress)
                        {
                            return lngSysHander;
                        }
                        bytTableArray = new Byte[lngTableSize];
                        Array.Copy(p_DataArr, lngPacketAddress, bytTableArray, 0, lngTableSize);
                        // The bytes are always assigned through Vdata, whether Delta or Vdata
                        // produced them when the packet was built.
                        tmpTable.Vdata = bytTableArray;
                        // Tables are added as they are read, so a failure partway returns -1 with
                        // the earlier tables already in p_ExDataSet.
                        p_ExDataSet.Tables.Add(tmpTable);
                        lngPacketAddress += lngTableSize;
                    }
                    lngSysHander = 1;
                }
                catch (Exception)
                {
                    // Any exception, whether from reading the array or from ExDataTable, is caught
                    // and reported as -1.
                    lngSysHander = -1;
                }
            }

            return lngSysHander;
        }

    }
}
