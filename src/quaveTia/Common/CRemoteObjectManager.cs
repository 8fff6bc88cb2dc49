/*
 * Loads remote-object settings from an XML config file into CRemoteObjectConfig entries kept in
 * the base class's m_ConfigureList. The constructor stores the app role and config manager before
 * InitManger passes the file name and path to LoadConfigure. ReadAttribute, a base-class override,
 * turns each "Object" element into an entry that GetRemoteObject fills from its attributes. Server
 * info, DB info and accounts servers come from the IAppConfigManager, and the Uri is prefixed with
 * a bin folder chosen by app type. Entries are looked up by trimmed, case-insensitive name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace quaveTia.Common
{
    public class CRemoteObjectManager : CBaseConfigManager<CRemoteObjectConfig>
    {
        private IAppConfigManager m_AppConfigManager;

        private IAppRole m_AppRole;


        #region 属性
        public IAppConfigManager AppConfigManager
        {
            get { return m_AppConfigManager; }
            set { m_AppConfigManager = value; }
        }

        protected IAppRole AppRole
        {
            get { return m_AppRole; }
        }       
        #endregion

        /// <summary>
        /// Loads no file and leaves AppRole null, and AppRole has no setter, so ReadAttribute and
        /// the bin-path lookups need the other constructor.
        /// </summary>
        public CRemoteObjectManager()
        {
            
        }
   
        /// <summary>
        /// The fields are assigned before InitManger because reading each element uses AppRole and
        /// m_AppConfigManager; assigning them afterwards would leave nulls during loading.
        /// </summary>
        public CRemoteObjectManager(IAppRole AppRole,IAppConfigManager AppConfigManager,string AConfigFileName,
            string APath, CHelperContainer AHelperContainer)
            : base(AConfigFileName, APath, AHelperContainer)
        {
            m_AppConfigManager = AppConfigManager;
            m_AppRole = AppRole;
            InitManger();
        }

        #region 方法

        public CRemoteObjectConfig GetRemoteObjectConfig(string AName)
        {
            CRemoteObjectConfig RemoteObjConfig = null;
            // First match wins. Both names are trimmed and compared ignoring case, so " Order "
            // finds "order". A null AName or a null entry name throws.
            foreach (CRemoteObjectConfig localItem in m_ConfigureList)
            {
                if (localItem.Name.Trim().Equals(AName.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    RemoteObjConfig = localItem;
                    break;
                }
            }
            return RemoteObjConfig;
        }

        /// <summary>
        /// Empties the list only; the role and config manager stay, and the file is not read again.
        /// </summary>
        public void Clear()
        {
            this.m_ConfigureList.Clear();
        }
   
        /// <summary>
        /// A new name is appended. For an existing name, the current object is kept and the new
        /// values are copied into it, so references to that entry already handed out see the
        /// change.
        /// </summary>
        public void Add(CRemoteObjectConfig AConfigItem)
        {
            CRemoteObjectConfig CurItem = this.GetRemoteObjectConfig(AConfigItem.Name);
            if (CurItem == null)
            {
                m_ConfigureList.Add(AConfigItem);
            }
            else
            {
                CopyRemoteObject(AConfigItem, CurItem);
            }
        }

        /// <summary>
        /// Name, the two accounts servers and any DB infos added through AddDBInfo are not copied
        /// and keep the target's values.
        /// </summary>
        public void CopyRemoteObject(CRemoteObjectConfig ASourceObject, CRemoteObjectConfig ATargetObject)
        {
            object[] CheckParams = new object[] { ASourceObject, ATargetObject };

            if (CheckMethodParameters(CheckParams))
            {
                ATargetObject.Owner = ASourceObject.Owner;
                ATargetObject.ObjectType = ASourceObject.ObjectType;
                ATargetObject.ServiceType = ASourceObject.ServiceType;

                ATargetObject.DBConfig = ASourceObject.DBConfig;
                ATargetObject.DBInfoID = ASourceObject.DBInfoID;
                ATargetObject.DBInfo = ASourceObject.DBInfo;

                ATargetObject.ServiceID = ASourceObject.ServiceID;
                ATargetObject.RemoteServerInfo = ASourceObject.RemoteServerInfo;
                ATargetObject.Uri = ASourceObject.Uri;
                ATargetObject.Description = ASourceObject.Description;

                ATargetObject.IP = ASourceObject.IP;
                ATargetObject.Protocol = ASourceObject.Protocol;
                ATargetObject.Port = ASourceObject.Port;
            }                      
        }

        #region 继承方法
        /// <summary>
        /// Called from the constructor, so the file is loaded as soon as the manager is built.
        /// </summary>
        protected override void InitManger()
        {
            LoadConfigure(this.m_ConfigFileName, this.m_Path);
        }
  

        protected override CRemoteObjectConfig ReadAttribute(XmlReader AXmlReader, string AElementName)
        {
            CRemoteObjectConfig RemoteObject = null;
            string PropertyName = string.Empty;
            string PropertyValue = string.Empty;
            // Elements with any other name, compared ignoring case, give null.
            if (AElementName.Equals("Object", StringComparison.OrdinalIgnoreCase))
            {
                RemoteObject = new CRemoteObjectConfig(this.AppRole, this.m_AppConfigManager);
                GetRemoteObject(AXmlReader, ref RemoteObject);
            }

            return RemoteObject;
        }
        #endregion

        #region 私有函数

        private string GetWebBinPath()
        {
            // Example: a base directory of "C:\Site\" gives "C:\Site\bin\".
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin") + "\\";
        }

        /// <summary>
        /// 根据客户端类型获取应用包对应的Bin目录
        /// </summary>
        /// <returns></returns>
        private string GetClientBinPath()
        {
            string BinPath = string.Empty;
            CSoftPathConfigHelper SoftPathConfigHelper = this.m_HelperContainer.SoftPathManger;
            // Server and WebClient get an empty string here; their paths come from
            // GetServerBinPath.
            if (AppRole.AppType != EAppType.Server && this.AppRole.AppType != EAppType.WebClient)//将判断调整至此，主要是为了避免服务端应用再次调用本函数，导致递归循环调用的问题。
            {
                BinPath = SoftPathConfigHelper.GetBinPath();
                // With no bin path in the registry, the AppDomain base directory is used, with
                // trailing slashes trimmed and one backslash added. A registry value gets a
                // backslash appended as read.
                if (string.IsNullOrEmpty(BinPath))
                {
                    BinPath = System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + "\\";
                }
                else
                {
                    BinPath += "\\";
                }
            }

            return BinPath;
        }

        /// <summary>
        /// 根据服务器类型获取相应的应用包对应的Bin目录
        /// </summary>
        /// <returns></returns>
        private string GetServerBinPath()
        {
            string BinPath = string.Empty;
            CSoftPathConfigHelper SoftPathConfigHelper = this.m_HelperContainer.SoftPathManger;
            // App types other than WebClient and Server get an empty string.
            if (this.AppRole.AppType == EAppType.WebClient)
            {
                BinPath = this.GetWebBinPath();
            }
            else if (this.AppRole.AppType == EAppType.Server)
            {
                // An empty version reads the general server path; any other version reads that
                // version's path. Both get a trailing backslash.
                if (this.m_AppConfigManager.Version.Equals(string.Empty))
                {
                    BinPath = SoftPathConfigHelper.GetServerPath() + "\\";
                }
                else
                {
                    BinPath = SoftPathConfigHelper.GetServerPathByVersion(this.m_AppConfigManager.Version) + "\\";
                }
            }

            return BinPath;
        }
 

 

        /// <summary>
        /// AConfig is only modified, never replaced. The method returns true once all attributes
        /// are processed and false when an exception occurs; in that case the attributes handled
        /// before the failure stay set. An element without attributes returns false and leaves
        /// AConfig as it was built.
        /// </summary>
        private bool GetRemoteObject(XmlReader AXmlReader, ref CRemoteObjectConfig AConfig)
        {
            bool Result = false;
            try
            {
                string PropertyName = string.Empty;
                string PropertyValue = string.Empty;
                if (AXmlReader.HasAttributes)
                {
                    PropertyName = "Name";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        AConfig.Name = PropertyValue;
                    }

                    //标识对象自身类型
                    PropertyName = "Type";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        // Enum members are static fields, so GetField maps the attribute text to a
                        // member by exact, case-sensitive name, and GetValue ignores its argument.
                        // An unknown name leaves ObjectType unchanged.
                        FieldInfo ObjectTypeField = typeof(ServiceComponentType).GetField(PropertyValue);
                        if (ObjectTypeField != null)
                        {
                            AConfig.ObjectType = (ServiceComponentType)ObjectTypeField.GetValue(AConfig.ObjectType);
                        }
                    }

                    //标识该对象的运行的服务器类型(服务端分区类型)
                    PropertyName = "ServerType";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        // Same lookup for ServerType, but a missing or unknown name falls back to
                        // Local, so ServiceType is always set.
                        FieldInfo ObjectTypeField = typeof(EServiceType).GetField(PropertyValue);
                        if (ObjectTypeField != null)
                        {
                            AConfig.ServiceType = (EServiceType)ObjectTypeField.GetValue(AConfig.ObjectType);
                        }
                        else
                        {
                            AConfig.ServiceType = EServiceType.Local;
                        }
                    }
                    else
                    {
                        AConfig.ServiceType = EServiceType.Local;
                    }

                    //如果指定ServerID则根据ServerID初始化远程服务器信息
                    PropertyName = "ServerID";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        // Convert.ToInt32 throws on non-numeric text, and the catch below turns
                        // that into a false result.
                        AConfig.RemoteServerInfo = this.m_AppConfigManager.GetServerInfoByID(Convert.ToInt32(PropertyValue));
                    }
                    else//如果没有指定ServerID,则需要根据具体的远程类型初始化远程服务
                    {
                        ESysUserType AUserType = ESysUserType.LocalUser;
                        // Without ServerID, server info is looked up only when the object type or
                        // the service type is Remote. Both Remote uses the Associator user type,
                        // one Remote uses LocalUser, and when neither is Remote RemoteServerInfo
                        // is not set.
                        if (AConfig.ObjectType == ServiceComponentType.Remote || AConfig.ServiceType == EServiceType.Remote)
                        {
                            if (AConfig.ObjectType == ServiceComponentType.Remote && AConfig.ServiceType == EServiceType.Remote)//同时为远程对象、服务类型则为后台访问前台
                            {
                                AUserType = ESysUserType.Associator;
                            }                          
                            AConfig.RemoteServerInfo = m_AppConfigManager.GetDefaultServerInfo(AUserType);                          
                        }
                    }

                    // Set for every element that has attributes, whatever the other attributes
                    // say.
                    AConfig.LocalAccountsServer = m_AppConfigManager.GetLocalAccountsServer();
                    AConfig.RemoteAccountsServer = m_AppConfigManager.GetRemoteAccountsServer();

                    CDBInfo ADBInfo=null;
                    PropertyName = "DBInfoID";
                    PropertyValue = string.Empty;
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    // With a DBInfoID, DBInfo becomes null when the manager has no such entry, and
                    // only a found entry is added through AddDBInfo. Without one, the manager's
                    // default DBInfo is used, or the ID becomes 0 when there is none.
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        AConfig.DBInfoID = Convert.ToInt32(PropertyValue);
                        ADBInfo = this.m_AppConfigManager.GetSpecifityDBInfo(AConfig.DBInfoID);
                        if (ADBInfo != null)
                        {
                            AConfig.AddDBInfo(ADBInfo);
                        }
                        AConfig.DBInfo = ADBInfo;
                    }
                    else
                    {
                        if (m_AppConfigManager.DBInfo == null)
                        {
                            AConfig.DBInfoID = 0;
                        }
                        else
                        {
                            AConfig.DBInfo = this.m_AppConfigManager.DBInfo;
                            AConfig.DBInfoID = this.m_AppConfigManager.DBInfo.DBInfoID;
                        }
                    }

                    PropertyName = "DBConfig";
                    PropertyValue = string.Empty;
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        AConfig.DBConfig = PropertyValue;
                    }

                    PropertyName = "IP";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        AConfig.IP = PropertyValue;
                    }

                    PropertyName = "Protocol";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        AConfig.Protocol = PropertyValue;
                    }

                    PropertyName = "Port";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        AConfig.Port = PropertyValue;
                    }

                    //该路径相应配置标记与应用角色同样保持一致,但是对于客户端而言程序路径应与运行时路径保持一致；
                    PropertyName = "Uri";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        if (AppRole.AppType == EAppType.Server || AppRole.AppType == EAppType.WebClient)//如果是Win服务端(WinServer、ConsoleServer)为了支持分区扩展,其路径为当前服务器版本对应的路径；Web客户端则为站点bin目录
                        {
                            PropertyValue = this.GetServerBinPath() + PropertyValue.Replace('\\', '@');
                        }
                        else
                        {                         
                            PropertyValue = GetClientBinPath() + PropertyValue.Replace('\\','@');                          
                        }
                        AConfig.Uri = PropertyValue;
                    }

                    PropertyName = "Description";
                    PropertyValue = AXmlReader.GetAttribute(PropertyName);
                    if (!string.IsNullOrEmpty(PropertyValue))
                    {
                        AConfig.Description = PropertyValue;
                    }

                    // Owner is set last, so it is set only when every attribute was read without
                    // an exception.
                    AConfig.Owner = this;
                    Result = true;
                }
            }
            catch (Exception exp)
            {
                Result = false;
                // Errors are passed to m_ErrorManager with their message only, instead of
                // propagating from here.
                this.m_ErrorManager.RaiseException(exp.Message);
            }

            return Result;
        }
        #endregion 
      #endregion
    }  
}
