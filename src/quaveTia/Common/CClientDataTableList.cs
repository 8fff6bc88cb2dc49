/*
 * Holds an ordered list of client data tables that can be reached by index or by table name. Names
 * are compared with CCommonOperation.SameText, and the first match wins. Add skips a table whose
 * name is already present, so names stay unique while tables only enter through Add. A bad index
 * or an unknown name gives null instead of an exception, and removing an unknown entry does
 * nothing. AcceptChanges and CancelChanges pass through to every table in list order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Compression;

namespace quaveTia.Common
{
    /// <summary>
    /// 客户端应用数据集集合
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CClientDataTableList : IClientDataTableList
    {
        /// <summary>
        /// Created in the only public constructor, so the list exists for every instance built
        /// through it.
        /// </summary>
        private List<IClientDataTable> m_DataSet = null;
        public CClientDataTableList()
        {
            m_DataSet = new List<IClientDataTable>();
        }

        /// <summary>
        /// 数据集个数
        /// </summary>
        public int Count
        {
            get { return m_DataSet.Count; }
        }

        /// <summary>
        /// 按照下标获取对应的数据集
        /// </summary>
        public IClientDataTable this[int AIndex]
        {
            get
            {
                IClientDataTable aResult = null;
                // An index outside 0..Count-1, including a negative one, yields null instead of an
                // ArgumentOutOfRangeException.
                if (AIndex >= 0 && AIndex < this.Count)
                {
                    aResult = m_DataSet[AIndex];
                }
                return aResult;
            }
        }

        /// <summary>
        /// 根据数据集表名获取数据集
        /// </summary>
        /// <param name="ATableName">数据集表名</param>
        /// <returns>返回查找到的数据集</returns>
        public IClientDataTable GetTable(string ATableName)
        {
            Common.IClientDataTable aResult = null;
            // Contains runs the same scan as _GetIndex, so a successful lookup costs two linear
            // passes.
            if (Contains(ATableName))
            {
                int iIndex = this._GetIndex(ATableName);
                if (iIndex >= 0)
                {
                    aResult = m_DataSet[iIndex];
                }
            }
            return aResult;
        }

        /// <summary>
        /// Linear search that returns the first position whose TableName matches, or -1 when none
        /// does. For tables named A, B and C, asking for C compares all three and returns 2.
        /// </summary>
        private int _GetIndex(string ATableName)
        {
            int iResult = -1;
            for (int iCounter = 0; iCounter < m_DataSet.Count; iCounter++)
            {
                if (Common.CCommonOperation.SameText(m_DataSet[iCounter].TableName, ATableName))
                {
                    iResult = iCounter;
                    break;
                }
            }
            return iResult;
        }
        /// <summary>
        /// 检查是否包含某个数据集
        /// </summary>
        /// <param name="ATableName">数据集表名</param>
        /// <returns>是否包含该数据集</returns>
        public bool Contains(string ATableName)
        {
            return (_GetIndex(ATableName) >= 0);
        }

        /// <summary>
        /// 接受对数据集的修改
        /// </summary>
        public void AcceptChanges()
        {
            // On an empty list this does nothing; otherwise each table accepts its own changes in
            // list order.
            if (Count > 0)
            {
                foreach (IClientDataTable aTable in m_DataSet)
                {
                    aTable.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// 取消对数据集的修改
        /// </summary>
        public void CancelChanges()
        {
            if (Count > 0)
            {
                foreach (IClientDataTable aTable in m_DataSet)
                {
                    aTable.CancelChanges();
                }
            }
        }
        /// <summary>
        /// 往数据集集合中添加一个数据集
        /// </summary>
        /// <param name="ATable">添加的数据集</param>
        public void Add(IClientDataTable ATable)
        {
            // Duplicates are dropped without notice: adding a second table with an existing name
            // leaves the first in place. ATable's TableName is read here, so ATable must not be
            // null.
            if (!Contains(ATable.TableName))
            {
                m_DataSet.Add(ATable);
            }
        }

        /// <summary>
        /// 往数据集集合中删除一个数据集
        /// </summary>
        /// <param name="ATable">删除的数据集</param>
        public void Remove(IClientDataTable ATable)
        {
            // Removal goes by name, so the stored table with that name is removed even if it is a
            // different object from ATable. A null argument is ignored.
            if (ATable != null)
            {
                this.Remove(ATable.TableName);
            }
        }

        /// <summary>
        /// 根据数据集表名，往数据集集合中删除一个数据集
        /// </summary>
        /// <param name="ATableName">数据集表名</param>
        public void Remove(string ATableName)
        {
            // An unknown name leaves the list unchanged.
            if (Contains(ATableName))
            {
                int iIndex = _GetIndex(ATableName);
                if (iIndex >= 0)
                {
                    m_DataSet.RemoveAt(iIndex);
                }
            }
        }

        /// <summary>
        /// 根据数据集的下标，往数据集集合中删除一个数据集
        /// </summary>
        /// <param name="AIndex">删除的数据集下标</param>
        public void Remove(int AIndex)
        {
            // An index outside 0..Count-1 is ignored, not reported.
            if (AIndex >= 0 && AIndex < Count)
            {
                m_DataSet.RemoveAt(AIndex);
            }
        }
    }
}
