/*
 * Provides a web client application through which an associator logs in with their own credentials
 * and queries account information. Login goes through UserManager.WebLogin with the associator
 * user type. The query saves the local user's passport, restores it in a finally block and
 * deserializes any returned error.
 */
using System;
using System.Data;
using quaveTia.Client.Common;
using Albelia.Common;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using System.Runtime.InteropServices;


namespace Albelia.PartPlatform.Client
{
    [CPlatformAttribute(EPlatformType.Application)]
    [ClassInterface(ClassInterfaceType.None)]
    [CApplicationAttribute(EAppType.WebClient, "QuariLio")]
    public class CQuariLio : CBaseApplication
    {
        public CQuariLio():
            base()
        {
            this.Init(this.GetType());
        }
        /// <summary>
        /// Logs in through WebLogin as ESysUserType.Associator with the caller's name and password.
        /// WebLogin writes its error directly into AErrorObj, so the caller receives the error
        /// object even though a failure is also raised through m_ErrorManager.
        /// </summary>
        public bool Login(String ALoginName, String APassword, String AVerifyCode, out IErrorMsg AErrorObj) 
        {
            Boolean lResult = false;
            AErrorObj = null;
            IUserInfo lServiceLoginInfo;
            Byte[] lLoginReplyBytes = null;
            lResult = UserManager.WebLogin(ALoginName, APassword, ESysUserType.Associator, m_SysConfigRole,
                out lServiceLoginInfo, null, out lLoginReplyBytes, out AErrorObj);
            if (lResult)
            {
                lServiceLoginInfo.IsLogined = lResult;
            }
            else
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(AErrorObj));
            }
            return lResult;
        }
        public void LoginCallBack(bool AIsOk, DataTable AServerMessage)
        { 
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
                    // Runs even if the try block throws, which puts the local user's passport back
                    // to the value read before the call.
                    SetPassport(lLocalUserInfo, lPassportBuffer);
                    AErrorObj = CCommonOperation.DeserializeErrorObj(lErrorObjBuffer);
                }
            }
            return lResult;
        }

    }
}
