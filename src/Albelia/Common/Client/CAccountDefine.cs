/*
 * Represents one account as an object whose properties read and write columns of the base class's
 * Row, and gathers the account's related sets: child accounts, applications, machines, activated
 * brands and grade modules. Each set is fetched on first request through a manager taken from the
 * constructor's Hashtable. It is then kept in a list field and marked loaded by a flag, so later
 * calls reuse the cached list. Add and delete methods go through the matching manager and update
 * the cached list. CancelEdit and Refresh clear the flags so the next getter reloads. The index
 * lookups for machines and modules read only the cached list, so the matching getter must run
 * first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using quaveTia.Common.Data;
using quaveTia.Common;
namespace Albelia.Common.Client
{
    /// <summary>
    /// 用户账户定义标识类
    /// </summary>
    public class CAccountDefine: CBaseControllerEx
    {
        /// <summary>
        /// Every manager below is read from the constructor's Hashtable by a table-name key. A
        /// missing key leaves the field null, and any member that uses it throws
        /// NullReferenceException; only m_ChildManager and m_AccountBrandManager are null-checked, in CancelEdit.
        /// </summary>
        private CChildAccountManager m_ChildManager;
        /// <summary>
        /// Taken straight from the constructor argument rather than from the Hashtable; Load uses
        /// it to fetch the attached data for this account's AccountCode.
        /// </summary>
        private CAccountManagerService m_AccountManagerService;
        /// <summary>
        /// Resolves GradID into a grade in GetAssGrade, and GetGradeModuleList takes its module
        /// list from that grade.
        /// </summary>
        private CAssociatorGradeManager m_AssGradeManager;
        private CAppDefineManager m_AppManager;
        /// <summary>
        /// Adds, deletes, queries and cancels edits on the account's applications; this account is
        /// passed to the manager on each add, delete and query call.
        /// </summary>
        private CAccountAppManager m_AccountAppManager;
        /// <summary>
        /// Shared by GetMacList, CreateMachine, DeleteMachine and FindAccountMachineByCode; Load
        /// also fills it from the attached machine table.
        /// </summary>
        private CAccountMacManager m_AccountMacManager;//账户机器可使用列表
        /// <summary>
        /// Used only for per-application machines in AddAppMac and DeleteAppMac; the machines it
        /// handles are not kept in m_MacList.
        /// </summary>
        private CAppMacManager m_AppMacManager;        //机器权限信息
        /// <summary>
        /// Serves both the full brand table (GetBrandList) and this account's activated brands
        /// (GetUserBrandList).
        /// </summary>
        private CAccountBrandManager m_AccountBrandManager;

        /// <summary>
        /// Receives the packed bytes in Load; its T_User_MachineDefine table is then handed to the
        /// machine manager.
        /// </summary>
        private ExDataSet m_AttachInfo = new ExDataSet();

        /// <summary>
        /// Cache for GetChildAccount; it is created empty, so Count and Remove work before any
        /// load.
        /// </summary>
        private CAccountList m_ChildList = new CAccountList();
        /// <summary>
        /// Cache for GetAppList; it is filled through a ref argument, so the manager may fill it or
        /// hand back another list.
        /// </summary>
        private CAccountAppList m_AppList = new CAccountAppList();
        /// <summary>
        /// Replaced by the grade's own list in GetGradeModuleList; it stays empty when GetAssGrade
        /// finds no grade.
        /// </summary>
        private CGradeModuleList m_ModuleList = new CGradeModuleList();

        /// <summary>
        /// Cache of account-level machines for GetMacList and the machine lookups.
        /// </summary>
        private CAccountMacList m_MacList = new CAccountMacList();

        /// <summary>
        /// Cache of activated brands for GetUserBrandList, GetActivateBrand and ActivateBrandCount.
        /// </summary>
        private CAccountBrandList m_ActivateBrandList = new CAccountBrandList();
        /// <summary>
        /// Load flags for the cached lists. False means the next getter queries its manager, and
        /// true means it returns the cached list. CancelEdit and Refresh reset all of them except
        /// m_IsLoadedModule, which neither method clears.
        /// </summary>
        private bool m_IsLoadedApp;
        private bool m_IsLoadedMachine = false;
        private bool m_IsLoadedModule = false;
        private string m_MachineCode = string.Empty;

        private bool m_IsLoadedChild;
        private bool m_IsLoadedActivateBrand;

        /// <summary>
        /// 是否存在修改客户
        /// </summary>
        public bool IsModified
        {
            // Delegates entirely to the child manager; the app, machine and brand managers are not
            // consulted here.
            get { return m_ChildManager.IsModified; }
        }

        /// <summary>
        /// 获取下级客户数目
        /// </summary>
        public int ChildCount
        {
            get
            {
                // An empty list calls GetChildAccount, but that reloads only while m_IsLoadedChild
                // is false. An account whose children are already loaded and number zero therefore
                // returns 0 without another query.
                if (m_ChildList == null || m_ChildList.Count == 0)
                {
                    GetChildAccount();
                }
                return m_ChildList.Count;
            }
        }

        /// <summary>
        /// 获取产品数目
        /// </summary>
        public int ProductCount
        {
            get
            {
                // Counts only the cached list and never loads it; GetProduct(int) calls GetAppList
                // before comparing an index against this count.
                if (m_AppList != null)
                {
                    return m_AppList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 获取模块数目
        /// </summary>
        public int ModuleCount
        {
            get
            {
                // Reads the cached list only, so it is 0 until GetGradeModuleList has run for an
                // account with a grade.
                if (m_ModuleList != null)
                {
                    return m_ModuleList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 机器数目
        /// </summary>
        public int MachineCount
        {
            get { 
                // Reads the cached list without loading it, and GetMachine relies on this count
                // for its bounds check.
                if (m_MacList!=null)
                    return m_MacList.Count;
                else
                    return 0;                  
            }
        }

        /// <summary>
        /// Counts the brand list as the field currently holds it; GetActivateBrand(int) loads that
        /// list through GetUserBrandList before comparing an index with this count.
        /// </summary>
        public int ActivateBrandCount
        {
            get {
                if (m_ActivateBrandList != null)
                    return m_ActivateBrandList.Count;
                return 0;
            }
        }
        /// <summary>
        /// Get/Set 关键字段：记录集的RID号
        /// </summary>
        public long RID
        {
            // ExConvert turns the stored column value into a long. Like every property below, this
            // needs Row to exist with the named column; the DataRow indexer throws
            // ArgumentException for an unknown column name.
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        /// <summary>
        /// Get/Set 关键字段：记录集的SN号(客户端使用)
        /// </summary>
        public long SN
        {
            // This is a client-side sequence number. RowToObject does not copy it, and
            // GetChildAccount renumbers each loaded child from 1.
            get { return ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }

        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserID
        {
            // Text columns use ToString, so a DBNull value reads as an empty string rather than
            // null.
            get { return Row["m_user_id"].ToString(); }
            set { Row["m_user_id"] = value; }
        }

        /// <summary>
        /// 父级客户编号
        /// </summary>
         public string ParentAccountCode
         {
             get { return Row["m_parent_code"].ToString(); }
             set { Row["m_parent_code"] = value; }
         }

        /// <summary>
        /// 客户编号
        /// </summary>
         public string AccountCode
         {
             get{ return Row["m_account_code"].ToString(); }
             set { Row["m_account_code"] = value; }
         }

        /// <summary>
        /// 地址
        /// </summary>
         public string Address
         {
             get { return Row["m_address"].ToString(); }
             set{Row["m_address"] = value;}
         }

        /// <summary>
        /// Email
        /// </summary>
         public string Email
         {
             get { return Row["m_email"].ToString(); }
             set{Row["m_email"] = value;}
         }

        /// <summary>
        /// 传真
        /// </summary>
         public string Fax
         {
             get { return Row["m_fax"].ToString(); }
             set{Row["m_fax"] = value;}
         }

        /// <summary>
        /// 联系人
        /// </summary>
         public string Linkmen
         {
             get { return Row["m_linkmen"].ToString(); }
             set{Row["m_linkmen"] = value;}
         }

        /// <summary>
        /// 登录名
        /// </summary>
         public string LoginName
         {
             get { return Row["m_login_name"].ToString(); }
             set{Row["m_login_name"] = value;}
         }

        /// <summary>
        /// 手机
        /// </summary>
         public string Mobilephone
         {
             get { return Row["m_mobilephone"].ToString(); }
             set{Row["m_mobilephone"] = value;}
         }

        /// <summary>
        /// 固定电话
        /// </summary>
         public string Telephone
         {
             get { return Row["m_telephone"].ToString(); }
             set{Row["m_telephone"] = value;}
         }

        /// <summary>
        /// 中文名称
        /// </summary>
         public string NameCN
         {
             get { return Row["m_name_cn"].ToString(); }
             set{Row["m_name_cn"] = value;}
         }

        /// <summary>
        /// 英文名称
        /// </summary>
         public string NameEN
         {
             get { return Row["m_name_en"].ToString(); }
             set{Row["m_name_en"] = value;}
         }

        /// <summary>
        /// 户头密码
        /// </summary>
         public string Password
         {
             get { return Row["m_password"].ToString(); }
             set{Row["m_password"] = value;}
         }

        /// <summary>
        /// 公司网址
        /// </summary>
         public string Url
         {
             get { return Row["m_url"].ToString(); }
             set{Row["m_url"] = value;}
         }

        /// <summary>
        /// 客户组
        /// </summary>
         public int UserGroup
         {
             // Numeric and flag columns go through ExConvert rather than a direct cast, so the
             // stored value need not already be of the property's type.
             get { return ExConvert.ToInt32(Row["m_user_group"]); }
             set{Row["m_user_group"] = value;}
         }

        /// <summary>
        /// 客户类型
        /// </summary>
         public int UserType
         {
             get { return ExConvert.ToInt32(Row["m_usertype"]); }
             set{Row["m_usertype"] = value;}
         }

        /// <summary>
        /// 会籍级别
        /// </summary>
         public string GradID
         {
             // This is the key GetAssGrade passes to the grade manager, and through that grade it
             // decides the module list.
             get { return Row["m_grade_id"].ToString(); }
             set{Row["m_grade_id"] = value;}
         }

        /// <summary>
        /// 品牌ID
        /// </summary>
         public string BrandID
         {
             get { return Row["m_brand_id"].ToString(); }
             set { Row["m_brand_id"] = value; }
         }

        /// <summary>
        /// 用户服务配置
        /// </summary>
         public int LoginServerID
         {
             get { return ExConvert.ToInt32(Row["m_server_id"]); }
             set{Row["m_server_id"] = value;}
         }

        /// <summary>
        /// 服务代理商标识
        /// </summary>
         public int BizAssociatorType
         {
             get { return ExConvert.ToInt32(Row["m_biz_associator_type"]); }
             set{Row["m_biz_associator_type"] = value;}
         }

        /// <summary>
        /// 零件目录代理商标识
        /// </summary>
         public int PartAssociatorType
         {
             get { return ExConvert.ToInt32(Row["m_part_associator_type"]); }
             set{Row["m_part_associator_type"] = value;}
         }

        /// <summary>
        /// 账户起始日期
        /// </summary>
         public DateTime BeginDate
         {
             get { return ExConvert.ToDateTime(Row["m_begin_date"]); }
             set{Row["m_begin_date"] = value;}
         }

        /// <summary>
        /// 账户结束日期
        /// </summary>
         public DateTime End_Date
         {
             // Stored as given, like BeginDate; nothing here checks that the end date follows the
             // start date.
             get { return ExConvert.ToDateTime(Row["m_end_date"]); }
             set{Row["m_end_date"] = value;}
         }

        /// <summary>
        /// 备注
        /// </summary>
         public string Remark
         {
             get { return Row["m_remark"].ToString(); }
             set{Row["m_remark"] = value;}
         }

        /// <summary>
        /// 状态
        /// </summary>
         public int State
         {
             get { return ExConvert.ToInt32(Row["m_status"]); }
             set { Row["m_status"] = value; }
         }

        /// <summary>
        /// 是否已激活
        /// </summary>
         public bool IsActivate
         {
             get { return ExConvert.ToBoolean(Row["m_isactivate"]); }
             set { Row["m_isactivate"] = value; }
         }

         /// <summary>
         /// 是否处于测试状态
         /// </summary>
         public bool IsDebug
         {
             get { return ExConvert.ToBoolean(Row["m_is_debug"]); }
             set { Row["m_is_debug"] = value; }
         }

        /// <summary>
        /// 是否为网单客户
        /// </summary>
         public bool IsWebUser
         {
             get { return ExConvert.ToBoolean(Row["m_is_webuser"]); }
             set { Row["m_is_webuser"] = value; }
         }

        /// <summary>
        /// 区域
        /// </summary>
         public string ZoneCode
         {
             get { return Row["m_zone_code"].ToString(); }
             set { Row["m_zone_code"] = value; }
         }

        /// <summary>
        /// 用户类别
        /// </summary>
         public string UserSort
         {
             get { return Row["m_user_sort"].ToString(); }
             set { Row["m_user_sort"] = value; }
         }

        /// <summary>
        /// 网单区域名称
        /// </summary>
         public string WebAreaName
         {
             get { return Row["m_web_area"].ToString(); }
             set { Row["m_web_area"] = value; }
         }


        /// <summary>
        /// 地区ID
        /// </summary>
        public int AreaID
        {
            get { return ExConvert.ToInt32(Row["m_area_id"]); }
            set { Row["m_area_id"] = value; }
        }

        /// <summary>
        /// 城市ID
        /// </summary>
        public int CityID
        {
            get { return ExConvert.ToInt32(Row["m_city_id"]); }
            set { Row["m_city_id"] = value; }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public CAccountDefine() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统服务配置对象</param>
        /// <param name="AAccountManagerService">客户账户管理服务</param>
        /// <param name="AManagerTable">商用管理服务</param>
        public CAccountDefine(ISysConfigRole ASysConfigRole,
            CAccountManagerService AAccountManagerService,
            Hashtable AManagerTable)
            : base(ASysConfigRole)
        {
            // Each cast runs on whatever object is stored under the key. An object of another type
            // throws InvalidCastException here, before the account is usable.
            m_AccountManagerService = AAccountManagerService;
            m_AppManager = (CAppDefineManager) AManagerTable["T_Base_AppDefine"];
            m_AssGradeManager = (CAssociatorGradeManager) AManagerTable["T_Associator_Grade"];
            m_AppMacManager = (CAppMacManager) AManagerTable["T_User_MachineList"];
            m_AccountAppManager = (CAccountAppManager) AManagerTable["T_User_Application"];
            m_AccountMacManager = (CAccountMacManager) AManagerTable["T_User_MachineDefine"];
            m_AccountBrandManager = (CAccountBrandManager)AManagerTable["T_UserActivateBrands"];
            // The child-account manager is stored under the key "Child" rather than under a table
            // name.
            m_ChildManager = (CChildAccountManager)AManagerTable["Child"];
        }

        /// <summary>
        /// 为账户增加一个新的应用
        /// </summary>
        /// <returns>创建的账户应用实例</returns>
        public CAccountApp AddUserApp()
        {
            // The manager builds the record for this account, and the record joins the cached list
            // even if GetAppList has not run yet. A first GetAppList afterwards clears the list
            // before querying, which drops that entry from the cache.
            CAccountApp dUserApp = m_AccountAppManager.AddUserApp(this);
            m_AppList.Add(dUserApp);
            return dUserApp;
        }

        /// <summary>
        /// 删除一个子账户
        /// </summary>
        /// <param name="AChildAccount">子账户</param>
        /// <returns>成功标识</returns>
        public bool DeleteChild(CAccountDefine AChildAccount)
        {
            // The child leaves the cached list whatever Delete returns; Result reports only the
            // manager's outcome.
            bool Result = m_ChildManager.Delete(AChildAccount);
            m_ChildList.Remove(AChildAccount);
            return Result;
        }

        /// <summary>
        /// 删除一个账户应用
        /// </summary>
        /// <param name="AccountApp">账户使用的应用</param>
        /// <returns>成功标识</returns>
        public bool DeleteApp(CAccountApp AccountApp)
        {
            // As with children, the application is removed from the cached list whatever the
            // manager returns.
            bool Result = m_AccountAppManager.DeleteApp(this, AccountApp);
            m_AppList.Remove(AccountApp);
            return Result;
        }

        /// <summary>
        /// 添加一个机器
        /// </summary>
        /// <param name="AUserApp">账户应用实例</param>
        /// <returns>机器实例</returns>
        public CAppMac AddAppMac(CAccountApp AUserApp)
        {
            // The new machine is tied to the application by copying its UserAppID. It is not added
            // to m_MacList, which holds account-level machines.
            CAppMac dMac = m_AppMacManager.AddMac();
            dMac.UserAppID = AUserApp.UserAppID;
            return dMac;
        }

        /// <summary>
        /// 删除一个账户应用主机
        /// </summary>
        /// <param name="AppDefine">应用定义</param>
        /// <param name="AMachine">账户应用主机</param>
        /// <returns>成功标识</returns>
        public bool DeleteAppMac(CAppDefine AppDefine, CAccountMac AMachine)
        {
            // This account and the application are passed so the manager can locate the entry; no
            // cached list on this object changes.
            return m_AppMacManager.DeleteMac(this, AppDefine, AMachine);
        }

        /// <summary>
        /// 创建一个机器
        /// </summary>
         /// <returns>机器实例</returns>
        public CAccountMac CreateMachine()
        {
            // The machine is stamped with this account's AccountCode before joining the cached
            // list, so the list and the manager refer to the same object.
            CAccountMac dMac = m_AccountMacManager.CreateMachine();
            dMac.AccountCode = AccountCode;

            m_MacList.Add(dMac);
            return dMac;
         }

        /// <summary>
        /// 根据机器码查询账户主机
        /// </summary>
        /// <param name="AMachineCode">机器码</param>
        /// <returns>账户主机</returns>
        public CAccountMac FindAccountMachineByCode(string AMachineCode)
        {
           // This asks the manager directly, unlike GetMacByCode, which searches the loaded list.
           // Load is what fills the manager from the attached data.
           return m_AccountMacManager.FindByCode(AMachineCode);
        }
        /// <summary>
        /// 添加一个账户主机信息
        /// </summary>
        /// <param name="AccountMac">账户主机信息</param>
        /// <returns>成功标识</returns>
        public bool AddMachine(CAccountMac AccountMac)
        {
            // Owner is cast to CAccountManager, so an owner of another type throws
            // InvalidCastException; no cached list here changes.
            return ((CAccountManager) Owner).AddAccountMachine(AccountMac);
        }
       
        /// <summary>
        /// 添加一个激活品牌
        /// </summary>
        /// <param name="AccountCode">商用代码</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>激活品牌定义</returns>
        public CAccountBrandDefine AddUserBrand(string AccountCode,string ABrandID)
        {
            // The brand is created for the AccountCode argument, which hides this account's
            // property. It joins this account's brand cache whichever account code it names.
            CAccountBrandDefine dObject = m_AccountBrandManager.Create(AccountCode, ABrandID);
            m_ActivateBrandList.Add(dObject);
            return dObject;
        }

        /// <summary>
        /// 删除一个激活品牌
        /// </summary>
        /// <param name="AObject">激活品牌业务定义</param>
        /// <returns>成功标识</returns>
        public bool DeleteActivateBrand(CAccountBrandDefine AObject)
        {
            // Unlike DeleteChild and DeleteMachine, the cached list changes only when the manager
            // reports success.
            bool Result = m_AccountBrandManager.Delete(AObject);
            if(Result)
                m_ActivateBrandList.Remove(AObject);
            return Result;
        }

        /// <summary>
        /// 删除一个机器主机配置（用于客户的机器权限分配）
        /// </summary>
        /// <param name="AMachine">账户应用主机</param>
        /// <returns>成功标识</returns>
         public bool DeleteMachine(CAccountMac AMachine)
         {
             // The machine is removed from the cached list whatever the manager returns.
             bool Result = m_AccountMacManager.Delete(AMachine);
             m_MacList.Remove(AMachine);
             return Result;
         }

        /// <summary>
        /// 加载账户中的动态文件
        /// </summary>
        public void Load()
        {
            // m_IsLoaded comes from the base class and is set even when no data arrives, so an
            // empty result is not fetched again until Refresh clears the flag.
            if (!m_IsLoaded)
            {
                //获取动态数据
                byte[] dVdata = m_AccountManagerService.QueryAttachInfo(AccountCode);
                if (dVdata != null)
                {
                    // Assigning the bytes fills the data set, and its machine table then goes to
                    // the machine manager; FindAccountMachineByCode only sees those machines after
                    // Load has run.
                    m_AttachInfo.Vdata = dVdata;
                    m_AccountMacManager.FillData(m_AttachInfo.Tables["T_User_MachineDefine"]);
                }
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// 查询获取商用授权服务的级别组合
        /// </summary>
        /// <returns>级别组合集合</returns>
        public CGradeModuleList GetGradeModuleList()
        {
            // The flag is set even when no grade is found. Neither CancelEdit nor Refresh clears
            // it, so the list stays as it was first fetched.
            if (!m_IsLoadedModule)
            {
                  CAssociatorGrade dAssociatorGrade = GetAssGrade();
                  if (dAssociatorGrade != null)
                  {
                      // The grade's own list replaces the cached one, so ModuleCount and GetModule
                      // index into that list from now on.
                      m_ModuleList = dAssociatorGrade.GetModuleList();
                  }
                m_IsLoadedModule = true;
            }
            return m_ModuleList;
        }

        /// <summary>
        /// 获取系统中全部品牌
        /// </summary>
        /// <returns>品牌数据集</returns>
        public ExDataTable GetBrandList()
        {
            // There is no cache here: every call goes to the manager.
            return m_AccountBrandManager.GetBrandList();
        }

        /// <summary>
        /// 获取账户拥有的全部品牌
        /// </summary>
        /// <returns>账户激活的品牌集合</returns>
        public CAccountBrandList GetUserBrandList()
        {
            if (!m_IsLoadedActivateBrand)
            {
                // The list is passed by ref so the manager can fill the existing list or hand back
                // another; ActivateBrandCount then counts whichever list the field holds.
                m_AccountBrandManager.GetActivateBrandList(AccountCode, ref m_ActivateBrandList);
                m_IsLoadedActivateBrand = true;
            }
            return m_ActivateBrandList;
        }

        /// <summary>
        /// 获取全部的子账户
        /// </summary>
        /// <returns>全部的子账户集合</returns>
        public CAccountList GetChildAccount()
        {
            if (!m_IsLoadedChild)
            {
                // Clearing first drops any children added before the first load, so the cached
                // list matches what the manager returns.
                m_ChildList.Clear();
                m_ChildManager.Load(this, ref m_ChildList);
                //之前没有接受修改，这里做一次接受修改交易
                int nSn = 0;
                // Children are numbered from 1 in load order, so three children get SN 1, 2 and 3.
                // AcceptChanges follows each SN write so the freshly loaded child, with its new
                // SN, starts out as unchanged.
                foreach (CAccountDefine dChildAccount in m_ChildList)
                {
                    dChildAccount.SN = ++nSn;
                    m_ChildManager.AcceptChanges(dChildAccount);
                }
                m_IsLoadedChild = true;
            }
            return m_ChildList;
        }

        /// <summary>
        /// 查找一个子账户
        /// </summary>
        /// <param name="AccountCode">客户编号</param>
        /// <returns>子账户实例</returns>
        public CAccountDefine FindChildAccount(string AccountCode)
        {
            CAccountDefine Result = null;
            // This searches only the cached list without loading, so GetChildAccount must run
            // first. It returns the first match or null. The AccountCode parameter hides the
            // property, so the comparison uses the argument.
            foreach (CAccountDefine dChildAccount in m_ChildList)
            {
                if (CCommonOperation.StringEquals(dChildAccount.AccountCode, AccountCode))
                {
                    Result = dChildAccount;
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// 保存子账户
        /// </summary>
        public void SaveChild()
        {
            // All pending child changes are saved through the child manager in one call; the
            // cached list and its load flag stay as they are.
            m_ChildManager.BatchSave();
        }

        /// <summary>
        /// 获取账户使用的应用集合
        /// </summary>
        /// <returns>账户使用的应用集合</returns>
        public CAccountAppList GetAppList()
        {
            if (!m_IsLoadedApp)
            {
                // Clearing first drops applications added through AddUserApp before the first
                // load.
                m_AppList.Clear();
                m_AccountAppManager.QueryAccountProduct(this, ref m_AppList);
                //之前没有接受修改，这里做一次接受修改交易
                int nSn = 0;
                // Same numbering as for children: the loaded applications get SN 1, 2 and so on in
                // load order, and each is accepted so the numbering does not count as an edit.
                foreach (CAccountApp dAccountApp in m_AppList)
                {
                    dAccountApp.SN = ++nSn;
                    m_AccountAppManager.AcceptChanges(dAccountApp);
                }
                m_IsLoadedApp = true;
            }
            return m_AppList;
        }

        /// <summary>
        /// 获取账户使用的会籍服务授权
        /// </summary>
        /// <returns>账户使用的会籍服务授权</returns>
        public CAssociatorGrade GetAssGrade()
        {
            //获取会籍服务授权
            return m_AssGradeManager.QueryAssGrade(GradID);
        }

        /// <summary>
        /// The brand list is loaded on first use. Any index outside 0 to ActivateBrandCount - 1
        /// returns null, so with three brands index 3 gives null.
        /// </summary>
        public CAccountBrandDefine GetActivateBrand(int AIndex)
        {
            CAccountBrandDefine dAccountBrand = null;
            CAccountBrandList dList = GetUserBrandList();
            if (dList != null && AIndex >= 0 && AIndex < ActivateBrandCount)
            {
                dAccountBrand = dList[AIndex];
            }
            return dAccountBrand;
        }

        /// <summary>
        /// Returns the first brand whose BrandID matches under CCommonOperation.StringEquals, or
        /// null; the brand list is loaded first if needed.
        /// </summary>
        public CAccountBrandDefine GetActivateBrand(string ABrandID)
        {
            CAccountBrandDefine dAccountBrand = null;
            CAccountBrandList dList =  GetUserBrandList();
            if (dList != null)
            {
                foreach (CAccountBrandDefine dAccountBrandItem in dList)
                {
                    if (CCommonOperation.StringEquals(dAccountBrandItem.BrandID,ABrandID))
                    {
                        dAccountBrand = dAccountBrandItem;
                        break;
                    }
                }
            }
            return dAccountBrand;
        }
        

        /// <summary>
        /// 获取账户授权的机器列表
        /// </summary>
        /// <returns>账户机器可使用列表</returns>
        public CAccountMacList GetMacList()
        {
            if (!m_IsLoadedMachine)
            {
                // Clearing first drops machines added through CreateMachine before the first load.
                m_MacList.Clear();
                m_AccountMacManager.GetList(this, ref m_MacList);
                //之前没有接受修改，这里做一次接受修改交易
                int nSn = 0;
                // The loaded machines are numbered from 1 in load order and each is accepted, so
                // the numbering does not show up as a change.
                foreach (CAccountMac dAccountMac in m_MacList)
                {
                    dAccountMac.SN = ++nSn;
                    m_AccountMacManager.AcceptChanges(dAccountMac);
                }
                m_IsLoadedMachine = true;
            }
            return m_MacList;
        }
        /// <summary>
        /// 根据机器ID获取账户机器信息
        /// </summary>
        /// <param name="AMachineID">机器ID</param>
        /// <returns>账户机器实例</returns>
        public CAccountMac GetMacByID(string AMachineID)
        {
            CAccountMac Result = null;
            // The cached list is loaded on first use; the method returns the first machine whose
            // MachineID matches, or null.
            GetMacList();
            if (m_MacList != null)
            {
                foreach (CAccountMac dAccountMac in m_MacList)
                {
                    if (CCommonOperation.StringEquals(dAccountMac.MachineID, AMachineID))
                    {
                        Result = dAccountMac;
                        break;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// 根据机器码获取账户机器信息
        /// </summary>
        /// <param name="AMachineCode">机器码</param>
        /// <returns>账户机器实例</returns>
        public CAccountMac GetMacByCode(string AMachineCode)
        {
            CAccountMac Result = null;
            // This is the same search on MachineCode. It reads the loaded list, whereas
            // FindAccountMachineByCode asks the manager.
            GetMacList();
            if (m_MacList != null)
            {
                foreach (CAccountMac dAccountMac in m_MacList)
                {
                    if (CCommonOperation.StringEquals(dAccountMac.MachineCode, AMachineCode))
                    {
                        Result = dAccountMac;
                        break;
                    }
                }
            }
            return Result;
        }
        /// <summary>
        /// 根据机器实例获取其在账户机器列表的索引号
        /// </summary>
        /// <param name="AMachine">机器实例</param>
        /// <returns>账户机器列表的索引号</returns>
        public int Indexof(CAccountMac AMachine)
        {
            // Loads the list if needed and returns -1 when the machine is not in it; otherwise it
            // returns the position that GetMachine accepts.
            GetMacList();
            if (m_MacList != null)
            {
                return m_MacList.IndexOf(AMachine);
            }
            return -1;
        }

        /// <summary>
        /// 根据索引号获取使用的应用
        /// </summary>
        /// <param name="AIndex">索引号</param>
        /// <returns>使用的应用实例</returns>
        public CAccountApp GetProduct(int AIndex)
        {
            CAccountApp Result = null;
            // Loads first, then checks the index against ProductCount, which counts the same
            // cached list; an out-of-range index gives null.
            GetAppList();
            if (m_AppList != null)
            {
                if (AIndex >= 0 && AIndex < ProductCount)
                {
                    Result = m_AppList[AIndex];
                }
            }
            return Result;
        }

        /// <summary>
        /// 根据JKey获取应用实例
        /// </summary>
        /// <param name="AUserAppID">JKey</param>
        /// <returns>应用实例</returns>
        public CAccountApp GetProduct(string AUserAppID)
        {
            CAccountApp Result = null;
            // Returns the first loaded application whose UserAppID matches, or null.
            GetAppList();
            if (m_AppList != null)
            {
                foreach (CAccountApp dAccountApp in m_AppList)
                {
                    if (CCommonOperation.StringEquals(dAccountApp.UserAppID, AUserAppID))
                    {
                        Result = dAccountApp;
                        break;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// 根据应用编号获取使用的应用
        /// </summary>
        /// <param name="AAppID">应用编号</param>
        /// <returns>使用的应用实例</returns>
        public CAccountApp GetProductByAppID(string AAppID)
        {
            CAccountApp Result = null;
            // Returns the first loaded application whose AppID matches, or null; later entries
            // with the same AppID are not reached.
            GetAppList();
            if (m_AppList != null)
            {
                foreach (CAccountApp dAccountApp in m_AppList)
                {
                    if (CCommonOperation.StringEquals(dAccountApp.AppID, AAppID))
                    {
                        Result = dAccountApp;
                        break;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// 根据索引号获取机器信息
        /// </summary>
        /// <param name="AIndex">索引号</param>
        /// <returns>机器信息实例</returns>
         public CAccountMac GetMachine(int AIndex)
         {
             CAccountMac Result = null;
             // This does not load anything. Until GetMacList has run, MachineCount is 0 and every
             // index returns null.
             if (AIndex >= 0 && AIndex < MachineCount)
             {
                 Result = m_MacList[AIndex];
             }
             return Result;
         }

        /// <summary>
        /// 根据索引号获取授权模块信息
        /// </summary>
        /// <param name="AIndex">索引号</param>
        /// <returns>授权模块信息实例</returns>
         public CGradeModule GetModule(int AIndex)
         {
             CGradeModule Result = null;
             // This does not load anything. Until GetGradeModuleList has run, the list is empty
             // and every index returns null.
             if (m_ModuleList != null && AIndex >= 0 && AIndex < ModuleCount)
             {
                 Result = m_ModuleList[AIndex];
             }
             return Result;
         }

        /// <summary>
        /// 从数据行中填充各字段值
        /// </summary>
        /// <param name="ARow">数据行</param>
        public override void RowToObject(DataRow ARow)
        {
            // Copies every listed column except m_sn, so SN keeps the target row's value until a
            // list load renumbers it. A column missing from ARow throws.
            Row["m_rid"] = ARow["m_rid"];
            Row["m_user_id"] = ARow["m_user_id"];
            Row["m_parent_code"] = ARow["m_parent_code"];
            Row["m_account_code"] = ARow["m_account_code"];
            Row["m_address"] = ARow["m_address"];
            Row["m_begin_date"] = ARow["m_begin_date"];
            Row["m_end_date"] = ARow["m_end_date"];
            Row["m_biz_associator_type"] = ARow["m_biz_associator_type"];
            Row["m_email"] = ARow["m_email"];
            Row["m_fax"] = ARow["m_fax"];
            Row["m_grade_id"] = ARow["m_grade_id"];
            Row["m_brand_id"] = ARow["m_brand_id"];
            Row["m_linkmen"] = ARow["m_linkmen"];
            Row["m_login_name"] = ARow["m_login_name"];
            Row["m_mobilephone"] = ARow["m_mobilephone"];
            Row["m_name_cn"] = ARow["m_name_cn"];
            Row["m_name_en"] = ARow["m_name_en"];
            Row["m_part_associator_type"] = ARow["m_part_associator_type"];
            Row["m_password"] = ARow["m_password"];
            Row["m_remark"] = ARow["m_remark"];
            Row["m_telephone"] = ARow["m_telephone"];
            Row["m_url"] = ARow["m_url"];
            Row["m_user_group"] = ARow["m_user_group"];
            Row["m_usertype"] = ARow["m_usertype"];
            Row["m_status"] = ARow["m_status"];
            Row["m_isactivate"] = ARow["m_isactivate"];
            Row["m_server_id"] = ARow["m_server_id"];
            Row["m_area_id"] = ARow["m_area_id"];
            Row["m_city_id"] = ARow["m_city_id"];
            Row["m_zone_code"] = ARow["m_zone_code"];
            Row["m_user_sort"] = ARow["m_user_sort"];
            Row["m_web_area"] = ARow["m_web_area"];
            Row["m_is_webuser"] = ARow["m_is_webuser"];
            Row["m_is_debug"] = ARow["m_is_debug"];
        }

        /// <summary>
        /// 取消编辑
        /// </summary>
        public new void CancelEdit()
        {
            // Declared with new, so it hides the base method: a call through a base-type reference
            // runs the base version instead. The base CancelEdit is not called here.
            m_AccountAppManager.CancelEdit();
            // The child and brand managers are null-checked: a child account (CChildAccountManager)
            // has neither. The app and machine managers must have been supplied.
            if (m_ChildManager != null)
                m_ChildManager.CancelEdit();
            m_AccountMacManager.CancelEdit();
            if (m_AccountBrandManager != null)
                m_AccountBrandManager.CancelEdit();
            // Clearing these flags makes each getter clear and reload its list on next use;
            // m_IsLoaded and m_IsLoadedModule are left set.
            m_IsLoadedMachine = false;
            m_IsLoadedChild = false;
            m_IsLoadedApp = false;
            m_IsLoadedActivateBrand = false;
        }

        /// <summary>
        /// 取消账户机器的编辑
        /// </summary>
        public void CancelAccountMachineEdit()
        {
            // Only the machine side is reset: GetMacList reloads next time, and the other cached
            // lists stay.
            m_AccountMacManager.CancelEdit();
            m_IsLoadedMachine = false;
        }

        /// <summary>
        /// 添加一个子账户
        /// </summary>
        /// <returns>创建的子账户实例</returns>
        public CAccountDefine AddChildAccount()
        {
            // The child is added to the cached list only when the manager returns one; a null
            // result is passed back to the caller unchanged.
            CAccountDefine dChildAccount = m_ChildManager.AddChildAccount(this);
            if (dChildAccount != null)
            {
                m_ChildList.Add(dChildAccount);
            }
            return dChildAccount;
        }

        /// <summary>
        /// 刷新账户，将强制从服务器读取数据
        /// </summary>
        public new void Refresh()
        {
           // Declared with new, so it runs only through a CAccountDefine reference. Clearing
           // m_IsLoaded lets Load fetch the attached data again, and the other flags force each
           // list to reload; m_IsLoadedModule stays set.
           m_IsLoaded = false;
           m_IsLoadedApp = false;
            m_IsLoadedMachine = false;
            m_IsLoadedChild = false;
            m_IsLoadedActivateBrand = false;
            // Only the child manager is refreshed here, and unlike in CancelEdit it is called
            // without a null check.
            m_ChildManager.Refresh();
        }
    }
}
