/*
 * Manages client-side account records for the T_Base_UserAccount table, loading them all at once
 * through CAccountManagerService or twenty at a time through one of two paging controllers that
 * are built on first use. New or edited accounts are saved together as a change set. The
 * constructor wires a set of sub-managers, registers them as child managers, and puts them in a
 * Hashtable keyed by table name that is handed to every CAccountDefine created here. Plain paging
 * starts with LoadPaging and conditional paging with LoadColligateQueryPaging. Each of these sets
 * m_IsColligateQuery, so later Page calls read from the matching controller. Lookups by login name
 * or code search only rows already held in m_DataTable.
 */
using System;
using System.Collections;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;

namespace Albelia.Common.Client
{
    public class CAccountManager : CBaseManagerTemplateEx<CAccountDefine>
    {
        /// <summary>
        /// Rows per page for both paging controllers, exposed read-only through PageSize.
        /// </summary>
        private const int m_PageSize = 20;

        private CAccountManagerService m_Svc = null;
        private CChildAccountManager m_ChildManager = null;
        private CAssociatorGradeManager m_AssGradeManager = null;
        private CAppDefineManager m_AppManager = null;
        private CAccountAppManager m_AccountAppManager = null;
        private CUserDeviceInfoManager m_UserDeviceInfoManager = null;
        private CAccountMacManager m_AccountMacManager = null;
        private CAppMacManager m_AppMacManager = null;
        private CAccountBrandManager m_AccountBrandManager = null;
        /// <summary>
        /// UpdateID invokes this directly for each row the service returns, so SetCallbackEvent
        /// must be called before BatchSave saves anything.
        /// </summary>
        private OnSetNewAccountEvent OnSetNewAccount;
        private IPagingQueryController m_PagingQueryController = null;
        private IPagingQueryController m_PagingQueryControllerByCondition = null;
        /// <summary>
        /// Maps table names, plus the key Child, to the related managers; every CAccountDefine this
        /// class builds receives this same instance.
        /// </summary>
        private Hashtable m_ManagerTable = new Hashtable();
        /// <summary>
        /// True after LoadColligateQueryPaging and false after LoadPaging; Page reads it to choose
        /// between the conditional and the plain controller.
        /// </summary>
        private bool m_IsColligateQuery = false;
        /// <summary>
        /// Conditions from the last LoadColligateQueryPaging call, kept so Page can build the
        /// conditional controller with them if the field is null.
        /// </summary>
        private SQueryInfo m_QueryInfo;

        /// <summary>
        /// Leaves the service and every sub-manager null, so Load, BatchSave and the paging methods
        /// need the four-argument constructor.
        /// </summary>
        public CAccountManager()
        {
        }

        public CAccountManager(ISysConfigRole ASysConfigRole, CAssociatorGradeManager AAssGradeManager, CAppDefineManager AAppManager, CAccountBrandManager AAccountBrandManager)
            : base("T_Base_UserAccount", ASysConfigRole)
        {
            this.m_AccountBrandManager = AAccountBrandManager;
            this.m_AssGradeManager = AAssGradeManager;
            this.m_AppManager = AAppManager;
            // The machine-list and device managers are built first because CAccountAppManager
            // takes both. The child manager is then handed these same instances, so parent and
            // child accounts share them.
            this.m_AppMacManager = new CAppMacManager(ASysConfigRole);
            this.m_UserDeviceInfoManager = new CUserDeviceInfoManager(ASysConfigRole);
            this.m_AccountAppManager = new CAccountAppManager(ASysConfigRole, this.m_AppMacManager, this.m_UserDeviceInfoManager);
            this.m_AccountMacManager = new CAccountMacManager(ASysConfigRole);
            this.m_ChildManager = new CChildAccountManager(ASysConfigRole, AAssGradeManager, AAppManager, m_AppMacManager, this.m_AccountAppManager, this.m_AccountMacManager);
            // The brand manager is passed in by the caller; the other three registered here are
            // created by this instance.
            this.AppendChildManager(m_AccountAppManager);
            this.AppendChildManager(m_AccountMacManager);
            this.AppendChildManager(m_AccountBrandManager);
            this.AppendChildManager(m_ChildManager);
            m_Svc = new CAccountManagerService(ASysConfigRole);
            // Hashtable.Add throws on a repeated key, so each entry must use a distinct name.
            m_ManagerTable.Add("T_Base_AppDefine", this.m_AppManager);
            m_ManagerTable.Add("T_Associator_Grade", AAssGradeManager);
            m_ManagerTable.Add("T_User_MachineDefine", this.m_AccountMacManager);
            m_ManagerTable.Add("T_User_MachineList", this.m_AppMacManager);
            m_ManagerTable.Add("T_User_Application", this.m_AccountAppManager);
            m_ManagerTable.Add("T_UserActivateBrands", this.m_AccountBrandManager);
            m_ManagerTable.Add("Child",this.m_ChildManager);
        }
        /// <summary>
        /// 设置创建新用户回调事件
        /// </summary>
        /// <param name="ASetNewAccountEvent"></param>
        public void SetCallbackEvent(OnSetNewAccountEvent ASetNewAccountEvent)
        {
            // Replaces any earlier callback; only one is kept.
            OnSetNewAccount = ASetNewAccountEvent;
        }
        /// <summary>
        /// Clears rows and columns before adding them, so repeated calls end with exactly this
        /// schema. Because m_rid is the primary key, adding a second row with the same RID throws.
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();

            m_DataTable.TableName = "T_Base_UserAccount";
               
            m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_sn",typeof(Int64));
            m_DataTable.Columns.Add("m_user_id", typeof(string));
            m_DataTable.Columns.Add("m_parent_code", typeof(string));
            m_DataTable.Columns.Add("m_account_code", typeof(string));
            m_DataTable.Columns.Add("m_login_name", typeof(string));
            m_DataTable.Columns.Add("m_server_id", typeof(Int32));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_password", typeof(string));
            m_DataTable.Columns.Add("m_name_cn", typeof(string));
            m_DataTable.Columns.Add("m_name_en", typeof(string));
            m_DataTable.Columns.Add("m_address", typeof(string));
            m_DataTable.Columns.Add("m_fax", typeof(string));
            m_DataTable.Columns.Add("m_telephone",typeof(string));
            m_DataTable.Columns.Add("m_mobilephone", typeof(string));
            m_DataTable.Columns.Add("m_linkmen", typeof(string));
            m_DataTable.Columns.Add("m_email", typeof(string));
            m_DataTable.Columns.Add("m_url", typeof(string));
            m_DataTable.Columns.Add("m_remark", typeof(string));
            m_DataTable.Columns.Add("m_usertype", typeof(int));
            m_DataTable.Columns.Add("m_user_group", typeof(int));
            m_DataTable.Columns.Add("m_grade_id", typeof(string));
            m_DataTable.Columns.Add("m_biz_associator_type", typeof(int));
            m_DataTable.Columns.Add("m_part_associator_type", typeof(int));
            m_DataTable.Columns.Add("m_status", typeof(int));
            m_DataTable.Columns.Add("m_isactivate", typeof(bool));
            m_DataTable.Columns.Add("m_begin_date", typeof(DateTime));
            m_DataTable.Columns.Add("m_end_date", typeof(DateTime));
            m_DataTable.Columns.Add("m_is_webuser", typeof(bool));
            m_DataTable.Columns.Add("m_is_debug", typeof(bool));
            m_DataTable.Columns.Add("m_area_id", typeof(Int32));
            m_DataTable.Columns.Add("m_city_id", typeof(Int32));
            m_DataTable.Columns.Add("m_zone_code", typeof(string));
            m_DataTable.Columns.Add("m_web_area", typeof(string));
            m_DataTable.Columns.Add("m_user_sort", typeof(string));
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
        }

        /// <summary>
        /// NewItem is called before the fields are set and AddItem after them, and RID and SN come
        /// from the table's counters. The code starts as the RID's text, so RID 42 gives
        /// AccountCode "42", until UpdateID writes the server's m_ID after a save.
        /// </summary>
        protected override CAccountDefine CreateCtrlItem()
        {
            CAccountDefine accountCtrl = new CAccountDefine(this.m_SysConfigRole, m_Svc, m_ManagerTable);
            this.NewItem(accountCtrl);
            accountCtrl.RID = this.GetNewID("m_rid");
            accountCtrl.SN = this.GetSn("m_sn");
            accountCtrl.AccountCode = accountCtrl.RID.ToString();
            // Every new account starts with DefaultPassword.Value passed through EncryStringByMD5
            // in MODE64.
            accountCtrl.Password = m_HelperContainer.SecurityManager.EncryStringByMD5(DefaultPassword.Value, EncodeMode.MODE64);
            accountCtrl.LoginName = string.Empty;
            accountCtrl.LoginServerID = 1;
            // The first grade in m_AssGradeManager becomes the default; with no grades, GradID
            // keeps its initial value.
            if (this.m_AssGradeManager.Count > 0)
            {
                accountCtrl.GradID = this.m_AssGradeManager[0].GradeID;
            }
            this.AddItem(accountCtrl);

            return accountCtrl;
        }

        public CAccountDefine Create()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// Sends every pending change as one byte array, and Save replaces upData with the service
        /// reply through ref. On failure it returns before UpdateID, so nothing here accepts the
        /// changes and a later BatchSave can send them again.
        /// </summary>
        public void BatchSave()
        {
            byte[] upData = GetChanges();
            if (!m_Svc.Save(ref upData)) return;
            UpdateID(upData);
        }

        /// <summary>
        /// Given a saved item and its reply row, m_ID becomes AccountCode and m_NewRID becomes RID.
        /// For example, a row with m_NewRID 7 replaces the locally generated RID with 7. The item
        /// is then accepted and the row is passed to the callback.
        /// </summary>
        protected override void UpdateID(CAccountDefine AObject, DataRow ARow)
        {
            AObject.AccountCode = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            this.AcceptChanges(AObject);
            OnSetNewAccount(ARow);
        }

        /// <summary>
        /// Marks the manager unloaded so the next Load goes back to the service, clears the table
        /// rows, and refreshes each held item plus the app and machine sub-managers. The brand and
        /// child managers are not refreshed here.
        /// </summary>
        public void Refresh()
        {
            this.m_IsLoaded = false;
            this.m_DataTable.Clear();
            foreach (CAccountDefine AccountDefine in this)
            {
                AccountDefine.Refresh();
            }
            this.m_AccountAppManager.Refresh();
            this.m_AccountMacManager.Refresh();
        }

        /// <summary>
        /// Fetches all accounts once. m_IsLoaded is set even when the service returns null or no
        /// rows, so an empty result is not retried until Refresh.
        /// </summary>
        public void Load()
        {
            if (!m_IsLoaded)
            {
                ExDataTable dtResult = m_Svc.Load();
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    CAccountDefine accountCtrl = null;
                    foreach (DataRowView rowView in dtResult.DefaultView)
                    {
                        accountCtrl = new CAccountDefine(this.m_SysConfigRole,m_Svc,m_ManagerTable);
                        this.NewItem(accountCtrl);
                        // Each row is copied into a new item, given a fresh SN, added, and then
                        // accepted, so loaded data is not treated as a pending change by the next
                        // BatchSave.
                        accountCtrl.RowToObject(rowView.Row);
                        accountCtrl.SN = m_DataTable.GetSn("m_sn");
                        this.AddItem(accountCtrl);
                        this.AcceptChanges(accountCtrl);
                    }

                }
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// Cancels each item first, then the base template, then only the app and machine
        /// sub-managers.
        /// </summary>
        public override void CancelEdit()
        {
            foreach (CAccountDefine A in this)
            {
                A.CancelEdit();
            }
            base.CancelEdit(); 
            m_AccountAppManager.CancelEdit();
            m_AccountMacManager.CancelEdit();
        }

        /// <summary>
        /// Posts one row, built from the machine manager's schema, straight to the service outside
        /// BatchSave. On success, the first reply row is read through the NewIDFieldDefine schema
        /// and supplies RID (converted to Int32) and MachineID. The item is accepted even when the
        /// reply is null or empty. On failure the object is left unchanged and false is returned.
        /// </summary>
        public bool AddAccountMachine(CAccountMac AccountMac)
        {
            ExDataTable APostData = m_AccountMacManager.GetSchema();
            DataRow addDataRow = APostData.NewRow();
            addDataRow["m_account_code"] = AccountMac.AccountCode;
            addDataRow["m_machine_code"] = AccountMac.MachineCode;
            addDataRow["m_rid"] = AccountMac.RID;
            addDataRow["m_machine_id"] = AccountMac.MachineID;
            APostData.Rows.Add(addDataRow);
            byte[] upData = APostData.Delta;
            bool result = m_Svc.AddAccountMachine(ref upData);
            if (result)
            {
                if (upData != null)
                {
                    ExDataTable newIDTable = this.GetNewIDSchema("NewIDFieldDefine");
                    newIDTable.Vdata = upData;
                    if (newIDTable.Rows.Count > 0)
                    {
                        DataRow row = newIDTable.Rows[0];
                        AccountMac.RID = ExConvert.ToInt32(row["m_NewRID"]);
                        AccountMac.MachineID = row["m_ID"].ToString();
                    }
                }
                AccountMac.AcceptChanges();
            }
            return result;
        }

        /// <summary>
        /// Delegates the lookup to the account-app manager.
        /// </summary>
        public DataTable FindBindMac(string AppID, string AMachineCode)
        {
            return this.m_AccountAppManager.FindBindMac(AppID, AMachineCode);
        }

        #region 分页方法

        public int PageSize
        {
            get { return m_PageSize; }
        }

        /// <summary>
        /// Switches Page to the plain controller, turns on its cache and refreshes it keyed on
        /// m_rid. It returns what GetPageAmount reports, or 0 when no controller exists. The
        /// controller is built once and reused by later calls.
        /// </summary>
        public int LoadPaging()
        {
            int totalAmount = 0;
            this.m_IsColligateQuery = false;
            IPagingQueryController AController = FindPagingService();
            if (AController != null)
            {
                AController.IsEnableCache = true;
                AController.Refresh("m_rid", this.GetRequestData());
                totalAmount = AController.GetPageAmount("m_rid");
            }
            return totalAmount;
            
        }

        /// <summary>
        /// Clears the items this manager holds before loading the requested page, so only that
        /// page's accounts remain afterwards, and also returns them in a new CAccountList. The
        /// ascending sort on m_account_code applies within the page only, not across pages. A null
        /// or empty page gives an empty list.
        /// </summary>
        public CAccountList Page(int AIndex)
        {
            CAccountList accountList = new CAccountList();
            this.Clear();
            IPagingQueryController AController = null;
            if (this.m_IsColligateQuery)
            {
                AController = FindColligateQueryPagingService(this.m_QueryInfo);
            }
            else
            {
                AController = FindPagingService();
            }
            if (AController != null)
            {
                ExDataTable dataTable = AController[AIndex];
                if(dataTable!=null&&dataTable!=null && dataTable.Rows.Count > 0)
                {
                    CAccountDefine accountCtrl = null;
                    dataTable.DefaultView.Sort = string.Format("{0} asc", "m_account_code");
                    foreach (DataRowView rowView in dataTable.DefaultView)
                    {
                        accountCtrl = new CAccountDefine(this.m_SysConfigRole, m_Svc,m_ManagerTable);
                        this.NewItem(accountCtrl);
                        accountCtrl.RowToObject(rowView.Row);
                        accountCtrl.SN = m_DataTable.GetSn("m_sn");
                        this.AddItem(accountCtrl);
                        this.AcceptChanges(accountCtrl);
                        accountList.Add(accountCtrl);
                    }

                }
            }
            return accountList;
        }

        /// <summary>
        /// Built on first use and then cached. Its single parameter carries the table name as both
        /// name and value, and the user comes from FindLocalUserInfo for the configured AppName.
        /// </summary>
        private IPagingQueryController FindPagingService()
        {
            if (m_PagingQueryController == null)
            {
                IDataParameterList AParams = new CDataParameterList();
                IExDataParameter ADataParameter = new CExDataParameter();
                ADataParameter.DbTypeName = typeof(string).Name;
                ADataParameter.ParameterName = "T_Base_UserAccount";
                ADataParameter.Value = "T_Base_UserAccount";
                AParams.Add(ADataParameter);

                IUserInfo User = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                m_PagingQueryController = new CPagingQueryController(m_SysConfigRole, User, m_Svc, AParams);
                m_PagingQueryController.SetRequestData(GetRequestData());
            }
            return m_PagingQueryController;
        }

        /// <summary>
        /// Returns a new SRequestData on each call, with row versions and total at zero and a page
        /// size of 20.
        /// </summary>
        private SRequestData GetRequestData()
        {
            //求记录总数
            return new SRequestData
            {
                LastRowVersion = 0L,
                PageSize = this.PageSize,
                TotalAmount = 0,
                ProviderMaxRowVersion = 0,
                TableName = "T_Base_UserAccount"
            };
        }

        #endregion

        /// <summary>
        /// 客户综合查询分页
        /// 解决：客户资料过多，分页查询客户功能
        /// </summary>
        /// <param name="AQueryInfo">查询条件</param>
        /// <returns>总数量</returns>
        public int LoadColligateQueryPaging(SQueryInfo AQueryInfo)
        {
            int totalAmount = 0;
            this.m_IsColligateQuery = true;
            // Stored so later Page calls can build the controller with the same conditions.
            this.m_QueryInfo = AQueryInfo;
            // Drops the cached conditional controller, because its parameters are fixed when
            // FindColligateQueryPagingService builds it. Reusing it would page with the previous
            // conditions.
            m_PagingQueryControllerByCondition = null;
            IPagingQueryController AController = FindColligateQueryPagingService(AQueryInfo);
            if (AController != null)
            {
                AController.IsEnableCache = true;
                AController.Refresh("m_rid", this.GetColligateQueryRequestData());
                totalAmount = AController.GetPageAmount("m_rid");
            }
            return totalAmount;
        }

        /// <summary>
        /// Builds the conditional controller only when the field is null; once a controller exists,
        /// AQueryInfo is ignored.
        /// </summary>
        private IPagingQueryController FindColligateQueryPagingService(SQueryInfo AQueryInfo)
        {
            if (m_PagingQueryControllerByCondition == null)
            {
                IDataParameterList AParams = this.GetColligateQueryParams(AQueryInfo);
                IUserInfo User = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                m_PagingQueryControllerByCondition = new CPagingQueryController(m_SysConfigRole, User, m_Svc, AParams);
                m_PagingQueryControllerByCondition.SetRequestData(GetColligateQueryRequestData());
            }
            return m_PagingQueryControllerByCondition;
        }

        /// <summary>
        /// Holds the same request values as GetRequestData.
        /// </summary>
        private SRequestData GetColligateQueryRequestData()
        {
            //求记录总数
            return new SRequestData
            {
                LastRowVersion = 0L,
                PageSize = this.PageSize,
                TotalAmount = 0,
                ProviderMaxRowVersion = 0,
                TableName = "T_Base_UserAccount"
            };
        }

        /// <summary>
        /// Returns nine parameters in fixed order: OP_Name, three string conditions and five flags.
        /// Text fields are typed by the name String and flags by Boolean. A fresh CExDataParameter
        /// is created before each Add, so the list holds distinct objects.
        /// </summary>
        private IDataParameterList GetColligateQueryParams(SQueryInfo AQueryInfo)
        {
            IDataParameterList AParams = new CDataParameterList();
            IExDataParameter ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(string).Name;
            ADataParameter.ParameterName = "OP_Name";
            ADataParameter.Value = "C";
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(string).Name;
            ADataParameter.ParameterName = "m_account_code";
            ADataParameter.Value = AQueryInfo.AccountCode;
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(string).Name;
            ADataParameter.ParameterName = "m_grade_id";
            ADataParameter.Value = AQueryInfo.GradeID;
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(string).Name;
            ADataParameter.ParameterName = "m_name_cn";
            ADataParameter.Value = AQueryInfo.CustomerName;
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(bool).Name;
            ADataParameter.ParameterName = "m_is_disableaccount";
            ADataParameter.Value = AQueryInfo.IsDisableAccount;
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(bool).Name;
            ADataParameter.ParameterName = "m_is_enterpriseuser";
            ADataParameter.Value = AQueryInfo.IsEnterpriseUser;
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(bool).Name;
            ADataParameter.ParameterName = "m_is_all";
            ADataParameter.Value = AQueryInfo.IsAll;
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(bool).Name;
            ADataParameter.ParameterName = "m_isactivate";
            ADataParameter.Value = AQueryInfo.IsActivateAccount;
            AParams.Add(ADataParameter);

            ADataParameter = new CExDataParameter();
            ADataParameter.DbTypeName = typeof(bool).Name;
            ADataParameter.ParameterName = "m_is_webuser";
            ADataParameter.Value = AQueryInfo.IsWebAssociator;
            AParams.Add(ADataParameter);

            return AParams;
        }

        /// <summary>
        /// 按登录名获取用户信息
        /// 解决客户冻结帐户后，激活登录时查找用户错误问题
        /// </summary>
        /// <param name="ALoginName"></param>
        /// <returns></returns>
        public CAccountDefine GetAccountDefineByLoginName(string ALoginName)
        {
            CAccountDefine result = null;
            // Searches only rows already in m_DataTable, not the service. Quotes are doubled for
            // DataTable.Select, so ab'c becomes the literal 'ab''c', and a null name is searched
            // as an empty string. Only the first match is returned, or null if there is none.
            string filter = String.Format("{0} = '{1}'", "m_login_name", (ALoginName ?? string.Empty).Replace("'", "''"));
            DataRow[] rows = m_DataTable.Select(filter);
            if (rows.Length > 0)
            {
                result = GetObject(rows[0]);
            }
            return result;
        }

        /// <summary>
        /// 检测该登录帐户是否存在
        /// </summary>
        /// <param name="ALoginName"></param>
        /// <returns></returns>
        public bool IsExistsLoginName(string ALoginName)
        {
            // Uses the same filter as GetAccountDefineByLoginName, so it also sees only locally
            // held rows.
            bool Result = false;
            string filter = String.Format("{0} = '{1}'", "m_login_name", (ALoginName ?? string.Empty).Replace("'", "''"));
            DataRow[] rows = m_DataTable.Select(filter);
            Result = rows.Length > 0;
            return Result;
        }

        /// <summary>
        /// Matches m_account_code in locally held rows with the same quoting, and returns the first
        /// match or null.
        /// </summary>
        public CAccountDefine GetAccountDefineByCode(string AAccountCode)
        {
            CAccountDefine result = null;
            string filter = String.Format("{0} = '{1}'", "m_account_code", (AAccountCode ?? string.Empty).Replace("'", "''"));
            DataRow[] rows = m_DataTable.Select(filter);
            if (rows.Length > 0)
            {
                result = GetObject(rows[0]);
            }
            return result;
        }
    }

    }
