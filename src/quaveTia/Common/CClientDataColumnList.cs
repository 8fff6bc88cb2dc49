/*
 * Wraps the columns of a CClientDataTable in a name-keyed list of IClientDataColumn objects. The
 * constructor fills the list from the table's existing column collection, and Add and Remove then
 * change the table and the list together so the two stay matched. Because the list is a
 * SortedList, lookups go by column name and positional access follows sorted name order rather
 * than the table's own column order.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients get no generated class interface and see only the
    /// explicitly implemented interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CClientDataColumnList : IClientDataColumnList
    {
        /// <summary>
        /// Keyed by column name with the default string comparer; adding a second column with the
        /// same name makes SortedList.Add throw ArgumentException.
        /// </summary>
        private SortedList<string, IClientDataColumn> m_Columns = null;

        private CClientDataTable m_Table = null;
        public CClientDataColumnList(CClientDataTable ATable)
        {
            m_Table = ATable;
            m_Columns = new SortedList<string, IClientDataColumn>();
            DataColumnCollection loColumns    =  ATable.GetDataColumnCollection();
            this.Initialize(loColumns);
        }


        /// <summary>
        /// Rebuilds the list from scratch: existing entries are cleared, then one CClientDataColumn
        /// is made for each DataColumn. On a null collection nothing changes, so the list the
        /// constructor created stays empty.
        /// </summary>
        private void Initialize ( DataColumnCollection AColumns )
        {
            if ( AColumns != null )
            {
                if ( m_Columns  != null )
                {
                    m_Columns.Clear();
                }
                else
                {
                    m_Columns  = new SortedList<string, IClientDataColumn> ( );
                }

                IClientDataColumn lo_CliDataCol = null;
                foreach ( DataColumn loColumn in AColumns )
                {
                    lo_CliDataCol = new CClientDataColumn( loColumn );
                    m_Columns.Add( loColumn.ColumnName, lo_CliDataCol );
                }

            }
        }

        #region IClientDataColumnList 成员
        public void Add( string AColName, Type AType )
        {
            // The table creates the column first; if it returns null, nothing is added here, so no
            // wrapper is made for a column the table did not create.
            DataColumn loNewColumn = m_Table.AddColumn( AColName, AType );
            if (loNewColumn != null)
            {
                CClientDataColumn lo_CliDataCol = new CClientDataColumn( loNewColumn );
                m_Columns.Add(AColName, lo_CliDataCol);
            }
        }

        public void Remove(string AColName)
        {
            if (this.Contains(AColName))
            {
                m_Columns.Remove(AColName);
            }

            // The table is asked to drop the column whether or not the list held it.
            m_Table.RemoveColumn( AColName );
        }

        private IClientDataColumn Find(string AColName)
        {
            IClientDataColumn loColumn = null;
            if (m_Columns.ContainsKey(AColName))
            {
                loColumn = m_Columns[AColName];
            }
            return loColumn;
        }


        public int Count
        {
            get
            {
                int ln_ret = 0;
                if (m_Columns != null)
                {
                    ln_ret = m_Columns.Count;
                }
                return ln_ret;
            }
        }

        /// <summary>
        /// The index follows sorted name order: with columns "b" and "a", index 0 returns the
        /// wrapper for "a". An out-of-range index returns null instead of throwing.
        /// </summary>
        public IClientDataColumn this[int AIndex]
        {
            get
            {
                if (AIndex >= 0 && AIndex < Count)
                {
                    return m_Columns.Values[AIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        public IClientDataColumn this[string AColName]
        {
            get
            {
                IClientDataColumn loColumn = null;

                if (this.Contains(AColName))
                {
                    loColumn = m_Columns[AColName];
                }
                return loColumn;
            }
        }

        public IClientDataColumn Items(string AColName)
        {
            return this.Find(AColName);
        }

        public bool Contains(string AColName)
        {
            return m_Columns.ContainsKey(AColName);
        }

         /// <summary>
         /// Returns the position in sorted name order, or -1 when the name is absent or the list is
         /// empty.
         /// </summary>
         public int IndexOf(string AColName)
        {
            int ln_index = -1;
            if (Count > 0 && Contains(AColName))
            {
                ln_index = m_Columns.IndexOfKey(AColName );
            }
            return ln_index;
        }


        #endregion
    }
}
