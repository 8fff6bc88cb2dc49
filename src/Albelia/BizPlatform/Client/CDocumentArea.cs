/*
 * Implements a business area on a document: it loads the area's business parts through the part
 * manager, keeps the top-level ones in a local cache, and creates, adds, replaces, moves, saves
 * and removes parts, with each change sent to the manager first and mirrored locally only when it
 * succeeds. The area's own header fields live in a data row, and the area caches parts only when
 * the owning document's CacheMode is True. Two lists are kept: m_List holds the cached top-level
 * parts, and Count_list holds the parts counted by ACount and used to number new top-level paths.
 * Load fills both lazily, guarded by m_IsLoaded, and Clear or Refresh reset them. Report helpers
 * walk the part tree, classify parts by statistic items from the manager, and write the resulting
 * labels into CustomSort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.BizPlatform.Common;


namespace Albelia.BizPlatform.Client
{
    #region IDocumentArea 业务分区接口类
    /// <summary>
    /// 业务分区对象接口类
    /// 
    /// 
    /// 业务分区是研发创新的最重要的设计。
    /// 
    /// 一个基本业务文件上的主要设计载体对象称之为一个业务分区，必须实现此接口类。
    /// 
    /// 譬如报价单，其型号报价清单部分扩展了IDocumentArea接口类。也就是报价单上的报价清单模块可以视为一个IDocumentArea。
    /// 
    /// 其功能包括：
    /// * 对型号作业（增删改查）
    /// * 在业务分区上合并拆分型号。
    /// * 锁定业务分区
    /// 
    /// 
    /// </summary>
    interface IDocumentAreaInner : IBizPartOperator, IDataRowHelper
    {
        /// <summary>
        /// 业务分区的ID
        /// </summary>
        string ID { set; get; }
        /// <summary>
        /// 业务分区名称
        /// </summary>
        string Name { set; get; }
        /// <summary>
        /// 分区以外的业务文件ID，譬如报价单ID
        /// </summary>
        string DocumentID { set; get; }
        /// <summary>
        /// 项目ID
        /// </summary>
        string ProjectID { set; get; }
        /// <summary>
        /// 当前的型号数量
        /// </summary>
        int Count { get; }
        /// <summary>
        /// 根据型号索引返回对象
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        IBizPart this[int AIndex] { get; }
        /// <summary>
        /// 当前型号的数量
        /// </summary>
        int ACount { get; set; }
    }
    #endregion

    #region 业务分区实现类
    /// <summary>
    /// 业务分区实现类
    /// 
    /// 
    /// 业务分区是研发创新的最重要的设计。
    /// 
    /// 一个基本业务文件上的主要设计载体对象称之为一个业务分区，必须实现此接口类。
    /// 
    /// 譬如报价单，其型号报价清单部分扩展了IDocumentArea接口类。也就是报价单上的报价清单模块可以视为一个IDocumentArea。
    /// 
    /// 其功能包括：
    /// * 对型号作业（增删改查）
    /// * 在业务分区上合并拆分型号。
    /// * 锁定业务分区
    /// 
    /// 修改记录
    /// 2015.6.19 在CreateBizPart方法中，参数APartCount，小于1时，统一按1处理。
    /// 
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDocumentArea : BaseBizController
                                ,IDocumentArea
                                ,global::Albelia.PartPlatform.Client.IPartAdder
                                ,IBizPartController
    {
        /// <summary>
        /// Parts counted for ACount and for numbering new top-level paths. Load fills it only on
        /// the first load while it is empty and caching is on, AddBizPart adds to it on success,
        /// and only Clear empties it. ClearCache and a reload therefore leave it as it was.
        /// </summary>
        ArrayList Count_list = new ArrayList();
        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CDocumentArea()
        { }
         /// <summary>
        /// 带参构造函数。
        /// </summary>
        /// <param name="APartManager"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataSvc"></param>
        public CDocumentArea(
              CPartManager APartManager
            , ISysConfigRole ASysConfigRole
            , IDataAccess ADataSvc)
            : base(ASysConfigRole
            , ADataSvc)
        {
            // The default constructor skips this, so the part manager and the part-define callback
            // both stay null until this constructor is used.
            m_PartManager = APartManager;
            // Routes QueryPartDefineByID to the manager. Without this binding that method would
            // call a null delegate and fail.
            OnQueryPartDefineByID = new QueryPartDefineByIDEvent(m_PartManager.QueryPartDefineByID);
        }
        #endregion

        #region DataRowHelper&IDocumentArea
        #region DataRowHelper
        /// <summary>
        /// 业务分区的RID
        /// </summary>
        public long RID
        {
            set
            {
                Row["m_rid"] = value;
            }
            get
            {
                // The stored value's text must parse as a long, so an empty or null field makes
                // long.Parse throw here.
                return long.Parse(Row["m_rid"].ToString());
            }
        }

        /// <summary>
        /// 业务分区的SN
        /// </summary>
        public long SN//20090420添加
        {
            set
            {
                Row["m_sn"] = value;
            }
            get
            {
                // As with RID, the column's text has to parse as a long or long.Parse throws.
                return long.Parse(Row["m_sn"].ToString());
            }
        }

        /// <summary>
        /// 项目ID
        /// </summary>
        public string ProjectID
        {
            get { return Row["m_project_id"].ToString(); }
            set
            {
                Row["m_project_id"] = value;
            }
        }

        /// <summary>
        /// 业务分区所属单据ID
        /// </summary>
        public string DocumentID
        {
            get { return Row["m_document_id"].ToString(); }
            set
            {
                Row["m_document_id"] = value;
            }
        }

        /// <summary>
        /// 业务分区的所属单据的token
        /// </summary>
        public string DocToken//20090603添加
        {
            get { return Row["m_doc_token"].ToString(); }
            set
            {
                Row["m_doc_token"] = value;
            }
        }

        /// <summary>
        /// 业务分区ID
        /// </summary>
        public override string ID
        {
            set
            {
                Row["m_area_id"] = value;
            }
            get
            {
                return Row["m_area_id"].ToString();
            }
        }

        /// <summary>
        /// 业务分区名称
        /// </summary>
        public string Name
        {
            set
            {
                Row["m_name"] = value;
            }
            get
            {
                return Row["m_name"].ToString();
            }
        }

        /// <summary>
        /// 业务分区的设计配置信息
        /// </summary>
        public string DesignerSetting
        {
            set
            {
                // The setting is stored as bytes converted by StringHelper, and the getter
                // reverses that conversion.
                Row["m_designer_setting"] = StringHelper.ToByteArray(value);
            }
            get
            {
                // A null column reads back as an empty string instead of being converted.
                if (Convert.IsDBNull(Row["m_designer_setting"]))
                {
                    return string.Empty;
                }
                return StringHelper.ToString(ExConvert.ToBytes(Row["m_designer_setting"]));
            }
        }
        #endregion
        #region IDocumentArea
        /// <summary>
        /// 将业务分区当前的业务数据更新到原型对象。
        /// </summary>
        public override void RowToObject(DataRow AdrCurr)
        {
            // Copies the header columns one by one from the given row into this area's own row.
            this.RID = long.Parse(AdrCurr["m_rid"].ToString());
            this.ProjectID = AdrCurr["m_project_id"].ToString();
            this.DocumentID = AdrCurr["m_document_id"].ToString();
            // The doc token is copied only when the source table has that column, so rows from
            // tables without it still load.
            if (AdrCurr.Table.Columns.Contains("m_doc_token"))
            {
                Row["m_doc_token"] = AdrCurr["m_doc_token"].ToString();
            }
            this.ID = AdrCurr["m_area_id"].ToString();
            this.Name = AdrCurr["m_name"].ToString();
            // The designer setting is copied as the raw column value, not through the string
            // property, so a null value stays null.
            Row["m_designer_setting"] = AdrCurr["m_designer_setting"];
        }

        /// <summary>
        /// 当前型号的数量
        /// </summary>
        public int ACount
        {
            get
            {
                // Load runs first so the count reflects the stored parts; the answer is the size
                // of Count_list, not of m_List.
                Load();
                return Count_list.Count;
            }
            set
            {
                // The count follows Count_list, so the value is not kept.
            }
        }
        #endregion
        #region 实例方法和属性
        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            // Cancel and Close both fully release the cached parts and the manager's data for this
            // area.
            Clear();
        }

        /// <summary>
        /// 新建
        /// </summary>
        public void Open()
        {
            // Opening reloads from the manager through Refresh.
            this.Refresh();
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Close()
        {
            Clear();
        }

        /// <summary>
        /// 清理缓存
        /// </summary>
        public void ClearCache()
        {
            // Unlike Clear, this leaves Count_list and the manager's area data untouched, so
            // ACount and path numbering still see the earlier parts.
            m_List.Clear();
            m_IsLoaded = false;
        }

        /// <summary>
        /// 释放所有对象资源
        /// </summary>
        public void Clear()
        {
            // Resets both lists and the load flag, then asks the manager to drop the data it holds
            // for this area.
            m_List.Clear();
            Count_list.Clear();
            m_IsLoaded = false;
            m_PartManager.ClearDataByArea(this);
        }

        /// <summary>
        /// 刷新方法
        /// </summary>
        public override void Refresh()
        {
            // Each cached part is removed from the manager by PartID before Clear empties m_List;
            // in the other order there would be nothing left to walk. Load then rebuilds from the
            // manager.
            m_IsLoaded = false;
            //清除文稿中的型号的业务专用部分
            foreach (IBizPart each in m_List)
            {
                m_PartManager.RemoveAt(each.PartID);
            }
            Clear();
            Load();
        }

        /// <summary>
        /// 重新加载型号原型对象的子件结构。
        /// </summary>
        public void ReSetLoadComponent()
        {
            // Each cached top-level part is passed to ResetComponent, which finds the actual parts
            // beneath it.
            foreach (CBizPart each in m_List)
            {
                ResetComponent(each);
            }
        }

        /// <summary>
        /// 重新加载型号原型对象的子件结构。
        /// </summary>
        /// <param name="AParentPart"></param>
        private void ResetComponent(CBizPart AParentPart)
        {
            // Groups are descended recursively until a node with IsPart set is reached; that node
            // reloads its own components, and its children are not visited further.
            if (AParentPart.IsPart == false)
            {
                for (int i = 0; i < AParentPart.ElementCount; i++)
                {
                    ResetComponent((CBizPart)AParentPart.Elements(i));
                }
            }
            else
            {
                AParentPart.ReSetLoadComponent();
            }
        }

        /// <summary>
        /// 返回当前业务分区下的所有产品组
        /// </summary>
        public IBizPartList GetProductGroupList()
        {
            // Stays null when no top-level part is a product group, so callers get null rather
            // than an empty list.
            CBizPartList ALeafList = null;
            // Count also calls Load, so the loop sees the loaded parts.
            Load();
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ProductKind == EProductKind.ProductGroup)
                {
                    if (ALeafList == null)
                    {
                        ALeafList = new CBizPartList();
                    }
                    ALeafList.Add(this[i]);
                }
            }
            return ALeafList;
        }

        /// <summary>
        /// 返回当前业务分区下的所有明细件，包括固定件、电器
        /// </summary>
        public IBizPartList QueryLeafBizPart()//20090430添加,修改
        {
            // Gets the top-level report parts, then fills in the detail classification of each
            // one's component leaves.
            CBizPartList ALeafList = (CBizPartList)QueryLeafBizPartList();
            if (ALeafList != null && ALeafList.Count > 0)
            {
                for (int i = 0; i < ALeafList.Count; i++)
                {
                    CBizPart ABizPart = (CBizPart)ALeafList[i];
                    SetBizPartDetailCustomerSort(ABizPart);
                }
            }
            return ALeafList;
        }

        /// <summary>
        /// 返回当前业务分区下的所有明细件，电器和顶盖等特殊货品除外,且用于设计注意事项传值
        /// </summary>
        public IBizPartList QueryLeafBizPartByDesignerBill()//20110221添加
        {
            // Same as QueryLeafBizPart, but the component leaves come from the design-bill query.
            CBizPartList ALeafList = (CBizPartList)QueryLeafBizPartList();
            if (ALeafList != null && ALeafList.Count > 0)
            {
                for (int i = 0; i < ALeafList.Count; i++)
                {
                    CBizPart ABizPart = (CBizPart)ALeafList[i];
                    SetBizPartDetailCustomerSortByDesignBill(ABizPart);
                }
            }
            return ALeafList;
        }

        /// <summary>
        /// 检查订舱型号分类，用于报表输出前
        /// </summary>
        /// <param name="ABizPart"></param>
        private bool CheckBizPartCustomerSort(IBizPart ABizPart)
        {
            // Returns true only when the part's statistic items include the dps_door entry; in
            // that case CustomSort is set to that entry's remark.
            bool IsSucced = false;
            if (ABizPart != null)
            {
                string ACode = string.Empty;
                IPart APart = ABizPart.GetPart();
                if (APart != null)
                {
                    // The code is read from the underlying part's properties; without a code the
                    // part is not classified.
                    APart.Properties.SafeGetValue(CKeyWords.M_CODE, ref ACode);
                    if (!string.IsNullOrEmpty(ACode))
                    {
                        //20101209修改,将电器分类作为产品经理和订舱系统关联的桥梁
                        DataTable ATable = m_PartManager.QueryStatItemList(ABizPart.BrandID,ACode);
                        if (ATable != null && ATable.Rows.Count > 0)
                        {
                            string AName = "";
                            if (IsExistsStatName(ATable, "dps_door", out AName))//订舱分类为：柜门
                            {
                                IsSucced = true;
                                ABizPart.CustomSort = AName;
                                // A missing bitmap, or one of length 0 or 1, triggers a separate
                                // image lookup by business-part ID.
                                if (ABizPart.PartBitmap == null || ABizPart.PartBitmap.Length <= 1)
                                {
                                    //说明在po_bizpart_obj没有录入图像数据
                                    ExDataTable ASourceTable = new ExDataTable();
                                    // A one-row table carrying only the business-part ID is built
                                    // as the query argument for the image lookup.
                                    ASourceTable.Columns.Add(CoreKeyWords.MField.M_BizPartID, typeof(string));
                                    DataRow Row = ASourceTable.NewRow();
                                    ASourceTable.Rows.Add(Row);
                                    Row[CoreKeyWords.MField.M_BizPartID] = ABizPart.ID;
                                    // The row is marked unchanged before the table's Vdata is
                                    // passed to the manager.
                                    Row.AcceptChanges();
                                    byte[] AData = m_PartManager.QueryBizPartImage(ASourceTable.Vdata);
                                    if (AData != null)
                                    {
                                        SetBizPartImage(ABizPart, AData);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return IsSucced;
        }

        /// <summary>
        /// 检查订舱明细型号分类，用于报表输出前
        /// </summary>
        /// <param name="ABizPart"></param>
        private void SetBizPartDetailCustomerSort(CBizPart ABizPart)
        {
            // Each component leaf of the part receives a detail classification; a null or empty
            // leaf list does nothing.
            IBizPartList AChildrenList = ABizPart.QueryPartComponentLeaf();
            if (AChildrenList != null && AChildrenList.Count > 0)
            {
                for (int i = 0; i < AChildrenList.Count; i++)
                {
                    CBizPart AChildrenPart = (CBizPart)AChildrenList[i];
                    CheckBizPartDetailCustomerSort(AChildrenPart);
                }
            }
        }

        /// <summary>
        /// 检查订舱明细型号分类，用于报表输出前，这个版本去掉了电器部分的返回
        /// </summary>
        /// <param name="ABizPart"></param>
        private void SetBizPartDetailCustomerSortByDesignBill(CBizPart ABizPart)
        {
            IBizPartList AChildrenList = ABizPart.QueryPartComponentLeafByDesignBill();
            if (AChildrenList != null && AChildrenList.Count > 0)
            {
                for (int i = 0; i < AChildrenList.Count; i++)
                {
                    CBizPart AChildrenPart = (CBizPart)AChildrenList[i];
                    CheckBizPartDetailCustomerSort(AChildrenPart);
                }
            }
        }

        /// <summary>
        /// 检查订舱明细型号分类，用于报表输出前
        /// </summary>
        /// <param name="ABizPart"></param>
        private bool CheckBizPartDetailCustomerSort(CBizPart ABizPart)
        {
            // The first matching key wins, tried in this order: dps_element_1, dps_element_2,
            // dps_element_3, dps_element_other. If none match, CustomSort is set to an empty
            // string, yet the result is still true because the statistic table had rows.
            bool IsSucced = false;
            if (ABizPart != null)
            {
                string ACode = string.Empty;
                // The detail check reads the code from the business part itself, whereas the door
                // check reads it from the underlying part.
                ACode = ABizPart.Code;
                if (!string.IsNullOrEmpty(ACode))
                {
                    DataTable ATable = m_PartManager.QueryStatItemList(ABizPart.BrandID,ACode);
                    if (ATable != null && ATable.Rows.Count > 0)
                    {
                        string AStatName = string.Empty;
                        if (!IsExistsStatName(ATable, "dps_element_1", out AStatName))//订舱分类为：铁板明细
                        {
                            if (!IsExistsStatName(ATable, "dps_element_2", out AStatName))//订舱分类为：内架明细
                            {
                                if (!IsExistsStatName(ATable, "dps_element_3", out AStatName))//订舱分类为：铁板明细
                                {
                                    IsExistsStatName(ATable, "dps_element_other", out AStatName);//订舱分类为：10寸门/铜条/布线槽/其他辅材------
                                }
                            }
                        }
                        //根据AName分赋值，铁板明细/内架明细/铁板明细/10寸门/铜条/布线槽/其他辅材------
                        ABizPart.CustomSort = AStatName;
                        IsSucced = true;
                    }
                }
            }
            return IsSucced;
        }

        /// <summary>
        /// Finds the first row whose m_name equals the key and returns its m_remark. For example,
        /// key dps_door selects rows where m_name = 'dps_door'. The out value is empty whenever
        /// this returns false.
        /// </summary>
        private bool IsExistsStatName(DataTable ATable, string AStatKey, out string AStatName)
        {
            bool IsExists = false;
            AStatName = string.Empty;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string ASelectStr = string.Format("{0} = '{1}'", "m_name", AStatKey);
                DataRow[] ARows = ATable.Select(ASelectStr);
                if (ARows != null && ARows.Length > 0)
                {
                    DataRow ARow = ARows[0];
                    AStatName = ARow["m_remark"].ToString();
                    IsExists = true;
                }
            }
            return IsExists;
        }

        /// <summary>
        /// 将原始数据放在ABizPart的属性PartBitmap中
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <param name="Adata"></param>
        private void SetBizPartImage(IBizPart ABizPart, byte[] Adata)
        {
            // The bytes are loaded into a table, and each row overwrites PartBitmap, so the last
            // row's m_bitmap wins. If there are no rows, the bitmap is left unchanged.
            ExDataTable ASourceTable = new ExDataTable();
            ASourceTable.Vdata = Adata;
            foreach (DataRow each in ASourceTable.Rows)
            {
                ABizPart.PartBitmap = ExConvert.ToBytes(each["m_bitmap"]);
            }
        }

        /// <summary>
        /// 返回当前业务分区下的所有明细件
        /// </summary>
        /// <returns></returns>
        private IBizPartList QueryLeafBizPartList()//20090430添加,修改
        {
            // Stays null when the area is loaded but has no cached parts.
            IBizPartList ALeafList = null;
            if (m_IsLoaded)
            {
                if (m_List.Count > 0)
                {
                    ALeafList = new CBizPartList();
                    foreach (IBizPart each in m_List)
                    {
                        // The list holds only the part nodes that the door check accepts, found by
                        // walking every top-level part.
                        FindPartLeafForReport(each, ref ALeafList);
                    }
                }
            }
            else
            {
                // Load sets m_IsLoaded, so the nested QueryLeafBizPart call takes the loaded
                // branch and builds the list, with the detail sorting already applied.
                Load();
                ALeafList = (CBizPartList)QueryLeafBizPart();
            }
            return ALeafList;
        }

        /// <summary>
        /// 为报表而寻找明细
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <param name="ABizPartList"></param>
        private void FindPartLeafForReport(IBizPart ABizPart, ref IBizPartList ABizPartList)
        {
            // A part node is added only if CheckBizPartCustomerSort accepts it; any other node is
            // descended into through its elements.
            if (ABizPart.IsPart)
            {
                if (CheckBizPartCustomerSort(ABizPart))
                {
                    ABizPartList.Add(ABizPart);
                }
            }
            else
            {
                for (int i = 0; i < ABizPart.ElementCount; i++)//递归
                {
                    IBizPart AChildrenPart = ABizPart.Elements(i);
                    FindPartLeafForReport(AChildrenPart, ref ABizPartList);
                }
            }
        }

        /// <summary>
        /// 根据型号ID查找型号对象
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <returns></returns>
        internal CBizPart FindBizPart(string ABizPartID)
        {
            CBizPart ABizPart = null;
            // Only cached top-level parts are searched. Without caching, or with an empty cache,
            // the result is null, and nested parts are never found here.
            if (this.CacheMode == ECacheMode.True && m_List.Count > 0)
            {
                foreach (CBizPart each in m_List)
                {
                    if (CCommonOperation.SameText(each.ID, ABizPartID))
                    {
                        ABizPart = each;
                        break;
                    }
                }
            }
            return ABizPart;
        }

        /// <summary>
        /// 根据型号对象，查找其子件结构
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public IBizPartList QueryPartComponentTree(IBizPart ABizPart)
        { 
            // Delegates the component-tree load to the part manager.
            return m_PartManager.LoadBizPartBOMbyLeaf(ABizPart);           
        }

        /// <summary>
        /// 根据型号对象，查找其子件结构,用于设计注意事项传值
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public IBizPartList QueryPartComponentTreeByDesignBill(IBizPart ABizPart)
        {
            return m_PartManager.LoadBizPartBOMbyLeafByDesignBill(ABizPart);
        }

        /// <summary>
        /// 查处物料清单
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public IClientDataTable QueryBizPartComponent(IBizPart ABizPart)
        {
            // Wraps the manager's bill-of-material table for the client, or returns null when the
            // manager returns none.
            IClientDataTable ACDT = null;
            ExDataTable ABom = m_PartManager.QueryBizPartComponent(ABizPart);
            if (ABom != null)
            {
                ACDT = new CClientDataTable(ABom);
            }
            return ACDT;
        }

        /// <summary>
        /// 查处物料清单,用于设计注意事项传值
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public IClientDataTable QueryBizPartComponentByDesignBill(IBizPart ABizPart)
        {
            IClientDataTable ACDT = null;
            ExDataTable ABom = m_PartManager.QueryBizPartComponentByDesignBill(ABizPart);
            if (ABom != null)
            {
                ACDT = new CClientDataTable(ABom);
            }
            return ACDT;
        }

        /// <summary>
        /// 刷新一个业务可数
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public IBizPart ReLoadBizPart(IBizPart ABizPart)
        {
            throw new Exception(GetLocalString("ReLoadBizPart()方法已过时"));
        }

        /// <summary>
        /// 用新型号替换老型号，替换特指业务扩展部分，比如属性。
        /// </summary>
        /// <param name="AOldBizPart"></param>
        /// <param name="ANewPart"></param>
        /// <param name="APartCount"></param>
        /// <returns></returns>
        public IBizPart ReplaceBizPart(IBizPart AOldBizPart, IPart ANewPart,double APartCount)
        {
            // Counts below 1 are raised to 1, so 0.5 or 0 both become 1.
            if (APartCount < 1)
            {
                APartCount = 1;
            }
            CBizPart ABizPart = null;
            // The parent, list index and path are captured before removal, because removal
            // detaches the old part from its parent and from the list.
            IBizPart AParent = AOldBizPart.ParentPart;
            int tempNum = m_List.IndexOf(AOldBizPart);
            string APartPath=string.Empty;
            APartPath = AOldBizPart.PartPath;
            // Nothing is created unless the old part is first removed through the manager;
            // otherwise the result is null.
            if (RemoveBizParts(AOldBizPart, ""))
            {
                if (AParent == null)
                {
                    ABizPart = (CBizPart)GetBizPart(ANewPart);
                    ABizPart.ReSetLoadComponent();
                    ABizPart.ProjectID = this.ProjectID;
                    ABizPart.PartDocID = this.DocumentID;
                    ABizPart.SingleAmount = APartCount;
                    ABizPart.Amount = APartCount;
                    // When the new part comes with no path of its own, it takes over the old
                    // part's path.
                    if (ABizPart.PartPath.Equals(""))//不再改变路径，返回是老路径
                    {
                        ABizPart.PartPath = APartPath;
                    }
                    // A top-level replacement goes back into the cache at the old part's index,
                    // but only after the manager accepts it.
                    if (!m_PartManager.Add(ABizPart))
                    {
                        ABizPart = null;
                    }
                    else
                    {
                        if (this.CacheMode == ECacheMode.True)
                        {
                            m_List.Insert(tempNum, ABizPart);
                        }
                    }
                }
                else
                {
                    // A child replacement is created under the old parent; if the manager rejects
                    // it, it is detached again and null is returned.
                    ABizPart = (CBizPart)AParent.AddElement();
                    ABizPart.CreateBy(ANewPart);
                    ABizPart.ReSetLoadComponent();
                    ABizPart.SingleAmount = APartCount;
                    ABizPart.Amount = APartCount;
                    ABizPart.SingleAmount = APartCount;
                    ABizPart.Amount = APartCount;
                    if (ABizPart.PartPath.Equals(""))//不再改变路径，返回是老路径
                    {
                        ABizPart.PartPath = APartPath;
                    }
                    if (!m_PartManager.Add(ABizPart))
                    {
                        ((CBizPart)AParent).RemoveChildren(ABizPart);
                        ABizPart = null;
                    }
                }
            }
            return ABizPart;
        }

        /// <summary>
        /// 删除型号。
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <param name="AText"></param>
        /// <returns></returns>
        public bool RemoveBizParts(IBizPart ABizPart, string AText)
        {
            bool IsSucceed = false;
            // The manager removes the part first; local structures change only if that succeeds. A
            // top-level part leaves the cache, and a child is detached from its parent.
            IsSucceed = m_PartManager.RemoveV1(ABizPart);
            if (IsSucceed)
            {
                if (ABizPart.ParentPart == null)
                {
                    DeleteBizPartFromList(ABizPart);
                }
                else
                {
                    ((CBizPart)ABizPart.ParentPart).RemoveChildren(ABizPart);
                }
            }
            return IsSucceed;
        }

        /// <summary>
        /// 删除型号。
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool RemoveBizParts(IBizPart ABizPart)
        {
            bool IsSucceed = false;
            // Same flow as the overload that takes a text argument.
            IsSucceed = m_PartManager.RemoveV1(ABizPart);
            if (IsSucceed)
            {
                if (ABizPart.ParentPart == null)
                {
                    DeleteBizPartFromList(ABizPart);
                }
                else
                {
                    ((CBizPart)ABizPart.ParentPart).RemoveChildren(ABizPart);
                }
            }
            return IsSucceed;
        }

        /// <summary>
        /// 从集合中删除型号
        /// </summary>
        /// <param name="ABizPart"></param>
        public void DeleteBizPartFromList(IBizPart ABizPart)
        {
            // Only top-level parts are kept in the cache, so nested parts and non-caching mode are
            // ignored here.
            if (this.CacheMode == ECacheMode.True)
            {
                if (ABizPart.ParentPart == null)
                {
                    if (m_List.Contains(ABizPart))
                    {
                        m_List.Remove(ABizPart);
                    }
                }
            }
        }

        /// <summary>
        /// 从文档中删除型号
        /// </summary>
        /// <param name="ABizPart"></param>
        public void DeleteBizPart(IBizPart ABizPart)
        {
            // Changes only local structures; the manager is not told, unlike RemoveBizParts.
            if (ABizPart.ParentPart == null)
            {
                DeleteBizPartFromList(ABizPart);
            }
            else
            {
                ((CBizPart)ABizPart.ParentPart).RemoveChildren(ABizPart);
            }
        }

        /// <summary>
        /// 添加型号到当前集合
        /// </summary>
        /// <param name="ABizPart"></param>
        internal void AddBizPartToList(IBizPart ABizPart)
        {
            // Child parts are held by their parents, so only top-level parts enter m_List, and
            // only when caching is on.
            if (ABizPart.ParentPart == null)
            {
                if (this.CacheMode == ECacheMode.True)
                {
                    m_List.Add(ABizPart);
                }
            }
        }

        /// <summary>
        /// 将明细委托给型号原型对象。
        /// </summary>
        /// <param name="ABizParts"></param>
        /// <returns></returns>
        public bool PartPartition(IBizPartList ABizParts)
        {
            bool IsSucceed = false;
            // Collects every leaf under the given parts before handing them to the manager in a
            // single call.
            List<IBizPart> ANeedPartitionParts = new List<IBizPart>();
            //先寻找所有的明细
            for (int i = 0; i < ABizParts.Count; i++)
            {
                IBizPart ABizPart = ABizParts[i];
                FindNeedPartitionParts(ABizPart, ref ANeedPartitionParts);
            }
            IsSucceed = m_PartManager.PartPartition(ANeedPartitionParts);
            // Only a local user of kind Business reloads the component structures afterwards; no
            // user or another kind skips that step.
            IUserInfo ALocalUser = this.FindLocalUserInfo();
            if (ALocalUser != null)
            {
                if (ALocalUser.LocalUserKind == ELocalUserKind.Business)
                {
                    this.ReSetLoadComponent();
                }
            }
            return IsSucceed;
        }

        /// <summary>
        /// 寻找所有的明细
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <param name="AList"></param>
        public void FindNeedPartitionParts(IBizPart ABizPart, ref List<IBizPart> AList)
        {
            // Nodes with no elements count as leaves. Contains keeps each leaf once, so two groups
            // sharing a leaf contribute it a single time.
            if (ABizPart.ElementCount == 0)
            {
                if (!AList.Contains(ABizPart))
                {
                    AList.Add(ABizPart);
                }
            }
            else
            {
                for (int i = 0; i < ABizPart.ElementCount; i++)
                {
                    IBizPart AChildren = ABizPart.Elements(i);
                    FindNeedPartitionParts(AChildren, ref AList);
                }
            }
        }

        /// <summary>
        /// 移动型号
        /// </summary>
        /// <param name="ARemoveToArea"></param>
        /// <param name="ANewParentBizPart"></param>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        internal bool MoveBizPart(IDocumentArea ARemoveToArea, IBizPart ANewParentBizPart, IBizPart ABizPart)
        {
            // A top-level part is dropped from this area's cache before the manager moves it,
            // whatever the manager returns.
            CBizPart AParent = (CBizPart)ABizPart.ParentPart;
            if (AParent == null)
            {
                DeleteBizPartFromList(ABizPart);
            }
            // A null target area means the move happens within this area.
            if (ARemoveToArea == null)
            {
                ARemoveToArea = this;
            }
            return m_PartManager.MoveBizPart(ARemoveToArea,ANewParentBizPart,ABizPart);
        }

        /// <summary>
        /// 重新加载型号树型结构
        /// </summary>
        /// <returns></returns>
        public bool ReBuilderPartTree()
        {
            // The manager rebuilds the tree, then Refresh reloads the cache; the returned value is
            // the result of the rebuild.
            bool IsSucceed = this.m_PartManager.ReBuilderPartTree(this);
            this.Refresh();
            return IsSucceed;
        }

        #region 组合数据检索
        /// <summary>
        /// Created once on first use: a Business user gets CKeyMaterialService and any other kind
        /// gets CRemoteKeyMaterialService. Later calls reuse that choice.
        /// </summary>
        private CComponentPriceService GetResManager()
        {
            if (m_ResManager == null)
            {
                IUserInfo AUserInfo = FindLocalUserInfo();
                if (AUserInfo.LocalUserKind == ELocalUserKind.Business)
                {
                    m_ResManager = new CKeyMaterialService(m_SysConfigRole,"");
                }
                else
                {
                    m_ResManager = new CRemoteKeyMaterialService(m_SysConfigRole, "");
                }
            }
            return m_ResManager;
        }

        /// <summary>
        /// 查找可匹配的主料的匹配关键字，及其关键字说明
        /// </summary>
        public string QueryMatchMaterials(string ABrnadID,string ACode)
        {
            // Builds code=name pairs separated by semicolons with no trailing separator. For
            // example, rows (A1, Door) and (B2, Panel) give "A1=Door;B2=Panel". No data gives an
            // empty string.
            StringBuilder ResultStr = new StringBuilder();
            CComponentPriceService AManager = GetResManager();
            byte[] AData = AManager.QueryMatchMaterials(ABrnadID,ACode);
            if (AData != null)
            {
                ExDataTable ATable = ExDataTable.SetData(AData);
                if (ATable.Rows.Count > 0)
                {
                    for (int i = 0; i < ATable.Rows.Count; ++i)
                    {
                        DataRow Row = ATable.Rows[i];
                        ResultStr.Append(Row["m_component_code"].ToString());
                        ResultStr.Append("=");
                        ResultStr.Append(Row["m_name"].ToString());
                        if (i < ATable.Rows.Count -1)
                        {
                            ResultStr.Append(";");
                        }
                    }
                }
            }
            return ResultStr.ToString();
        }

        /// <summary>
        /// 生成虚拟型号
        /// </summary>
        public IPart CreatePartByKey(string ABrnadID,string ACode)
        {
            // Builds an unsaved part. With data, it takes code and name from the first row and
            // adds number properties from the non-empty calculate columns of every row.
            CPart APart = new CPart();
            CComponentPriceService AManager = this.GetResManager();
            byte[] AData = AManager.QueryMaterialsByCode(ABrnadID,ACode);
            if (AData != null)
            {
                ExDataTable ATable = new ExDataTable();
                ATable.Vdata = AData;
                // When data comes back but holds no rows, no branch sets an ID or properties, so
                // only BrandID is set on the returned part.
                if(ATable != null && ATable.Rows.Count > 0)
                {
                    DataRow Row = ATable.Rows[0];
                    APart.ID = Guid.NewGuid().ToString();
                    APart.Properties.Add("code", Row["m_component_code"].ToString());
                    APart.Properties.Add("name", Row["m_name"].ToString());
                    APart.Properties.Add("sizespec", "");
                    APart.Properties.Add("color", "");
                    APart.Properties.Add("count", 0.0);
                    CNumberProperty ANumber = null;
                    string ACalculate2;
                    string ACalculate1;
                    string ACalculate3;
                    foreach (DataRow each in ATable.Rows)
                    {
                        ACalculate1 = each["m_calculate_1"].ToString();
                        if (!string.IsNullOrEmpty(ACalculate1))
                        {
                            ANumber = new CNumberProperty(ACalculate1);
                            APart.Properties.Add(ANumber);
                        }

                        ACalculate2 = each["m_calculate_2"].ToString();
                        if (!string.IsNullOrEmpty(ACalculate2))
                        {
                            ANumber = new CNumberProperty(ACalculate2);
                            APart.Properties.Add(ANumber);
                        }

                        ACalculate3 = each["m_calculate_3"].ToString();
                        if (!string.IsNullOrEmpty(ACalculate3))
                        {
                            ANumber = new CNumberProperty(ACalculate3);
                            APart.Properties.Add(ANumber);
                        }
                    }
                }
            }
            else
            {
                // When the service returns no data, the part gets a new ID and the requested code,
                // but no name.
                APart.ID = Guid.NewGuid().ToString();
                APart.Properties.Add("code",ACode);
                APart.Properties.Add("sizespec", "");
                APart.Properties.Add("color", "");
                APart.Properties.Add("count", 0.0);
            }
            APart.BrandID = ABrnadID;
            return APart;
        }
        #endregion
        #endregion

        public IPartAdder PartAdder
        {
            // The area is its own part adder.
            get { return this; }
        }

        /// <summary>
        /// 根据Part加入型号
        /// </summary>
        /// <param name="APart"></param>
        /// <param name="Amount"></param>
        public void AddPart(IPart APart, int Amount)
        {
            // IsLeaf is set when the source part has no elements. The new part enters the cache
            // only after the manager accepts it, and it is not added to Count_list.
            CBizPart ABizPart = (CBizPart)GetBizPart(APart);
            ABizPart.IsLeaf = APart.ElementCount == 0;
            ABizPart.Amount = Amount;
            ABizPart.ProjectID = this.ProjectID;
            ABizPart.PartDocID = this.DocumentID;
            if (m_PartManager.Add(ABizPart))
            {
                AddBizPartToList(ABizPart);
            }
        }

        public CBizPart CreateBizPart(IDocumentArea Area)
        {
            // Delegates creation to the manager; the part is not added to any list.
            return m_PartManager.CreateBizPart(Area);
        } 
        #endregion

        #region IBizPartOperator&IPartAdder
        #region IBizPartOperator
        /// <summary>
        /// Set only by the parameterised constructor; almost every operation here goes through it.
        /// </summary>
        CPartManager m_PartManager;

        /// <summary>
        /// Filled lazily by GetResManager.
        /// </summary>
        CComponentPriceService m_ResManager;

        /// <summary>
        /// 型号管理器
        /// </summary>
        public CPartManager PartManager
        {
            get { return m_PartManager; }
        }

        public ECacheMode CacheMode
        {
            // Reads through m_PartDocument, so PartDocument must be assigned before any
            // cache-dependent call.
            get { return m_PartDocument.CacheMode; }
        }

        IPartDocument m_PartDocument;
        /// <summary>
        /// 业务分区所属业务文档
        /// </summary>
        public IPartDocument PartDocument
        {
            get
            {
                return m_PartDocument;
            }
            set
            {
                m_PartDocument = value;
            }
        }

        /// <summary>
        /// 业务分区所属分区管理器
        /// </summary>
        private CDocAreaManager DocAreaManager
        {
            get
            {
                // Assumes the owner is a CDocAreaManager; any other owner makes this cast throw.
                return (CDocAreaManager)this.Owner;
            }
        }
        #endregion

        #region IPartAdder
        /// <summary>
        /// Bound in the constructor; it backs QueryPartDefineByID.
        /// </summary>
        QueryPartDefineByIDEvent OnQueryPartDefineByID;
        #region 实例属性和方法
        /// <summary>
        /// 返回型号集合记录个数
        /// </summary>
        public int Count
        {
            get
            {
                // A missing list is created, and reading Count then triggers Load.
                if (m_List == null)
                {
                    m_List = new ArrayList();
                }
                Load();
                return m_List.Count;
            }
        }

        /// <summary>
        /// 根据型号索引返回对象
        /// </summary>
        public IBizPart this[int AIndex]
        {
            get
            {
                // Does not call Load, and returns null for an index outside the cached list
                // instead of throwing.
                if (AIndex >= 0 && AIndex <m_List.Count)
                {
                    return (IBizPart)m_List[AIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        private IBizPart GetBizPart(IPart APart)
        {
            // Creates a manager-owned part for this area and copies the source part into it,
            // without persisting or caching it.
            CBizPart ABizPart = m_PartManager.CreateBizPart(this);
            ABizPart.CreateBy(APart);
            return ABizPart;
        }
        #endregion
        #endregion

        #region 查询型号定义
        internal IPartDefine QueryPartDefineByID(string ABrandID, string APartDefineID)
        { 
            // Forwards to the delegate bound in the constructor.
            return OnQueryPartDefineByID(ABrandID,APartDefineID);
        }
        #endregion

        #region 新建型号
        /// <summary>
        /// 新建型号
        /// </summary>
        public IBizPart CreateBizPart(IBizPart AParentBizPart, IPart AChildrenPart, double APartCount)
        {
            IBizPart ABizPart = null;
            // Counts below 1 are raised to 1. The part is only built here; persisting it is left
            // to AddBizPart.
            if (APartCount < 1)
            {
                APartCount = 1;
            }
            // Product groups are built separately, because they copy fields directly instead of
            // using CreateBy.
            if (AChildrenPart.ProductKind == EProductKind.ProductGroup)
            {
                ABizPart = CreateProductGroupBizPart(AParentBizPart, AChildrenPart, APartCount);
            }
            else
            {
                if (AParentBizPart == null)//第1层，产品组层
                {
                    ABizPart = m_PartManager.CreateBizPart(this);
                    ABizPart.CreateBy(AChildrenPart);
                    ABizPart.SingleAmount = APartCount;
                    ABizPart.Amount = APartCount;
                    // Top-level paths number on from Count_list; for example, 3 counted parts make
                    // the new path "4".
                    ABizPart.PartPath = (Count_list.Count + 1).ToString();
                }
                else //第2层，以下是产品层   20101217如果这里还加内架等部件，那么电器就接在内架下，那么报表就要修改
                {
                    ABizPart = AParentBizPart.AddElement();
                    ABizPart.CreateBy(AChildrenPart);
                    if (string.IsNullOrEmpty(AParentBizPart.PartPath))
                    { 
                        // The child path is read after AddElement: with parent path "2" and
                        // ElementCount 3 it becomes "2-4", and with no parent path it is just "4".
                        ABizPart.PartPath = string.Format("{0}", (AParentBizPart.ElementCount + 1).ToString());
                    }
                    else
                    {
                        ABizPart.PartPath = string.Format("{0}-{1}", AParentBizPart.PartPath, (AParentBizPart.ElementCount + 1).ToString());
                    }
                    ABizPart.SingleAmount = APartCount;
                    ABizPart.Amount = APartCount;
                }
            }
           return ABizPart;
        }

        /// <summary>
        /// 新建产品组型号
        /// </summary>
        public IBizPart CreateProductGroupBizPart(IBizPart AParentBizPart, IPart AChildrenPart, double APartCount)
        {
            IBizPart ABizPart = null;
            if (APartCount < 1)
            {
                APartCount = 1;
            }
            // Returns null unless the source part is a product group.
            if (AChildrenPart.ProductKind == EProductKind.ProductGroup)
            { 
                ABizPart = m_PartManager.CreateBizPart(this);
                ABizPart.BrandID = AChildrenPart.BrandID;
                ABizPart.ProductKind = AChildrenPart.ProductKind;
                // The group's ID and PartID are both the source part's ID.
                ABizPart.ID = AChildrenPart.ID;
                ABizPart.PartID = AChildrenPart.ID;
                string infor = string.Empty;
                AChildrenPart.Properties.SafeGetValue(CKeyWords.M_CODE, ref infor);
                ABizPart.Code = infor;
                AChildrenPart.Properties.SafeGetValue(CKeyWords.M_NAME, ref infor);
                ABizPart.Name = infor;
                // A group without a parent gets no PartPath here; a nested one is numbered the
                // same way as in CreateBizPart.
                if (AParentBizPart != null)
                {
                    AParentBizPart.AddElement(ABizPart);//找型号集合的某索引的型号的属性相关Part的孩子，这个功能包括了新建产品部件，挂接组成产品
                    if (string.IsNullOrEmpty(AParentBizPart.PartPath))
                    {
                        ABizPart.PartPath = string.Format("{0}", (AParentBizPart.ElementCount + 1).ToString());
                    }
                    else
                    {
                        ABizPart.PartPath = string.Format("{0}-{1}", AParentBizPart.PartPath, (AParentBizPart.ElementCount + 1).ToString());
                    }
                }
                ABizPart.SingleAmount = APartCount;
                ABizPart.Amount = APartCount;
            }
            return ABizPart;
        }
        #endregion

        #region 保存新建型号；修改型号特指业务部分。
        /// <summary>
        /// 为新建产品组
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool AddBizPart(IBizPart ABizPart)
        {
            bool IsSucceed = false;
            // On success the part is cached if it is top-level and added to Count_list at any
            // level, so ACount and later path numbers include it.
            IsSucceed = m_PartManager.Add(ABizPart);
            if (IsSucceed)
            {
                AddBizPartToList(ABizPart);
                Count_list.Add(ABizPart);
            }
            return IsSucceed;
        }

        /// <summary>
        /// 为新建产品、电器、部件入库，但不检查其上级必须存在，适用于北京出图这种一次性向数据库提交型号计划的情况。
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool AddBizPart(IDocumentArea AArea,bool IsQuoteProductGroup,bool IsQuoteProduct,bool IsQuotePart,IBizPart ABizPart)
        {
            bool IsSucceed = false;
            // Passes the three quote flags through to the manager, then updates both lists as in
            // the simpler overload.
            IsSucceed = m_PartManager.Add(AArea, IsQuoteProductGroup, IsQuoteProduct, IsQuotePart, ABizPart);
            if (IsSucceed)
            {
                AddBizPartToList(ABizPart);
                Count_list.Add(ABizPart);
            }
            return IsSucceed;
        }

        /// <summary>
        /// 保存对型号的修改。
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool SaveBizPart(IBizPart ABizPart)
        {
            // Component structures are reloaded after saving, whether or not the save succeeded.
            bool IsSucceed = m_PartManager.Save(ABizPart);
            this.ReSetLoadComponent();//对型号原型对象重新加载子件结构
            return IsSucceed;
        }

        /// <summary>
        /// 提交新建型号,但不进行上级型号路径检查，且，联同子件一起更新，适用于北京出图
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool SaveBizPart(IDocumentArea AArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart ABizPart)
        {
            // Passes the area and quote flags through to the manager, then reloads components
            // regardless of the result.
            bool IsSucceed = m_PartManager.Save(AArea, IsQuoteProductGroup, IsQuoteProduct, IsQuotePart, ABizPart);
            this.ReSetLoadComponent();//对型号原型对象重新加载子件结构
            return IsSucceed;
        }

        /// <summary>
        /// 保存物料列表
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool SaveComponents(IBizPart ABizPart)
        {
            return m_PartManager.SaveComponents(ABizPart);
        }

        /// <summary>
        /// 单独保存一个对象针对业务的部分数据
        /// </summary>
        /// <param name="AComponent"></param>
        /// <returns></returns>
        public bool SaveSpecifityComponent(IBizPart AComponent)
        {
            return m_PartManager.SaveSpecifityComponent(AComponent);
        }
        #endregion

        /// <summary>
        /// 加载业务分区下的型号数据
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            if (!m_IsLoaded)
            {
                // The flag is set before loading, so a nested Count or Load call during this load
                // returns at once instead of loading again.
                m_IsLoaded = true;

                IBizPartList ABizParts = m_PartManager.LoadParts(this);
                if (ABizParts != null)
                {
                    // Count_list is filled only on the first load while it is still empty and
                    // caching is on; later reloads leave it alone so parts are not counted twice.
                    if (Count_list.Count == 0)
                    {
                        for (int i = 0; i < ABizParts.Count; i++)
                        {
                            IBizPart each = ABizParts[i];
                            // Parts whose PartID is already cached are skipped, so a reload adds
                            // only new ones.
                            if (!CheckBizPart(each))
                            {
                                AddBizPartToList(each);
                                if (this.CacheMode == ECacheMode.True)
                                {
                                    Count_list.Add(each);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ABizParts.Count; i++)
                        {
                            IBizPart each = ABizParts[i];
                            if (!CheckBizPart(each))
                            {
                                AddBizPartToList(each);
                            }
                        }
                    }
                }
            }
            // m_IsLoaded is set on every path that reaches here, so the return value is always
            // true.
            return m_IsLoaded;
        }

        /// <summary>
        /// 检查是同一个型号对象
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        private bool CheckBizPart(IBizPart ABizPart)
        {
            bool IsSucceed = false;
            // Linear scan of the cached top-level parts, matched by PartID.
            foreach (CBizPart each in m_List)
            {
                if (CCommonOperation.SameText(ABizPart.PartID, each.PartID))
                {
                    IsSucceed = true;
                    break;
                }
            }
            return IsSucceed;
        }
        #endregion
    }
    #endregion
}
