/*
 * Keeps a brand's calculation modes as a client-side table of CCalculateMode entities and sends
 * persistence calls to a CCalculateModeService created in the constructor. Data is fetched lazily:
 * reading Count, or calling FindCalcMode, which reads Count, triggers Load. Load fills the table
 * once, sorted by name, and marks it loaded. New entities get local row and mode IDs. After Add or
 * BatchSave, the service's reply goes to UpdateID, which swaps those local IDs for the ones the
 * service assigned. The constructor also builds the two comma-separated option strings, translated
 * for the user's language.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// 核算方式管理器
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CCalculateModeManager : CBaseClientTemplate<CCalculateMode>,ICalculateModeManager
	{
		#region 变量
		/// <summary>
		/// 访问远程方法的对象
		/// </summary> 
		private CCalculateModeService m_Svc = null;
        private IBrandInfoManager m_BrandInfoManager = null;
		#endregion

        #region 属性
        /// <summary>
        /// Calls Load on the first read, so anything that counts entries, including FindCalcMode,
        /// pulls the data from the service before the base count is returned.
        /// </summary>
        public override int Count
        {
            get
            {
                if (!m_IsLoaded)
                {
                    this.Load();
                }
                return base.Count;
            }
        }

        /// <summary>
        /// 核算方式列表
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public ICalculateMode this[int AIndex]
        {
            get 
            {
                ICalculateMode Result = null;
                // The bounds check uses the raw table row count, and this indexer does not call
                // Load, so before loading every index gives null rather than an exception.
                if (AIndex >= 0 && AIndex < m_DataTable.Rows.Count)
                {
                    Result = base[AIndex];
                }

                return Result; 
            }
        }
        #endregion
        /// <summary>
        /// Both builders are filled only by the parameterised constructor; after the parameterless
        /// constructor the two list properties return an empty string.
        /// </summary>
        System.Text.StringBuilder m_PriceCarryList = new System.Text.StringBuilder();
        System.Text.StringBuilder m_PriceUnitList = new System.Text.StringBuilder();

        /// <summary>
        /// 处理位数，目前取6个选项：无，个，十，百，十分位，百分位
        /// </summary>
        public String PriceCarryList
        {
            get
            {
                return m_PriceCarryList.ToString();
            }
        }

        /// <summary>
        /// 计算单位，目前取4个选项：个，米，平方米，才
        /// </summary>
        public String PriceUnitList
        {
            get
            {
                return m_PriceUnitList.ToString();
            }
        }

        #region 构造、初始化、析构
        public CCalculateModeManager()
            : base()
        {
        }

        public CCalculateModeManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, String ABrandID)
            : base("T_Price_CalculateMode", ASysConfigRole)
        {
            m_BrandInfoManager = ABrandInfoManager;
            m_BrandID = ABrandID;

            m_Svc = new CCalculateModeService(ASysConfigRole, ABrandID);

            // Six entries joined by commas with no trailing separator, each passed through
            // mthCustomConvert with the role's language type; PriceCarryList returns the joined
            // text as one string.
            m_PriceCarryList.Append(CCommonOperation.mthCustomConvert("无", ASysConfigRole.LanguageType));
            m_PriceCarryList.Append(",");
            m_PriceCarryList.Append(CCommonOperation.mthCustomConvert("个", ASysConfigRole.LanguageType));
            m_PriceCarryList.Append(",");
            m_PriceCarryList.Append(CCommonOperation.mthCustomConvert("十", ASysConfigRole.LanguageType));
            m_PriceCarryList.Append(",");
            m_PriceCarryList.Append(CCommonOperation.mthCustomConvert("百", ASysConfigRole.LanguageType));
            m_PriceCarryList.Append(",");
            m_PriceCarryList.Append(CCommonOperation.mthCustomConvert("十分位", ASysConfigRole.LanguageType));
            m_PriceCarryList.Append(",");
            m_PriceCarryList.Append(CCommonOperation.mthCustomConvert("百分位", ASysConfigRole.LanguageType));

            // Four unit entries built the same way, with commas only between items.
            m_PriceUnitList.Append(CCommonOperation.mthCustomConvert("个", ASysConfigRole.LanguageType));
            m_PriceUnitList.Append(",");
            m_PriceUnitList.Append(CCommonOperation.mthCustomConvert("米", ASysConfigRole.LanguageType));
            m_PriceUnitList.Append(",");
            m_PriceUnitList.Append(CCommonOperation.mthCustomConvert("平方米", ASysConfigRole.LanguageType));
            m_PriceUnitList.Append(",");
            m_PriceUnitList.Append(CCommonOperation.mthCustomConvert("才", ASysConfigRole.LanguageType));
        }
        #endregion
        #region CBaseManagerTemplate 成员
        /// <summary>
        /// 创建表结构
        /// </summary>
        protected override void CreateSchema()
        {
            DataTable Table = m_DataTable;
            // Rows are cleared before columns so the schema can be rebuilt from scratch on a table
            // that already held data.
            Table.Clear();
            Table.Columns.Clear();

            Table.TableName = "T_Price_CalculateMode";
            Table.Columns.Add("m_rid", typeof(Int64));
            Table.Columns.Add("m_brand_id", typeof(String));
            Table.Columns.Add("m_calculate_mode_id", typeof(Int64));
            Table.Columns.Add("m_name", typeof(String));
            Table.Columns.Add("m_display_name", typeof(String));
            Table.Columns.Add("m_minamount", typeof(Double));
            Table.Columns.Add("m_computunit", typeof(String));
            Table.Columns.Add("m_calculate_1", typeof(String));
            Table.Columns.Add("m_calculate_2", typeof(String));
            Table.Columns.Add("m_calculate_3", typeof(String));
            Table.Columns.Add("m_expressions", typeof(String));
            Table.Columns.Add("m_pricecarry", typeof(Int32));
            Table.Columns.Add("m_adjustmode_id", typeof(Int32));
            Table.Columns.Add("m_pricegrade_1", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_2", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_3", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_4", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_5", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_6", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_7", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_8", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_9", typeof(Decimal));
            Table.Columns.Add("m_pricegrade_10", typeof(Decimal));

            // m_rid is the primary key, so looking an entity up by RID, as UpdateID does, relies
            // on every row having a distinct m_rid.
            Table.PrimaryKey = new DataColumn[] { Table.Columns["m_rid"]};
        }


        protected override CCalculateMode CreateCtrlItem()
        {
            // The RID and mode ID set here are local values; after a successful Add or BatchSave,
            // UpdateID finds the entity under this RID and replaces both with the service's
            // values.
            CCalculateMode Entity = new CCalculateMode(m_SysConfigRole, m_BrandID);
            NewItem(Entity);
            Entity.RID = GetNewID("m_rid");
            Entity.ID = GetNewID("m_calculate_mode_id");
            Entity.BrandID = m_BrandID;
            AddItem(Entity);
            return Entity;
        }
        #endregion

        #region ICalculateModeManager 成员
        /// <summary>
        /// 创建一个核算方式对象
        /// </summary>
        /// <returns></returns>
        public ICalculateMode Create()
        {
            return this.CreateCtrlItem();
        }

        public bool Delete(ICalculateMode AObject)
        {
            return base.Delete((CCalculateMode)AObject);
        }
        /// <summary>
        /// 新增加一个核算方式对象
        /// </summary>
        /// <param name="ACalculateMode"></param>
        /// <returns></returns>
        public bool Add(ICalculateMode ACalculateMode)
        {
            bool Result = false;
            // The serialized entity goes by reference so the service can overwrite VData with its
            // ID-mapping reply; a failed call or a null reply leaves the local IDs unchanged.
            byte[] VData = this.GetObjectData((CCalculateMode)ACalculateMode);
            Result = m_Svc.Add(ref VData);

            if (Result && VData != null)
                this.UpdateID(VData);

            return Result;
        }

        /// <summary>
        /// 保存方法
        /// </summary>
        /// <param name="ACalculateMode"></param>
        /// <returns></returns>
        public bool Save(ICalculateMode ACalculateMode)
        {
            bool Result = false;
            byte[] VData = this.GetObjectData((CCalculateMode)ACalculateMode);
            // Unlike Add, the service's answer is not read back, so the entity keeps its local
            // IDs.
            Result = m_Svc.Save(VData);
            return Result;
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <returns></returns>
        public bool BatchSave()
        {
            bool Result = true;
            // When CheckModifyData returns false no service call is made and Result stays true, so
            // the AcceptChanges below still runs.
            if (CheckModifyData())
            {
                byte[] data = this.Delta;
                Result = m_Svc.BatchSave(ref data);
                if (Result && data != null)
                    this.UpdateID(data);
            }

            // This runs only when the batch save succeeded, so local pending changes are
            // kept otherwise.
            if (Result)
                this.AcceptChanges();

            return Result;
        }

        #region 更新RID
        /// <summary>
        /// 更新RID
        /// </summary>
        /// <param name="AData"></param>
        private void UpdateID(byte[] AData)
        {
            // The reply is read as a table with m_OldRID, m_NewRID and m_ID columns; for example a
            // row 5, 1002, 37 moves the entity found under RID 5 to RID 1002 and mode ID 37 and
            // accepts its changes. Rows whose old RID is not found locally are ignored.
            ExDataTable Temp = new ExDataTable();
            Temp.Vdata = AData;
            Int64 vOldRid = 0;
            Int64 vNewRid = 0;
            Int64 vID = 0;
            CCalculateMode Entity = null;
            foreach (DataRow LRow in Temp.Rows)
            {
                vOldRid = ExConvert.ToInt64(LRow["m_OldRID"]);
                vNewRid = ExConvert.ToInt64(LRow["m_NewRID"]);
                vID = ExConvert.ToInt64(LRow["m_ID"]);
                Entity = this.Find(vOldRid);
                if (Entity != null)
                {
                    Entity.RID = vNewRid;
                    Entity.ID = vID;
                    this.AcceptChanges(Entity);
                }
            }
        }
        #endregion

        /// <summary>
        /// 删除方法
        /// </summary>
        /// <param name="ACalculateMode"></param>
        /// <returns></returns>
        public bool Remove(ICalculateMode ACalculateMode)
        {
            // The service is asked first, and the local entity is removed only when the service
            // reports success, so a failed remote delete leaves the list intact; Delete, by
            // contrast, goes only through the base class.
            bool Result = m_Svc.Remove(ACalculateMode.ID);
            if (Result)
                base.Remove((CCalculateMode)ACalculateMode);
            return Result;
        }

        /// <summary>
        /// 载入／加载方法
        /// </summary>
        public void Load()
        {
            // The loaded flag is set even when the service returns null or no rows, so an empty
            // result is not fetched again by later calls.
            if (!m_IsLoaded)
            {
                ExDataTable Table = m_Svc.Load();
                if (Table != null && Table.Rows.Count > 0)
                {
                    // Sorting the default view and iterating it adds the entities in ascending
                    // m_name order, which is the order the indexer then exposes.
                    Table.DefaultView.Sort = string.Format("{0} asc", "m_name");
                    CCalculateMode Entity = null;
                    foreach (DataRowView row in Table.DefaultView)
                    {
                        Entity = new CCalculateMode(m_SysConfigRole, m_BrandID);
                        NewItem(Entity);
                        Entity.RowToObject(row.Row);
                        AddItem(Entity);
                    }

                    // Accepts the freshly loaded rows so they are not left as pending additions.
                    this.AcceptChanges();
                }
                m_IsLoaded = true;
            }
        }
        public ICalculateMode FindCalcMode(Int64 ACalcModeID)
        {
            // Linear search on the mode ID, not the RID. Reading Count loads the data first. For
            // example, with modes of ID 3 and 8, asking for 8 returns the second entry and asking
            // for 9 returns null.
            for (Int32 i = 0; i < this.Count; i++)
            {
                if (this[i].ID == ACalcModeID)
                    return this[i];
            }
            return null;
        }
        #endregion
    }
}
