/*
 * Holds an ordered list of data parameters and converts it to and from a packed table with one row
 * per parameter: name, database type name, value type name and serialized value. SetData rebuilds
 * a list from such a packet by letting CExDataParameter read each row, and GetDataPacker produces
 * the packet, so the two are inverse steps used wherever parameters travel as byte arrays. A
 * lookup by position returns null instead of failing, and a lookup by name returns the first
 * match.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common.Data;



namespace quaveTia.Common
{
    /// <summary>
    /// 数据参数列表
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDataParameterList : CBaseList, IDataParameterList, IDataSerialize
    {
        #region 构造和析构
        public CDataParameterList()
            : base()
        { 

        }
        #endregion

        #region 私有方法


        /// <summary>
        /// 创建表格结构
        /// </summary>
        /// <returns></returns>
        private ExDataTable CreateTableSchema()
        {
            // These column names must match the ones GetDataPacker writes into each row.
            ExDataTable ATable = new ExDataTable();
            ATable.Columns.Add("m_ParameterName", typeof(string));
            ATable.Columns.Add("m_DbTypeName", typeof(string));
            ATable.Columns.Add("m_valuetypename", typeof(string));
            ATable.Columns.Add("m_Data", typeof(byte[]));
            return ATable;
        }
        #endregion




        /// <summary>
        /// 通过Byte数组获取对象
        /// </summary>
        /// <param name="AData">Byte数组</param>
        /// <returns>对象</returns>
        public static IDataParameterList SetData(byte[] AData)
        {
            // Always returns a list, never null: a null packet or one without rows gives an empty
            // list. Each row becomes a new CExDataParameter filled by RowToObject, in row order.
            IDataParameterList AList = new CDataParameterList();
            if (AData != null)
            {
                ExDataTable ATable = ExDataTable.SetData(AData);
                if (ATable != null && ATable.Rows.Count > 0)
                {
                    foreach (DataRow ARow in ATable.Rows)
                    {
                        CExDataParameter AddParam = new CExDataParameter();
                        AddParam.RowToObject(ARow);
                        AList.Add(AddParam);
                    }
                }
            }
            return AList;
        }

        /// <summary>
        /// 获取打包好的数据包
        /// </summary>
        /// <returns>打包好的数据包</returns>
        public byte[] GetDataPacker()
        {
            // Returns null rather than an empty packet when the list has no items. Every item is
            // cast to CExDataParameter, so any other IExDataParameter implementation in the list
            // makes the cast throw. AcceptChanges runs before packing so the rows go out as
            // unchanged rather than added.
            byte[] AData = null;
            if (Count > 0)
            {
                ExDataTable ATable = CreateTableSchema();
                foreach (CExDataParameter AParameter in this)
                {
                    DataRow ARow = ATable.NewRow();
                    ARow["m_ParameterName"] = AParameter.ParameterName;
                    ARow["m_DbTypeName"] = AParameter.DbTypeName;
                    ARow["m_valuetypename"] = AParameter.ValueTypeName;
                    ARow["m_Data"] = AParameter.ToBytes();
                    ATable.Rows.Add(ARow);
                }
                ATable.AcceptChanges();
                AData = ATable.Vdata;
            }
            return AData;
        }


        #region IDataParameterList 成员

        /// <summary>
        /// 获取一个参数
        /// </summary>
        /// <param name="AIndex">序号</param>
        /// <returns>参数</returns>
        public IExDataParameter this[int AIndex]
        {
            get
            {
                IExDataParameter AParameter = null;
                // An index outside 0..Count-1 yields null instead of an exception.
                if (AIndex >= 0 && AIndex < Count)
                {
                    AParameter = (IExDataParameter)base[AIndex];
                }
                return AParameter;
            }
        }

        /// <summary>
        /// 根据参数名称获取一个参数
        /// </summary>
        /// <param name="AParameterName">参数名称</param>
        /// <returns>数据参数</returns>
        public IExDataParameter GetParameter(string AParameterName)
        {
            // Linear scan for the first parameter whose name matches by CCommonOperation.SameText;
            // null when none matches.
            IExDataParameter AParameter = null;
            foreach (IExDataParameter AItem in m_List)
            {
                if (quaveTia.Common.CCommonOperation.SameText(AItem.ParameterName, AParameterName))
                {
                    AParameter = AItem;
                    break;
                }
            }
            return AParameter;
        }


        #endregion

        #region IDataParameterList 成员


        public int Add(IExDataParameter AParameter)
        {
            return base.Add(AParameter);
        }

        public void Remove(IExDataParameter AParameter)
        {
            base.Remove(AParameter);
        }


        #endregion

        #region IDataParameterList 成员

        public IExDataParameter Find(string AName)
        {


            // Same search as GetParameter: the first SameText match, or null.
            IExDataParameter AParameter = null;
            foreach (IExDataParameter item in m_List)
            {
                if (CCommonOperation.SameText(item.ParameterName, AName))
                {
                    AParameter = item;
                    break;
                }
            }
            return AParameter;
        }

        #endregion
    }
}
