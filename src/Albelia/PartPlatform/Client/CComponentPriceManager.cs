/*
 * Keeps a local table of component price records for one brand and keeps it in step with a price
 * service. Records arrive in several ways: a whole load, by sort, by calculated-price flag, by
 * combined query, or page by page. Each of these turns server rows into CComponentPrice objects
 * and adds only those not already held locally. Edits go back one item at a time (Add, Save,
 * Remove) or in bulk (BatchSave, RemoveRange), and on success the server's id map is applied and
 * changes are accepted. Paged reading needs SearchComponent first, which builds the page ranges
 * and search condition that GetComponentByPage reads.
 */
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CComponentPriceManager : CBaseClientTemplate<CComponentPrice>,IComponentPriceManager
    {
        #region struct
        /// <summary>
        /// Keys under which Initialize registers the messages that Create and Delete report when
        /// the brand rights check fails.
        /// </summary>
        public struct SErrorMessageKey
        {
            //保存写错误提示信息
            internal const string CreateFail = "CreateFail";
            //删除写错误提示信息
            internal const string DeleteFail = "DeleteFail";

        }
        /// <summary>
        /// One entry of the paged search: the m_rid range a page covers, the page size, and a slot
        /// for the list loaded for it.
        /// </summary>
        public struct SDataTablePage
        {
            public int PageCode;

            public int PageSize;

            public long FirstRID;

            public long LastRID;

            public bool IsLoaded;

            public IComponentList List;
        }
        #endregion

        #region 属性
        /// <summary>
        /// Number of pages built by the last SearchComponent call; 0 before any search or when the
        /// list is null.
        /// </summary>
        public int ToltalPages
        {
            get
            {
                if (m_DataPageList != null)
                {
                    return m_DataPageList.Count;
                }
                
                return 0;
            }
        }

        public override int Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        /// Checked against the local table's row count, so an index outside 0..Rows.Count-1 returns
        /// null instead of reaching the base indexer.
        /// </summary>
        public IComponentPrice this[int AIndex]
        {
            get
            {
                IComponentPrice I = null;
                if (AIndex >= 0 && AIndex < m_DataTable.Rows.Count)
                {
                    I = base[AIndex];
                }

                return I;
            }
        }
        #endregion


        #region 变量
        /// <summary>
        /// Rebuilt by SearchComponent and read by GetComponentByPage; the list index is the
        /// zero-based page code.
        /// </summary>
        private List<SDataTablePage> m_DataPageList = new List<SDataTablePage>();
        /// <summary>
        /// Search values stored by SearchComponent so that GetComponentByPage can apply the same
        /// condition when it fetches a page.
        /// </summary>
        private SSearchCondition m_SearchCondition;

        private CComponentPriceService m_Svc;
        /// <summary>
        /// Created as a CKeyMaterialService; SearchComponent uses it only to get the page index
        /// rows.
        /// </summary>
        private CComponentPriceService m_MyProductSvc;
        private CStatSortManager m_StatSortManager;
        private IBrandInfoManager m_BrandInfoManager;
        private IColorQueryService m_ColorQueryService;
        #endregion


        /// <summary>
        /// Registers only the error messages; m_Svc and the other service and brand fields are left
        /// unset.
        /// </summary>
        public CComponentPriceManager()
        {
            Initialize();
        }

        /// <summary>
        /// Binds the manager to the T_Price_ComponentPrice table and to one brand; both price
        /// services are built for that brand.
        /// </summary>
        public CComponentPriceManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID, CStatSortManager AStatSortManager, IColorQueryService AColorQueryService)
            : base("T_Price_ComponentPrice", ASysConfigRole)
        {
            m_ColorQueryService = AColorQueryService;
            Initialize();

            m_BrandInfoManager = ABrandInfoManager;

            m_BrandID = ABrandID;
            m_Svc = new CComponentPriceService(ASysConfigRole, ABrandID);
            m_MyProductSvc = new CKeyMaterialService(ASysConfigRole, ABrandID);
            m_StatSortManager = AStatSortManager;
        }

        private void Initialize()
        {
            //信息提示
            this.RegisterMessage(SErrorMessageKey.CreateFail, "不能增加新记录");
            //信息提示
            this.RegisterMessage(SErrorMessageKey.DeleteFail, "不能删除受保护的记录");
        }
        /// <summary>
        /// Rebuilds the column layout from scratch each time, dropping any rows held first. m_rid
        /// is made the primary key after all columns exist, so adding two rows with the same m_rid
        /// raises a constraint error.
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();

            m_DataTable.TableName = "T_Price_ComponentPrice";

            //主键
            m_DataTable.Columns.Add("m_rid", typeof(System.Int64));
            m_DataTable.Columns.Add("m_component_id", typeof(System.Int64));
            m_DataTable.Columns.Add("m_brand_id", typeof(System.String));
            m_DataTable.Columns.Add("m_sort_id", typeof(System.String));
            m_DataTable.Columns.Add("m_workingsort_code", typeof(System.String));

            m_DataTable.Columns.Add("m_rawmaterial_code", typeof(System.String));
            m_DataTable.Columns.Add("m_component_code", typeof(System.String));
            m_DataTable.Columns.Add("m_name", typeof(System.String));
            m_DataTable.Columns.Add("m_calculate_mode_id", typeof(System.Int64));
            m_DataTable.Columns.Add("m_ischecksize", typeof(bool));

            m_DataTable.Columns.Add("m_adjustmode_id", typeof(System.Int64));
            m_DataTable.Columns.Add("m_process_mode", typeof(System.String));
            m_DataTable.Columns.Add("m_pricegrade_1", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_pricegrade_2", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_pricegrade_3", typeof(System.Decimal));

            m_DataTable.Columns.Add("m_pricegrade_4", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_pricegrade_5", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_pricegrade_6", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_pricegrade_7", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_pricegrade_8", typeof(System.Decimal));

            m_DataTable.Columns.Add("m_pricegrade_9", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_pricegrade_10", typeof(System.Decimal));
            m_DataTable.Columns.Add("m_descriptionData", typeof(System.Byte[]));
            m_DataTable.Columns.Add("m_iskey", typeof(bool));
            m_DataTable.Columns.Add("m_is_calculate_price", typeof(bool));

            m_DataTable.Columns.Add("m_minamount", typeof(decimal));
            m_DataTable.Columns.Add("m_sizespec", typeof(string));
            m_DataTable.Columns.Add("m_remark", typeof(string));
            m_DataTable.Columns.Add("m_color_price",typeof(byte[]));
            m_DataTable.Columns.Add("m_size_price",typeof(byte[]));

            //主键
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
        }

        /// <summary>
        /// The item is bound with NewItem before its fields are set, and it is added to the manager
        /// only after RID, brand and sort are filled in. The RID comes from GetNewID on the m_rid
        /// column and is replaced by the server's value in UpdateID after a successful Add or
        /// BatchSave.
        /// </summary>
        protected CComponentPrice CreateCtrlItem(IComponentSort ASort)
        {
            //新增一个物料实例
            CComponentPrice I = new CComponentPrice(m_SysConfigRole, m_BrandInfoManager, m_BrandID, this, m_ColorQueryService);

            //创建一条新记录
            NewItem(I);
            I.RID = GetNewID("m_rid");
            I.BrandID = m_BrandID;
            I.SortID = ASort.ID;
                        
            AddItem(I);

            return I;
        }

        #region IComponmentManager Members

        /// <summary>
        /// Returns null without any error when no brand info manager was supplied. The
        /// BrandPriceTool application skips the rights check. Any other application needs
        /// CheckRights to pass for this brand; otherwise the CreateFail message is reported and
        /// null is returned.
        /// </summary>
        public IComponentPrice Create(IComponentSort ASort)
        {
            IComponentPrice I = null;

            IBrandInfoManager iBrandInfoManager = FindBrandInfoSvc();

            if (iBrandInfoManager != null)
            {
                if (CCommonOperation.SameText(this.AppRole.AppName, "BrandPriceTool"))
                { 
                    I = CreateCtrlItem(ASort);
                }
                else if (iBrandInfoManager.CheckRights(m_BrandID))
                { 
                    I = CreateCtrlItem(ASort);
                }
                else
                {
                    this.ErrorTransact(this.GetMessage(SErrorMessageKey.CreateFail));
                }
            }

            return I;
        }

        /// <summary>
        /// 获取品牌信息管理对象
        /// </summary>
        /// <returns></returns>
        private IBrandInfoManager FindBrandInfoSvc()
        {
            IBrandInfoManager I = null;
            if (m_BrandInfoManager != null)
            {
                I = m_BrandInfoManager;
            }

            return I;
        }

        /// <summary>
        /// D is passed by ref, and on success UpdateID reads it as an id map with m_OldRID,
        /// m_NewRID and m_ID columns.
        /// </summary>
        public bool Add(IComponentPrice AItem)
        {
            byte[] D = GetObjectData((CComponentPrice)AItem);

            bool rtn_V = m_Svc.Add(ref D);
            if (rtn_V)
            {
                UpdateID(D);
            }

            return rtn_V;
        }

        public bool AddStatItem(string AComponentCode, string ASortID, string AStatDetailID)
        {
            return m_Svc.AddStatItem(AComponentCode, ASortID, AStatDetailID);
        }

        public bool RemoveStatItem(string AComponentCode, string AStatDetailID)
        {
            return m_Svc.RemoveStatItem(AComponentCode, AStatDetailID);
        }

        /// <summary>
        /// Sends the server each component code change found in the local table's modified rows, as
        /// old/new pairs. It has to run before AcceptChanges, because afterwards no row is Modified
        /// and the Original versions are gone. Returns false when there are no modified rows, true
        /// when there are some but no code changed, and otherwise the service result.
        /// </summary>
        public bool UpdateStatItem()
        {
            bool rtn_V = false;
            ExDataTable iOldNewData = new ExDataTable();
            iOldNewData.Columns.Add("m_old", typeof(string));
            iOldNewData.Columns.Add("m_new", typeof(string));

            DataTable iDiffData = m_DataTable.GetChanges(DataRowState.Modified);
            if (iDiffData != null && iDiffData.Rows.Count > 0)
            {
                DataRow iNewRow;
                foreach (DataRow iDiffRow in iDiffData.Rows)
                {
                    // Example: a row whose code went from A100 to A200 yields the pair m_old =
                    // A100, m_new = A200; rows with only other edits are skipped.
                    if (!Object.Equals(iDiffRow["m_component_code", DataRowVersion.Current], iDiffRow["m_component_code", DataRowVersion.Original]))
                    {
                        iNewRow = iOldNewData.NewRow();
                        iNewRow["m_old"] = iDiffRow["m_component_code", DataRowVersion.Original];
                        iNewRow["m_new"] = iDiffRow["m_component_code", DataRowVersion.Current];
                        iOldNewData.Rows.Add(iNewRow);
                    }
                }

                iOldNewData.AcceptChanges();
                if (iOldNewData.Rows.Count > 0)
                {
                    rtn_V = m_Svc.UpdateStatRelationCode(iOldNewData.Vdata);
                }
                else
                {
                    rtn_V = true;
                }
            }

            return rtn_V;
        }

        /// <summary>
        /// For each stat sort id the service returns for this component, the stat sort manager is
        /// asked to add that sort's items to AList; a null result leaves AList untouched.
        /// </summary>
        public void QueryStatItemList(string AComponentCode, ref CStatitemList AList)
        {
            byte[] D = m_Svc.QueryStatItemList(AComponentCode);
            if (D != null)
            {
                ExDataTable iTemp = new ExDataTable();
                iTemp.Vdata = D;
                foreach (DataRow iRow in iTemp.Rows)
                {
                    string SortID = iRow["m_statsort_id"].ToString();
                    m_StatSortManager.QueryStatItemList(SortID, AComponentCode, ref AList);
                }
            }
        }

        /// <summary>
        /// Returns true when there is nothing to save, and still accepts changes in that case. On a
        /// successful save, the code pairs are sent before UpdateID and AcceptChanges, which would
        /// wipe the original codes. The UpdateStatItem result is not part of the return value. A
        /// failed save accepts nothing, so the edits stay pending.
        /// </summary>
        public bool BatchSave()
        {
            bool rtn_V = true;
            if (CheckModifyData())
            {
                byte[] data = Delta;
                rtn_V = m_Svc.BatchSave(ref data);
                if (rtn_V)
                {
                    UpdateStatItem();
                    // data comes back from the service by ref; when it is null there are no ids to
                    // remap.
                    if (data != null)
                    {
                        UpdateID(data);
                    }
                }
            }

            if (rtn_V)
            {
                AcceptChanges();
            }
            return rtn_V;
        }

        /// <summary>
        /// The server record is addressed by ComponentCode, not by RID, and only this item's
        /// changes are accepted on success.
        /// </summary>
        public bool Remove(IComponentPrice AItem)
        { 
            bool rtn_V = m_Svc.Remove(AItem.ComponentCode);
            if (rtn_V)
            {
                AcceptChanges((CComponentPrice)AItem);
            }

            return rtn_V;
        }

        /// <summary>
        /// Sends only rows in the deleted state; on success AcceptChanges commits those deletions
        /// locally.
        /// </summary>
        public bool RemoveRange()
        {
            byte[] c = m_DataTable.GetChangeData(EditState.Deleted);
            bool rtn_V = m_Svc.RemoveRange(c);
            if (rtn_V)
            {
                AcceptChanges();
            }

            return rtn_V;
        }

        public bool Save(IComponentPrice AItem)
        {
            byte[] D = GetObjectData((CComponentPrice)AItem);

            bool rtn_V = m_Svc.Save(D);

            if (rtn_V)
            {
                AcceptChanges((CComponentPrice)AItem);
            }
            
            return rtn_V;
        }

        /// <summary>
        /// Runs at most once per instance: m_IsLoaded is set even when the service returns null, so
        /// a failed load is not retried. The view filter is cleared first so that earlier page or
        /// calculated-price filters do not hide the loaded rows.
        /// </summary>
        public void Load()
        {
            if (!m_IsLoaded)
            {
                m_DataTable.DefaultView.RowFilter = "";

                ExDataTable I = m_Svc.Load();
                if (I != null)
                {
                    FillData(I);
                }

                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// The returned list holds only rows that were not already held locally, because
        /// TransactQueryResult skips items already present.
        /// </summary>
        public CComponentList GetListBySort(IComponentSort ASort)
        {
            CComponentList list = new CComponentList();

            ExDataTable I = m_Svc.QueryPriceBySort(ASort.ID);
            TransactQueryResult(I, ref list);
          
            return list;
        }

        /// <summary>
        /// AData is an id map from the server. For each row, the local item still carrying the
        /// temporary m_OldRID gets the server RID and ID. Its changes are then accepted so the new
        /// keys are not seen as edits. Rows with no matching local item are ignored.
        /// </summary>
        private void UpdateID(byte[] AData)
        {
            ExDataTable iIndexTable = new ExDataTable();
            iIndexTable.Vdata = AData;

            foreach (DataRow iRow in iIndexTable.Rows)
            {
                long OldRID = ExConvert.ToInt64(iRow["m_OldRID"]);
                long NewRID = ExConvert.ToInt64(iRow["m_NewRID"]);
                long NewID = ExConvert.ToInt64(iRow["m_ID"]);

                CComponentPrice iObj = Find(OldRID);
                if (iObj != null)
                {
                    iObj.RID = NewRID;
                    iObj.ID = NewID;
                    AcceptChanges(iObj);
                }
            }
        }

        /// <summary>
        /// Same gate as Create. With no brand info manager it returns false silently, and
        /// BrandPriceTool bypasses the rights check. Otherwise a failed CheckRights reports
        /// DeleteFail and returns false.
        /// </summary>
        public bool Delete(IComponentPrice AItem)
        {
            bool rtn_V = false;

            IBrandInfoManager iBrandInfoManager = FindBrandInfoSvc();

            if (iBrandInfoManager != null)
            {
                if (CCommonOperation.SameText(this.AppRole.AppName, "BrandPriceTool"))
                {
                    rtn_V = base.Delete((CComponentPrice)AItem);
                }
                else if (iBrandInfoManager.CheckRights(m_BrandID))
                {
                    rtn_V = base.Delete((CComponentPrice)AItem);
                }
                else
                {
                    ErrorTransact(GetMessage(SErrorMessageKey.DeleteFail));
                }
            }

            return rtn_V;
        }

        #endregion

        #region IComponentManager Members


        public bool UpdateSort(long AComponentID, string AOldSortID, string ANewSortID)
        {
            return m_Svc.UpdateSort(AComponentID, AOldSortID, ANewSortID);
        }


        /// <summary>
        /// 获取物料库描述性数据
        /// </summary>
        /// <param name="AComponent">物料Entity</param>
        /// <returns>描述性数据的byte[]</returns>
        public byte[] QueryDescriptionData(IComponentPrice AComponent)
        {
            // Returns m_descriptionData from the first row the service returns for the item's RID,
            // or null when the service returns nothing or no rows.
            byte[] DescriptionData = null;

            byte[] D = m_Svc.QueryDescriptionData(((CComponentPrice)AComponent).RID);

            if (D != null)
            {
                ExDataTable dt1 = new ExDataTable();
                dt1.Vdata = D;

                if (dt1.Rows.Count > 0)
                {
                    DescriptionData = ExConvert.ToBytes(dt1.Rows[0]["m_descriptionData"]);
                }
            }

            return DescriptionData;
        }

        /// <summary>
        /// Copies the ten price grades from each row of AData onto the local item with the same
        /// m_component_id. Rows with no local item are skipped, and nothing is sent to the server.
        /// </summary>
        public void ResetComponentPirce(byte[] AData)
        {
           if (CheckMethodParameters(AData))
           {
               //获取本次查询结果
               ExDataTable iTemp = ExDataTable.SetData(AData);

               //判断查询结果有效
               if (iTemp != null && iTemp.Rows.Count > 0)
               {
                   CComponentPrice I = null;
                   long iKey;

                   //遍历查询结果
                   foreach (DataRow iRow in iTemp.Rows)
                   {
                       //物料主键( from  T_PM_COMPONENT)
                       iKey = ExConvert.ToInt64(iRow["m_component_id"]);

                       //检索本地数据
                       I = FindPriceObject(iKey);

                       //如果检索结果有效
                       if (I != null)
                       {
                           //设置定价等级
                           SetPriceGrade(ref I, iRow);
                       }
                   }
               }
           }
        }

        /// <summary>
        /// Grades are read as double from columns the local schema declares as decimal.
        /// AcceptChanges at the end keeps the copied grades from being left as pending changes.
        /// </summary>
        private void SetPriceGrade(ref CComponentPrice AObj, DataRow ARow)
        {
            //分别设置10个定价等级
            AObj.PriceGrade_1 = ExConvert.ToDouble(ARow["m_pricegrade_1"]);
            AObj.PriceGrade_2 = ExConvert.ToDouble(ARow["m_pricegrade_2"]);
            AObj.PriceGrade_3 = ExConvert.ToDouble(ARow["m_pricegrade_3"]);
            AObj.PriceGrade_4 = ExConvert.ToDouble(ARow["m_pricegrade_4"]);
            AObj.PriceGrade_5 = ExConvert.ToDouble(ARow["m_pricegrade_5"]);
            AObj.PriceGrade_6 = ExConvert.ToDouble(ARow["m_pricegrade_6"]);
            AObj.PriceGrade_7 = ExConvert.ToDouble(ARow["m_pricegrade_7"]);
            AObj.PriceGrade_8 = ExConvert.ToDouble(ARow["m_pricegrade_8"]);
            AObj.PriceGrade_9 = ExConvert.ToDouble(ARow["m_pricegrade_9"]);
            AObj.PriceGrade_10 = ExConvert.ToDouble(ARow["m_pricegrade_10"]);

            AcceptChanges(AObj);
        }


        /// <summary>
        /// 根据物料,查找物料的价格对象
        /// </summary>
        /// <param name="AComponentID">物料对象的ID</param>
        /// <returns>如果存在则返回,否则返回null</returns>
        public CComponentPrice FindPriceObject(long AComponentID)
        {
            CComponentPrice I = null;
            // Example: AComponentID 42 gives the filter m_component_id = 42; if several items
            // share that id, the first match is returned.
            string iExp = string.Format("{0} = {1}", "m_component_id", AComponentID.ToString());

            List<CComponentPrice> iList = Find(iExp);
            if (iList != null && iList.Count > 0)
            {
                I = iList[0];
            }

            return I;
        }

        /// <summary>
        /// Sets the filter on the shared default view, where it stays until another method replaces
        /// it; Load, for one, clears it.
        /// </summary>
        public void FilterByCalculatePrice()
        {
            m_DataTable.DefaultView.RowFilter = string.Format("({0} = true)", "m_is_calculate_price");
        }

        /// <summary>
        /// Uses local items when any match. The server is asked only when none do, and then only
        /// rows not already held locally are returned.
        /// </summary>
        public CComponentList QueryComponentByCalculatePrice(IComponentSort ASort)
        {
            //初始化返回变量
            CComponentList rtn_V = new CComponentList();

            //根据类别和品牌构造查找表达式
            string iExp = "({0} = '{1}') and ({2} = '{3}') and ({4} = true)";

            // Example: brand B01 and sort S7 give (m_brand_id = 'B01') and (m_sort_id = 'S7') and
            // (m_is_calculate_price = true).
            string iCode = string.Format(iExp, "m_brand_id", m_BrandID, "m_sort_id", ASort.ID, "m_is_calculate_price");

            //根据表达式查找本地数据
            List<CComponentPrice> iList = Find(iCode);

            //如果本地数据有效
            if (iList != null && iList.Count > 0)
            {
                foreach (CComponentPrice Item in iList)
                {
                    rtn_V.Add(Item);
                }
            }
            else
            {
                //调用服务器查询
                byte[] D = m_Svc.QueryComponentByCalculatePrice(ASort.ID);

                ExDataTable iTemp = ExDataTable.SetData(D);

                TransactQueryResult(iTemp, ref rtn_V);
            }

            return rtn_V;
        }

        /// <summary>
        /// Rows are walked in ascending m_component_code order. For each RID not held locally, a
        /// new item is filled from the row, added, appended to AList and accepted. Rows already
        /// held are not appended, and a null table leaves AList unchanged.
        /// </summary>
        private void TransactQueryResult(ExDataTable ATable, ref CComponentList AList)
        {
            if (ATable != null)
            {
                ATable.DefaultView.Sort = string.Format("{0} asc", "m_component_code");
                CComponentPrice q = null;
                long iRID;

                foreach (DataRowView f in ATable.DefaultView)
                {
                    //获取主键
                    iRID = ExConvert.ToInt64(f.Row["m_rid"]);

                    //查找本地
                    q = Find(iRID);

                    if (q == null)
                    {
                        //从服务器
                        q = new CComponentPrice(m_SysConfigRole, m_BrandInfoManager, m_BrandID, this, m_ColorQueryService);

                        NewItem(q);
                        q.RowToObject(f.Row);
                        AddItem(q);
                        AList.Add(q);
                        AcceptChanges(q);
                    }
                }
            }
        }

        /// <summary>
        /// Empties the local container before querying, so the result replaces earlier items.
        /// Returns null when there is no service, no local user info, or no result table.
        /// </summary>
        public IComponentList ColligateQuery(IDataParameterList AParams)
        { 
            //初始化返回值
            CComponentList rtn_V = null;

            //删除所有非修改过的节点
            Refresh();
            //从容器中清空节点
            Clear();

            if (m_Svc != null)
            {
                //检索当前用户的角色对象
                IUserInfo iUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);

                if (iUserInfo != null)
                {
                    // organ_code is set to the current user's organ code, overwriting any value
                    // the caller supplied, and the caller's AParams itself is changed.
                    IExDataParameter iOrganP = AParams.Find("organ_code");
                    if (iOrganP == null)
                    {
                        iOrganP = new CExDataParameter();
                        AParams.Add(iOrganP);
                    }

                    iOrganP.ParameterName = "organ_code";
                    iOrganP.DbTypeName = "string";
                    iOrganP.Value = iUserInfo.OrganCode;

                    //调用服务器检索方法
                    ExDataTable I = m_Svc.ColligateQuery(AParams);

                    if (I != null)
                    {
                        rtn_V = new CComponentList();
                        TransactQueryResult(I, ref rtn_V);
                    }
                }
            }

            return rtn_V;
        }

               

        /// <summary>
        /// 按条件查询物料信息
        /// </summary>
        /// <param name="ASortID"></param>
        /// <param name="AKey"></param>
        /// <param name="AValue"></param>
        /// <param name="APageSize"></param>
        /// <returns>返回查询到的总页数</returns>
        public int SearchComponent(string ASortID, EComponentPriceQueryKey AKey, string AValue, int APageSize)
        {
            // Resets the page table, stores the search condition and fetches the matching index
            // rows. It then splits them into pages of APageSize rows, each recorded as the m_rid
            // of its first and last row, and returns the page count. Any exception, such as
            // APageSize 0 reaching Total % APageSize, is reported through ErrorTransact, and 0
            // pages are returned.
            try
            {
                if (m_DataPageList != null)
                {
                    m_DataPageList.Clear();
                }
                else
                {
                    m_DataPageList = new List<SDataTablePage>();
                }

                //构造查询变量
                m_SearchCondition.BrandID = m_BrandID;
                m_SearchCondition.SortID = ASortID;
                m_SearchCondition.Key = AKey;
                m_SearchCondition.Value = AValue;
                m_SearchCondition.PageSize = APageSize;

                DataTable iIndexTable = m_MyProductSvc.GetPageInfo(m_SearchCondition);
                if (iIndexTable != null && iIndexTable.Rows.Count > 0)
                {
                    int Total = iIndexTable.Rows.Count;

                    // Ceiling division: 25 rows at 10 per page gives 25 % 10 = 5 > 0, so 2 + 1 = 3
                    // pages; 20 rows give exactly 2, and 7 rows give 1.
                    int PageCode = 0;
                    if (Total <= APageSize)
                    {
                        PageCode = 1;
                    }
                    else if (Total % APageSize > 0)
                    {
                        PageCode = Total / APageSize + 1;
                    }
                    else
                    {
                        PageCode = Total / APageSize;
                    }

                    //对分页数据进行设置
                    SDataTablePage I;
                    DataRow iBegin = null;
                    DataRow iEnd = null;
                    // Pages are taken from row positions but later fetched and filtered as m_rid
                    // ranges, so the index rows need to come in ascending m_rid order for pages
                    // not to overlap.
                    for (int i = 0; i < PageCode; i++)
                    {
                        I = new SDataTablePage();

                        int iStart = i * APageSize;
                        if (iStart >= 0)
                        {
                            iBegin = iIndexTable.Rows[iStart];
                            I.FirstRID = ExConvert.ToInt64(iBegin["m_rid"]);
                        }
                        else
                        {
                            I.FirstRID = 0;
                        }

                        // The last page is clamped to the final row: with 25 rows and size 10,
                        // page index 2 starts at row 20, and its end of 29 is cut to row 24.
                        int iEndIndex = iStart + APageSize - 1;
                        if (iEndIndex >= 0)
                        {
                            if (iEndIndex < iIndexTable.Rows.Count)
                            {
                                iEnd = iIndexTable.Rows[iEndIndex];
                            }
                            else
                            {
                                iEnd = iIndexTable.Rows[iIndexTable.Rows.Count - 1];
                            }

                            I.LastRID = ExConvert.ToInt64(iEnd["m_rid"]);
                        }
                        else
                        {
                            I.LastRID = 0;
                        }

                        I.PageSize = APageSize;
                        m_DataPageList.Add(I);
                    }
                }
            }
            catch (System.Exception iEx)
            {
                //交易错误
                ErrorTransact(iEx, ref m_ErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }

            return ToltalPages;
        }



        /// <summary>
        /// APageCode is zero-based, and out-of-range codes return an empty list. The page's RID
        /// range is fetched into the local table, and the shared default view is filtered to that
        /// range. For keys other than All, the filter also requires a prefix match on the searched
        /// field, and the view's items are collected. The filter stays on the view after the call.
        /// </summary>
        public IComponentList GetComponentByPage(int APageCode)
        {
            IComponentList rtn_V = new CComponentList();

            if (APageCode >= 0 && APageCode < ToltalPages)
            {
                SDataTablePage S = m_DataPageList[APageCode];

                if (!S.IsLoaded)
                {
                    //从服务器查询相关检索数据
                    QueryComponentByPage(m_SearchCondition, S.FirstRID, S.LastRID);

                    if (m_SearchCondition.Key == EComponentPriceQueryKey.All)
                    {
                        m_DataTable.DefaultView.RowFilter = string.Format("({0} >= {1}) and ({2} <= {3})", "m_rid", S.FirstRID, "m_rid", S.LastRID);
                    }
                    else
                    {
                        string iFieldName = GetComponentFieldName(m_SearchCondition.Key);

                        // Example: Key Name with Value O'Neil on RIDs 100..199 gives (m_rid >=
                        // 100) and (m_rid <= 199) and (m_name like 'O''Neil%'). Single quotes are
                        // doubled to stay inside the literal, and a null value becomes an empty
                        // prefix that matches any non-null name.
                        m_DataTable.DefaultView.RowFilter = string.Format("({0} >= {1}) and ({2} <= {3}) and ({4} like '{5}%')", "m_rid", S.FirstRID, "m_rid", S.LastRID, iFieldName, (m_SearchCondition.Value ?? string.Empty).Replace("'", "''"));
                    }

                    CComponentPrice Obj;
                    foreach (DataRowView iRow in m_DataTable.DefaultView)
                    {
                        Obj = GetObject(iRow.Row);

                        if (Obj != null)
                        {
                            rtn_V.Add(Obj);
                        }
                    }

                    S.List = rtn_V;
                    S.IsLoaded = true;
                }
                else
                {
                    rtn_V = S.List;
                }
            }

            return rtn_V;
        }
                
        /// <summary>
        /// Keys without a case here, All among them, map to an empty string; GetComponentByPage
        /// calls this only when the key is not All.
        /// </summary>
        private string GetComponentFieldName(EComponentPriceQueryKey AQueryKey)
        { 
            string rtn_V = string.Empty;

            switch (AQueryKey)
            { 
                case EComponentPriceQueryKey.Code:
                    rtn_V = "m_component_code";
                    break;
                case EComponentPriceQueryKey.Name:
                    rtn_V = "m_name";
                    break;
                case EComponentPriceQueryKey.ProcessMode:
                    rtn_V = "m_process_mode";
                    break;
                case EComponentPriceQueryKey.Remark:
                    rtn_V = "m_remark";
                    break;
                case EComponentPriceQueryKey.Sizespec:
                    rtn_V = "m_sizespec";
                    break;
            }

            return rtn_V;
        }

        /// <summary>
        /// 根据查询条件从服务器进行查询
        /// </summary>
        /// <param name="ASearchCondition"></param>
        /// <param name="AStartRID"></param>
        /// <param name="AEndRID"></param>
        private void QueryComponentByPage(SSearchCondition ASearchCondition,long AStartRID,long AEndRID)
        {
            // Asks the server for the rows in the RID range that meet the condition, then merges
            // them into the local table.
            DataTable iDataTable = m_Svc.SearchComponent(ASearchCondition, AStartRID, AEndRID);

            FillData(iDataTable);
        }

        /// <summary>
        /// Works like TransactQueryResult but collects no list and accepts all changes once at the
        /// end; a null or empty table does nothing.
        /// </summary>
        private void FillData(DataTable ATable)
        { 
            if (ATable != null && ATable.Rows.Count > 0)
            {
                ATable.DefaultView.Sort = string.Format("{0} asc", "m_component_code");
                CComponentPrice q;
                long iRID;

                foreach (DataRowView iRow in ATable.DefaultView)
                {
                    //获取主键
                    iRID = ExConvert.ToInt64(iRow.Row["m_rid"]);

                    //查找本地
                    q = Find(iRID);

                    if (q == null)
                    {
                        //从服务器
                        q = new CComponentPrice(m_SysConfigRole, m_BrandInfoManager, m_BrandID, this, m_ColorQueryService);

                        NewItem(q);
                        q.RowToObject(iRow.Row);
                        AddItem(q);
                    }
                }

                AcceptChanges();
            }
        }
        #endregion

    }
}
