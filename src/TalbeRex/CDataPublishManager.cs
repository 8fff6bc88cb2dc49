/*
 * Provides the shared offline publishing steps for brand configuration, partition, price and brand
 * data. Each OL_Publish method asks a Get*Svc method for a controller; in OffLine mode that method
 * builds a new one, initialises it with m_SysConfigRole and a data access object, and stores it in
 * the matching field. The method then builds a table list and calls GetUpdateAmount before
 * RequestData. When data comes back, it adds or updates a row in m_PublishTable keyed by a fixed
 * DBName and the brand ID, raises the row's version and writes the whole table. The brand data
 * path instead writes a copy of the table that holds a new row. GetDBSchema and GetPublishData
 * turn a list of flagged tables into serialized schema or row data.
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
	/// Only OL_PublishData is left to subclasses. The other methods rely on base-class state:
	/// m_SysConfigRole, m_PublishTable and DataSvc.
	/// </summary>
	public abstract class CDataPublishManager : CBaseClientDataManager, IOfflineDataPublish
	{
        /// <summary>
        /// 厂牌配置公告服务接口
        /// </summary>
        protected IConfigPublishService m_BrandConfigPublishSvc = null;

        /// <summary>
        /// 拆料公告控制器
        /// </summary>
        protected IPartitionPublishService m_PartitionPublishSvc = null;

        /// <summary>
        /// 价格公告控制器
        /// </summary>
        protected IPriceCollectService m_PricePublishSvc = null;

        /// <summary>
        /// YCM公告数据控制器
        /// </summary>
        protected CYCMBrandDataPublishManager m_RALLEZOBrandDataPublishSvc = null;

		/// <summary>
		/// 离线公告数据
		/// </summary>
		/// <returns>true成功,false失败</returns>
		public abstract bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out Int32 AVersion);

		/// <summary>
		/// 构造函数
		/// </summary>
		public CDataPublishManager()
		{
		}

		/// <summary>
		/// 初始化厂牌配置公告服务
		/// </summary>
        /// <param name="ADataPublishMode">公告模式</param>
		/// <returns>厂牌配置公告服务</returns>
		protected IConfigPublishService GetBrandConfigPublishSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
		{
            // In any other mode nothing is built, and the field's previous value is returned (null
            // if it was never set). Callers treat null as failure.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
                // A new controller replaces the stored one on every OffLine call.
                this.m_BrandConfigPublishSvc = new CConfigPublishController();
                IDataAccess DataSvc = GetDataSvc(ADBInfo);
                m_BrandConfigPublishSvc.InitService(this.m_SysConfigRole, DataSvc);
            }
			return this.m_BrandConfigPublishSvc;
		}

		/// <summary>
		/// 初始化拆料公告控制器
        /// </summary>
        /// <param name="ADataPublishMode">公告模式</param>
        /// <returns>拆料公告控制器</returns>
		protected IPartitionPublishService GetPartitionPublishSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
		{
            // Same rule as the configuration service: a new controller in OffLine mode, otherwise
            // the stored field.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
                this.m_PartitionPublishSvc = new CPartitionPublishControllerV2();
                IDataAccess DataSvc = GetDataSvc(ADBInfo);
                m_PartitionPublishSvc.InitService(this.m_SysConfigRole, DataSvc);
            }
			return this.m_PartitionPublishSvc;
		}

		/// <summary>
		/// 初始化价格公告控制器
        /// </summary>
        /// <param name="ADataPublishMode">公告模式</param>
		/// <returns>价格公告控制器</returns>
		protected IPriceCollectService GetPricePublishSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
		{
            // Same rule for the price controller.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
                this.m_PricePublishSvc = new CPriceCollectController();
                IDataAccess DataSvc = GetDataSvc(ADBInfo);
                m_PricePublishSvc.InitService(this.m_SysConfigRole, DataSvc);
            }
			return this.m_PricePublishSvc;
		}

		/// <summary>
		/// 初始化厂牌数据(CYCM数据库格式)信息收集服务
        /// </summary>
        /// <param name="ADataPublishMode">公告模式</param>
        /// <returns>厂牌数据信息收集服务</returns>
		protected CYCMBrandDataPublishManager GetRALLEZOPublishSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
		{
			// Same rule for the brand data manager, which is initialised like the service
			// controllers.
			if (ADataPublishMode == EDataPublishMode.OffLine)
			{
				this.m_RALLEZOBrandDataPublishSvc = new CYCMBrandDataPublishManager();
				IDataAccess DataSvc = GetDataSvc(ADBInfo);
				m_RALLEZOBrandDataPublishSvc.InitService(this.m_SysConfigRole, DataSvc);
			}
			return this.m_RALLEZOBrandDataPublishSvc;
		}

		/// <summary>
		/// 收集厂牌配置数据
		/// </summary>
		/// <returns>true成功,false失败</returns>
        internal bool OL_PublishBrandConfigData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out Int32 AVersion)
		{
			bool result = false;
			AVersion = 0;
            IConfigPublishService Service = GetBrandConfigPublishSvc(ADBInfo, EDataPublishMode.OffLine);
			if (Service != null)
			{
				this.LoadDataFile();
				byte[] Request = null;
				byte[] SysData = this.GetSysData(typeof(IConfigPublishService));
				// The table list comes from the service itself. GetUpdateAmount and RequestData
				// both take it by ref, and the value saved as RequestData is the one after they
				// may have changed it.
				byte[] TableList = Service.GetTableList(ref SysData);

				// "all" uses the overloads without a brand ID, and any other value uses the
				// brand-specific ones.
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
						Request = Service.RequestData(ABrandInfo.BrandID, ref TableList, ref SysData);
					}
				}
				// Request stays null when GetUpdateAmount returns false, and then the publish
				// table is neither changed nor written.
				if (Request != null)
				{
                    // The lookup values are DBName then brand ID. A new row starts from version 0,
                    // so its first publish is 1, while a row stored at 5 becomes 6.
                    DataRow DataRow = this.m_PublishTable.Rows.Find(new object[] { "BrandConfigData", ABrandInfo.BrandID });
					if (DataRow == null)
					{
						DataRow = this.m_PublishTable.NewRow();
						DataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
						DataRow[TPublishTable.DBName] = "BrandConfigData";
						this.m_PublishTable.Rows.Add(DataRow);
					}
					else
					{
						AVersion = ExConvert.ToInt32(DataRow[TPublishTable.Version]);
					}
					AVersion++;
					DataRow[TPublishTable.SN] = this.m_PublishTable.GetNewID(TPublishTable.SN);
					DataRow[TPublishTable.DBDisplayName] = GetLocalString("厂牌配置数据");
					DataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
					DataRow[TPublishTable.BrandName] = ABrandInfo.BrandName;
					DataRow[TPublishTable.Data] = Request;
					DataRow[TPublishTable.RequestData] = TableList;
					DataRow[TPublishTable.Version] = AVersion;
					DataRow[TPublishTable.Size] = Request.Length;
					DataRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
					DataRow.AcceptChanges();
					// The full table is serialized after AcceptChanges, so every stored entry is
					// written again.
					this.WritePublishData(this.m_PublishTable.Vdata);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// 收集厂牌拆料数据
		/// </summary>
		/// <returns>true成功,false失败</returns>
        internal bool OL_PublishPartitionData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out Int32 AVersion)
        {
            bool result = false;
            AVersion = 0;
            // Same flow as the brand configuration method, but with the partition controller, the
            // BrandPartitionData key and its own display text.
            IPartitionPublishService Service = GetPartitionPublishSvc(ADBInfo, EDataPublishMode.OffLine);
            if (Service != null)
            {
                LoadDataFile();
                byte[] Request = null;
                byte[] SysData = this.GetSysData(typeof(IPartitionPublishService));
                byte[] TableList = Service.GetTableList(ref SysData);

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
                        Request = Service.RequestData(ABrandInfo.BrandID, ref TableList, ref SysData);
                    }
                }
                if (Request != null)
                {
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
                    this.WritePublishData(this.m_PublishTable.Vdata);
                    result = true;
                }
            }
            return result;
        }

		/// <summary>
		/// 收集厂牌价格数据
		/// </summary>
		/// <returns>true成功,false失败</returns>
        internal bool OL_PublishBrandPriceData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out Int32 AVersion)
		{
			bool result = false;
			AVersion = 0;
			// 获得价格信息收集控制类
            IPriceCollectService Service = GetPricePublishSvc(ADBInfo, EDataPublishMode.OffLine);
			if (Service != null)
			{
				this.LoadDataFile();
				byte[] Request = null;
				byte[] SysData = this.GetSysData(typeof(IPricePublishService));
				// 获得公告请求列表
                byte[] TableList = Service.GetTableList(ABrandInfo.BrandID, ref SysData);
				if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
				{
					if (Service.GetUpdateAmount(ref TableList, ref SysData))
					{
						Request = Service.RequestData(ref TableList, ref SysData);
					}
				}
				else
				{
					// 指定厂牌需要在公告请求列表中加入T_Base_Sequence
                    ExDataTable RequestList = ExDataTable.SetData(TableList);
					// If the list cannot be read back as a table, Request stays null and the
					// method returns false.
					if (RequestList != null)
					{
						// Name becomes the primary key so that Rows.Contains can check by table
						// name, which means the sequence row is added at most once.
						base.SetPrimaryKey(RequestList, new string[] { TDataRequestTableField.Name });
						if (!RequestList.Rows.Contains("T_Base_Sequence"))
						{
							DataRow TempDataRow = RequestList.NewRow();
							TempDataRow[TDataRequestTableField.Name] = "T_Base_Sequence";
							RequestList.Rows.Add(TempDataRow);
                            RequestList.AcceptChanges();
						}
						TableList = RequestList.Vdata;
						if (Service.GetUpdateAmount(ABrandInfo.BrandID, ref TableList, ref SysData))
						{
							Request = Service.RequestData(ABrandInfo.BrandID, ref TableList, ref SysData);
						}
					}
				}
				if (Request != null)
				{
					// The key is set here before Find, with DBName first and BrandID second,
					// matching the order of the values searched for.
					base.SetPrimaryKey(m_PublishTable, new string[] { TPublishTable.DBName, TPublishTable.BrandID });
					DataRow PublishRow = this.m_PublishTable.Rows.Find(new object[] { "BrandPriceData", ABrandInfo.BrandID });
					if (PublishRow != null)
					{
						AVersion = ExConvert.ToInt32(PublishRow[TPublishTable.Version]);
					}
					else
					{
						PublishRow = this.m_PublishTable.NewRow();
						PublishRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
						PublishRow[TPublishTable.DBName] = "BrandPriceData";
						this.m_PublishTable.Rows.Add(PublishRow);
						AVersion = 0;
					}
					AVersion++;
					int SN = this.m_PublishTable.GetSn(TPublishTable.SN);
					PublishRow[TPublishTable.SN] = SN;
					PublishRow[TPublishTable.DBDisplayName] = this.GetLocalString("厂牌价格数据");
					PublishRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
					PublishRow[TPublishTable.BrandName] = ABrandInfo.BrandName;
					PublishRow[TPublishTable.Data] = Request;
					PublishRow[TPublishTable.RequestData] = TableList;
					PublishRow[TPublishTable.Version] = AVersion;
					PublishRow[TPublishTable.Size] = Request.Length;
					PublishRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
					PublishRow.AcceptChanges();
					this.WritePublishData(this.m_PublishTable.Vdata);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// 收集厂牌数据(YCM数据库格式)
		/// </summary>
		/// <returns>true成功,false失败</returns>
        internal bool OL_PublishRALLEZOBrandData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out Int32 AVersion)
		{
			bool result = false;
			AVersion = 0;
			//收集厂牌数据(YCM数据库格式)控制类
			CYCMBrandDataPublishManager Service = GetRALLEZOPublishSvc(ADBInfo, EDataPublishMode.OffLine);
			if (Service != null)
			{
                // This path does not call LoadDataFile, so m_PublishTable may still be null. It is
                // created first so that a copy can be taken.
                if (m_PublishTable == null)
                {
                    CreatePublishTable();
                }
				// The new row goes into this copy, which has the extra Installed column, so
				// m_PublishTable itself is not changed here.
				ExDataTable TempTable = m_PublishTable.CustomClone();
				// 增加了一个字段
				TempTable.Columns.Add("Installed", typeof(bool));

				byte[] RALLEZOData = null;
				byte[] TableList = null;

				// The request list names three tables, each paired with a FieldName value;
				// T_GoodsSort gets an empty one.
				ExDataTable AList = CreateInfoTable();
				// 加入厂牌表
				DataRow TableRow = AList.NewRow();
				TableRow[TDataRequestTableField.Name] = "T_Manufacturer";
				TableRow["FieldName"] = "m_ID";
				AList.Rows.Add(TableRow);

				// 加入品类表
				TableRow = AList.NewRow();
				TableRow[TDataRequestTableField.Name] = "T_GoodsSort";
				TableRow["FieldName"] = "";
				AList.Rows.Add(TableRow);

				// 加入配件表
				TableRow = AList.NewRow();
				TableRow[TDataRequestTableField.Name] = "T_Goods";
				TableRow["FieldName"] = "m_ManufacturerID";
				AList.Rows.Add(TableRow);
				AList.AcceptChanges();

				TableList = AList.Vdata;

				if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
				{
					RALLEZOData = Service.CollectData(ABrandInfo.BrandID, ref TableList);
				}
				else
				{
					RALLEZOData = Service.CollectData(ABrandInfo.BrandID, ref TableList);
				}

				if (RALLEZOData != null)
				{
					// 插入一条新的记录
					DataRow NewRow = TempTable.NewRow();
					// DBName is "DB" rather than a per-kind name, and Installed starts as false.
					NewRow[TPublishTable.DBName] = "DB";
					NewRow["Installed"] = false;
					// AVersion comes in as 0, so this path always publishes version 1 whatever was
					// published before.
					AVersion++;
					NewRow[TPublishTable.SN] = TempTable.GetNewID(TPublishTable.SN);
					NewRow[TPublishTable.DBDisplayName] = GetLocalString("YCM厂牌数据");
					NewRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
					NewRow[TPublishTable.BrandName] = ABrandInfo.BrandName;
					NewRow[TPublishTable.Data] = RALLEZOData;
					NewRow[TPublishTable.RequestData] = TableList;
					NewRow[TPublishTable.Version] = AVersion;
					NewRow[TPublishTable.Size] = RALLEZOData.Length;
					NewRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
					TempTable.Rows.Add(NewRow);
					NewRow.AcceptChanges();
                    // Unlike the other paths, the data is written together with the brand name.
                    this.WritePublishData(TempTable.Vdata, ABrandInfo.BrandName);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// 创建公告请求信息表
		/// </summary>
		/// <returns>公告请求信息表</returns>
		protected ExDataTable CreateInfoTable()
		{
			// Columns are Name, LastRowVersion and Amount as Int64, and FieldName. The table takes
			// the shared request table name.
			ExDataTable SeedTable = new ExDataTable();
			SeedTable.Columns.Add(TDataRequestTableField.Name, typeof(string));
			SeedTable.Columns.Add(TDataRequestTableField.LastRowVersion, typeof(Int64));
			SeedTable.Columns.Add(TDataRequestTableField.Amount, typeof(Int64));
			SeedTable.Columns.Add("FieldName", typeof(string));
			SeedTable.TableName = TDataRequestTableField.TableName;
			return SeedTable;
		}

		/// <summary>
		/// 获得数据库模式
		/// </summary>
		/// <param name="APublishTable">公告信息</param>
		/// <returns>数据库模式</returns>
		protected virtual byte[] GetDBSchema(DataTable APublishTable)
		{
			byte[] result = null;
			// Null or empty input returns null without touching DataSvc.
			if (APublishTable != null && APublishTable.Rows.Count > 0)
			{
                // The using block disposes DataSvc when it ends.
                using (this.DataSvc)
				{
					ExDataSet SchemaInfo = new ExDataSet();
					foreach (DataRow DataRow in APublishTable.Rows)
					{
						string TableName = DataRow["m_tablename"].ToString();
						bool Enable = ExConvert.ToBoolean(DataRow["m_is_publish"]);
						// Only rows with m_is_publish true are read. A table whose schema lookup
						// fails is skipped without error.
						if (Enable)
						{
							ExDataTable TableSchema = null;
                            if (this.DataSvc.GetSpecifyTableSchemaInfo(TableName, out TableSchema))
							{
								TableSchema.TableName = TableName;
								SchemaInfo.Tables.Add(TableSchema);
							}
						}
					}

					// The schema set is carried as a SchemaInfo property on the sync request
					// table, and that table's serialized form is returned.
					ExDataTable DataRequestTable = base.GetSyncRequestTable();
					DataRequestTable.AddProperty("SchemaInfo", SchemaInfo.Vdata);
					result = DataRequestTable.Vdata;
				}
			}
			return result;
		}

		/// <summary>
		/// 获得公告数据
		/// </summary>
		/// <param name="APublishTable">公告信息</param>
		/// <returns>公告数据</returns>
		protected virtual byte[] GetPublishData(DataTable APublishTable)
		{
			byte[] result = null;
			// Null or empty input returns null, as in GetDBSchema.
			if (APublishTable != null && APublishTable.Rows.Count > 0)
			{
				using (this.DataSvc)
				{
					ExDataSet DataContent = new ExDataSet();
					// An empty Where, "*" fields and null parameters select every row and column
					// of each table.
					string Where = string.Empty;
					string FieldList = "*";
					ExDataTable TempDataTable = null;
					IDataParameter[] Parameters = null;
					foreach (DataRow DataRow in APublishTable.Rows)
					{
						string TableName = DataRow["m_tablename"].ToString();
						bool Enable = ExConvert.ToBoolean(DataRow["m_is_publish"]);
						// Tables that are disabled, fail to select or return no rows are left out.
						// If none remain, the data of an empty set is returned rather than null.
						if (Enable
                            && this.DataSvc.Select(TableName, FieldList, Where, out TempDataTable, Parameters) > 0
							&& TempDataTable != null && TempDataTable.Rows.Count > 0)
						{
							TempDataTable.TableName=TableName;
							DataContent.Tables.Add(TempDataTable);
						}
					}
					result = DataContent.Vdata;
				}
			}
			return result;
		}
	}
}
