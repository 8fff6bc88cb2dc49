/*
 * Verifies and changes the logged-in user's password through the remote IPswService, which is
 * fetched lazily and kept. CheckPsw compares the entered password with the one held on the local
 * user info. ChangePsw contacts the service only after that check passes, sending a one-row table
 * from GetUserData with the account and both passwords encrypted. Service calls exchange system
 * data by ref and route exceptions to ErrorTransact.
 */
using System;
using System.Data;
using System.Windows.Forms;


using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;


using Albelia.Common;


namespace TalbeRex
{
    /// <summary>
    /// 密码管理
    /// </summary>
    public class CPasswordManager : CBaseClientManager, IPasswordManagerV1
    {
        #region member

        private IPswService m_ManagerSvc;
        private Type MangerServiceType = typeof(IPswService);

        #endregion

        /// <summary>
        /// 密码管理
        /// </summary>
        /// <param name="ASysConfigRole">系统配置</param>
        public CPasswordManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {

        }

        private IPswService FindService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IPswService)GetServiceObject(MangerServiceType);
            }
            return m_ManagerSvc;
        }

        #region IPasswordManagerV1 成员

        /// <summary>
        /// 密码检查
        /// </summary>
        /// <param name="APsw"></param>
        /// <returns></returns>
        public bool CheckPsw(string APsw)
        {
            bool result= false;
            IUserInfo vUserInfo  = FindLocalUserInfo();
           // The password is encrypted and BASE64-encoded before the comparison, and so is the
           // password the login left on the user.
           string vPsw= m_HelperContainer.SecurityManager.EncryptString(APsw, EncodeMode.BASE64);
           // With no local user info the result is false and no message appears; a user who isn't
           // logged in gets an error message box and false.
           if (vUserInfo != null)
           {
               if (vUserInfo.IsLogined)
               {
                   result = CCommonOperation.SameText(vPsw, m_HelperContainer.SecurityManager.EncryptString(vUserInfo.Password, EncodeMode.BASE64));
               }
               else
               {
                   MessageBox.Show(this.GetLocalString("用户没有登录"), this.GetLocalString("系统提示"), MessageBoxButtons.OK, MessageBoxIcon.Error);
               }

           }
      
         return result;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="AOldPsw"></param>
        /// <param name="ANewPsw"></param>
        /// <returns></returns>
        public bool ChangePsw(string AOldPsw, string ANewPsw)
        {
            bool result = false;
            // A wrong old password, or a user who isn't logged in (which also triggers CheckPsw's
            // message box), stops here with false.
            if (CheckPsw(AOldPsw))
            {
                IPswService vSvc = FindService();
                if (vSvc != null)
                {
                    IUserInfo vUserInfo = FindLocalUserInfo();
                    if (vUserInfo != null)
                    {

                        IErrorMsg errInfo = GetErrorObj(ref m_ErrorObj);
                        byte[] vUserData = GetUserData(AOldPsw, ANewPsw);
                
                        byte[] vOldInfo = GetSysData(MangerServiceType);
                        try
                        {
                            // result stays false if the call throws; ErrorTransact receives the
                            // exception, and the system data is handed back in finally either way.
                            result = vSvc.ChangePsw(vUserData, ref vOldInfo);
                        }
                        catch (Exception e)
                        {
                            ErrorTransact(e, ref errInfo);
                        }
                        finally
                        {
                            TransactSysData(MangerServiceType, vOldInfo);
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 生成修改密码的数据
        /// </summary>
        /// <returns></returns>
        private byte[] GetUserData(string AOldPsw, string ANewPsw)
        {
            byte[] result = null;
            IUserInfo vUserInfo = FindLocalUserInfo();
            if (vUserInfo != null)
            {
                // A single-row table carrying the account code and the old and new passwords, each
                // encrypted and BASE64 encoded as in CheckPsw.
                ExDataTable vData = new ExDataTable();
                vData.Columns.Add(TUserInfoTable.AccountCode, typeof(string));     
                vData.Columns.Add("m_old_psw", typeof(string));
                vData.Columns.Add("m_new_psw", typeof(string));
                DataRow vRow = vData.NewRow();
                vData.Rows.Add(vRow);
                vRow["m_account_code"] =vUserInfo.AccountCode;
                vRow["m_old_psw"] = m_HelperContainer.SecurityManager.EncryptString(AOldPsw, EncodeMode.BASE64);
                vRow["m_new_psw"] = m_HelperContainer.SecurityManager.EncryptString(ANewPsw, EncodeMode.BASE64);

                // The row is accepted before Vdata packs the table into the bytes sent to the
                // service.
                vData.AcceptChanges();
                result = vData.Vdata;
            }
            // Null when there is no local user info; ChangePsw has already checked for it just
            // before calling.
            return result;
        }
    }
}
