/*
 * Static cache of the account table saved locally for each application. Initialize must run first
 * to read the file into m_LicensesTable. Lookups then filter its rows by user type and turn each
 * row into a CLoginInfo. A lock on m_Object guards loading and filtering, while GetLicensesTable
 * returns the shared table without taking the lock. Before Initialize, or when the read yields
 * null, every lookup finds nothing.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 本机保存的登录帐号（&lt;AppPath&gt;\Data\&lt;App&gt;_UserData.dat）的查询
    /// </summary>
    public static class CLoginUserHelper
    {
        private static readonly object m_Object = new object();
        /// <summary>
        /// Shared by all callers and replaced as a whole on each Initialize.
        /// </summary>
        private static ExDataTable m_LicensesTable;

        /// <summary>
        /// 读取角色所属应用保存的帐号表
        /// </summary>
        public static void Initialize(ISysConfigRole ASysConfigRole, CHelperContainer AHelperContainer)
        {
            lock (m_Object)
            {
                IAppRole vAppRole = ASysConfigRole.AppRole;
                // The folder comes from the role's AppName, RegisterKey and AppConfigKeyPath; for
                // example, AppName "Foo" reads Data\Foo_UserData.dat under that folder.
                string vRootPath = AHelperContainer.SoftPathManger.GetAppPath(vAppRole.AppName, vAppRole.RegisterKey, vAppRole.AppConfigKeyPath);
                string vFilePath = Path.Combine(vRootPath, string.Format("Data\\{0}_UserData.dat", vAppRole.AppName));
                m_LicensesTable = CUserLicensesManager.ReadVerifyCode(vFilePath);
            }
        }

        public static ExDataTable GetLicensesTable()
        {
            return m_LicensesTable;
        }

        /// <summary>
        /// 该用户类型保存的全部帐号；没有时返回 false
        /// </summary>
        public static bool FindAllLoginName(ESysUserType AUserType, out List<CLoginInfo> ALoginInfoList)
        {
            ALoginInfoList = new List<CLoginInfo>();
            lock (m_Object)
            {
                if (m_LicensesTable != null)
                {
                    // The enum is cast to int so the filter compares numbers; for example, a user
                    // type of 2 gives the filter "m_usertype = 2".
                    foreach (DataRow vRow in m_LicensesTable.Select(string.Format("{0} = {1}", "m_usertype", (int)AUserType)))
                    {
                        ALoginInfoList.Add(RowToLoginInfo(vRow));
                    }
                }
            }
            // The list is empty rather than null when nothing matches.
            return ALoginInfoList.Count > 0;
        }

        /// <summary>
        /// 该用户类型的默认帐号；没有时返回 false
        /// </summary>
        public static bool FindDefaultLoginName(ref CLoginInfo ALoginInfo, ESysUserType AUserType, bool AIsLocalLogin)
        {
            List<CLoginInfo> vList;
            // The return value is not needed, because an empty list simply leaves the loop below
            // with nothing to check.
            FindAllLoginName(AUserType, out vList);
            foreach (CLoginInfo vInfo in vList)
            {
                // The first account marked as default wins; any later defaults are not looked at.
                if (vInfo.IsDefault)
                {
                    // The fields are copied into the caller's ALoginInfo, which is passed by ref.
                    ALoginInfo.LoginName = vInfo.LoginName;
                    ALoginInfo.Password = vInfo.Password;
                    ALoginInfo.VerifyCode = vInfo.VerifyCode;
                    ALoginInfo.IsDefault = true;
                    return true;
                }
            }
            return false;
        }

        private static CLoginInfo RowToLoginInfo(DataRow ARow)
        {
            CLoginInfo vInfo = new CLoginInfo();
            // A DBNull column becomes an empty string through ToString.
            vInfo.LoginName = ARow["m_loginname"].ToString();
            vInfo.Password = ARow["m_password"].ToString();
            vInfo.VerifyCode = ARow["m_verify_code"].ToString();
            vInfo.IsDefault = ExConvert.ToBoolean(ARow["m_isdefault"]);
            return vInfo;
        }
    }
}
