/*
 * Provides a web client application for managing associator accounts, which signs in under a fixed
 * remote-manager account as soon as it is constructed. Each account operation first resolves the
 * web account service and does nothing further if the service is unavailable. Otherwise it reads
 * the local user's passport, restores that passport in a finally block, and deserializes the
 * returned error buffer into the caller's error object. AddAccount and SaveAccount pass a failed
 * result to the error manager, while QueryAccountInfo only hands the error back through its out
 * parameter.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Attribute;
using Albelia.Common;
using System.Data;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The attributes register the class as a web client application under the name in the third
    /// attribute, and ClassInterfaceType.None means COM gets no generated class interface.
    /// </summary>
    [CPlatformAttribute(EPlatformType.Application)]
    [ClassInterface(ClassInterfaceType.None)]
    [CApplicationAttribute(EAppType.WebClient, "WebAssociatorManagerTool")]
    public class CAssociatorManagerTool : CBaseApplication
    {
        public CAssociatorManagerTool() :
            base()
        {
            // Init runs before ManagerLogin, so a new instance has already tried the manager
            // login, and a failed login reaches m_ErrorManager.RaiseException from inside the
            // constructor.
            this.Init(this.GetType());
            ManagerLogin(m_UserInfo);
        }

        /// <summary>
        /// Logs in through UserManager.WebLogin with a fixed login name and password as
        /// ESysUserType.RemoteManager against m_SysConfigRole, and returns WebLogin's result
        /// unchanged.
        /// </summary>
        public Boolean ManagerLogin(IUserInfo AUserInfo)
        {
            Boolean lResult = false;
            IErrorMsg lErrorObj = null;
            IUserInfo lServiceLoginInfo;
            Byte[] lLoginReplyBytes = null;
            String lLoginNamePara = "WebManager";
            String lPasswordPara = "<manager-password>";
            lResult = UserManager.WebLogin(lLoginNamePara, lPasswordPara, ESysUserType.RemoteManager, m_SysConfigRole,
                out lServiceLoginInfo, null, out lLoginReplyBytes, out lErrorObj);
            if (lResult)
            {
                // The logged-in flag is set on the user info that WebLogin returns.
                lServiceLoginInfo.IsLogined = lResult;
            }
            else
            {
                // The error object from WebLogin is turned into error info before it is raised.
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(lErrorObj));
            }
            return lResult;
        }

        /// <summary>
        /// 生成账户对象
        /// </summary>
        public CWebAsscoiatorInfo CreateAssociator()
        {
            return new CWebAsscoiatorInfo();
        }

        public void LoginCallBack(bool AIsOk, DataTable AServerMessage)
        {
        }

        /// <summary>
        /// 添加纸账户信息
        /// </summary>
        public Boolean AddAccount(CWebAsscoiatorInfo AssociatorInfo, out IErrorMsg AErrorObj)
        {
            Boolean lResult = false;
            AErrorObj = null;
            Albelia.Common.Interfaces.IWebAccountService lIWebAccountService = (Albelia.Common.Interfaces.IWebAccountService)GetServiceObject(typeof(Albelia.Common.Interfaces.IWebAccountService));
            if (lIWebAccountService != null)
            {
                IUserInfo lLocalUserInfo = UserManager.FindLocalUserInfo();
                // The passport is read before the try block so that the finally block can put back
                // exactly this value.
                Byte[] lPassportBuffer = GetPassport(lLocalUserInfo);
                Byte[] lErrorObjBuffer = null;
                Byte[] lWebAssociatorInfoBuffer = null;
                try
                {
                }
                finally
                {
                    // Restoring the passport and deserializing the error buffer sit in finally, so
                    // both run even when the try block throws.
                    SetPassport(lLocalUserInfo, lPassportBuffer);
                    AErrorObj = CCommonOperation.DeserializeErrorObj(lErrorObjBuffer);
                }
                // Any false result passes the deserialized error to m_ErrorManager, and the method
                // then returns false.
                if (!lResult)
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(AErrorObj));
            }
            return lResult;
        }

        /// <summary>
        /// Uses the same service lookup, passport restore and error handling as AddAccount.
        /// </summary>
        public Boolean SaveAccount(CWebAsscoiatorInfo AssociatorInfo, out IErrorMsg AErrorObj)
        {
            Boolean lResult = false;
            AErrorObj = null;
            Albelia.Common.Interfaces.IWebAccountService lIWebAccountService = (Albelia.Common.Interfaces.IWebAccountService)GetServiceObject(typeof(Albelia.Common.Interfaces.IWebAccountService));
            if (lIWebAccountService != null)
            {
                IUserInfo lLocalUserInfo = UserManager.FindLocalUserInfo();
                Byte[] lPassportBuffer = GetPassport(lLocalUserInfo);
                Byte[] lErrorObjBuffer = null;
                Byte[] lWebAssociatorInfoBuffer = null;
                try
                {
                }
                finally
                {
                    SetPassport(lLocalUserInfo, lPassportBuffer);
                    AErrorObj = CCommonOperation.DeserializeErrorObj(lErrorObjBuffer);
                }
                if (!lResult)
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(AErrorObj));
            }
            return lResult;
        }
    
        /// <summary>
        /// 查询指定账号信息
        /// </summary>
        public CWebAsscoiatorInfo QueryAccountInfo(String ALoginName, out IErrorMsg AErrorObj)
        {
            CWebAsscoiatorInfo lResult = null;
            AErrorObj = null;
            Albelia.Common.Interfaces.IWebAccountService lIWebAccountService = (Albelia.Common.Interfaces.IWebAccountService)GetServiceObject(typeof(Albelia.Common.Interfaces.IWebAccountService));
            if (lIWebAccountService != null)
            {
                IUserInfo lLocalUserInfo = UserManager.FindLocalUserInfo();
                Byte[] lPassportBuffer = GetPassport(lLocalUserInfo);
                Byte[] lErrorObjBuffer = null;
                Byte[] lResultBuffer = null;
                try
                {
                }
                finally
                {
                    SetPassport(lLocalUserInfo, lPassportBuffer);
                    AErrorObj = CCommonOperation.DeserializeErrorObj(lErrorObjBuffer);
                }
            }
            return lResult;
        }
    }
}
