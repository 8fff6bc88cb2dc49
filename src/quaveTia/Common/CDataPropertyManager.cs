/*
 * Keeps named binary properties in a two-column ExDataTable keyed on m_name, and exposes the whole
 * table as one byte array through its Vdata property. Every member first calls CheckPropertyTable,
 * which builds the schema lazily, so the table exists before any lookup. AddProperty inserts or
 * overwrites by name, and RemoveProperty deletes a row. SetDataProperty and the PropertyData
 * setter replace the whole table from bytes.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    public class CDataPropertyManager 
    {
        private ExDataTable m_PropertyTable;

        public CDataPropertyManager()
        {
        }

        public byte[] PropertyData
        {
            get { CheckPropertyTable(); return m_PropertyTable.Vdata; }
            set { CheckPropertyTable(); m_PropertyTable.Vdata = value; }
        }

        private void CheckPropertyTable()
        {
            // The table is rebuilt when it is missing or has no columns, for example after Vdata
            // was given bytes that produced no schema. The primary key is what lets Rows.Find look
            // rows up by name.
            if ((m_PropertyTable == null) || (m_PropertyTable.Columns.Count == 0))
            {
                m_PropertyTable = new ExDataTable();
                m_PropertyTable.Columns.Add("m_name", typeof(string));
                m_PropertyTable.Columns.Add("m_data", typeof(byte[]));
                m_PropertyTable.PrimaryKey = new DataColumn[] { m_PropertyTable.Columns["m_name"] };
            }
        }

        /// <summary>
        /// 添加属性数据
        /// </summary>
        public void AddProperty(string AName,byte[] AData)
        {
            CheckPropertyTable();
            DataRow row = m_PropertyTable.Rows.Find(AName);
            if (row != null)
            {
                // An existing name is overwritten in place, so each name holds at most one row.
                row["m_data"] = AData;
            }
            else
            {
                row = m_PropertyTable.Rows.Add(AName, AData);
            }
            // AcceptChanges marks the new or edited row as unchanged, so it carries no pending row
            // state.
            row.AcceptChanges();
        }

        /// <summary>
        /// 删除某一个属性数据
        /// </summary>
        public void RemoveProperty(string AName)
        {
            CheckPropertyTable();
            DataRow row = m_PropertyTable.Rows.Find(AName);
            if (row != null)
            {
                // Rows.Remove takes the row out of the table at once instead of marking it
                // deleted. An unknown name does nothing.
                m_PropertyTable.Rows.Remove(row);
            }
        }

        /// <summary>
        /// 查找属性数据
        /// </summary>
        public bool FindProperty(string AName)
        {
            CheckPropertyTable();
            DataRow row = m_PropertyTable.Rows.Find(AName);
            return (row != null) ? true : false;
        }

        /// <summary>
        /// 设置属性
        /// </summary>
        public void SetDataProperty(byte[] AData)
        {
            CheckPropertyTable();
            try
            {
                // Any exception while loading the bytes or resetting the key is swallowed, leaving
                // the table as far as the assignment got.
                m_PropertyTable.Vdata = AData;
                // If the loaded bytes leave no columns, a fresh empty table replaces it. Otherwise
                // the key is set again so that Find works on the loaded rows.
                if (m_PropertyTable.Columns.Count == 0)
                {
                    CheckPropertyTable();
                }
                else
                {
                    m_PropertyTable.PrimaryKey = new DataColumn[] { m_PropertyTable.Columns["m_name"] };
                }
            }
            catch { };
        }


        /// <summary>
        /// 该方法得到的属性是统一集中到一起的
        /// </summary>
        public byte[] GetAllDataProperty()
        {
            CheckPropertyTable();
            // An empty table gives null rather than the serialized bytes of an empty table.
            if (m_PropertyTable.Rows.Count > 0)
            {
                return m_PropertyTable.Vdata;
            }
            return null;
        }

        /// <summary>
        /// 取得属性值
        /// </summary>
        public byte[] GetPropertyValue(string AName)
        {
            // Stays null when no row has the given name.
            byte[] retn = null;
            CheckPropertyTable();
            DataRow row = m_PropertyTable.Rows.Find(AName);
            if (row != null)
            {
                retn = ExConvert.ToBytes(row["m_data"]);
            }
            return retn;
        }
    }
}
