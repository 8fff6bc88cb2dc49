/*
 * Serves IPlatformConfigManager on the server by passing registration, user lookup and
 * configuration retrieval to the static CServerPlatformConfigManager. The language setting is read
 * once in the constructor and exposed through LanguageType. GetRemoteObjectConfig is the one
 * lookup done here: it resolves the local user of the role's app, then asks that user's platform
 * configuration for the entry named after the type.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Services
{
    [Serializable]
    public class CServerConfingAdapter : CBaseManager, IPlatformConfigManager
    {
        /// <summary>
        /// 语言类型
        /// </summary>
        private enumConvertFlag m_LanguageType;


        /// <summary>
        /// 构造，从配置文件数里读配制信息。
        /// </summary>
        public CServerConfingAdapter()
        {
            // InitCultureInfo runs once per instance, and LanguageType returns this stored value
            // from then on.
            m_LanguageType = CCommonOperation.InitCultureInfo();
        }

        /// <summary>
        /// 语言类型，读配置文件中
        /// </summary>
        public enumConvertFlag LanguageType
        {
            get { return m_LanguageType; }
        }

        #region IPlatformConfigManager 成员]

        public List<IUserInfo> FindUserInfo(ISysConfigRole ASysConfigRole, Type AType)
        {
            return CServerPlatformConfigManager.FindUserInfo( ASysConfigRole,  AType);
        }

        public ISysConfigRole RegisterPlatformConfig(IUserInfo AUserInfo)
        {
            return CServerPlatformConfigManager.RegisterPlatformConfig(AUserInfo);
        }

        public ISysConfigRole RegisterPlatformConfig(IUserInfo AUserInfo, string AConfigFilePath)
        {
            return CServerPlatformConfigManager.RegisterPlatformConfig(AUserInfo, AConfigFilePath);
        }

        public bool RegisterAssociatorConfig(IUserInfo AUserInfo, Byte[] AData)
        {
           // Returns false for any input; the data is not read.
           return false;
        }

        public IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole, IUserInfo AUserInfo)
        {
            return CServerPlatformConfigManager.GetPlatformConfig(AConfigRole, AUserInfo);
        }
        public CRemoteObjectConfig GetRemoteObjectConfig(ISysConfigRole ASysConfigRole, Type AType) 
        {
            IUserInfo LocalUserInfo = null;
            CRemoteObjectConfig Result = null;
            // Returns null when the app has no local user or no platform configuration for that
            // user. The key is AType.Name, the simple type name without namespace; for example, a
            // type My.Ns.OrderService is looked up as OrderService.
            LocalUserInfo = ASysConfigRole.AppRole.UserManager.FindLocalUserInfo(ASysConfigRole.AppName);
            if (LocalUserInfo != null)
            {
                IAppConfigManager PlatformConfigManager = ASysConfigRole.PlatformConfigManager.GetPlatformConfig(ASysConfigRole, LocalUserInfo);
                if (PlatformConfigManager != null)
                {
                    Result = PlatformConfigManager.GetRemoteObjectConfig(AType.Name);
                }
            }
            return Result;
        }
        
        public bool InitRemoteObject(IService ARemoteObject, Type AType, string ADBCatalog, ref IErrorMsg AErrorObj)
        {
            // Returns false for any input and leaves AErrorObj untouched.
            return false;
        }

        private IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, String ACatalog, ref IErrorMsg AErrorObj) 
        {
            // Data access is resolved through the app role's DataSvcManager, using the role's app
            // name and the given catalog.
            return ASysConfigRole.AppRole.DataSvcManager.GetDataSvc(ASysConfigRole.AppName, ACatalog, ref AErrorObj);
        }


        public ISysConfigRole RegisterPlatformConfig(IUserInfo AUserInfo, Type AType, string AConfigFilePath)
        {
            return CServerPlatformConfigManager.RegisterPlatformConfig(AUserInfo, AType, AConfigFilePath);
        }
        #endregion

        #region IPlatformConfigManager 成员


        public ISysConfigRole QueryConfigRole(IAppRole AppRole)
        {
            // Every call to this method throws.
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
