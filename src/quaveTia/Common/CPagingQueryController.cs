/*
 * Fetches a query result page by page from an IPagingQueryService and keeps the pages in
 * m_DataPageList, each described by a CDataTablePage. Refresh or GetPageAmount must run first.
 * They reset the request state, ask the service for the total row count, build the page list from
 * it and load page 0, which sets m_CurrPage, the page that OpenPage, GetData and the indexer rely
 * on. A page is requested by sending the last key of the page before it, so earlier pages with
 * unknown key ranges are first filled from a primary-key list. Request state travels as one row of
 * the request table, wrapped by CRequestInfo and serialized on each service call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;
using Consts = quaveTia.Common;


namespace quaveTia.Common
{
    /// <summary>
    /// 分页数据请求的委托处理类
    /// </summary>
    public class CPagingQueryController : CBaseManagerEx, IPagingQueryController
    {
        #region 私有变量

        /// <summary>
        /// The page OpenPage last switched to; it is unset until GetPageAmount builds the page
        /// list.
        /// </summary>
        private CDataTablePage m_CurrPage;
        private IPagingQueryService m_PagingQueryService;
        private IDataParameterList m_Params;
        /// <summary>
        /// Holds the single request row that m_RequestInfo wraps; GetPrimaryKeyList returns nothing
        /// while it is null.
        /// </summary>
        private ExDataTable m_RequestTable;
        private CRequestInfo m_RequestInfo;
        private List<CDataTablePage> m_DataPageList = new List<CDataTablePage>();//已经加载的数据页列表
        /// <summary>
        /// Rows per page; SetRequestData overrides it only with a positive value.
        /// </summary>
        private int m_PageSize = 100;
        /// <summary>
        /// Set by SetRequestData and used as page 0's starting key when Params has no parameter
        /// named KeyName.
        /// </summary>
        private long m_BeginKeyValue = 0;  // 设置查询起始行的关键字数据值
        private bool m_IsEnableCache = false;

        /// <summary>
        /// Name of the numeric key column whose values delimit pages; set by Refresh or
        /// GetPageAmount.
        /// </summary>
        private string m_KeyName = string.Empty;
        private bool m_IsLoaded = false;
        #endregion 私有变量
        #region 属性
        /// <summary>
        /// 请求记录信息组件
        /// </summary>
        protected CRequestInfo RequestInfo
        {
            get
            {
                if (m_RequestInfo == null)
                {
                    InitRequestInfo();
                }
                return m_RequestInfo;
            }
        }

        /// <summary>
        /// 数据提供服务
        /// </summary>
        private IPagingQueryService PagingQueryService
        {
            get
            {
                return m_PagingQueryService;
            }
        }

        /// <summary>
        /// 查询参数
        /// </summary>
        public IDataParameterList Params
        {
            get
            {
                return m_Params;
            }
        }

        /// <summary>
        /// 单次请求最大的记录数
        /// </summary>
        public int PageSize
        {
            get
            {
                return m_PageSize;
            }
            set
            {
                m_PageSize = value;
            }
        }


        /// <summary>
        /// 关键字段名称
        /// </summary>
        public string KeyName
        {
            get
            {
                return m_KeyName;
            }
        }
        /// <summary>
        /// 数据页
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public ExDataTable this[int AIndex]
        {
            get
            {
                // Opening may load the page from the service; Table then deserializes the page's
                // packet on first access.
                OpenPage(AIndex);
                return m_CurrPage.Table;
            }
        }

        /// <summary>
        /// 是否启用数据缓冲
        /// </summary>
        public bool IsEnableCache
        {
            get
            {
                return m_IsEnableCache;
            }
            set
            {
                m_IsEnableCache = value;
            }
        }


        #endregion 属性

        #region 构造和析构
        /// <summary>
        /// 构造体
        /// </summary>
        /// <param name="ASysConfigRole">系统配置权限</param>
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="APagingQueryService">分页数据提供程序服务</param>
        /// <param name="AParams">参数对象</param>
        public CPagingQueryController(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, IPagingQueryService APagingQueryService, IDataParameterList AParams)
            : base(ASysConfigRole)
        {

            // Calls InitRequestInfo so the request row exists before any property reads it.
            m_UserInfo = AUserInfo;
            m_PagingQueryService = APagingQueryService;
            m_Params = AParams;
            InitRequestInfo();
        }
        #endregion 构造和析构

        #region 私有方法


        /// <summary>
        /// 初始化数据请求信息对象
        /// </summary>
        /// <returns>数据请求信息对象</returns>
        private CRequestInfo InitRequestInfo()
        {
            // On first use, binds the wrapper to the first row of the request table, adding and
            // accepting a row when the table is empty. Every call, not only the first, then zeroes
            // the table name, last row version, page size, provider max version and total, so this
            // also serves as the reset used by SetRequestData and Clear.
            if (m_RequestInfo == null)
            {
                ExDataTable ATable = GetRequestTable();
                System.Data.DataRow DataRow = null;
                if (ATable.Rows.Count > 0)
                {
                    DataRow = ATable.Rows[0];
                }
                else
                {
                    DataRow = ATable.NewRow();
                    ATable.Rows.Add(DataRow);
                    DataRow.AcceptChanges();
                }
                m_RequestInfo = new CRequestInfo(DataRow);
            }
            m_RequestInfo.TableName = string.Empty;
            m_RequestInfo.LastRowVersion = 0;
            m_RequestInfo.PageSize = 0;
            m_RequestInfo.ProviderMaxRowVersion = 0;
            m_RequestInfo.TotalAmount = 0;
            m_RequestInfo.AcceptChanges();
            return m_RequestInfo;
        }

        /// <summary>
        /// 获取各种请求数据的表格
        /// </summary>
        /// <returns>各种请求数据的表格</returns>
        private ExDataTable GetRequestTable()
        {
            // GetSyncRequestTable is called only once; later calls return the same table, so
            // RequestInfo's row keeps belonging to it.
            if (m_RequestTable == null)
            {
                m_RequestTable = GetSyncRequestTable();
            }
            return m_RequestTable;
        }

        /// <summary>
        /// 加载数据页
        /// </summary>
        /// <param name="ACurrPage">数据页</param>
        private void LoadDataPage(CDataTablePage ACurrPage)
        {
            // Loads one page through the service. Page 0 starts from the value of the Params entry
            // named KeyName if there is one, and from m_BeginKeyValue otherwise. Any other page
            // starts from the previous page's LastKey, which CheckLoadedPage makes sure is known.
            // The page is marked loaded in finally even when CheckLoadedPage refuses or the call
            // fails, so it is not requested again until that flag is cleared.
            if (ACurrPage.IsLoaded)
            {
                return;
            }
            try
            {
                if (CheckLoadedPage(ACurrPage))
                {
                    if (ACurrPage.PageCode == 0)
                    {
                        IExDataParameter AKeyParam = Params.Find(KeyName);
                        if (AKeyParam != null)
                        {
                            RequestInfo.LastRowVersion = ExConvert.ToInt64(AKeyParam.Value);
                        }
                        else
                        {
                            RequestInfo.LastRowVersion = m_BeginKeyValue;
                        }
                    }
                    else
                    {
                        // PageCode equals the page's index in the list, so the previous page sits
                        // at PageCode - 1.
                        CDataTablePage APrevPage = m_DataPageList[ACurrPage.PageCode - 1];
                        RequestInfo.LastRowVersion = APrevPage.LastKey;
                    }
                    RequestInfo.PageSize = PageSize;
                    RequestInfo.AcceptChanges();
                    byte[] ARequestData = RequestInfo.ToBytes();
                    // The service returns the page packet and can rewrite ARequestData with its
                    // own view of the request.
                    byte[] APageData = GetPage(ref ARequestData);
                    if (ARequestData != null)
                    {
                        ExDataTable AResultTable = ExDataTable.SetData(ARequestData);
                        if (AResultTable != null && AResultTable.Rows.Count > 0)
                        {
                            DataRow AResultRow = AResultTable.Rows[0];
                            long ALastRowVersion = ExConvert.ToInt64(AResultRow[Consts.TDataRequestTableField.LastRowVersion]);
                            // The page table is kept only if the service answers for the same
                            // starting version that was sent. Amount and LastRowVersion in the
                            // returned row are then replaced by the page's row count and last key;
                            // for example, 100 rows ending at key 5300 give Amount 100 and
                            // LastRowVersion 5300.
                            if (ALastRowVersion == RequestInfo.LastRowVersion)
                            {
                                ACurrPage.Table = ExDataTable.SetData(APageData);
                                if (ACurrPage.Table != null && ACurrPage.Table.Rows.Count > 0)
                                {
                                    int ARowCount = ACurrPage.Table.Rows.Count;
                                    AResultRow[Consts.TDataRequestTableField.Amount] = ARowCount;
                                    AResultRow[Consts.TDataRequestTableField.LastRowVersion] = ACurrPage.Table.Rows[ARowCount - 1][KeyName];
                                    AResultRow.AcceptChanges();
                                }
                            }
                            // Copies the returned row into RequestInfo whether or not the versions
                            // matched.
                            RequestInfo.RowToObject(AResultTable.Rows[0]);
                        }
                    }
                    if (APageData != null)
                    {
                        // Stores the packet and takes LastKey from the page's last row; the next
                        // page uses it as its starting key.
                        SetPageData(APageData, ref m_CurrPage);
                    }
                }
            }
            finally
            {
                ACurrPage.IsLoaded = true;
            }
        }

        /// <summary>
        /// 设置数据页的数据
        /// </summary>
        /// <param name="AData">数据包</param>
        /// <param name="ACurrPage">数据页</param>
        private void SetPageData(byte[] AData, ref CDataTablePage ACurrPage)
        {
            // Does nothing unless both the packet and the page pass CheckMethodParameters.
            // CurrRowNo -1 means no row is selected yet, and PageSize comes from the request info
            // the service last returned. LastKey is set only when the page has rows.
            if (CheckMethodParameters(new object[] { AData, ACurrPage }))
            {
                ACurrPage.Data = AData;
                ACurrPage.IsLoaded = true;
                ACurrPage.CurrRowNo = -1;
                ACurrPage.PageSize = RequestInfo.PageSize;
                if (ACurrPage.Table != null && ACurrPage.Table.Rows.Count > 0)
                {
                    int ARowCount = ACurrPage.Table.Rows.Count;
                    ACurrPage.LastKey = ExConvert.ToInt64(ACurrPage.Table.Rows[ARowCount - 1][KeyName]);
                }
            }
        }

        /// <summary>
        /// 检查前面的数据页是否已确定关键字范围
        /// </summary>
        /// <param name="ACurrPage">数据页</param>
        /// <returns>是否可以加载</returns>
        private bool CheckLoadedPage(CDataTablePage ACurrPage)
        {
            // Decides whether the page can be requested and, when needed, fills in the key ranges
            // of earlier pages; an empty page list gives false. Going through pages 0..PageCode-1,
            // a page that is loaded or already has a LastKey sets the begin key, and every other
            // page adds PageSize to the count of missing keys. Example: with PageSize 100, opening
            // page 2 when pages 0 and 1 were never loaded gives AAmount 200 and ABeginKey 0. Only
            // exactly 200 returned keys let SetPageInfo assign the ranges and the load go ahead.
            bool IsOK = false;
            if (m_DataPageList.Count > 0)
            {
                long ABeginKey = 0;
                int AAmount = 0;
                for (int ALoop = 0; ALoop < ACurrPage.PageCode; ALoop++)
                {
                    CDataTablePage APage = m_DataPageList[ALoop];
                    if (APage.IsLoaded)
                    {
                        ABeginKey = APage.LastKey;
                    }
                    else if (APage.LastKey > 0)
                    {
                        ABeginKey = APage.LastKey;
                    }
                    else
                    {
                        AAmount += PageSize;
                    }
                }
                if (AAmount == 0)
                {
                    IsOK = true;
                }
                else
                {
                    ExDataTable AKeyTable = GetPrimaryKeyList(ABeginKey, AAmount);
                    if (AKeyTable != null && AKeyTable.Rows.Count > 0)
                    {
                        if (AKeyTable.Rows.Count == AAmount)
                        {
                            SetPageInfo(AKeyTable, ACurrPage);
                            IsOK = true;
                        }
                    }
                }
            }
            return IsOK;
        }

        /// <summary>
        /// 根据关键字列表设置前面数据页的关键字范围
        /// </summary>
        /// <param name="ATable">关键字列表</param>
        /// <param name="ACurrPage">数据页</param>
        private void SetPageInfo(ExDataTable ATable, CDataTablePage ACurrPage)
        {
            // Hands out the key list in PageSize blocks to earlier pages that are unloaded and
            // have no LastKey, in page order. Continuing the 200-key example, page 0 gets FirstKey
            // from row 0 and LastKey from row 99, and page 1 gets FirstKey from row 100 and
            // LastKey from row 199. The caller has checked that the list holds one row per missing
            // key.
            int ARowNo = 0;
            for (int ALoop = 0; ALoop < ACurrPage.PageCode; ALoop++)
            {
                CDataTablePage APage = m_DataPageList[ALoop];
                if (!APage.IsLoaded && APage.LastKey == 0)
                {
                    APage.FirstKey = ExConvert.ToInt64(ATable.Rows[ARowNo][KeyName]);
                    ARowNo += PageSize;
                    APage.LastKey = ExConvert.ToInt64(ATable.Rows[ARowNo - 1][KeyName]);
                }
            }
        }

        /// <summary>
        /// 获取关键字列表
        /// </summary>
        /// <param name="ABeginKey">起始关键字</param>
        /// <param name="Amount">数量</param>
        /// <returns>关键字列表</returns>
        private ExDataTable GetPrimaryKeyList(long ABeginKey, int Amount)
        {
            // Asks the service for a key list, sending the query parameters plus BeginKey, EndKey,
            // Amount and KeyName. Returns null when the request table has not been created, when
            // no service is set or when the call throws; exceptions are recorded through
            // ErrorTransact.
            ExDataTable AKeyTable = null;
            if (m_RequestTable != null)
            {
                IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
                if (PagingQueryService != null)
                {
                    byte[] AParamData = null;
                    byte[] ARequestData = RequestInfo.ToBytes();
                    byte[] ASysData = GetSysData(m_UserInfo);
                    try
                    {
                        // The parameters are copied into a new list so the appended entries leave
                        // Params itself unchanged.
                        IDataParameterList AParamList = new CDataParameterList();
                        for (int ALoop = 0; ALoop < Params.Count; ALoop++)
                        {
                            AParamList.Add(Params[ALoop]);
                        }
                        IExDataParameter AddParam = new CExDataParameter();
                        AddParam.DbTypeName = typeof(long).Name;
                        AddParam.ParameterName = "BeginKey";
                        AddParam.Value = ABeginKey;
                        AParamList.Add(AddParam);

                        AddParam = new CExDataParameter();
                        AddParam.DbTypeName = typeof(long).Name;
                        AddParam.ParameterName = "EndKey";
                        AddParam.Value = ABeginKey;
                        AParamList.Add(AddParam);

                        AddParam = new CExDataParameter();
                        AddParam.DbTypeName = typeof(long).Name;
                        AddParam.ParameterName = "Amount";
                        AddParam.Value = Amount;
                        AParamList.Add(AddParam);

                        AddParam = new CExDataParameter();
                        AddParam.DbTypeName = typeof(string).Name;
                        AddParam.ParameterName = "KeyName";
                        AddParam.Value = KeyName;
                        AParamList.Add(AddParam);

                        AParamData = AParamList.GetDataPacker();
                        byte[] AKeyData = PagingQueryService.RequestPrimaryKeyList(AParamData, ref ARequestData, ref ASysData);
                        // Request info returned with the keys replaces RequestInfo's values.
                        if (ARequestData != null)
                        {
                            ExDataTable AResultTable = ExDataTable.SetData(ARequestData);
                            if (AResultTable != null && AResultTable.Rows.Count > 0)
                            {
                                DataRow AResultRow = AResultTable.Rows[0];
                                RequestInfo.RowToObject(AResultRow);
                            }
                        }
                        if (AKeyData != null)
                        {
                            AKeyTable = ExDataTable.SetData(AKeyData);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref AErrorObj);
                    }
                    finally
                    {
                        // The system data goes back through TransactSysData whether or not the
                        // service call threw.
                        TransactSysData(m_UserInfo, ASysData);
                    }
                }
            }
            return AKeyTable;
        }

        /// <summary>
        /// 获取数据总数
        /// </summary>
        /// <param name="AData">随总数一起返回的数据包</param>
        /// <returns>请求数据的表格</returns>
        private ExDataTable GetDataAmount(out byte[] AData)
        {
            // Calls GetAmount only while TotalAmount is 0, so a count that is already known is not
            // requested again; GetPageAmount zeroes it first to force the call. The service can
            // return a data packet with the count, handed out through AData. The total arrives in
            // the returned request info, which is copied into RequestInfo. Returns the request
            // table that holds that row.
            AData = null;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            if (PagingQueryService != null && RequestInfo.TotalAmount == 0)
            {
                byte[] AParamData = null;
                if (Params != null)
                {
                    AParamData = Params.GetDataPacker();
                }
                byte[] ARequestData = null;
                byte[] ASysData = GetSysData(m_UserInfo);
                ARequestData = RequestInfo.ToBytes();
                try
                {
                    AData = PagingQueryService.GetAmount(AParamData, ref ARequestData, ref ASysData);
                    if (ARequestData != null)
                    {
                        ExDataTable AResultTable = ExDataTable.SetData(ARequestData);
                        if (AResultTable != null && AResultTable.Rows.Count > 0)
                        {
                            DataRow AResultRow = AResultTable.Rows[0];
                            RequestInfo.RowToObject(AResultRow);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorTransact(ex, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(m_UserInfo, ASysData);
                }
            }
            return m_RequestTable;
        }

        /// <summary>
        /// 请求一页数据
        /// </summary>
        /// <param name="ARequestData">请求信息</param>
        /// <returns>数据包</returns>
        private byte[] GetPage(ref byte[] ARequestData)
        {
            // Sends the packed Params together with the request info. ARequestData is passed by
            // reference so that LoadDataPage can read the service's answer. Returns null when no
            // service is set or the call throws.
            byte[] AData = null;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            if (PagingQueryService != null)
            {
                byte[] AParamData = null;
                if (Params != null)
                {
                    AParamData = Params.GetDataPacker();
                }
                byte[] ASysData = GetSysData(m_UserInfo);
                try
                {
                    AData = PagingQueryService.RequestData(AParamData, ref ARequestData, ref ASysData);
                }
                catch (Exception ex)
                {
                    ErrorTransact(ex, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(m_UserInfo, ASysData);
                }
            }
            return AData;
        }

        #endregion 私有方法

        #region 接口方法

        /// <summary>
        /// 设置数据请求信息
        /// </summary>
        /// <param name="ARequestData"></param>
        public void SetRequestData(SRequestData ARequestData)
        {
            // Resets the request info, then copies in the caller's values. LastRowVersion is also
            // kept in m_BeginKeyValue as the first page's starting key. PageSize replaces the
            // controller's value only when positive, and the info always receives the page size in
            // effect.
            CRequestInfo ARequestInfo = InitRequestInfo();

            m_BeginKeyValue = ARequestData.LastRowVersion;
            ARequestInfo.TableName = ARequestData.TableName;
            ARequestInfo.LastRowVersion = ARequestData.LastRowVersion;
            ARequestInfo.ProviderMaxRowVersion = ARequestData.ProviderMaxRowVersion;
            if (ARequestData.PageSize > 0)
            {
                PageSize = ARequestData.PageSize;
            }
            ARequestInfo.PageSize = PageSize;
            ARequestInfo.TotalAmount = ARequestData.TotalAmount;
            ARequestInfo.AcceptChanges();
        }

        /// <summary>
        /// 打开数据页
        /// </summary>
        /// <param name="AIndex"></param>
        public void OpenPage(int AIndex)
        {
            // Requires GetPageAmount to have run: m_CurrPage must be set, and AIndex must be a
            // valid index into m_DataPageList, whose indexer throws otherwise. Reopening the
            // current page loads it only if it is not yet loaded.
            if (m_CurrPage.PageCode != AIndex)
            {
                // With the cache off, the page being left drops its rows and data packet before
                // the switch, and is loaded again when it is next opened.
                if (IsEnableCache == false)
                {
                    if (m_CurrPage.Table != null)
                    {
                        m_CurrPage.Table.Clear();
                    }
                    m_CurrPage.Data = null;
                    m_CurrPage.Table = null;
                    m_CurrPage.IsLoaded = false;
                }


                m_CurrPage = m_DataPageList[AIndex];
                if (m_CurrPage.IsLoaded == false)
                {
                    LoadDataPage(m_CurrPage);
                }
            }
            else
            {
                if (m_CurrPage.IsLoaded == false)
                {
                    LoadDataPage(m_CurrPage);
                }
            }
        }

        /// <summary>
        /// 获取制定数据页的内容
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public byte[] GetData(int AIndex)
        {
            // Returns the page's raw packet rather than its deserialized table.
            OpenPage(AIndex);
            return m_CurrPage.Data;
        }

        /// <summary>
        /// 清除所有数据
        /// </summary>
        public void Clear()
        {
            // Resets the request info and drops every page along with its table, so the next
            // GetPageAmount builds the list again.
            InitRequestInfo();
            if (m_DataPageList != null)
            {
                for (int ALoop = 0; ALoop < m_DataPageList.Count; ALoop++)
                {
                    CDataTablePage APage = m_DataPageList[ALoop];
                    APage.Table = null;
                }
                m_DataPageList.Clear();
            }
            m_IsLoaded = false;
        }


        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="AKeyName">关键字段名</param>
        /// <param name="ARequestData">请求条件</param>
        public void Refresh(string AKeyName, SRequestData ARequestData)
        {
            // Order matters. Clear empties the page list so that GetPageAmount rebuilds it instead
            // of returning the old count, and SetRequestData runs after Clear because Clear resets
            // the request info.
            Clear();
            m_KeyName = AKeyName;
            SetRequestData(ARequestData);
            GetPageAmount(AKeyName);
        }

        /// <summary>
        /// 获取页数
        /// </summary>
        /// <param name="AKeyName">关键字段名称</param>
        /// <returns>页数</returns>
        public int GetPageAmount(string AKeyName)
        {
            // Once pages exist, returns their count and ignores AKeyName; otherwise the list is
            // built below.
            if (m_DataPageList.Count > 0)
            {
                return m_DataPageList.Count;
            }

            m_KeyName = AKeyName;
            RequestInfo.TotalAmount = 0;
             byte[] AData = null;
             GetDataAmount(out AData);
            int ATotalAmount = RequestInfo.TotalAmount;
            // A total that fits in one page, including 0, gives a single page whose PageSize is
            // the total itself.
            if (ATotalAmount <= PageSize)
            {
                CDataTablePage AddPage = new CDataTablePage();
                AddPage.PageCode = 0;
                AddPage.FirstKey = 0;
                AddPage.LastKey = 0;
                AddPage.IsLoaded = false;
                AddPage.PageSize = ATotalAmount;
                m_DataPageList.Add(AddPage);
                
                m_CurrPage = AddPage;


            }
            else
            {
                // Otherwise each page holds PageSize rows and the count is rounded up: 250 rows at
                // 100 per page give 2 with remainder 50, so 3 pages. Only page 0 gets a FirstKey,
                // from m_BeginKeyValue; later ranges are learned while loading.
                int APageCount = ATotalAmount / PageSize;
                if (ATotalAmount % PageSize > 0)//除不尽的要单独处理，例如123/10=12余3，要分为13页
                {
                    APageCount++;
                }

                for (int ALoop = 0; ALoop < APageCount; ALoop++)
                {
                    CDataTablePage AddPage = new CDataTablePage();
                    AddPage.PageCode = ALoop;
                    if (ALoop == 0)
                    {
                        AddPage.FirstKey = m_BeginKeyValue;
                    }
                    else
                    {
                        AddPage.FirstKey = 0;
                    }
                    AddPage.LastKey = 0;
                    AddPage.IsLoaded = false;
                    AddPage.PageSize = PageSize;
                    m_DataPageList.Add(AddPage);
                }
                m_CurrPage = m_DataPageList[0];
            }
            // If GetAmount already returned data, it becomes page 0's contents without another
            // request; otherwise page 0 is loaded through LoadDataPage.
            if (AData != null)
            {
                SetPageData(AData, ref m_CurrPage);
            }
            else
            {
                if (m_DataPageList.Count > 0)
                { LoadDataPage(m_CurrPage); }
            }
            return m_DataPageList.Count;

        }

        #endregion 接口方法

        #region 受保护内部类
        /// <summary>
        /// 数据请求信息处理类
        /// </summary>
        protected class CRequestInfo
        {
            /// <summary>
            /// The wrapped request-table row. Every property reads or writes it directly, with
            /// PageSize stored in the Amount column, so ToBytes sends whatever was set last.
            /// </summary>
            private System.Data.DataRow m_DataRow;
            /// <summary>
            /// 数据行
            /// </summary>
            public System.Data.DataRow Row
            {
                get
                {
                    return m_DataRow;
                }
            }

            /// <summary>
            /// 最后版本
            /// </summary>
            public long LastRowVersion
            {
                get
                {
                    return ExConvert.ToInt64(Row[Consts.TDataRequestTableField.LastRowVersion]);
                }
                set
                {
                    Row[Consts.TDataRequestTableField.LastRowVersion] = value;
                }
            }

            /// <summary>
            ///提供程序中的最大版本号
            /// </summary>
            public long ProviderMaxRowVersion
            {
                get
                {
                    return ExConvert.ToInt64(Row[Consts.TDataRequestTableField.ProviderMaxRowVersion]);
                }
                set
                {
                    Row[Consts.TDataRequestTableField.ProviderMaxRowVersion] = value;
                }
            }

            /// <summary>
            /// 表格名称
            /// </summary>
            public string TableName
            {
                get
                {
                    return Row[Consts.TDataRequestTableField.Name].ToString();
                }
                set
                {
                    Row[Consts.TDataRequestTableField.Name] = value;
                }
            }

            /// <summary>
            /// 单页大小
            /// </summary>
            public int PageSize
            {
                get
                {
                    return ExConvert.ToInt32(Row[Consts.TDataRequestTableField.Amount]);
                }
                set
                {
                    Row[Consts.TDataRequestTableField.Amount] = value;
                }
            }

            /// <summary>
            ///总记录数
            /// </summary>
            public int TotalAmount
            {
                get
                {
                    return ExConvert.ToInt32(Row[Consts.TDataRequestTableField.TotalAmount]);
                }
                set
                {
                    Row[Consts.TDataRequestTableField.TotalAmount] = value;
                }
            }

            /// <summary>
            /// 构造体
            /// </summary>
            /// <param name="ARow">数据行</param>
            public CRequestInfo(System.Data.DataRow ARow)
            {
                m_DataRow = ARow;
            }

            /// <summary>
            /// 接收所有修改
            /// </summary>
            public void AcceptChanges()
            {

                Row.AcceptChanges();
            }

            /// <summary>
            /// 将表格数据写如数据行
            /// </summary>
            /// <param name="ARow">数据行</param>
            public void RowToObject(System.Data.DataRow ARow)
            {
                // Copies the five request fields from a row the service returned and accepts them;
                // a null row leaves the values unchanged.
                if (ARow != null)
                {
                    Row[Consts.TDataRequestTableField.Name] = ARow[Consts.TDataRequestTableField.Name];
                    Row[Consts.TDataRequestTableField.Amount] = ARow[Consts.TDataRequestTableField.Amount];
                    Row[Consts.TDataRequestTableField.TotalAmount] = ARow[Consts.TDataRequestTableField.TotalAmount];
                    Row[Consts.TDataRequestTableField.LastRowVersion] = ARow[Consts.TDataRequestTableField.LastRowVersion];
                    Row[Consts.TDataRequestTableField.ProviderMaxRowVersion] = ARow[Consts.TDataRequestTableField.ProviderMaxRowVersion];
                    AcceptChanges();
                }
            }

            /// <summary>
            /// Byte数组
            /// </summary>
            /// <returns></returns>
            public byte[] ToBytes()
            {
                // Serializes the whole table that owns the row, not only the row; the cast
                // requires that table to be an ExDataTable.
                if (Row != null)
                {
                    return ((ExDataTable)Row.Table).Vdata;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// State of one page: its position, key range, load flag and packed data. Table is
        /// deserialized lazily from Data and cached, so setting Table to null while Data is still
        /// set lets the next read rebuild it.
        /// </summary>
        private class CDataTablePage
        {
            public int PageCode;//页码
            public int PageSize; //一页内最大的数据行数
            public long FirstKey; //页数据的第一行的关键字
            public long LastKey;//页数据的最后一行的关键字

            public bool IsLoaded;//该页数据是否已经从服务器上下载
            public byte[] Data;//未反序列化的数据包

            private ExDataTable m_Table;

            public ExDataTable Table
            {
                get
                {
                    if (m_Table == null)
                    {
                        if (Data != null)
                        {
                            m_Table = ExDataTable.SetData(Data);
                        }
                    }
                    return m_Table;
                }
                set
                {
                    m_Table = value;
                }
            }

            public int CurrRowNo = -1; //当前数据行
        }
        #endregion 受保护内部类
    }
}
