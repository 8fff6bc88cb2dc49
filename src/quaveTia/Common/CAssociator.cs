/*
 * Holds one user's session data (login flag, passport bytes and verification code) on top of the
 * login name, password, user ID, role and helper container that come from CBaseUserInfo. The
 * constructor chosen sets the user type: LocalUser for the parameterless one and Associator for
 * the two others.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class CAssociator : CBaseUserInfo,IUserInfo
    {
        private bool m_IsLogined = false;    
        private byte[] m_PassportData;

        //如果当前是最小化登录（即只验证通行证）,需要动态赋值验证码
        //当登陆最小系统的时候才赋值；
        private string m_Verify_Code = "";

        public bool IsLogined
        {
            get { return this.m_IsLogined; }
            set { this.m_IsLogined = value; }
        }

        public byte[] Passport
        {
            get { return this.m_PassportData; }
            set { this.m_PassportData= value; }
        }

        public string Verify_Code
        {
            get { return this.m_Verify_Code; }
            set { this.m_Verify_Code = value; }
        }

        /// <summary>
        /// Gives the user a new helper container of its own. Login name, password and role keep the
        /// values CBaseUserInfo starts them with.
        /// </summary>
        public CAssociator()
        {
            m_HelperContainer = new CHelperContainer();
            m_UserType = ESysUserType.LocalUser;
            List<string> ARoles = new List<string>();
            ARoles.Add(EAppMode.Client.ToString());//默认角色修改为客户端角色
        }


        /// <summary>
        /// Shares the caller's helper container instead of creating one. The user ID is not set
        /// here, so use the overload below when it is known.
        /// </summary>
        public CAssociator(string ALoginName, string APassword,IAppRole AppRole, CHelperContainer AHelperContainer)
        {
            this.m_LoginName = ALoginName;
            this.m_Password = APassword;
            this.m_AppRole = AppRole;
            this.m_UserType = ESysUserType.Associator;
            this.m_HelperContainer = AHelperContainer;
        }

        public CAssociator(string ALoginName, string AUserID, string APassword, IAppRole AppRole, CHelperContainer AHelperContainer)
        {
            this.m_LoginName = ALoginName;
            this.m_Password = APassword;
            this.m_UserID = AUserID;
            this.m_UserType = ESysUserType.Associator;
            this.m_HelperContainer = AHelperContainer;
            this.m_AppRole = AppRole;
        }

        


    }
}
