/*
 * Keeps the signed-in user's brands in one in-memory table keyed by brand id, and runs the
 * first-run download of brand price data for them. InitUserActivateBrand logs the user in when
 * needed. It then refills the table from the private-brand service, creating a custom brand when
 * none comes back, and adds the brands the account is activated for, saving them through the brand
 * service. DoExecute asks the price sync service which of the queued non-private, non-owner,
 * locally calculated brands have data and starts the first download. OnDownLoadCompleted then
 * works through the rest, one brand per callback, until the queue is empty. m_IsCancel under
 * m_CancelObj lets Cancel stop that chain, while m_Obj keeps completion handling and terminal
 * reporting from interleaving.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client.PartService;
using Albelia.BizPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    using Albelia.BizPlatform.Client.Services;
    using System.Collections.Generic;

    /// <summary>
    /// 客户端厂牌管理服务业务处理类
    /// </summary>
    public class CBrandInfoManager : CBaseClientManager,IBrandInfoManager, IInitProc
    {
        /// <summary>
        /// Held while a finished brand is handled, while terminal progress is reported and while a
        /// download is aborted, so OnDownLoadCompleted, CheckCompleted, CheckFail and Cancel do not
        /// interleave those steps.
        /// </summary>
        private static readonly object m_Obj = new object();
        /// <summary>
        /// Guards only m_IsCancel and is separate from m_Obj, so Cancel can set the flag without
        /// waiting for a brand that is being finished.
        /// </summary>
        private static readonly object m_CancelObj = new object();
        /// <summary>
        /// Created on first use by GetSvc; read it through that method.
        /// </summary>
        private CBrandInfoClientService m_Svc;
        /// <summary>
        /// Created on first use by GetPriceSyncSvc; read it through that method.
        /// </summary>
        private CBrandPriceDownLoadServiceV2 m_PriceSyncSvc;
        /// <summary>
        /// The brand table every lookup reads, keyed on m_brand_id so Rows.Find and Rows.Contains
        /// work by brand id. Load, CheckPrivateBrand and ExDataTable.SetData replies replace the
        /// instance rather than just emptying it, so do not keep a reference to it across those
        /// calls.
        /// </summary>
        private ExDataTable m_UserActivateBrandTable;
        /// <summary>
        /// Set at the start of InitUserActivateBrand and never cleared, so that method does its
        /// work once per instance.
        /// </summary>
        private bool m_IsInit = false;
        /// <summary>
        /// Records the published version of each finished brand in local storage.
        /// </summary>
        private CBrandPriceDataManagerService m_BrandDataManagerSvc;

        /// <summary>
        /// Filled from the price sync service the first time DoExecute runs and refreshed by
        /// AESEByte.
        /// </summary>
        private byte[] EncrptAES;//加密配置键值

        /// <summary>
        /// Set by RevertBrandPrice before its confirmation dialog, whichever answer is given.
        /// </summary>
        private IBrandPrice m_CurrBrand;

        /// <summary>
        /// Set by Cancel and reset at the start of each DoExecute run; read and written only under
        /// m_CancelObj.
        /// </summary>
        private bool m_IsCancel = false;
        //厂牌总记录数
        private int m_TotalBrandTableCount;

        /// <summary>
        /// 平台初始化信息接口
        /// </summary>
        protected IPlatformInitManager PlatformInitManager
        {
            get
            {
                // An explicit cast, so it throws InvalidCastException if the application role does
                // not implement IPlatformInitManager.
                return (IPlatformInitManager)AppRole;
            }
        }

        #region 属性

        /// <summary>
        /// 获取有效厂牌数量
        /// </summary>
        public int Count
        {
            get
            {
                // Zero while no table exists.
                if (m_UserActivateBrandTable != null)
                {
                    return m_UserActivateBrandTable.Rows.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 根据索引获取厂牌信息
        /// </summary>
        /// <param name="AIndex">索引值</param>
        /// <returns>存在则返回厂牌信息</returns>
        public SBrandInfo this[int AIndex]
        {
            get
            {
                SBrandInfo r_Brand = new SBrandInfo();
                // A negative or out-of-range index returns an unfilled SBrandInfo instead of
                // throwing, so callers should test BrandID.
                if (m_UserActivateBrandTable != null && m_UserActivateBrandTable.Rows.Count > 0 && AIndex >= 0 && AIndex < this.Count)
                {
                    DataRow rowInfo = m_UserActivateBrandTable.Rows[AIndex];
                    r_Brand = this.GetBrandInfo(rowInfo);
                }
                return r_Brand;
            }
        }
        #endregion

       #region  构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">本地系统配置角色</param>
        public CBrandInfoManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            // The table schema is built before Initialize and before any lookup, so lookups start
            // with a table that has the expected columns.
            m_BrandDataManagerSvc = new CBrandPriceDataManagerService(ASysConfigRole);
            CreateUserBrandTableSchema();

            Initialize();
        }
        /// <summary>
        /// 类型初始化
        /// </summary>
        private void Initialize()
        {
            // GetMessage uses these keys: MyBrand names new custom brands in CreateCustomBrand,
            // and EndDownload titles the end-of-download message.
            this.RegisterMessage("MyBrand", "我的厂牌");

            this.RegisterMessage("Init", "正在初始化...");
            this.RegisterMessage("BeginDownload", "开始初始化");
            this.RegisterMessage("EndDownload", "初始化完成");
            this.RegisterMessage("DownloadFail", "初始化失败");
        }

        #endregion

        #region 用户厂牌表定义

        /// <summary>
        /// 创建厂牌表案构
        /// </summary>
        private void CreateUserBrandTableSchema()
        {
            // Does nothing if a table already exists, so calling it again never discards rows.
            if (m_UserActivateBrandTable == null)
            {
                m_UserActivateBrandTable = new ExDataTable();

                m_UserActivateBrandTable.Columns.Add("m_rid", typeof(long));							// 编号
                m_UserActivateBrandTable.Columns.Add("m_account_code", typeof(string));             // 用户账号
                m_UserActivateBrandTable.Columns.Add("m_brand_id", typeof(string));						// 厂牌编号
                m_UserActivateBrandTable.Columns.Add("m_brand_name", typeof(string));					// 厂牌名称
                m_UserActivateBrandTable.Columns.Add("m_is_owner", typeof(bool));				// 是否拥有者厂牌
                m_UserActivateBrandTable.Columns.Add("m_is_custom", typeof(bool));				// 是否为自定厂牌
                m_UserActivateBrandTable.Columns.Add("m_is_calculatebylocal", typeof(bool));     // 是否本地计算价格
                m_UserActivateBrandTable.Columns.Add("m_display_detail", typeof(string));

                // Rows.Find, Rows.Contains and Merge match brands through this m_brand_id key, and
                // it rejects a second row with the same brand id.
                SetPrimaryKey(m_UserActivateBrandTable, new string[] { "m_brand_id" });
            }
        }
        #endregion

        #region  私有函数

        /// <summary>
        /// Creates the brand service once and reuses it afterwards.
        /// </summary>
        private CBrandInfoClientService GetSvc()
        {
            if (m_Svc == null)
            {
                m_Svc = new CBrandInfoClientService(m_SysConfigRole);
            }
            return m_Svc;
        }

        private CBrandPriceDownLoadServiceV2 GetPriceSyncSvc()
        {
            if (m_PriceSyncSvc == null)
            {
                m_PriceSyncSvc = new CBrandPriceDownLoadServiceV2(m_SysConfigRole);
            }
            return m_PriceSyncSvc;
        }

        /// <summary>
        /// 加载厂牌表数据
        /// </summary>
        private void Load(string AccountCode)
        {
            // Runs only while m_IsLoaded is false and sets the flag afterwards, even when the
            // query returns nothing, so a failed query is not retried until the flag is reset.
            if (!m_IsLoaded)
            {
                byte[] v_Bytes = GetSvc().QueryBrandInfo(AccountCode);

                // Old rows are dropped before the reply is checked, so an empty or invalid reply
                // leaves the existing table empty.
                if (m_UserActivateBrandTable != null)
                    m_UserActivateBrandTable.Clear();

                if (CheckMethodParameters(new object[] { v_Bytes }))
                {
                    // The table built from the reply gets the brand-id key here, because lookups
                    // by brand id need it.
                    m_UserActivateBrandTable = ExDataTable.SetData(v_Bytes);
                    if (m_UserActivateBrandTable != null)
                        SetPrimaryKey(m_UserActivateBrandTable, new string[] { "m_brand_id" });
                }
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// 检查私有厂牌
        /// </summary>
        private void CheckPrivateBrand()
        {
            // Skipped while no table exists.
            if (m_UserActivateBrandTable != null)
            {
                m_UserActivateBrandTable.Clear();

                // The private-brand reply replaces the whole table, including any activated brands
                // loaded earlier.
                byte[] v_Bytes = GetSvc().QueryPrivateBrandInfo();
                m_UserActivateBrandTable = ExDataTable.SetData(v_Bytes);

                // When no private brand comes back, a table is built if one is missing and a
                // custom brand is created and registered with the service, so the user gets a
                // private row.
                if (m_UserActivateBrandTable == null ||
                    m_UserActivateBrandTable.Rows.Count == 0)
                {
                    CreateUserBrandTableSchema();
                    CreateCustomBrand();
                }
                else
                {
                    SetPrimaryKey(m_UserActivateBrandTable, new string[] { "m_brand_id" });
                }
                // m_is_update marks brands that SetBrandInfo has already queued, and
                // DownLoadBrandPrice filters on it, so the column has to exist.
                if (!m_UserActivateBrandTable.Columns.Contains("m_is_update"))
                {
                    m_UserActivateBrandTable.Columns.Add("m_is_update", typeof(bool));
                }
            }
        }
        #endregion

        #region ICBrandInfoManager接口实现

        #region  公开函数

        /// <summary>
        /// 初始化获取用户授权厂牌数据表
        /// </summary>
        public void InitUserActivateBrand()
        {
            // The flag is set before any work is done, so later calls return at once even if login
            // or loading fails.
            if (!m_IsInit)
            {
                m_IsInit = true;
                byte[] v_SaveBytes = null;

                // Custom local users log in as organization users; every other kind goes through
                // the remote user and logs in as personal.
                IUserInfo v_UserInfo = FindLocalUserInfo();//本地用户
                IUserInfo v_ReloadUser = null;
                byte[] FailRetBytes = null;

                if (v_UserInfo != null)
                {
                    bool v_IsLogin = false;
                    bool v_IsDisabled = false;

                    if (v_UserInfo.LocalUserKind == ELocalUserKind.Custom)
                    {
                        if (v_UserInfo.IsLogined)
                        {
                            v_ReloadUser = v_UserInfo;
                            v_IsLogin = true;
                        }
                        else
                        {
                            // v_UserInfo is passed by ref, so the logged-in user comes back
                            // through it and becomes the reload user.
                            v_IsLogin = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.SP_Organization_User, ref v_UserInfo, false, ref FailRetBytes, ref v_IsDisabled, string.Empty);
                            if (v_IsLogin)
                            {//再次重载该方法
                                v_ReloadUser = v_UserInfo;
                                InitUserActivateBrand();
                            }
                        }
                    }
                    else
                    {
                        // Other local user kinds rely on the remote user and show the login only
                        // when that user is missing or not logged in.
                        IUserInfo v_RemoteUser = base.UserManager.FindRemoteUser(m_SysConfigRole);
                        if (v_RemoteUser != null && v_RemoteUser.IsLogined)
                        {
                            v_ReloadUser = v_RemoteUser;
                            v_IsLogin = true;
                        }
                        else
                        {
                            v_IsLogin = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.SP_Organization_Personal, ref v_RemoteUser, false, ref FailRetBytes, ref v_IsDisabled, string.Empty);
                            if (v_IsLogin)
                            {//再次重载该方法
                                v_ReloadUser = v_RemoteUser;
                                InitUserActivateBrand();
                            }
                        }
                    }
                    // Without a login nothing is loaded and the table keeps its current rows.
                    if (v_IsLogin)
                    {
                        // The table is replaced with the private brand, or a newly created one,
                        // before the activated brands are added.
                        CheckPrivateBrand();
                        #region  做保存和刷新本地厂牌表，同步厂牌表中用户授权厂牌到本地
                        // 再重新将用户授权厂牌信息重新保存到本地厂牌表中，做版本同步
                        ExDataSet v_DataSet = v_ReloadUser != null ? ExDataSet.SetData(v_ReloadUser.UserData) : null;
                        // The reload user's UserData is read as a data set; its
                        // T_UserActivateBrands table lists the brands the account is activated
                        // for.
                        if (v_DataSet != null && v_DataSet.Tables.Count > 0)
                        {
                            if (v_DataSet.Tables.Contains("T_UserActivateBrands"))
                            {
                                ExDataTable v_SaveDataTable = m_UserActivateBrandTable.CustomClone();
                                ExDataTable tblUserActivateBrands = (ExDataTable)v_DataSet.Tables["T_UserActivateBrands"];

                                DataRow NewRow;

                                // Each activated brand is copied column by column with m_is_custom
                                // forced to false. m_rid is taken from the main table's GetNewID.
                                foreach (DataRow r in tblUserActivateBrands.Rows)
                                {
                                    NewRow = v_SaveDataTable.NewRow();
                                    NewRow["m_rid"] = m_UserActivateBrandTable.GetNewID("m_rid");
                                    NewRow["m_account_code"] = r["m_account_code"];
                                    NewRow["m_brand_id"] = r["m_brand_id"];
                                    NewRow["m_brand_name"] = r["m_brand_name"];
                                    NewRow["m_is_owner"] = r["m_is_owner"];
                                    NewRow["m_is_calculatebylocal"] = r["m_is_calculatebylocal"];
                                    NewRow["m_display_detail"] = r["m_display_detail"];
                                    NewRow["m_is_custom"] = false;
                                    v_SaveDataTable.Rows.Add(NewRow);
                                    NewRow.AcceptChanges();
                                }
                                // The copied rows are saved through the brand service by ref and
                                // then merged into the main table, where the m_brand_id key folds
                                // a brand that is already present into its existing row.
                                v_SaveBytes = v_SaveDataTable.Vdata;
                                GetSvc().SaveBrandInfo(ref v_SaveBytes);

                                m_UserActivateBrandTable.Merge(v_SaveDataTable);
                            }

                            if (!m_UserActivateBrandTable.Columns.Contains("m_is_update"))
                            {
                                m_UserActivateBrandTable.Columns.Add("m_is_update", typeof(bool));
                            }

                            // Every row starts as not yet queued, so DownLoadBrandPrice can pick
                            // it up. AcceptChanges then clears the changes left by these writes
                            // and by the merge.
                            foreach (DataRow row in m_UserActivateBrandTable.Rows)
                            {
                                row["m_is_update"] = false;
                            }

                            m_UserActivateBrandTable.AcceptChanges();

                            // The key is set again after the merge so lookups by brand id keep
                            // working.
                            SetPrimaryKey(m_UserActivateBrandTable, new string[] { "m_brand_id" });
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// 下载厂牌价格
        /// </summary>
        public void DownLoadBrandPrice()
        {
            if (m_UserActivateBrandTable != null)
            {
                // Picks brands not yet queued that are neither custom nor owner brands and are
                // priced locally. For example, an activated brand with m_is_calculatebylocal true
                // and m_is_update false matches, while the private MyBrand row does not.
                string v_FilterExpression = string.Format("(m_is_update = false) and ({0} = false) and ({1} = false) and ({2} = true)",
                    "m_is_custom", "m_is_owner", "m_is_calculatebylocal");
                DataRow[] v_Rows = m_UserActivateBrandTable.Select(v_FilterExpression);
                // Any match rebuilds the whole queue. SetBrandInfo walks every row, not only the
                // matches, and marks each one queued, so a second call finds nothing until the
                // flags are reset.
                if (v_Rows.Length > 0)
                {
                    SetBrandInfo(ref m_BrandIDList);
                }
            }
        }

        /// <summary>
        /// 复原厂牌数据
        /// </summary>
        /// <param name="ABrand">厂牌对象</param>
        public void RevertBrandPrice(IBrandPrice ABrand, IComponentList AList)
        {
            m_CurrBrand = ABrand;

            // The dialog blocks the calling thread, and only a Yes answer reaches the price
            // service.
            DialogResult v_Result = MessageBox.Show(GetLocalString("注意：执行本操作将覆盖已有的价格信息，请确认是否真的需要重新获取厂牌价格？"),
                GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (v_Result == DialogResult.Yes)
            {
                CBrandPriceDownLoadServiceV2 v_Svc = GetPriceSyncSvc();
                if (v_Svc != null)
                {
                    // The cast throws InvalidCastException for any IBrandPrice that is not a
                    // CBrandPrice.
                    v_Svc.RevertBrandPrice((CBrandPrice)ABrand, AList);
                }
            }
        }

        /// <summary>
        /// 设置同名厂牌
        /// </summary>
        /// <param name="AList"></param>
        private void SetBrandInfo(ref Hashtable AList)
        {
            // The queue is emptied first, so it reflects only the current table.
            AList.Clear();
            string v_BrandID = string.Empty;
            // 将有效数据厂牌过滤掉
            if (m_UserActivateBrandTable != null)
            {
                // Select() returns an array, so the loop walks a fixed set of rows even though the
                // private and owner lookups can merge fetched rows into this table.
                foreach (DataRow row in m_UserActivateBrandTable.Select())
                {
                    v_BrandID = row["m_brand_id"].ToString();
                    // Each row can cost two lookups that call the brand service when no matching
                    // local row exists. For example, a table with no owner row makes IsOwnerBrand
                    // query the service again for every row.
                    if (!IsPrivateBrand(v_BrandID) && !IsOwnerBrand(v_BrandID) && IsLocalCalculate(v_BrandID))
                    {
                        SBrandInfo v_BrandInfo = new SBrandInfo();
                        RowToObject(ref v_BrandInfo, row);

                        // Hashtable.Add throws on a repeated key, but the m_brand_id key keeps ids
                        // unique in this table.
                        AList.Add(v_BrandID, v_BrandInfo);
                    }
                    // Every row is marked queued and accepted, including the rows the test above
                    // skipped.
                    row["m_is_update"] = true;
                    row.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// 根据表行信息获取厂牌记录
        /// </summary>
        /// <param name="ARow">有效厂牌表中行数据</param>
        /// <returns>返回厂牌对象</returns>
        private SBrandInfo GetBrandInfo(System.Data.DataRow ARow)
        {
            // Same mapping as RowToObject, returned as a new value for the indexer.
            SBrandInfo v_BrandInfo = new SBrandInfo();
            RowToObject(ref v_BrandInfo, ARow);

            return v_BrandInfo;
        }

        /// <summary>
        /// 根据厂牌编号获取厂牌名称
        /// </summary>
        /// <param name="ABrandID">厂牌编号</param>
        /// <returns>存在则返回厂牌名称</returns>
        internal string GetBrandName(string ABrandID)
        {
            string v_BrandName = string.Empty;
            if (m_UserActivateBrandTable != null)
            {
                // Find goes through the m_brand_id key; an unknown id gives an empty string.
                System.Data.DataRow v_RowInfo = m_UserActivateBrandTable.Rows.Find(ABrandID);
                if (v_RowInfo != null)
                {
                    v_BrandName = v_RowInfo["m_brand_name"].ToString();
                }
            }
            return v_BrandName;
        }

        #endregion

        #region 厂牌处理

        /// <summary>
        /// 根据厂牌编号获取厂牌信息
        /// </summary>
        /// <param name="ABrandID">厂牌编号</param>
        /// <returns>存在则返回厂牌信息</returns>
        public SBrandInfo FindBrandInfo(string ABrandID)
        {
            // An unknown id or an empty table gives an unfilled SBrandInfo. CheckRights and
            // IsLocalCalculate detect that case through an empty BrandID.
            SBrandInfo r_Brand = new SBrandInfo();
            if (m_UserActivateBrandTable != null && this.Count > 0)
            {
                System.Data.DataRow rowInfo = m_UserActivateBrandTable.Rows.Find(ABrandID);
                if (rowInfo != null)
                {
                    RowToObject(ref r_Brand, rowInfo);
                }
            }
            return r_Brand;
        }

        /// <summary>
        /// 检查用户对某厂牌的权限
        /// </summary>
        /// <param name="ABrandID">厂牌编号</param>
        /// <returns>true:表示拥有用户对该厂牌有权限，false：表示用户对该厂牌无权限</returns>
        public bool CheckRights(string ABrandID)
        {
            // Rights come only from the owner flag or the private (m_is_custom) flag, so a known
            // activated brand without either flag returns false.
            bool v_Result = false;
            SBrandInfo v_BrandInfo = this.FindBrandInfo(ABrandID);
            if (!string.IsNullOrEmpty(v_BrandInfo.BrandID))
            {
                if (v_BrandInfo.IsOwner || v_BrandInfo.IsPrivater)
                {
                    v_Result = true;
                }
            }
            return v_Result;
        }

        /// <summary>
        /// 获取拥有者厂牌
        /// </summary>
        /// <returns>返回厂牌信息</returns>
        public SBrandInfo GetOwnerBrand()
        {
            SBrandInfo v_BrandInfo = new SBrandInfo();
            if (m_UserActivateBrandTable != null)
            {
                IUserInfo v_UserInfo = this.FindLocalUserInfo();//本地用户
                if (v_UserInfo != null)
                {
                    // LocalKO users are replaced by the remote user, and that user's account code
                    // is used for the lookup.
                    if (v_UserInfo.LocalUserKind == ELocalUserKind.LocalKO)
                        v_UserInfo = this.UserManager.GetRemoteUser(m_SysConfigRole, null);
                    if (v_UserInfo != null)
                    {
                        // Quotes in the account code are doubled for the DataTable expression, so
                        // ab'c becomes 'ab''c'. A null code is matched as an empty string.
                        string v_Filter = string.Format("({0} = '{1}') and ({2} = true)", "m_account_code", (v_UserInfo.AccountCode ?? string.Empty).Replace("'", "''"), "m_is_owner");
                        DataRow[] v_Rows = m_UserActivateBrandTable.Select(v_Filter);
                        // The first local owner row wins; the service is asked only when there is
                        // none.
                        if (v_Rows.Length > 0)
                        {//本地数据库中存在
                            DataRow row = v_Rows[0];
                            RowToObject(ref v_BrandInfo, row);
                        }
                        else
                        {//本地数据库中不存在从网络上获取
                            ExDataTable v_TmpTable = null;
                            byte[] v_Bytes = GetSvc().QueryOwnerBrandInfo(v_UserInfo.AccountCode);
                            if (v_Bytes != null)
                            {
                                v_TmpTable = ExDataTable.SetData(v_Bytes);
                                if (v_TmpTable != null && v_TmpTable.Rows.Count > 0)
                                {
                                    // Fetched rows are merged into the table so the next call
                                    // finds them locally; the brand returned is the first row of
                                    // the reply.
                                    m_UserActivateBrandTable.Merge(v_TmpTable);

                                    DataRow row = v_TmpTable.Rows[0];
                                    RowToObject(ref v_BrandInfo, row);
                                }
                            }
                        }
                    }
                }
            }
            return v_BrandInfo;
        }

        /// <summary>
        /// 获取私有厂牌
        /// </summary>
        /// <returns>返回厂牌信息</returns>
        public SBrandInfo GetPrivateBrand()
        {
            SBrandInfo v_BrandInfo = new SBrandInfo();
            if (m_UserActivateBrandTable != null)
            {
                // Any row with m_is_custom true counts as the private brand, and the first one is
                // returned.
                string v_Filter = string.Format("({0} = true)", "m_is_custom");
                DataRow[] v_Rows = m_UserActivateBrandTable.Select(v_Filter);
                if (v_Rows.Length > 0)
                {//本地数据库中存在
                    DataRow row = v_Rows[0];
                    RowToObject(ref v_BrandInfo, row);
                }
                else
                {
                    ExDataTable v_TmpTable = null;
                    byte[] v_Bytes = GetSvc().QueryPrivateBrandInfo();
                    if (v_Bytes != null)
                    {
                        v_TmpTable = ExDataTable.SetData(v_Bytes);
                        if (v_TmpTable != null && v_TmpTable.Rows.Count > 0)
                        {
                            // The fetched private brand is merged in so later calls find it
                            // locally.
                            m_UserActivateBrandTable.Merge(v_TmpTable);

                            DataRow row = v_TmpTable.Rows[0];
                            RowToObject(ref v_BrandInfo, row);
                        }
                    }
                }
            }
            return v_BrandInfo;
        }

        /// <summary>
        /// 转换行为厂牌对象
        /// </summary>
        /// <param name="ABrandInfo">厂牌信息</param>
        /// <param name="ARow">表行数据</param>
        private void RowToObject(ref SBrandInfo ABrandInfo, System.Data.DataRow ARow)
        {
            // Each flag goes through ExConvert.ToBoolean, and m_is_custom is the column that fills
            // IsPrivater.
            ABrandInfo.BrandID = ARow["m_brand_id"].ToString();
            ABrandInfo.BrandName_CN = ARow["m_brand_name"].ToString();
            ABrandInfo.IsOwner = ExConvert.ToBoolean(ARow["m_is_owner"]);
            ABrandInfo.IsPrivater = ExConvert.ToBoolean(ARow["m_is_custom"]);
            ABrandInfo.IsLocalCalculate = ExConvert.ToBoolean(ARow["m_is_calculatebylocal"]);
            ABrandInfo.IsDisplayDetail = ExConvert.ToBoolean(ARow["m_display_detail"]);
        }

        /// <summary>
        /// 创建自定厂牌
        /// </summary>
        /// <returns>返回自定厂牌编号</returns>
        public string CreateCustomBrand()
        {
            string v_Return = string.Empty;
            if (m_UserActivateBrandTable != null)
            {
                // Format N gives 32 hex digits without hyphens, a new id on each call.
                string v_brandid = System.Guid.NewGuid().ToString("N");

                DataRow v_Row = m_UserActivateBrandTable.NewRow();
                v_Row["m_rid"] = m_UserActivateBrandTable.GetNewID("m_rid");
                v_Row["m_account_code"] = string.Empty;//当使用匿名Login时，没有账号信息，使用空字符串
                v_Row["m_brand_id"] = v_brandid;
                // The name is the registered MyBrand message.
                v_Row["m_brand_name"] = this.GetMessage("MyBrand");
                v_Row["m_is_owner"] = false;//管理者厂牌
                v_Row["m_is_custom"] = true;//私有厂牌
                v_Row["m_is_calculatebylocal"] = true;//本地计算厂牌默认为true

                //对当前表格增加一行数据
                m_UserActivateBrandTable.Rows.Add(v_Row);
                // The row is accepted locally before the service call, so it stays in the table
                // even when CreatePrivateBrandInfo reports failure; only the return value shows
                // the outcome.
                v_Row.AcceptChanges();

                // The whole table, not just the new row, is serialized and sent.
                byte[] v_Bytes = m_UserActivateBrandTable.Vdata;
                if (GetSvc().CreatePrivateBrandInfo(ref v_Bytes))
                {
                    v_Return = v_brandid;
                }
            }
            return v_Return;
        }

        /// <summary>
        /// 检查是否为拥有者厂牌
        /// </summary>
        /// <param name="ABrandID">厂牌编号</param>
        /// <returns>拥有者厂牌返回true，表示否</returns>
        public bool IsOwnerBrand(string ABrandID)
        {
            bool v_Result = false;
            // Resolves the owner brand through GetOwnerBrand on every call, which can query the
            // service, and compares ids with CCommonOperation.StringEquals. It returns false when
            // the user has no owner brand.
            SBrandInfo v_BrandInfo = this.GetOwnerBrand();
            if (!string.IsNullOrEmpty(v_BrandInfo.BrandID))
            {
                v_Result = CCommonOperation.StringEquals(v_BrandInfo.BrandID, ABrandID);
            }
            return v_Result;
        }

        /// <summary>
        /// 检查是否为私有厂牌
        /// </summary>
        /// <param name="ABrandID">厂牌编号</param>
        /// <returns>返回true表示,false为否</returns>
        public bool IsPrivateBrand(string ABrandID)
        {
            bool v_Result = false;
            // Resolves the private brand through GetPrivateBrand on every call, which can query
            // the service; it returns false when there is no private brand.
            SBrandInfo v_BrandInfo = this.GetPrivateBrand();
            if (!string.IsNullOrEmpty(v_BrandInfo.BrandID))
            {
                v_Result = CCommonOperation.StringEquals(v_BrandInfo.BrandID, ABrandID);
            }
            return v_Result;
        }

        /// <summary>
        /// 是否拥有拥有者厂牌
        /// </summary>
        /// <returns>拥有返回true，否则返回false</returns>
        public bool IsHasOwnerBrand()
        {
            bool v_Result = false;
            // True when GetOwnerBrand finds an owner row, either locally or from the service.
            SBrandInfo v_BrandInfo = this.GetOwnerBrand();
            if (!string.IsNullOrEmpty(v_BrandInfo.BrandID))
            {
                v_Result = true;
            }
            return v_Result;
        }

        /// <summary>
        /// 是否拥有私有厂牌
        /// </summary>
        /// <returns>拥有返回true，否则返回false</returns>
        public bool IsHasPrivateBrand()
        {
            bool v_Result = false;
            // True when GetPrivateBrand finds a custom row, either locally or from the service.
            SBrandInfo v_BrandInfo = this.GetPrivateBrand();
            if (!string.IsNullOrEmpty(v_BrandInfo.BrandID))
            {
                v_Result = true;
            }
            return v_Result;
        }

        /// <summary>
        ///  是否本地计算价格
        /// </summary>
        /// <param name="ABrandID">厂牌编号</param>
        /// <returns>为本地计算返回true，否则返回false</returns>
        public bool IsLocalCalculate(string ABrandID)
        {
            // Unknown brand ids count as not locally calculated.
            bool v_Result = false;
            SBrandInfo v_BrandInfo = this.FindBrandInfo(ABrandID);
            if (!string.IsNullOrEmpty(v_BrandInfo.BrandID))
            {
                v_Result = v_BrandInfo.IsLocalCalculate;
            }
            return v_Result;
        }

        public void DoExecute(byte[] AES)
        {
            // The start is reported before any state is reset. The paths below end through
            // CheckCompleted, CheckFail or the download chain reporting the terminal state.
            PlatformInitManager.WorkMsg(this, Status.OnStart, CCommonOperation.LanguageConvert("正在初始化用户数据"), CCommonOperation.LanguageConvert("初始化"));

            Hashtable v_TmpBrandIDList = new Hashtable();

            // Per-run state is reset here, including the cancel flag, so a Cancel from an earlier
            // run does not stop this one.
            m_DownloadedBrand.Clear();
            lock (m_CancelObj)
            {
                m_IsCancel = false;
            }
            m_BrandIDList.Clear();
            m_TotalBrandTableCount = 0;
            //加载该客户端的厂牌数据
            //判断厂牌数量，判断是否自动重载厂牌
            if (m_UserActivateBrandTable == null || m_UserActivateBrandTable.Rows.Count == 0)
            {
                // The table is loaded and the queue rebuilt only when the table is missing or
                // empty. Otherwise the queue stays as it was cleared above.
                m_DownloadedBrand.Clear();
                InitUserActivateBrand();
                SetBrandInfo(ref m_BrandIDList);
            }
            //调用厂牌服务
            CBrandPriceDownLoadServiceV2 v_Svc = this.GetPriceSyncSvc();
            if (v_Svc != null)
            {
                //获取加密串
                if (EncrptAES == null)
                {
                    // The encryption bytes are fetched once and kept for later runs.
                    EncrptAES = v_Svc.AESEByte();
                }

                // The queue is passed by ref. The reply holds T_Brand_Milestone plus one table per
                // brand, named by brand id, and null counts as failure.
                m_DownBrandDataSet = GetEnableDownloadBrand(ref this.m_BrandIDList);
                if (m_DownBrandDataSet != null)
                {
                    int AStart = 0;
                    SBrandInfo v_BrandInfo = new SBrandInfo();
                    // No milestone table means there is nothing to download, which is reported as
                    // completed rather than failed.
                    if (m_DownBrandDataSet.Tables.Contains("T_Brand_Milestone"))//判端需要下载厂牌价格
                    {
                        ExDataTable v_UserActivateBrandTable = (ExDataTable)m_DownBrandDataSet.Tables["T_Brand_Milestone"];

                        // Keyed by brand id so the Rows.Contains and Find calls below work.
                        SetPrimaryKey(v_UserActivateBrandTable, new string[] { "m_brand_id" });

                        byte[] v_SchemaBytes = null;
                        // A SchemaInfo property on the milestone table carries schema bytes, and
                        // those are applied to local storage before any brand data is downloaded.
                        if (v_UserActivateBrandTable.FindProperty("SchemaInfo"))
                        {
                            v_SchemaBytes = v_UserActivateBrandTable.GetDataPropertyValue("SchemaInfo");
                            ExDataSet.SetData(v_SchemaBytes);
                            v_Svc.SyncDBSchema(v_SchemaBytes);
                        }

                        if (v_UserActivateBrandTable.Rows.Count > 0)
                        {
                            ExDataTable v_BrandDataTable = null;
                            // Only queued brands that have both a milestone row and a non-empty
                            // data table stay in the queue. A brand with an empty table also loses
                            // its milestone row, and a brand missing either one is dropped.
                            foreach (SBrandInfo brand in m_BrandIDList.Values)
                            {
                                if (v_UserActivateBrandTable.Rows.Contains(brand.BrandID) &&
                                    m_DownBrandDataSet.Tables.Contains(brand.BrandID))
                                {
                                    v_BrandDataTable = (ExDataTable)m_DownBrandDataSet.Tables[brand.BrandID];
                                    if (v_BrandDataTable.Rows.Count > 0)
                                    {
                                        //计算所有已更新厂牌记录总数
                                        m_TotalBrandTableCount += v_BrandDataTable.Rows.Count;
                                        // For example, two brands with 120 and 80 rows give a
                                        // total of 200, and every DownloadBrand call in the chain
                                        // receives that total.
                                        v_TmpBrandIDList.Add(brand.BrandID, brand);
                                    }
                                    else
                                    {
                                        DataRow mRow = v_UserActivateBrandTable.Rows.Find(brand.BrandID);
                                        if (mRow != null) mRow.Delete();
                                    }
                                }
                            }
                            // Commits the deletions so removed milestone rows are no longer found.
                            v_UserActivateBrandTable.AcceptChanges();

                            // The filtered list becomes the queue that OnDownLoadCompleted removes
                            // finished brands from.
                            m_BrandIDList = v_TmpBrandIDList;

                            if (m_BrandIDList.Count > 0)
                            {
                                //获取第一个对象
                                foreach (SBrandInfo brand in m_BrandIDList.Values)
                                {
                                    // Hashtable order is unspecified, so the first brand
                                    // enumerated is not necessarily the first row of any table.
                                    v_BrandInfo = brand;//当前下载厂牌对象
                                    m_CurrBrandInfo = brand;
                                    break;
                                }

                                // The manager registers with the price service before the first
                                // download starts.
                                v_Svc.RegisterObServer(this);
                                PlatformInitManager.WorkMsg(this, Status.OnWrite, "", "");
                                PlatformInitManager.WorkProcess(0, AStart);

                                v_BrandDataTable = (ExDataTable)m_DownBrandDataSet.Tables[v_BrandInfo.BrandID];
                                if (v_BrandDataTable != null && v_BrandDataTable.Rows.Count > 0)
                                {
                                    // Starts the chain; when a brand finishes, OnDownLoadCompleted
                                    // is called and starts the next one.
                                    DownloadBrand(v_BrandInfo, v_BrandDataTable, m_TotalBrandTableCount);
                                }
                                else
                                {
                                    OnDownLoadCompleted(v_BrandInfo.BrandID);
                                }
                            }
                            else
                            {
                                // Nothing is left after filtering, which is reported as completed.
                                CheckCompleted();
                            }
                        }
                        else
                        {
                            CheckCompleted();
                        }
                    }
                    else
                    {
                        CheckCompleted();
                    }
                }
                else
                {
                    // A null update list is reported as failure.
                    CheckFail();
                }
            }
            else
            {
                CheckFail();
            }
        }

        private void CheckCompleted()
        {
            // The terminal message and the final WorkProcess call are made under m_Obj, so they
            // cannot interleave with a brand being finished.
            lock (m_Obj)
            {
                //校验状态
                PlatformInitManager.WorkMsg(this, Status.OnTerminal,
                    CCommonOperation.LanguageConvert("初始化用户数据完成"),
                    CCommonOperation.LanguageConvert("初始化"));

                PlatformInitManager.WorkProcess(2, 2);
            }
        }

        private void CheckFail()
        {
            // Same reporting as CheckCompleted but with a failure message; DoExecute calls it when
            // the price service is missing or the update list is null.
            lock (m_Obj)
            {
                //校验状态
                PlatformInitManager.WorkMsg(this, Status.OnTerminal,
                    CCommonOperation.LanguageConvert("初始化用户数据失败"),
                    CCommonOperation.LanguageConvert("初始化"));

                PlatformInitManager.WorkProcess(2, 2);
            }
        }

        /// <summary>
        /// Cleared at the start of each DoExecute run.
        /// </summary>
        protected List<string> m_DownloadedBrand = new List<string>();
        /// <summary>
        /// Queue of brands to download, keyed by brand id with SBrandInfo values. SetBrandInfo
        /// fills it, DoExecute narrows it and OnDownLoadCompleted empties it.
        /// </summary>
        protected Hashtable m_BrandIDList = new Hashtable();
        /// <summary>
        /// The brand most recently taken from the queue.
        /// </summary>
        private SBrandInfo m_CurrBrandInfo = new SBrandInfo();
        /// <summary>
        /// Reply of the current run's update-list query. UpdateLocalBrandVersion and
        /// OnDownLoadCompleted read it, so DoExecute must have set it first.
        /// </summary>
        private ExDataSet m_DownBrandDataSet;

        private ExDataSet GetEnableDownloadBrand(ref Hashtable AList)
        {
            ExDataSet v_RetDataSet = null;
            CBrandPriceDownLoadServiceV2 v_SVC = GetPriceSyncSvc();
            if (v_SVC != null)
            {
                // AList is passed by ref, so the service can change or replace the caller's queue.
                v_RetDataSet = v_SVC.GetUpdateList(ref AList);
            }
            return v_RetDataSet;
        }

        /// <summary>
        /// 下载厂牌数据
        /// </summary>
        /// <param name="ABrandInfo"></param>
        /// <param name="AEnableTable"></param>
        /// <param name="ATotalBrandTableCount"></param>
        protected void DownloadBrand(SBrandInfo ABrandInfo, ExDataTable AEnableTable, int ATotalBrandTableCount)
        {
            CBrandPriceDownLoadServiceV2 v_SVC = this.GetPriceSyncSvc();
            // Returns without reporting anything when the service or the table is missing.
            if (v_SVC == null || AEnableTable == null)
                return;

            string v_Caption;
            // A cancelled run reports the end of the download instead of starting this brand,
            // which ends the chain here.
            lock (m_CancelObj)
            {
                if (m_IsCancel)
                {
                    v_Caption = this.GetMessage("EndDownload");
                    PlatformInitManager.WorkMsg(this, Status.OnTerminal, base.GetLocalString("用户数据初始化完成"), v_Caption);
                    return;
                }
            }

            // The service is given OnDownLoadCompleted to call once this brand is done.
            v_SVC.DownloadBrandData(new BrandDownLoadCompletedEvent(OnDownLoadCompleted),
                ABrandInfo, ref AEnableTable, ATotalBrandTableCount);
        }

        private bool UpdateLocalBrandVersion(string ABrandID)
        {
            bool v_Result = false;
            if (m_DownBrandDataSet.Tables.Contains("T_Brand_Milestone"))//判端需要下载厂牌价格
            {
                ExDataTable v_UserActivateBrandTable = (ExDataTable)m_DownBrandDataSet.Tables["T_Brand_Milestone"];

                SetPrimaryKey(v_UserActivateBrandTable, new string[] { "m_brand_id" });

                DataRow v_Row = v_UserActivateBrandTable.Rows.Find(ABrandID);
                if (v_Row != null)
                {
                    // Only a positive m_publish_version is written; zero or a negative value
                    // leaves the local version as it is and returns false.
                    long v_Ver = ExConvert.ToInt64(v_Row["m_publish_version"]);
                    if (v_Ver > 0)
                    {
                        v_Result = m_BrandDataManagerSvc.UpdateLocalBrandVersion(ABrandID, v_Ver);
                    }
                }
            }
            return v_Result;
        }

        public void OnDownLoadCompleted(string ABrandID)
        {
            // A cancelled run drops this callback, so no version is recorded and no further brand
            // is started.
            lock (m_CancelObj)
            {
                if (this.m_IsCancel)
                {
                    return; //退出当前线程
                }
            }

            lock (m_Obj)
            {
                // The version is written before the brand leaves the queue, and its result is not
                // checked.
                UpdateLocalBrandVersion(ABrandID);
                this.m_BrandIDList.Remove(ABrandID);

                IPlatformInitManager v_PlatformInitManager = (IPlatformInitManager)this.AppRole;
                //判断是否继续进行下载，或退出
                if (m_BrandIDList.Count > 0)
                {
                    SBrandInfo v_BrandInfo = new SBrandInfo();
                    //获取第一个对象
                    foreach (SBrandInfo brand in m_BrandIDList.Values)
                    {
                        v_BrandInfo = brand;//当前下载厂牌对象
                        m_CurrBrandInfo = brand;
                        break;
                    }

                    // The status names the next brand before its download starts.
                    string v_Caption = this.GetLocalString(string.Format("{0}", v_BrandInfo.BrandName_CN));
                    string v_Status = this.GetLocalString(string.Format("准备初始化{0}", v_BrandInfo.BrandName_CN));
                    v_PlatformInitManager.WorkMsg(this, Status.OnProcess, v_Status, v_Caption);
                    CBrandPriceDownLoadServiceV2 v_Svc = this.GetPriceSyncSvc();
                    if (v_Svc != null)
                    {
                        if (m_DownBrandDataSet.Tables.Contains(v_BrandInfo.BrandID))
                        {
                            ExDataTable v_BrandDataTable = (ExDataTable)m_DownBrandDataSet.Tables[v_BrandInfo.BrandID];
                            if (v_BrandDataTable != null && v_BrandDataTable.Rows.Count > 0)
                            {
                                // The brand has data, so it is downloaded and the next callback
                                // continues the chain.
                                DownloadBrand(v_BrandInfo, v_BrandDataTable, m_TotalBrandTableCount);
                            }
                            else
                            {
                                // A brand with no data is finished at once by calling this method
                                // again on the same thread. The m_Obj lock is re-entrant for the
                                // thread that holds it, so the nested call does not deadlock.
                                OnDownLoadCompleted(v_BrandInfo.BrandID);
                            }
                        }
                        else
                        {
                            OnDownLoadCompleted(v_BrandInfo.BrandID);
                        }
                    }
                    else
                    {
                        OnDownLoadCompleted(v_BrandInfo.BrandID);
                    }
                }
                else
                {
                    // The queue is empty, so the run reports the end of the download.
                    string v_Caption = this.GetMessage("EndDownload");
                    v_PlatformInitManager.WorkMsg(this, Status.OnTerminal, this.GetLocalString("用户数据初始化完成"), v_Caption);
                }
            }
        }

        public void Cancel()
        {
            lock (m_CancelObj)
            {
                // Once set, the flag stays set until DoExecute starts a new run. Any later
                // download in this run ends at the check in DownloadBrand.
                this.m_IsCancel = true;
            }

            // AbortDownload runs under m_Obj, so it cannot interleave with OnDownLoadCompleted
            // picking and starting the next brand.
            CBrandPriceDownLoadServiceV2 v_Svc = GetPriceSyncSvc();
            if (v_Svc != null)
            {
                lock (m_Obj)
                {
                    v_Svc.AbortDownload(this);
                }
            }
        }

        #endregion

        #endregion

        #region IComponentOPHand 接口实现

        public EDialogOPKey GetOPKey()
        {
            // Fixed operation key for this dialog.
            return EDialogOPKey.F6Download;
        }

        #endregion

        #region IDialogOPCaption 接口实现

        public string GetCaption()
        {
            // Caption shown while the initialization runs.
            return CCommonOperation.LanguageConvert("正在初始化...");
        }

        #endregion

        #region IComponentRowSignUser 接口实现

        public string GetBrandID()
        {
            return string.Empty;
        }

        #endregion

        #region 加密subscriber
        public byte[] AESEByte()
        {
            // Refreshes the cached bytes from the price service. Any exception is caught, and the
            // previously cached value, possibly null, is returned.
            try
            {
                CBrandPriceDownLoadServiceV2 v_SVC = GetPriceSyncSvc();
                if (v_SVC != null)
                {
                    EncrptAES = v_SVC.AESEByte();
                }
            }
            catch (Exception ex)
            {
                string v_Msg = ex.Message;
            }

            return EncrptAES;
        }
        #endregion

        #region IInitProc 成员

        /// <summary>
        /// 获取应用程序角色
        /// </summary>
        IAppRole IInitProc.AppRole
        {
            // Explicit IInitProc implementation that returns the base AppRole.
            get { return base.AppRole; }
        }


        #endregion
    }
}
