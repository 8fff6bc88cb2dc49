/*
 * Wraps a DataRow together with the client table that owns it, reading and writing cells by column
 * name or position and passing delete, accept and reject calls straight to the underlying row.
 * Reads by index go through GetValue, so string columns come back as strings made with ToString.
 */
using System;
using System.Data;


namespace quaveTia.Common
{
	/// <summary>
	/// Summary description for CClientDataRow.
	/// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CClientDataRow : IClientDataRow
	{
		private DataRow m_Row = null;
		private IClientDataTable m_Table = null;

		/// <summary>
		/// Being private, it leaves the two-argument constructor as the only public way to build a
		/// wrapper, so m_Row is set whenever a wrapper comes from outside this class.
		/// </summary>
		private CClientDataRow()
		{}

		public CClientDataRow(IClientDataTable ATable, DataRow ARow)
		{
			this.m_Row = ARow;
			this.m_Table = ATable;
		}
		#region//属性

		public DataRow Row
		{
			get{return m_Row;}
		}

		public bool IsNull(string AColName)
		{
			return System.Convert.IsDBNull( m_Row[AColName]);
		}

		public object this[int AIndex]
		{
			get
			{
				object AValue = null;
				// An index outside the column range returns null instead of throwing; for example,
				// index 5 on a five-column table gives null.
				if (AIndex>=0 && AIndex < this.m_Row.Table.Columns.Count)
				{
					string AColName = this.m_Row.Table.Columns[AIndex].ColumnName;
					AValue = GetValue(AColName);
				}
				return AValue;
			}
		}

		public object GetValue(string AColName)
		{
			object AValue = null;
			// For string columns, DBNull.ToString gives an empty string, so callers never see
			// DBNull there; use IsNull to tell an empty value from a null one.
			if (object.Equals(m_Row.Table.Columns[AColName].DataType, typeof(string)))
			{
				AValue = m_Row[AColName].ToString();
			}
			else
			{
				AValue = m_Row[AColName];
			}
			return AValue;
		}

		public void SetValue(string AColName, object AValue)
		{
			m_Row[AColName]= AValue;
		}

		public IClientDataTable DataTable
		{
			get{return this.m_Table;}
		}
		#endregion


		#region//方法
		public void Delete()
		{
			m_Row.Delete();
		}
		public void AcceptChanges()
		{
			m_Row.AcceptChanges();
		}
		public void CancelChanges()
		{
			m_Row.RejectChanges();
		}
		#endregion
	}
}
