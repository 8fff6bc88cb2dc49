/*
 * Serves as the data source for a selection dialog. SelectEmployee stores the user to edit, then
 * shows frmSelect with this object as its IExDataAccess. The dialog reads the organisation's
 * employees through the Read methods and writes the chosen one back through the Write methods.
 * Each read rebuilds the list from the organisation, so the only state kept between calls is the
 * target user. Writing copies only the employee code onto that user.
 */
using System;
using System.Collections.Generic;
using quaveTia.Client;

namespace TalbeRex
{
	/// <summary>
	/// 选择雇员: the organisation's employees are listed in the selection dialog (frmSelect), and the
	/// one checked becomes the user's employee.
	/// </summary>
	public class CEmployeeSelectController : IExDataAccess
	{
		private COrganDefine m_OrganDefine;
		private CUserDefine m_UserDefine;

		public CEmployeeSelectController(COrganDefine AOrganDefine)
		{
			m_OrganDefine = AOrganDefine;
		}

		public bool SelectEmployee(ref CUserDefine AUserDefine)
		{
			// This must be set before the dialog opens, because WriteDataItem writes into this
			// field and refuses to write while it is null.
			m_UserDefine = AUserDefine;
			using (frmSelect dialog = new frmSelect())
			{
				return dialog.ShowDialog(this);
			}
		}

		#region IExDataAccess Members

		public List<SDataItem> ReadDataList()
		{
			List<SDataItem> result = new List<SDataItem>();
			// A null organisation or a null employee list yields an empty list, never null.
			CEmployeeList list = m_OrganDefine == null ? null : m_OrganDefine.QueryEmployeeList();
			if (list != null)
			{
				foreach (CEmployeeDefine employee in list)
				{
					SDataItem item = new SDataItem();
					item.RID = employee.RID;
					item.Key = employee.EmployeeCode;
					item.DisplayName = employee.Name;
					item.Tag = employee;
					result.Add(item);
				}
			}
			return result;
		}

		public SDataItem ReadDataItem(int AIndex)
		{
			// An index outside the list throws ArgumentOutOfRangeException.
			return ReadDataList()[AIndex];
		}

		public SDataItem ReadDataItem(long AKey)
		{
			// When no RID matches, List.Find returns the default value of SDataItem.
			return ReadDataList().Find(i => i.RID == AKey);
		}

		public SDataItem ReadDataItem(String AKey)
		{
			return ReadDataList().Find(i => i.Key == AKey);
		}

		public bool WriteDataItem(SDataItem AItem)
		{
			// A null or empty key is refused, so the user is never given a blank employee code.
			if (m_UserDefine == null || string.IsNullOrEmpty(AItem.Key))
			{
				return false;
			}
			m_UserDefine.EmployeeCode = AItem.Key;
			return true;
		}

		public bool WriteDataList(List<SDataItem> AList)
		{
			// The |= operator evaluates every item, and each valid item overwrites the code, so
			// the last valid one wins. The result is true if at least one item was written.
			bool result = false;
			foreach (SDataItem item in AList)
			{
				result |= WriteDataItem(item);
			}
			return result;
		}

		#endregion
	}
}
