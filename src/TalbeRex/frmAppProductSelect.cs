/*
 * Lets the user tick application products in a checked list and hands back the matching product
 * definitions. ShowDialog(organ, out list) clears every list, fills the box through SetListView,
 * then runs the modal loop. The OK button builds the result with SetSelectList before the dialog
 * closes. m_AppDefineList is kept parallel to the box, so row n stands for definition n, and this
 * is how a ticked row is turned back into a definition. Which products appear depends on the local
 * user's organ code.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using Albelia.Common;
using Albelia.Common.Client;

namespace TalbeRex
{
	public partial class frmAppProductSelect : CBaseDialog
	{
		private COrganMangerPlatform m_OrganManagerPlatform;
		protected COrganMangerPlatform OrganManagerPlatform
		{
			get{ return m_OrganManagerPlatform; }
		}
		private COrganDefine m_OrganDefine;
		private COrganAppProductList m_OrgAppProductList;
		/// <summary>
		/// Definitions in the same order as the list box rows. SetSelectList indexes it with the
		/// box's checked indices, so both must always be filled together.
		/// </summary>
		private CAppDefineList m_AppDefineList;
		/// <summary>
		/// Result list. ShowDialog hands this same object to the caller, so the next ShowDialog
		/// call clears what the caller received.
		/// </summary>
		private CAppDefineList m_SelectProductList;
		
		public CAppDefineManager AppDefineManager
		{
			get { return OrganManagerPlatform.AppDefineManager; }
		}
		
		public frmAppProductSelect(COrganMangerPlatform AOrganManagerPlatform)
		{
			m_OrganManagerPlatform = AOrganManagerPlatform;
			m_AppDefineList = new CAppDefineList();
			m_OrgAppProductList = new COrganAppProductList();
			m_SelectProductList = new CAppDefineList();
			InitializeComponent();
		}
		
		/// <summary>
		/// Returns true and the ticked definitions only when the dialog closes with OK. Cancel, or
		/// closing the window, gives false and a null list. Clearing every list first keeps the box
		/// and m_AppDefineList aligned across repeated calls.
		/// </summary>
		public bool ShowDialog(COrganDefine AOrganDefine, out CAppDefineList AList)
		{
			bool result = false;
			m_AppProductListView.Items.Clear();
			m_AppDefineList.Clear();
			m_OrgAppProductList.Clear();
			m_SelectProductList.Clear();
			
			AList = null;
			m_OrganDefine = AOrganDefine;
			SetListView(AOrganDefine);
			
			if (ShowDialog() == DialogResult.OK)
			{
				result = true;
				AList = m_SelectProductList;
			}
			
			return result;
		}
		
		/// <summary>
		/// Rebuilds the result from the ticks. With items A, B and C and ticks on rows 0 and 2,
		/// CheckedIndices is {0, 2}, so the result holds the definitions for A and C in that order.
		/// No ticks gives an empty list.
		/// </summary>
		private void SetSelectList()
		{
			if (m_SelectProductList == null)
			    m_SelectProductList = new CAppDefineList();
			else
				m_SelectProductList.Clear();
			
			if (m_AppProductListView.CheckedItems.Count > 0)
			{
				CAppDefine AProduct = null;
				for(int i = 0; i < m_AppProductListView.CheckedItems.Count; i ++)
				{
					string AProductName = (string) m_AppProductListView.CheckedItems[i];
					// The checked item is mapped back by its position, so of two products that
					// share a name the checked one is selected.
					int j = m_AppProductListView.CheckedIndices[i];
					if (j >= 0)
					{
						AProduct = m_AppDefineList[j];
						if (AProduct != null)
						    m_SelectProductList.Add(AProduct);
					}
				}
			}
		}
		
		/// <summary>
		/// A user with no organ code sees every definition from AppDefineManager, reloaded first.
		/// Otherwise the user sees only the products of their own organ. No local user info leaves
		/// the box empty.
		/// </summary>
		private void SetListView(COrganDefine AOrganDefine)
		{	
			IUserInfo AUerInfo = OrganManagerPlatform.LocalUserInfo;
			if (AUerInfo != null)
			{
				if (string.IsNullOrEmpty(AUerInfo.OrganCode))
				{
					if (AppDefineManager != null)
					{
						AppDefineManager.Load();
						foreach(CAppDefine AAppDefine in AppDefineManager)
						{
							m_AppDefineList.Add(AAppDefine);
							m_AppProductListView.Items.Add(AAppDefine.NameCN, false);
						}
					}
				}
				else
				{
					COrganDefine AOrganDefine2 = OrganManagerPlatform.OrganManager.FindObject(AUerInfo.OrganCode);
					COrganAppProductList AProductList = AOrganDefine2.QueryProductList();
					if (AProductList != null && AProductList.Count > 0)
					{
						CAppDefine AAppDefine;
						foreach (COrganAppProduct AAppProduct in AProductList)
						{
							// A product whose AppID resolves to no definition gets no row, so the
							// rows and m_AppDefineList stay the same length.
							AAppDefine = AppDefineManager.QueryAppProduct(AAppProduct.AppID);
							if (AAppDefine != null)
							{
								m_AppDefineList.Add(AAppDefine);
								m_AppProductListView.Items.Add(AAppProduct.AppName_CN, false);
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
		/// The selection is built before DialogResult is set, because setting it ends the modal
		/// loop that ShowDialog is waiting on.
		/// </summary>
		private void m_btnOk_Click(object sender, EventArgs e)
		{
			SetSelectList();
			DialogResult = DialogResult.OK;
		}
	}
}
