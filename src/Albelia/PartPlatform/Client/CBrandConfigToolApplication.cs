/*
 * Implements a COM-visible client application registered as the brand tool of the part platform.
 * Login hands the credential check to CLoginViewManager.DoExecLogin with the configured role and
 * the general user type. When that succeeds, it keeps the returned user info, builds the part
 * platform from it and creates the brand provider from the role's application role.
 * BrandAppProvider just returns that provider, so it is null until a login succeeds.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.PartPlatform.Client;
using quaveTia.Common.Attribute;

namespace Albelia.PartPlatform.Client
{
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [CApplicationAttribute(EAppType.Client, "BrandTool")]
    [CPlatformAttribute(EPlatformType.PartPlatform)]
    public class CBrandConfigToolApplication : CBasePartApplication, IBrandApplication
    {
        #region 变量声明
        /// <summary>
        /// Stays null until Login succeeds, and a failed login does not assign it.
        /// </summary>
        CBrandAppProvider m_BrandAppProvider = null;
        #endregion

        #region 接口属性
        public IBrandAppProvider BrandAppProvider
        {
            get
            {
                return m_BrandAppProvider;
            }
        }
        #endregion

        #region 构造函数及初始化
        public CBrandConfigToolApplication()
        {
            // GetType returns the runtime type, so a subclass passes its own type to Init.
            Init(this.GetType());
        }
        #endregion

        #region 接口方法
        /// <summary>
        /// 登录
        /// </summary>
        public override bool Login(string sKey)
        {
            bool bIsOk = false;
            IErrorMsg tabErrorMessage = null;
            IUserInfo tabUserInfo = null;
            Byte[] bytServerEncryptMsg = null;
            bool bIsExistEncryptMsg = false;
            // The user info and the two encrypted-message values are passed by reference so the
            // call can fill them, and sKey is forwarded unchanged.
            bIsOk = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.General, ref tabUserInfo, false, ref bytServerEncryptMsg, ref bIsExistEncryptMsg, sKey);
            if (bIsOk)
            {
                m_UserInfo = tabUserInfo;
                m_PartPlatform = new CPartPlatform(m_UserInfo);
                // Created last, after the platform, from the AppRole of the same role that was
                // used to log in.
                m_BrandAppProvider = new CBrandAppProvider(m_SysConfigRole.AppRole);
            }
            else
            {
                ErrorTransact(tabErrorMessage);
            }

            return bIsOk;
        }

        /// <summary>
        /// 登录返回
        /// </summary>
        public void LoginCallBack(bool AIsOk, DataTable AServerMessage)
        {
            if (AIsOk == true)
            {
                // FromDBToLan2_1 selects the English welcome text, and any other language type
                // selects the other text.
                if (m_SysConfigRole.LanguageType == enumConvertFlag.FromDBToLan2_1)
                {
                    CCommonOperation.mthCustomConvert("Welcome Come in Contoso Software !", m_SysConfigRole.LanguageType);
                }
                else
                {
                    CCommonOperation.mthCustomConvert("欢迎使用康托索软件", m_SysConfigRole.LanguageType);
                }
            }
        }
        #endregion
    }
}
