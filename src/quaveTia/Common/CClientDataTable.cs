using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
	/// <summary>
	/// the class of the table
	/// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CClientDataTable : IClientDataTable
    {
        /// <summary>
        /// Name of the hidden column in which each DataRow holds its own wrapper object. GetRow and
        /// Find read the wrapper back from this column, so no real column may use this name.
        /// </summary>
        private const string m_ObjectFieldName = "m_object";
        private DataTable m_Table;
        private IClientDataColumnList m_Columns = null;
        private string m_DisplayName = string.Empty;

        /* 多个字段共同排序用这个list对象，包含的值是指定的排序字段 */
        private List<string> m_MultColFieldNames = new List<string>();
        /* 多个字段共同排序用这个list对象，包含的值是指定的排序字段采用什么排序方式 */
        private List<string> m_MultColSortList = new List<string>();

        /// <summary>
        /// Starts with an empty table. The hidden wrapper column is added later, by the first
        /// NewRow call.
        /// </summary>
        public CClientDataTable()
        {
            m_Table = new DataTable();
            m_Columns = new CClientDataColumnList(this);
        }

        /// <summary>
        /// get a DataTable object by ATable
        /// </summary>
        /// <param name="ATable">a DataTable object</param>
        public CClientDataTable(DataTable ATable)
        {
            // The table that gets wrapped is always a converted copy of ATable, never ATable
            // itself. A null ATable leaves m_Table null, and only Clone and Sort check for that.
            m_Table = _ConvertDBType(ATable);
            m_Columns = new CClientDataColumnList(this);
            // Gives every copied row its wrapper so that GetRow and Find can return it.
            InitTable(ref m_Table);
        }

        /* 该方法用于解决dataview对数据库的decimal格式的支持问题，
         * Flex中不支持decimal格式，将返回的数据库中decimal格式的数据在客户端转换成double实现。
         */
        private DataTable _ConvertDBType(DataTable ATable)
        {
            // Copies the column names and types, then the current row values. Decimal columns
            // become double, so 12.50m is stored as 12.5. Constraints, primary keys and
            // expressions are not copied.
            DataTable tmpDataTable = null;
            if (ATable != null)
            {
                tmpDataTable = new DataTable();
                tmpDataTable.TableName = ATable.TableName;
                foreach (DataColumn dc in ATable.Columns)
                {
                    if (dc.DataType == typeof(decimal))
                    {
                        tmpDataTable.Columns.Add(dc.ColumnName, typeof(double));
                    }
                    else
                    {
                        tmpDataTable.Columns.Add(dc.ColumnName, dc.DataType);
                    }
                }

                DataRow row = null;
                foreach (DataRow dr in ATable.Rows)
                {
                    row = tmpDataTable.NewRow();
                    foreach (DataColumn dc in ATable.Columns)
                    {
                        if (tmpDataTable.Columns.Contains(dc.ColumnName))
                        {
                            // Assigning into a double column converts the decimal value, so any
                            // digits beyond double precision are lost.
                            row[dc.ColumnName] = dr.RowState == DataRowState.Deleted ? dr[dc.ColumnName, DataRowVersion.Original] : dr[dc.ColumnName];
                        }
                    }
                    tmpDataTable.Rows.Add(row);
                }
                // Every copied row is marked Unchanged, so the copy reports no pending changes
                // whatever states the source rows had.
                tmpDataTable.AcceptChanges();
            }
            return tmpDataTable;
        }

        #region IClientDatatable Members
        /// <summary>
        /// 该方法用于将客户端的数据表对象进行拷贝（不包含数据，只包含数据结构，即：表字段）
        /// </summary>
        /// <returns>IClientDataTable:返回数据表对象克隆</returns>
        public IClientDataTable Clone()
        {
            // Copies the structure only. With no rows, InitTable adds no wrappers. Captions and
            // names are copied by index, which assumes that Columns lists the table's columns in
            // the same order.
            IClientDataTable retDataTable = null;
            if (m_Table != null)
            {
                DataTable tmpDataTable = m_Table.Clone();
                retDataTable = new CClientDataTable(tmpDataTable);

                for (int i = 0; i < m_Table.Columns.Count; i++)
                {
                    retDataTable.Columns[i].Caption = this.Columns[i].Caption;
                    retDataTable.Columns[i].Name = this.Columns[i].Name;
                }
            }
            return retDataTable;
        }

        private void InitTable(ref DataTable ATable)
        {
            // A table with no rows gets no wrapper column here. NewRow adds it when the first row
            // is created.
            if (ATable != null && ATable.Rows.Count > 0)
            {
                if (!ATable.Columns.Contains(m_ObjectFieldName))
                {
                    ATable.Columns.Add(m_ObjectFieldName, typeof(object));
                }

                IClientDataRow clientDataRow = null;
                foreach (DataRow row in ATable.Rows)
                {
                    clientDataRow = new CClientDataRow(this, row);
                    row[m_ObjectFieldName] = clientDataRow;
                }
                // Writing the wrappers would otherwise leave every row Modified and make
                // IsModified true straight away.
                ATable.AcceptChanges();
            }
        }

        /// 该方法用于获取表对应的数据结构对象
        public DataColumnCollection GetDataColumnCollection()
        {
            return m_Table.Columns;
        }

        public DataColumn AddColumn(string AColName,Type AType)
        {
            DataColumn DataCol = null;
            if (!m_Table.Columns.Contains(AColName))
            {
                DataCol = m_Table.Columns.Add(AColName, AType);                
            }
            return DataCol;
        }

        public void RemoveColumn(string AColName)
        {
            if (m_Table.Columns.Contains(AColName))
            {
                m_Table.Columns.Remove(AColName);
            }
        }
        #endregion

		#region Public Members
        /// <summary>
        /// Columns collection of the table
        /// </summary>
        public IClientDataColumnList Columns
        {
            get
            {
                return m_Columns;
            }
            set
            {
                m_Columns = value;
            }
        }

        public int RowCount
        {
            get
            {
                // Counts rows in the default view, so the number follows the view's filter and
                // row-state settings, not Rows.Count.
                return m_Table.DefaultView.Count;
            }
        }

        /// <summary>
        /// The name of the table
        /// </summary>
        public string TableName
        {
            get
            {
                return m_Table.TableName;
            }
            set
            {
                m_Table.TableName = value;
            }
        }

        /// <summary>
        /// The display name of the table
        /// </summary>
        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                m_DisplayName = value;
            }
        }

        /// <summary>
        /// Add a new row to the VirtualTable
        /// </summary>
        /// <returns>Systems.Data.ClientDataRow object</returns>
        public IClientDataRow NewRow()
        {
            // The returned row is detached. It stays out of the table until AddRow is called.
            if (!m_Table.Columns.Contains(m_ObjectFieldName))
            {
                m_Table.Columns.Add(m_ObjectFieldName, typeof(object));
            }

            DataRow row = m_Table.NewRow();
            IClientDataRow clientDataRow = new CClientDataRow(this, row);
            row[m_ObjectFieldName] = clientDataRow;
            return clientDataRow;
        }


        /// <summary>
        /// create a new object of DataRow
        /// </summary>
        /// <returns>Systems.Data.ClientDataRow object</returns>
        public IClientDataRow CreateRow()
        {
            return NewRow();
        }

        /// <summary>
        /// Add a new row to the VirtualTable
        /// </summary>
        /// <param name="ARow">Systems.Data.ClientDataRow object</param>
        public void AddRow(IClientDataRow ARow)
        {
            DataRow row = ((CClientDataRow)ARow).Row;
            // Only detached rows are added. Passing a row that is already in a table does nothing,
            // so calling AddRow twice is harmless.
            if (row.RowState == DataRowState.Detached)
            {
                m_Table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Get a row object by a index position
        /// </summary>
        /// <param name="AIndex">index value</param>
        /// <returns>Systems.Data.ClientDataRow object</returns>
        public IClientDataRow GetRow(int AIndex)
        {
            IClientDataRow clientDataRow = null;
            // AIndex is a position in the default view, so it follows the current sort. Returns
            // null when the index is out of range or the row has no wrapper.
            if (AIndex >= 0 && AIndex < m_Table.Rows.Count)
            {
                DataRowView rowview = m_Table.DefaultView[AIndex];
                if (rowview != null && !Convert.IsDBNull(rowview.Row[m_ObjectFieldName]))
                {
                    clientDataRow = (IClientDataRow)rowview.Row[m_ObjectFieldName];
                }
            }
            return clientDataRow;
        }

        /// <summary>
        /// Remove a row from VirtualTable
        /// </summary>
        /// <param name="ARow">Systems.Data.ClientDataRow object</param>
        public void RemoveRow(IClientDataRow ARow)
        {
            DataRow row = ((CClientDataRow)ARow).Row;
            m_Table.Rows.Remove(row);
        }

        /// <summary>
        /// Set the primary key of the VirtualTable
        /// </summary>
        /// <param name="AKeys">string array</param>
        public void SetPrimaryKey(string[] AKeys)
        {
            // Find and Contains need a primary key. Setting it adds a unique constraint, and
            // DataTable throws if existing rows hold duplicate or null key values.
            DataColumn[] Cols = new DataColumn[AKeys.Length];
            for (int i = 0; i < AKeys.Length; i++)
            {
                Cols[i] = m_Table.Columns[AKeys[i]];
            }
            m_Table.PrimaryKey = Cols;
        }


        /// <summary>
        /// Set the primary key of the VirtualTable
        /// </summary>
        /// <param name="AKey">string</param>
        public void SetPrimaryKey(string AKey)
        {
            DataColumn[] Cols = new DataColumn[1];
            Cols[0] = m_Table.Columns[AKey];
            m_Table.PrimaryKey = Cols;

        }

        /// <summary>
        /// Decide whether the RowCollection include a certain Key
        /// </summary>
        /// <param name="key">the value of the row</param>
        /// <returns>true or false</returns>
        public bool Contains(object AKey)
        {
            // DataRowCollection.Contains throws MissingPrimaryKeyException when no primary key has
            // been set.
            return m_Table.Rows.Contains(AKey);
        }

        /// <summary>
        /// Decide whether the RowCollection include a certain Keys
        /// </summary>
        /// <param name="key">the value of the row</param>
        /// <returns>true or false</returns>
        public bool Contains(object[] AKeys)
        {
            return m_Table.Rows.Contains(AKeys);
        }

        /// <summary>
        /// sort the VirtualTable object
        /// </summary>
        /// <param name="ASort">a string of sorting</param>
        public void Sort(string ASort)
        {
            if (m_Table != null)
            {
                // Uses DataView.Sort syntax, for example "Name ASC, Age DESC". An empty string
                // removes the sort.
                m_Table.DefaultView.Sort = ASort;       
            }
        }

        /// <summary>
        /// 多个字段共同排序的方法
        /// </summary>
        /// <param name="AMultiColFlag">是否使用多字段排序，若是，则把已经列举的排序条件也加上；否则，只用当前输入的一个排序条件排序</param>
        /// <param name="AFieldName">字段名称</param>
        /// <param name="ASort">字段的排序规则，值是Asc或者Desc</param>
        public void MultiColSort(bool AMultiColFlag, string AFieldName, string ASort)
        {
            // The two lists stay in step: entry i of the directions belongs to entry i of the
            // field names. For example, the calls (true,"A","Asc"), (true,"B","Desc") and
            // (true,"A","Desc") sort by "A Desc,B Desc". A field that is already listed keeps its
            // position and only changes direction. A call with false clears both lists and sorts
            // by that one field alone, and that field is not kept for later multi-field calls.
            string sortStr = string.Empty;
            if (AMultiColFlag)
            {
                /* 若多个字段排序list中还没有值，那么加入该排序字段和排序方式 */
                if (m_MultColFieldNames.Count == 0)
                {
                    m_MultColFieldNames.Add(AFieldName);
                    m_MultColSortList.Add(ASort);
                }
                else
                {
                    int exsitFlag = m_MultColFieldNames.IndexOf(AFieldName);
                    if (exsitFlag == -1)
                    {
                        m_MultColFieldNames.Add(AFieldName);
                        m_MultColSortList.Add(ASort);
                    }
                    else
                    {
                        // Keeps a direction from being written past the end of its list.
                        if (exsitFlag < m_MultColSortList.Count)
                        {
                            m_MultColSortList[exsitFlag] = ASort;
                        }
                    }
                }

                /* 将所有多字段排序的list中的所有排序加起来，并用逗号分隔 */
                for (int i = 0; i < m_MultColFieldNames.Count; i++)
                {
                    if (i == m_MultColFieldNames.Count - 1)
                    {
                        sortStr = sortStr + m_MultColFieldNames[i] + " " + m_MultColSortList[i];
                    }
                    else
                    {
                        sortStr = sortStr + m_MultColFieldNames[i] + " " + m_MultColSortList[i] + ",";
                    }
                }

                this.Sort(sortStr);
            }
            else /* 若单个字段排序，则先把排序的list清空，重新置排序字段和排序方式 */
            {

                m_MultColFieldNames.Clear();
                m_MultColSortList.Clear();

                sortStr = AFieldName + " " + ASort;
                this.Sort(sortStr);
            }
        }

        /// <summary>
        /// Select a row collection by the different condition expression
        /// </summary>
        /// <param name="ConditionExp">the condition expression</param>
        /// <returns>an array of Systems.Data.ClientDataRow</returns>
        public IClientDataRow[] Select(string AConditionExp)
        {
            // Uses DataTable.Select filter syntax. Results come in table order, not in the view's
            // sort order. An empty array means no row matched.
            DataRow[] rowlist = m_Table.Select(AConditionExp);
            return GetDataRows(rowlist);
        }

        public IClientDataRow[] Select_Sort(string AConditionExp, string ASort)
        {
            DataRow[] rowlist = m_Table.Select(AConditionExp, ASort);
            return GetDataRows(rowlist);
        }

        /// <summary>
        /// Select a row collection by the different condition expression and rows state
        /// </summary>
        /// <param name="AConditionExp">the condition expression</param>
        /// <param name="ASort">sorting type</param>
        /// <param name="ARowStates">rows state</param>
        /// <returns>an array of Systems.Data.ClientDataRow</returns>
        public IClientDataRow[] SelectByStates(string AConditionExp, string ASort, DataViewRowState ARowStates)
        {
            DataRow[] rowlist = m_Table.Select(AConditionExp, ASort, ARowStates);
            return GetDataRows(rowlist);
        }

        /// <summary>
        /// Get an array of Systems.Data.ClientDataRow
        /// </summary>
        /// <param name="ARows">an array of DataRow</param>
        /// <returns>an array of Systems.Data.ClientDataRow</returns>
        private IClientDataRow[] GetDataRows(DataRow[] ARows)
        {
            // Creates fresh wrappers instead of reading the hidden column. The returned objects
            // are therefore different instances from those that GetRow and Find return for the
            // same rows.
            IClientDataRow[] clientDataRows = new IClientDataRow[0];
            if (ARows != null && ARows.Length > 0)
            {
                clientDataRows = new IClientDataRow[ARows.Length];
                CClientDataRow clientDataRow = null;
                for (int i = 0; i < ARows.Length; i++)
                {
                    DataRow row = ARows[i];
                    clientDataRow = new CClientDataRow(this, row);
                    clientDataRows[i] = clientDataRow;
                }
            }
            return clientDataRows;
        }

        /// <summary>
        /// Find a row by passed key value
        /// </summary>
        /// <param name="key">the passed key value</param>
        /// <returns>a Systems.Data.ClientDataRow object that contains the appointed key</returns>
        public IClientDataRow Find(object AKey)
        {
            IClientDataRow clientDataRow = null;
            DataRow row = m_Table.Rows.Find(AKey);
            if (row != null)
            {
                // Requires a primary key, and the row must have been created through NewRow or
                // this class's constructor. A DBNull wrapper cell cannot be cast.
                clientDataRow = (IClientDataRow)row[m_ObjectFieldName];
            }
            return clientDataRow;
        }

        /// <summary>
        /// Find a row by passed key value
        /// </summary>
        /// <param name="AKeys">passed key values</param>
        /// <returns>a Systems.Data.ClientDataRow object that contains the appointed keys</returns>
        public IClientDataRow Find(object[] AKeys)
        {
            IClientDataRow clientDataRow = null;
            DataRow row = m_Table.Rows.Find(AKeys);
            if (row != null)
            {
                clientDataRow = (IClientDataRow)row[m_ObjectFieldName];
            }
            return clientDataRow;
        }

        /// <summary>
        /// Get the index position value that used a row
        /// </summary>
        /// <param name="row">Systems.Data.ClientDataRow Object</param>
        /// <returns>the index position value of the row in the RowCollection</returns>
        public int IndexOf(IClientDataRow ARow)
        {
            // Gives the position in Rows, which is insertion order, not the sorted view. Returns
            // -1 when the row is not in this table.
            int nResult = 0;
            DataRow row = ((CClientDataRow)ARow).Row;
            if (row != null)
            {
                nResult = m_Table.Rows.IndexOf(row);
            }
            return nResult;
        }

        /// <summary>
        /// Get the index position value that used the key of a row
        /// </summary>
        /// <param name="key">the key value</param>
        /// <returns>the index position value of the row in the RowCollection</returns>
        public int Index(object AKey)
        {
            int nResult = -1;
            CClientDataRow row = (CClientDataRow)Find(AKey);
            if (row != null)
            {
                nResult = m_Table.Rows.IndexOf(row.Row);
            }
            return nResult;
        }

        /// <summary>
        /// Get the index position value that used the key of a row
        /// </summary>
        /// <param name="key">the keys value</param>
        /// <returns>the index position value of the row in the RowCollection</returns>
        public int Index(object[] AKeys)
        {
            int nResult = -1;
            CClientDataRow row = (CClientDataRow)Find(AKeys);
            if (row != null)
            {
                nResult = m_Table.Rows.IndexOf(row.Row);
            }
            return nResult;
        }

        /// <summary>
        /// Accept all changed rows of the table
        /// </summary>
        public void AcceptChanges()
        {
            m_Table.AcceptChanges();
        }

        /// <summary>
        /// Empty changed rows
        /// </summary>
        public void CancelChanges()
        {
            // Rolls back to the last AcceptChanges: added rows are removed, deleted rows come back
            // and modified values are restored.
            m_Table.RejectChanges();
        }

        /// <summary>
        /// transfer a binary object
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            ExDataTable tmpDataTable = new ExDataTable();
            tmpDataTable.CustomCopy(m_Table);
            return tmpDataTable.Vdata;
        }

        /// <summary>
        /// change table structure to a binary object including datarow state
        /// </summary>
        /// <returns></returns>
        public byte[] GetChangeData()
        {
            ExDataTable retTable = new ExDataTable();
            retTable.CustomCopy(m_Table);
            return retTable.Delta;
        }

        /// <summary>
        /// Get VirtualTable object by pass rows state
        /// </summary>
        /// <param name="ARowState">pass rows state</param>
        /// <returns>return a table.</returns>
        public IClientDataTable GetChanges(int ARowState)
        {
            IClientDataTable clientDataTable = null;
            // ARowState is cast to DataRowState flags: Added 4, Deleted 8, Modified 16, so 20
            // selects added and modified rows. Returns null when no row matches. The constructor
            // accepts changes on the copy, so its rows read Unchanged.
            DataTable table = m_Table.GetChanges((DataRowState)ARowState);
            if (table != null)
            {
                clientDataTable = new CClientDataTable(table);
            }
            return clientDataTable;
        }

        /// <summary>
        /// Whether the metadata of table is modified or not
        /// </summary>
        public bool IsModified
        {
            get
            {
                // Builds a copy of the changed rows on every call. Any added, deleted or modified
                // row since the last AcceptChanges makes this true.
                return m_Table.GetChanges() != null;
            }
        }
		#endregion
    }
}
