/*
 * Typed list of CBaseControllerEx items. Its read-only typed indexer hides the base indexer, and
 * it can pack every item's data row into one byte array through ExDataTable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    public class CBaseListEx<T> : CBaseList
        where T : CBaseControllerEx, new()
    {
        public T this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < this.Count))
                {
                    return (T)m_List[AIndex];
                }
                return default(T);
            }
        }


        /// <summary>
        /// Takes the columns of the first item's table as the schema for all rows, so every item is
        /// expected to share that table layout. An empty list returns null, not an empty array.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] DataBytes = null;
            if (this.Count > 0)
            {
                quaveTia.Common.Data.ExDataTable ExTable = new quaveTia.Common.Data.ExDataTable();
                System.Data.DataColumnCollection DCO = this[0].Row.Table.Columns;

                System.Data.DataRow[] rows = new System.Data.DataRow[this.Count];
                for (int i = 0; i < this.Count; i++)
                    rows[i] = this[i].Row;
                ExTable.CustomImportRow(DCO, rows);
                DataBytes = ExTable.Vdata;
            }
            return DataBytes;
        }

        /// <summary>
        /// Casts each stored object to T, so an item of another type added through the base
        /// Add(object) throws here.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            foreach (T item in m_List)
                yield return item;
        }
    }
}
