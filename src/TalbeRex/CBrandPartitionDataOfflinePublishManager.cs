/*
 * Publishes partition data for one brand, or for all brands, for offline use. The result is stored
 * as a row in the shared publish table, and that table is then written out. OL_PublishData gets a
 * new partition controller from the base class and seeds a one-row brand/version request. For
 * "all" it requests everything in one call. For a single brand it requests each returned sub-table
 * separately and joins the results into one data set. The version stored under the
 * BrandPartitionData/brand key goes up by one on every successful publish.
 */
namespace TalbeRex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using quaveTia.Common;
    using quaveTia.Common.Data;
    
    using Albelia.PartPlatform.Common.Interfaces;
    using Albelia.PartPlatform.Services;

	/// <summary>
	/// 厂牌拆料数据离线公告系统管理
	/// </summary>
	public class CBrandPartitionDataOfflinePublishManager : CDataPublishManager
	{
		#region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		public CBrandPartitionDataOfflinePublishManager(ISysConfigRole ASysConfigRole)
		{
			// The role goes into the field that each base Get*Svc method passes to InitService, so
			// it is in place before any publish call builds a controller.
			this.m_SysConfigRole = ASysConfigRole;
		}
		#endregion

		#region 初始拆料数据专用方法
		/// <summary>
		/// Builds the seed request table sent to the service: a table named T_Brand_Milestone with
		/// string columns for the brand ID and the publish version.
		/// </summary>
		private ExDataTable GetBrandVersionTableSchema()
		{
			ExDataTable SeedTable = new ExDataTable();
			SeedTable.Columns.Add("m_brand_id", typeof(string));
            SeedTable.Columns.Add("m_publish_version", typeof(string));
			SeedTable.TableName = "T_Brand_Milestone";
			return SeedTable;
		}
		#endregion

		
		#region 厂牌拆料数据离线公告

		/// <summary>
		/// 收集厂牌拆料数据
		/// </summary>
		/// <returns>true成功,false失败</returns>
        public override bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out Int32 AVersion)
		{
			bool result = false;
			AVersion = 0;
            // Because the mode is OffLine, a new controller is built on every call. A null here
            // skips all work and leaves result false and AVersion 0.
            IPartitionPublishService Service = GetPartitionPublishSvc(ADBInfo, EDataPublishMode.OffLine);
			if (Service != null)
			{
				this.LoadDataFile();
				byte[] Request = null;
				byte[] SysData = this.GetSysData(typeof(IPartitionPublishService));
				byte[] TableList = null;
				ExDataSet TempDataSet = new ExDataSet();
				ExDataTable BrandVersionTable = GetBrandVersionTableSchema();
				DataRow NewRow = BrandVersionTable.NewRow();
				NewRow["m_brand_id"] = ABrandInfo.BrandID;
				NewRow["m_publish_version"] = 0;
				BrandVersionTable.Rows.Add(NewRow);
				BrandVersionTable.AcceptChanges();
				TempDataSet.Tables.Add(BrandVersionTable);
				// TableList starts as the serialized seed set. GetUpdateAmount takes it by ref and
				// may replace it, and the replaced value is what RequestData receives.
				TableList = TempDataSet.Vdata;

				// "all" takes the whole-database path, which needs one GetUpdateAmount call and
				// one RequestData call, with no brand ID passed.
				if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
				{
					if (Service.GetUpdateAmount(ref TableList, ref SysData))
					{
						Request = Service.RequestData(ref TableList, ref SysData);
					}
				}
				else
				{
					if (Service.GetUpdateAmount(ABrandInfo.BrandID, ref TableList, ref SysData))
					{
						ExDataSet DataSet = new ExDataSet();
						// 为了避免临界时间的数据遗漏，采用分表查询的形式
						ExDataSet BrandVersionDataSet = ExDataSet.SetData(TableList);
						// The per-brand path needs the returned set to contain a table named
						// exactly after the brand ID. Each row of that table describes one table
						// to fetch.
						ExDataTable BrandVersion = (ExDataTable)BrandVersionDataSet.Tables[ABrandInfo.BrandID];
						
						foreach (DataRow CurDataRow in BrandVersion.Rows)
						{
							// Each row's Amount is set to its TotalAmount before the row is sent
							// alone. The change is made inside BrandVersionDataSet, so the
							// TableList saved later carries these amounts.
							CurDataRow[TDataRequestTableField.Amount] = CurDataRow[TDataRequestTableField.TotalAmount];
							BrandVersion.AcceptChanges();
							ExDataTable SeedTable = new ExDataTable();
							// One single-row table with the same columns is sent per request. For
							// example, three rows mean three RequestData calls and three result
							// tables in DataSet.
							SeedTable.CustomImportRow(BrandVersion.Columns, CurDataRow);
							TableList = SeedTable.Vdata;
							byte[] RequestTemp = Service.RequestData(ABrandInfo.BrandID, ref TableList, ref SysData);
							ExDataTable DataTable = ExDataTable.SetData(RequestTemp);
							DataSet.Tables.Add(DataTable);
						}

						Request = DataSet.Vdata;
						// TableList is reset to the full brand version set, replacing the one-row
						// list left by the last loop pass, so the saved RequestData covers every
						// table.
						TableList = BrandVersionDataSet.Vdata;
					}
				}

				if (Request != null)
				{
					// The row is found by DBName and then brand ID. A missing row is created and
					// AVersion stays 0; an existing row supplies its stored version.
					DataRow DataRow = this.m_PublishTable.Rows.Find(new object[] { "BrandPartitionData", ABrandInfo.BrandID });
					if (DataRow == null)
					{
						DataRow = this.m_PublishTable.NewRow();
						DataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
						DataRow[TPublishTable.DBName] = "BrandPartitionData";
						this.m_PublishTable.Rows.Add(DataRow);
					}
					else
					{
						AVersion = ExConvert.ToInt32(DataRow[TPublishTable.Version]);
					}

					// A new row publishes version 1, while a row stored at version 3 becomes
					// version 4.
					AVersion++;
					DataRow[TPublishTable.SN] = this.m_PublishTable.GetNewID(TPublishTable.SN);
					DataRow[TPublishTable.DBDisplayName] = GetLocalString("厂牌拆料数据");
					DataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
					DataRow[TPublishTable.BrandName] = ABrandInfo.BrandName;
					DataRow[TPublishTable.Data] = Request;
					DataRow[TPublishTable.RequestData] = TableList;
					DataRow[TPublishTable.Version] = AVersion;
					DataRow[TPublishTable.Size] = Request.Length;
					DataRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
					DataRow.AcceptChanges();
					// The whole publish table is serialized and written, not only this row.
					this.WritePublishData(this.m_PublishTable.Vdata);
					result = true;
				}
			}
			return result;
		}
		#endregion

	}
}
