/*
 * Lets the user tick brands in a checked list and returns the matching brand definitions.
 * ShowDialog(organ, out list) empties the lists, fills the box through SetListView and shows the
 * dialog modally. On OK, SetSelectList turns the ticked rows into definitions before the dialog
 * closes. m_BrandDefineList holds one definition per box row in the same order, and that index
 * match is what the mapping relies on.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using Albelia.Common;

namespace TalbeRex
{
	public partial class frmBrandSelect : CBaseDialog
	{
		private COrganMangerPlatform m_OrganManagerPlatform;
		protected COrganMangerPlatform OrganManagerPlatform
		{
			get{ return m_OrganManagerPlatform; }
		}
		private COrganDefine m_OrganDefine;
		private COrganBrandList m_OrganBrandList;
		/// <summary>
		/// Parallel to the list box rows: the definition at index n belongs to row n. Both are
		/// filled only together, in SetListView.
		/// </summary>
		private CBrandDefineList m_BrandDefineList;
		/// <summary>
		/// Handed to the caller as the same object, so a later ShowDialog call empties the list the
		/// caller holds.
		/// </summary>
		private CBrandDefineList m_SelectBrandList;
		public CBrandManager BrandManager
		{
			get { return OrganManagerPlatform.BrandManager; }
		}
		
		public frmBrandSelect(COrganMangerPlatform AOrganManagerPlatform)
		{
			m_OrganManagerPlatform = AOrganManagerPlatform;
			m_BrandDefineList = new CBrandDefineList();
			m_OrganBrandList = new COrganBrandList();
			m_SelectBrandList = new CBrandDefineList();
			InitializeComponent();
		} 
		
		/// <summary>
		/// Gives true and the ticked brands only on OK. Any other close gives false and null. The
		/// clears at the start keep stale rows from a previous call out of the box and the index
		/// map.
		/// </summary>
		public bool ShowDialog(COrganDefine AOrganDefine, out CBrandDefineList AList)
		{
			bool result = false;
			m_BrandListView.Items.Clear();
			m_BrandDefineList.Clear();
			m_OrganBrandList.Clear();
			m_SelectBrandList.Clear();
			
			AList = null;
			m_OrganDefine = AOrganDefine;
			SetListView(AOrganDefine);
			
			if (ShowDialog() == DialogResult.OK)
			{
				result = true;
				AList = m_SelectBrandList;
			}
			
			return result;
		}
		
		/// <summary>
		/// Builds the result in tick order. With rows X, Y and Z and only Y ticked, CheckedIndices
		/// is {1}, so the result is the single definition at m_BrandDefineList[1].
		/// </summary>
		private void SetSelectList()
		{
			if (m_SelectBrandList == null)
			    m_SelectBrandList = new CBrandDefineList();
			else
				m_SelectBrandList.Clear();
			
			if (m_BrandListView.CheckedItems.Count > 0)
			{
				CBrandDefine ABrandDefine = null;
				for(int i = 0; i < m_BrandListView.CheckedItems.Count; i ++)
				{
					string ABrandName = (string) m_BrandListView.CheckedItems[i];
					// The checked item is mapped back by its position, so of two brands that share a
					// name the checked one is selected.
					int j = m_BrandListView.CheckedIndices[i];
					if (j >= 0)
					{
						ABrandDefine = m_BrandDefineList[j];
						if (ABrandDefine != null)
						    m_SelectBrandList.Add(ABrandDefine);
					}
				}
			}
		}
		
		/// <summary>
		/// Without an organ code on the local user, every brand the BrandManager already holds is
		/// listed, and an empty manager lists nothing. With a code, only the brands of that user's
		/// organ are listed.
		/// </summary>
		private void SetListView(COrganDefine AOrganDefine)
		{	
			IUserInfo AUerInfo = OrganManagerPlatform.LocalUserInfo;
			if (AUerInfo != null)
			{
				if (string.IsNullOrEmpty(AUerInfo.OrganCode))
				{
					if (BrandManager != null && BrandManager.Count > 0)
					{
						foreach (CBrandDefine ABrandDefine in BrandManager)
						{
							m_BrandDefineList.Add(ABrandDefine);
							m_BrandListView.Items.Add(ABrandDefine.Name_CN, false);
						}
					}
				}
				else
				{
					COrganDefine AOrganDefine2 = OrganManagerPlatform.OrganManager.FindObject(AUerInfo.OrganCode);
					COrganBrandList AOrganBrandList = AOrganDefine2.QueryBrandList();
					if (AOrganBrandList != null && AOrganBrandList.Count > 0)
					{
						CBrandDefine ABrandDefine;
						foreach (COrganBrand AOrganBrand in AOrganBrandList)
						{
							// Brands whose BrandID finds no definition are skipped without a row,
							// which keeps the rows and m_BrandDefineList the same length.
							ABrandDefine = BrandManager.QueryBrand(AOrganBrand.BrandID);
							if (ABrandDefine != null)
							{
								m_BrandDefineList.Add(ABrandDefine);
								m_BrandListView.Items.Add(AOrganBrand.BrandName_CN, false);
							}
						}
					}
				}
			}
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		
		/// <summary>
		/// The result must exist before DialogResult is set, since setting it closes the modal
		/// dialog and returns control to ShowDialog.
		/// </summary>
		private void m_btnOk_Click(object sender, EventArgs e)
		{
			SetSelectList();
			DialogResult = DialogResult.OK;
		}
	}
}
