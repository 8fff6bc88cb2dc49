/*
 * Applies partition data received from a publisher to local storage and reports local version and
 * last-time information. Most methods fetch a CPartitionDataSubscribeManager, created once from
 * the base controller's m_SysConfigRole and m_DataSvc, and forward to it; the brand-specific
 * overloads call CBaseSubscribeController instead. Brand versions are read straight from the
 * BrandMilestone table through DataSvc. ASysData is accepted by several methods but never read or
 * assigned here, and none of them catch exceptions.
 */
using System;
using System.Data;

using Albelia.PartPlatform.Common.Interfaces;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Services
{
	public class CPartitionSubscribeController : CBaseSubscribeController, IPartitionSubscribeServiceV2
	{
		private CPartitionDataSubscribeManager m_PartitionSubscribeManager;

		public CPartitionSubscribeController()
		{ }

		protected CPartitionDataSubscribeManager GetPartitionSubscribeManager()
		{
			if (m_PartitionSubscribeManager == null)
			{
				m_PartitionSubscribeManager = new CPartitionDataSubscribeManager();
				m_PartitionSubscribeManager.InitService(m_SysConfigRole, m_DataSvc);
			}
			return m_PartitionSubscribeManager;
		}

		/// <summary>
		/// Returns 0 when no BrandMilestone row matches ABrandID; otherwise it returns
		/// m_publish_version from the first matching row.
		/// </summary>
		public long GetBrandVersion(string ABrandID, ref byte[] ASysData)
		{
			long LBrandVersion = 0;

			DataTable LDataTable = GetBrandVervsion(ABrandID);
			if ((LDataTable != null) && (LDataTable.Rows.Count > 0))
			{
				LBrandVersion = ExConvert.ToInt64(LDataTable.Rows[0]["m_publish_version"]);
			}
			return LBrandVersion;
		}

		private DataTable GetBrandVervsion(string ABrandID)
		{
			DataTable LDataTable = null;

			// Builds a one-parameter filter with a ? placeholder whose value is the brand ID, then
			// selects all columns from BrandMilestone into a new table.
			string LWhere = String.Format("({0} = ?) ", CPartitionSubscribeBrand.CBrandId);
			IDataParameter[] LParams = null;
			DataSvc.CreateDBParameters(1, out LParams);
			LParams[0].Value = ABrandID;

			DataSvc.Select(BrandMilestone.CTableName, CAny.All, LWhere, out LDataTable, LParams);
			return LDataTable;
		}

		public override void GetLocalTableLastTime(ref byte[] ARequestTableData)
		{
			// Forwards only when CCommonOperation.CheckMethodParameters accepts the bytes;
			// otherwise ARequestTableData is left exactly as passed in.
			if (CCommonOperation.CheckMethodParameters(ARequestTableData) == true)
			{
				CPartitionDataSubscribeManager LPartitionManager = GetPartitionSubscribeManager();
				if (LPartitionManager != null)
				{
					LPartitionManager.GetLocalTableLastTime(ref ARequestTableData);
				}
			}
		}

		public bool IsExistsBrand(DataTable ASchemaTable)
		{
			bool result = false;

			CPartitionDataSubscribeManager LPartitionManager = GetPartitionSubscribeManager();
			if (LPartitionManager != null)
			{
				result = LPartitionManager.IsExistsBrand(ASchemaTable);
			}
			return result;
		}

		public bool IsExistsFields(DataTable ASchemaTable, string AFieldName)
		{
			bool result = false;

			// Rows.Find searches the table's primary key, so ASchemaTable needs a primary key
			// holding field names; a DataTable without one throws here.
			DataRow LRow = ASchemaTable.Rows.Find(AFieldName);
			if (LRow != null)
			{
				result = true;
			}
			return result;
		}

		#region overrides
		public override void UpdateData(byte[] AData, ref byte[] ARequestTableData)
		{
			CPartitionDataSubscribeManager LPartitionManager = GetPartitionSubscribeManager();
			if (LPartitionManager != null)
			{
				LPartitionManager.UpdateLocalData(AData, ref ARequestTableData);
			}
		}
		#endregion

		#region 子类 根据某个品牌发布数据实际提供的ib
		/// <summary>
		/// Same path as UpdateData: the data goes to the manager's UpdateLocalData.
		/// </summary>
		public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			CPartitionDataSubscribeManager LPartitionManager = GetPartitionSubscribeManager();
			if (LPartitionManager != null)
			{
				LPartitionManager.UpdateLocalData(AData, ref ARequestTableData);
			}
		}
		public void ExecCommit(string ABrandID, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// Brand-specific updates go through the base controller, not the partition manager.
			base.UpdateData(ABrandID, AData, ref ARequestTableData);
		}
		#endregion

		#region 子类 获取某个发布是否更新的时间点的接口
		public void GetPublishTableLastTime(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			base.GetLocalTableLastTime(ABrandID, ref ARequestTableData);
		}
		public void GetPublishTableLastTime(ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// Resolves to the override above, not the base brand overload.
			this.GetLocalTableLastTime(ref ARequestTableData);
		}
		#endregion

		#region 子类 根据某个品牌发布数据P1接口
		public bool PublishBrandVersion(byte[] AData, ref byte[] ASysData)
		{
			bool result = false; 
			byte[] LTableData = null;

			// Returns false if the parameter check fails, the data set is null or has no tables,
			// or either table update fails.
			if (this.CheckMethodParameters(AData) == true)
			{
				ExDataSet LDataSet = ExDataSet.SetData(AData);
				if ((LDataSet != null) && (LDataSet.Tables.Count > 0))
				{
					CPartitionDataSubscribeManager LPartitionSubscribeManager = this.GetPartitionSubscribeManager();
					if (LPartitionSubscribeManager != null)
					{
						ExDataTable LBrandMilestoneDataTable = (ExDataTable)LDataSet.Tables[BrandMilestone.CTableName];
						// The detail table is applied only if the milestone update returns true;
						// both calls share LTableData by ref, so the second call starts with
						// whatever the first left there.
						if (LPartitionSubscribeManager.UpdateSpecifityTable(LBrandMilestoneDataTable, ref LTableData))
						{
							ExDataTable LBrandMilestoneDetailDataTable = (ExDataTable)LDataSet.Tables[BrandMilestoneDetail.CTableName];
							result = LPartitionSubscribeManager.UpdateSpecifityTable(LBrandMilestoneDetailDataTable, ref LTableData);
						}
					}
				}
			}
			return result;
		}
		#endregion

		#region 子类 根据某个品牌发布数据处理P2
		public void ExecCommit(byte[] AParamData, byte[] AData, 
			ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// The numbered log writes mark how far the call got before it returned or threw.
			LogManagerHelper log = new LogManagerHelper();
			log.WriteErrorLog("ExecCommit 1", true);

			IDataParameterList LParamList = CDataParameterList.SetData(AParamData);
			if (LParamList != null)
			{
				log.WriteErrorLog("ExecCommit 2", true);
				IExDataParameter LParam = LParamList.Find(CGlobalParamDefine.BrandIDParam);
				
				// LBrandId is read but not passed on: the update goes to the brand-less ExecCommit
				// overload.
				string LBrandId = ExConvert.ToString(LParam.Value);
				log.WriteErrorLog("ExecCommit 3", true);

				this.ExecCommit(AData, ref ARequestTableData, ref ASysData);
				log.WriteErrorLog("ExecCommit 4", true);
			}
		}
		#endregion

		public void GetPublishTableLastTime(byte[] AParamData, 
			ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// AParamData is ignored; this gives the same result as the brand-less
			// GetPublishTableLastTime.
			this.GetLocalTableLastTime(ref ARequestTableData);
		}
	}
}
