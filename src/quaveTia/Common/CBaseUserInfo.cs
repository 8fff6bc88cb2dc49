#region 引用command

using System;
using System.Collections.Generic;

#endregion

namespace quaveTia.Common
{
    /// <summary>
    /// 公用组织架构管理业务类-用户普通管理类定义规范
    /// </summary>
    [Serializable]
    public class CBaseUserInfo : IComparable
    {
        #region 构造方法
        /// <summary>
        /// 构造实例
        /// </summary>
        public CBaseUserInfo()
        { }
        #endregion

        #region 变量声明

        /// <summary>
        /// 授权文件信息
        /// </summary>
        protected string m_LicFilePath = string.Empty;

        /// <summary>
        /// 固件用户信息
        /// </summary>
        private byte[] m_UserData;
        #region IUserOrganInfo 成员变量

        /// <summary>
        /// 使用的单位编码
        /// </summary>
        private string m_OrganCode = string.Empty;

        /// <summary>
        /// 使用的父级单位编码
        /// </summary>
        private string m_ParentOrganCode = string.Empty;

        /// <summary>
        /// 使用的单位名称
        /// </summary>
        private string m_OrganName = string.Empty;

        /// <summary>
        /// 使用的单位全名
        /// </summary>
        private string m_OrganFullName = string.Empty;

        /// <summary>
        /// 使用的单位截取名称
        /// </summary>
        private string m_OrganDisplayName = string.Empty;

        #endregion

        #region IUserInfo 成员变量
        /// <summary>
        /// 用户管理器
        /// </summary>
        protected IUserAccountsManager m_UserAccountManager;

        /// <summary>
        /// 用户ID
        /// </summary>
        protected string m_UserID = string.Empty;

        /// <summary>
        /// 帐号
        /// </summary>
        protected string m_AccountCode = string.Empty;

        /// <summary>
        /// 登录名
        /// </summary>
        protected string m_LoginName = string.Empty;

        /// <summary>
        /// 用户名
        /// </summary>
        protected string m_UserName = string.Empty;

        /// <summary>
        /// 用户名（英文）
        /// </summary>
        protected string m_UserName_EN = string.Empty;
        
        /// <summary>
        /// 用户密码
        /// </summary>
        protected string m_Password = string.Empty;

        /// <summary>
        /// 角色
        /// </summary>
        [NonSerialized]
        protected IRole m_Role = null;

        /// <summary>
        /// 客户端机器标识
        /// </summary>
        protected string m_Machine_ID = string.Empty;

        /// <summary>
        /// 模块代码清单
        /// </summary>
        [NonSerialized]
        protected SortedList<string, string> m_ModuleList = new SortedList<string, string>();

        /// <summary>
        /// 应用服务器帮助器对象集合
        /// </summary>
        [NonSerialized]
        protected CHelperContainer m_HelperContainer;

        #endregion

        /// <summary>
        /// 系统用户类型
        /// </summary>
        protected ESysUserType m_UserType = ESysUserType.UnKnow;

        /// <summary>
        /// 本地用户类型
        /// </summary>
        private ELocalUserKind m_LocalUserKind = ELocalUserKind.SingleUser;

        /// <summary>
        /// 是否已经登录
        /// </summary>
        protected bool m_IsLogined = false;

        /// <summary>
        /// 应用通讯口令
        /// </summary>
        protected byte[] m_PassportData;

        /// <summary>
        /// 应用程序内容
        /// </summary>
        protected IAppRole m_AppRole;



        /// <summary>
        /// 验证码，用于验证登录是修改密码等必要操作
        /// </summary>
        protected string m_Verify_Code = string.Empty;

        /// <summary>
        /// 使用的操作系统平台类型
        /// </summary>
        protected EPlatformType m_PlatformType = EPlatformType.Unkonw;
        #endregion

        #region 属性

        #region IUserInfo 成员属性
        ///<summary>
        ///当前操作系统平台
        ///</summary>
        ///<value></value>
        public EPlatformType PlatformType
        {
            // Stays Unkonw until it is set. The user type and local user kind likewise start as
            // UnKnow and SingleUser.
            get { return m_PlatformType; }
            set { m_PlatformType = value; }
        }


        /// <summary>
        /// 用户管理类
        /// </summary>
        public IUserAccountsManager UserAccountManager
        {
            get { return m_UserAccountManager; }
            set { m_UserAccountManager = value; }
        }

        /// <summary>
        /// 当前应用程序信息类
        /// </summary>
        public IAppRole AppRole
        {
            // Only subclasses can set the app role through m_AppRole. AppID, AppName and AppType
            // read through it, so they throw NullReferenceException while no role is set.
            get { return m_AppRole; }
        }

        /// <summary>
        /// 单位代码
        /// </summary>
        public string OrganCode
        {
            get { return m_OrganCode; }
            set { m_OrganCode = value; }
        }

        /// <summary>
        /// 上级部门代码
        /// </summary>
        public string ParentOrganCode
        {
            get { return m_ParentOrganCode; }
            set { m_ParentOrganCode = value; }
        }

        /// <summary>
        /// 指示当前用户是否是顶级用户
        /// </summary>
        public bool IsTopLevelUser
        {
            // True for a null or empty parent code, and the default is empty, so a new instance
            // counts as top-level until ParentOrganCode is set.
            get { return String.IsNullOrEmpty(this.ParentOrganCode); }
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string OrganName
        {
            get { return this.m_OrganName; }
            set { this.m_OrganName = value; }
        }

        /// <summary>
        ///单位全称
        /// </summary>
        public string OrganFullName
        {
            get { return this.m_OrganFullName; }
            set { this.m_OrganFullName = value; }
        }

        /// <summary>
        /// 单位名称（显示在循环体中）
        /// </summary>
        public string OrganDisplayName
        {
            get { return this.m_OrganDisplayName; }
            set { this.m_OrganDisplayName = value; }
        }

        /// <summary>
        /// 应用程序代码
        /// </summary>
        public string AppID
        {
            // The setter writes through to the app role object, so every holder of that same
            // IAppRole sees the new AppID.
            get { return m_AppRole.AppID; }
            set { m_AppRole.AppID = value; }
        }

        /// <summary>
        /// 应用程序名称
        /// </summary>
        public string AppName
        {
            get { return m_AppRole.AppName; }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID
        {
            get { return this.m_UserID; }
            set { this.m_UserID = value; }
        }

        /// <summary>
        /// 帐号
        /// </summary>
        public string AccountCode
        {
            get { return m_AccountCode; }
            set { m_AccountCode = value; }
        }

        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName
        {
            get { return this.m_LoginName; }
            set { this.m_LoginName = value; }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get { return this.m_UserName; }
            set { this.m_UserName = value; }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName_EN
        {
            get { return this.m_UserName_EN; }
            set { this.m_UserName_EN = value; }
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password
        {
            get { return this.m_Password; }
            set { this.m_Password = value; }
        }

        /// <summary>
        /// 客户端机器标识
        /// </summary>
        public string Machine_ID
        {
            get { return this.m_Machine_ID; }
            set { this.m_Machine_ID = value; }
        }


        /// <summary>
        /// 角色
        /// </summary>
        public IRole Role
        {
            // Role is NonSerialized and is null on an instance restored by serialization.
            get { return m_Role; }
            set { m_Role = value; }
        }

        /// <summary>
        /// 模块代码清单
        /// </summary>
        public SortedList<string, string> ModuleList
        {
            // ModuleList is NonSerialized. Field initializers do not run when binary
            // deserialization restores an object, so a restored instance has a null list even
            // though a new one starts empty. The setter also accepts null.
            get { return this.m_ModuleList; }
            set { this.m_ModuleList = value; }
        }
        
        /// <summary>
        /// 应用类别
        /// </summary>
        public EAppType AppType
        {
            get { return m_AppRole.AppType; }
        }

        /// <summary>
        /// 客户端信息
        /// </summary>
        public object ClientInfo
        {
            get { return m_ClientInfo; }
        }
        private CClientInfo m_ClientInfo = new CClientInfo();
        #endregion

        /// <summary>
        /// 系统用户类型
        /// </summary>
        public ESysUserType UserType
        {
            get { return m_UserType; }
            set { m_UserType = value; }
        }

        /// <summary>
        /// 本地用户类型
        /// </summary>
        public ELocalUserKind LocalUserKind
        {
            get { return m_LocalUserKind; }
            set { m_LocalUserKind = value; }
        }

        /// <summary>
        /// 授权文件信息路径
        /// </summary>
        public string LicFilePath
        {
            get { return m_LicFilePath; }
            set { m_LicFilePath = value; }
        }

        /// <summary>
        /// 应用服务器帮助器对象集合
        /// </summary>
        public CHelperContainer HelperContainer
        {
            // The helper container is NonSerialized and is null after deserialization.
            get { return m_HelperContainer; }
            set { m_HelperContainer = value; }
        }

        /// <summary>
        /// 是否已经登录
        /// </summary>
        public bool IsLogined
        {
            get { return m_IsLogined; }
            // A plain flag; nothing in this class sets it or checks it against other state.
            set { m_IsLogined = value; }
        }

        /// <summary>
        /// 应用通讯口令 
        /// </summary>
        public byte[] Passport
        {
            get { return m_PassportData; }
            set { m_PassportData = value; }
        }

        /// <summary>
        /// 验证码，用于验证登录是修改密码等必要操作
        /// </summary>
        public string Verify_Code
        {
            get { return m_Verify_Code; }
            set { m_Verify_Code = value; }
        }

        /// <summary>
        /// 固件用户信息
        /// </summary>
        public byte[] UserData
        {
            get { return m_UserData; }
            set { m_UserData = value; }
        }

        #endregion

        #region IComparable 成员

        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>是否相等</returns>
        public int CompareTo(object obj)
        {
            // Returns 0 when Equals is true. Other users are ordered by creation, so a sorted list
            // keyed on users finds every one of them; null and other objects give -1.
            if (this.Equals(obj))
            {
                return 0;
            }
            CBaseUserInfo other = obj as CBaseUserInfo;
            return (other == null || m_InstanceNo < other.m_InstanceNo) ? -1 : 1;
        }
        private readonly long m_InstanceNo = System.Threading.Interlocked.Increment(ref m_InstanceCount);
        private static long m_InstanceCount;

        #endregion
    }
}
