/*
 * Holds license data for users: T_UserInfo tables, module tables and catalog IDs in three
 * hashtables, and copies fields from the first T_UserInfo row into the IUserInfo passed in. It
 * also keeps a table of saved logins (name, user type, password, verify code, default flag), which
 * is read from and written to a file as Vdata bytes. Lookups build DataTable.Select filters, with
 * string values passed through EscapeFilterValue. The class itself takes no locks;
 * CUserLicensesManager calls a single instance under one lock.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

namespace quaveTia.Client.Common
{
    internal class CUserLicensesController : CBaseClientManager
    {
        /// <summary>
        /// Columns are defined in CreateLicensesTable; ReadVerifyCode refills the table from file
        /// bytes, and WriteVerifyCode and SetDefaultUser save it back.
        /// </summary>
        private ExDataTable m_VerifyCodeList;

        /// <summary>
        /// Keys are mixed: the path overload of SetUserLicensesInfo keys by the IUserInfo object,
        /// which CheckModule reads, while the dataset overload keys by AppName, which GetModuleInfo
        /// reads.
        /// </summary>
        private System.Collections.Hashtable m_UserModuleList = new System.Collections.Hashtable();
        /// <summary>
        /// Keyed by the IUserInfo object; the value is that user's T_UserInfo table, read by
        /// GetUserEmployeeCode.
        /// </summary>
        private System.Collections.Hashtable m_LicensesList = new System.Collections.Hashtable();
        /// <summary>
        /// Maps login name to catalog ID; the first ID stored for a login name is kept.
        /// </summary>
        private System.Collections.Hashtable m_CatalogIDList = new System.Collections.Hashtable();

        public CUserLicensesController()
        {
            CreateLicensesTable();
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside a quoted Select literal: O'Neil becomes
        /// O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeFilterValue(string AValue)
        {
            return AValue == null ? string.Empty : AValue.Replace("'", "''");
        }

        /// <summary>
        /// Column order matters because WriteVerifyCode adds rows by position in this order.
        /// </summary>
        private void CreateLicensesTable()
        {
            m_VerifyCodeList = new ExDataTable();
            m_VerifyCodeList.Columns.Add("m_loginname", typeof(string));
            m_VerifyCodeList.Columns.Add("m_usertype", typeof(int));
            m_VerifyCodeList.Columns.Add("m_password", typeof(string));
            m_VerifyCodeList.Columns.Add("m_verify_code", typeof(string));
            m_VerifyCodeList.Columns.Add("m_isdefault", typeof(bool));
        }

        public void SetUserLicensesInfo(IUserInfo AUserInfo, string ALicPath)
        {
            ALicPath = CCommonOperation.CheckString(ALicPath);
            if (!ALicPath.Equals(string.Empty) && File.Exists(ALicPath))
            {
                ExDataSet aExDataSet = new ExDataSet();
                aExDataSet.ReadXml(ALicPath, System.Data.XmlReadMode.ReadSchema);

                DataTable aUserInfoTable = aExDataSet.Tables["T_UserInfo"];
                if (aUserInfoTable != null && aUserInfoTable.Rows.Count > 0)
                {
                    // Hashtable.Add throws if this user object already has an entry; unlike the
                    // dataset overload, this one does not check Contains first.
                    m_LicensesList.Add(AUserInfo, aUserInfoTable);

                    DataRow UserInfoRow = aUserInfoTable.Rows[0];
                    AUserInfo.UserID = UserInfoRow["m_userid"].ToString();
                    AUserInfo.AccountCode = UserInfoRow["m_accountcode"].ToString();
                    AUserInfo.AppID = UserInfoRow["m_appid"].ToString();
                    AUserInfo.IsLogined = true;
                    AUserInfo.LoginName = UserInfoRow["m_loginname"].ToString();
                    AUserInfo.Machine_ID = UserInfoRow["m_machineid"].ToString();
                    String roleValue = UserInfoRow["m_role"].ToString();
                    // Roles are split on semicolons and empty pieces are kept: "admin;user;" gives
                    // "admin", "user" and "".
                    string[] roleValueArr = roleValue.Split(new Char[] { ';' });
                    List<string> roleList = new List<string>();

                    foreach (string val in roleValueArr)
                    {
                        roleList.Add(val);
                    }

                    AUserInfo.Role = new CUserRole(AUserInfo.UserID, roleList, m_HelperContainer);
                    AUserInfo.UserName = UserInfoRow["m_username_cn"].ToString();
                    AUserInfo.UserName_EN = UserInfoRow["m_username_en"].ToString();
                    // This overload does not set Password or record a catalog ID; the dataset
                    // overload does both.
                    AUserInfo.Verify_Code = UserInfoRow["m_verify_code"].ToString();

                    DataTable aModuleInfoTable = (DataTable)aExDataSet.Tables["T_ModuleInfo"];
                    if (aModuleInfoTable != null && aModuleInfoTable.Rows.Count > 0)
                    {
                        // Keyed by the user object, which is the key CheckModule looks up.
                        m_UserModuleList.Add(AUserInfo, aModuleInfoTable);
                    }
                }
            }
        }

        public void SetUserLicensesInfo(IUserInfo AUserInfo, byte[] ALicData)
        {
            if (ALicData != null)
            {
                ExDataSet aExDataSet = new ExDataSet();
                // The bytes are assigned to Vdata and handled by the dataset overload; null data
                // is ignored.
                aExDataSet.Vdata = ALicData;
                SetUserLicensesInfo(AUserInfo, aExDataSet);
            }
        }

        public string GetUserEmployeeCode(IUserInfo AUserInfo)
        {
            string UserEmployeeCode = string.Empty;
            if (m_LicensesList.Contains(AUserInfo))
            {
                DataTable aUserInfoTable = (DataTable)m_LicensesList[AUserInfo];
                if (aUserInfoTable != null && aUserInfoTable.Rows.Count > 0)
                {
                    DataRow UserInfoRow = aUserInfoTable.Rows[0];
                    // The employee-code column is optional; without it an empty string is
                    // returned.
                    if (aUserInfoTable.Columns.Contains("m_employee_code"))
                    {
                        UserEmployeeCode = UserInfoRow["m_employee_code"].ToString();
                    }
                }
            }

            return UserEmployeeCode;
        }

        public void SetUserLicensesInfo(IUserInfo AUserInfo, ExDataSet ALicData)
        {
            if (ALicData != null)
            {
                ExDataSet aExDataSet = ALicData as ExDataSet;
                DataTable aUserInfoTable = aExDataSet.Tables["T_UserInfo"];

                if (aUserInfoTable != null && aUserInfoTable.Rows.Count > 0)
                {
                    // The Contains check lets the same user be set again without Add throwing; the
                    // first table stored is kept.
                    if (!m_LicensesList.Contains(AUserInfo))
                    {
                        m_LicensesList.Add(AUserInfo, aUserInfoTable);
                    }

                    DataRow UserInfoRow = aUserInfoTable.Rows[0];
                    AUserInfo.UserID = UserInfoRow["m_userid"].ToString();
                    AUserInfo.Password = UserInfoRow["m_password"].ToString();
                    AUserInfo.AccountCode = UserInfoRow["m_accountcode"].ToString();
                    AUserInfo.AppID = UserInfoRow["m_appid"].ToString();
                    AUserInfo.IsLogined = true;
                    AUserInfo.LoginName = UserInfoRow["m_loginname"].ToString();
                    AUserInfo.Machine_ID = UserInfoRow["m_machineid"].ToString();
                    String roleValue = UserInfoRow["m_role"].ToString();
                    string[] roleValueArr = roleValue.Split(new Char[] { ';' });
                    List<string> roleList = new List<string>();

                    foreach (string val in roleValueArr)
                    {
                        roleList.Add(val);
                    }

                    AUserInfo.Role = new CUserRole(AUserInfo.UserID, roleList, m_HelperContainer);
                    AUserInfo.UserName = UserInfoRow["m_username_cn"].ToString();
                    AUserInfo.UserName_EN = UserInfoRow["m_username_en"].ToString();

                    // Only the first catalog ID seen for a login name is recorded; later licenses
                    // for that name leave it unchanged.
                    if (!m_CatalogIDList.Contains(AUserInfo.LoginName))
                    {
                        string CatalogID = UserInfoRow["m_catalog_id"].ToString();
                        m_CatalogIDList.Add(AUserInfo.LoginName, CatalogID);
                    }

                    AUserInfo.Verify_Code = UserInfoRow["m_verify_code"].ToString();

                    // Keyed by AppName, so only the first license loaded for an application fills
                    // its module table.
                    if (!m_UserModuleList.Contains(AUserInfo.AppName))
                    {
                        DataTable aModuleInfoTable = (DataTable)aExDataSet.Tables["T_ModuleInfo"];
                        if (aModuleInfoTable != null && aModuleInfoTable.Rows.Count > 0)
                        {
                            // Works on a copy so the ModuleObject column added by SetModuleInfo
                            // does not change the caller's license dataset.
                            DataTable aNewModuleInfoTable = aModuleInfoTable.Copy();
                            SetModuleInfo(AUserInfo.AppName, aNewModuleInfoTable);
                            m_UserModuleList.Add(AUserInfo.AppName, aNewModuleInfoTable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the ModuleObject column when absent and stores in each row a CModuleInfo built from
        /// that row; it returns the last one built, or null for an empty table.
        /// </summary>
        private CModuleInfo SetModuleInfo(string AppName, DataTable ATable)
        {
            CModuleInfo aModuleInfo = null;
            object[] Params = new object[] { ATable };
            if (CCommonOperation.CheckMethodParameters(Params))
            {
                if (!ATable.Columns.Contains("ModuleObject"))
                {
                    ATable.Columns.Add(ModuleTableFieldDefine.ModuleObject, typeof(object));
                }

                foreach (DataRow DR in ATable.Rows)
                {
                    aModuleInfo = new CModuleInfo();
                    aModuleInfo.RowToObject(DR);
                    DR[ModuleTableFieldDefine.ModuleObject] = aModuleInfo;
                    // Marks the row unchanged after the object is stored in it.
                    DR.AcceptChanges();
                }
            }

            return aModuleInfo;
        }

        public CModuleInfo GetModuleInfo(string AppName, string AModuleName)
        {
            CModuleInfo aModuleInfo = null;
            if (m_UserModuleList.Contains(AppName))
            {
                ExDataTable aDataTable = (ExDataTable)m_UserModuleList[AppName];
                // Matches the module name against the ModuleTableFieldDefine.NameEn column; the
                // first matching row's stored CModuleInfo is returned, otherwise null.
                string FilterValue = string.Format("{0} = '{1}'", ModuleTableFieldDefine.NameEn, EscapeFilterValue(AModuleName));

                DataRow[] aDataRows = aDataTable.Select(FilterValue);
                if (aDataRows.Length > 0)
                {
                    aModuleInfo = (CModuleInfo)aDataRows[0][ModuleTableFieldDefine.ModuleObject];
                }
            }

            return aModuleInfo;
        }

        public bool CheckModule(IUserInfo AUserInfo, string AModuleName)
        {
            bool IsOk = false;
            DataRow[] aDataRows = null;

            if (m_UserModuleList.Contains(AUserInfo))
            {
                DataTable aDataTable = (DataTable)m_UserModuleList[AUserInfo];
                // All three must match: for account A01, app 7 and module Sales the filter is
                // (m_Account_Code = 'A01') and (m_AppID = '7') and (m_ModuleName = 'Sales').
                aDataRows = aDataTable.Select(string.Format("({0} = '{1}') and ({2} = '{3}') and ({4} = '{5}')"
                                                            , "m_Account_Code", EscapeFilterValue(AUserInfo.AccountCode), "m_AppID", EscapeFilterValue(AUserInfo.AppID), "m_ModuleName", EscapeFilterValue(AModuleName)));
                if (aDataRows.Length > 0)
                {
                    IsOk = true;
                }
            }

            return IsOk;
        }

        private DataTable GetUserLicensesInfo(IUserInfo AUserInfo)
        {
            return (DataTable)m_LicensesList[AUserInfo];
        }

        private bool ClientVerifyModule(IUserInfo AUserInfo, DataRow AModuleData)
        {
            bool IsOk = false;
            return IsOk;
        }

        public ExDataTable ReadVerifyCode(string AFilePath)
        {
            try
            {
                // Cleared first, so a missing file yields an empty table rather than leftover
                // rows.
                m_VerifyCodeList.Clear();
                if (File.Exists(AFilePath))
                {
                    using (FileStream aFS = new FileStream(AFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        byte[] aByte = new byte[aFS.Length];
                        aFS.Read(aByte, 0, (int)aFS.Length);
                        m_VerifyCodeList.Vdata = aByte;

                        // Adds the default-flag column when the loaded bytes do not contain it.
                        if (!m_VerifyCodeList.Columns.Contains("m_isdefault"))
                        {
                            m_VerifyCodeList.Columns.Add("m_isdefault", typeof(bool));
                        }

                        aFS.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the error is passed to ErrorTransact and the table is returned in its
                // current state.
                ErrorTransact(ex.Message);
            }

            return m_VerifyCodeList;
        }

        public void WriteVerifyCode(IUserInfo AUserInfo, string AFilePath)
        {
            string aDirPath = Path.GetDirectoryName(AFilePath);
            try
            {
                ExDataTable aDataTable = m_VerifyCodeList;
                if (aDataTable != null)
                {
                    // An existing row for the same login name and user type is updated in place
                    // with the new verify code and password.
                    DataRow[] aDataRows = aDataTable.Select(string.Format("({0} = '{1}') and ({2} = {3})"
                                                                        , "m_loginname", EscapeFilterValue(AUserInfo.LoginName)
                                                                        , "m_usertype", ((int)AUserInfo.UserType).ToString()));
                    if (aDataRows.Length > 0)
                    {
                        DataRow aDataRow = aDataRows[0];
                        aDataRow["m_verify_code"] = AUserInfo.Verify_Code;
                        aDataRow["m_password"] = AUserInfo.Password;
                    }
                    else
                    {
                        // A new row becomes the default only if no row of that user type is
                        // already marked default: the first user of type 1 saved gets true, the
                        // second gets false.
                        aDataRows = aDataTable.Select(string.Format("({0} = {1}) and ({2} = true)", "m_usertype", (int)AUserInfo.UserType, "m_isdefault"));

                        bool IsDefault = false;
                        if (aDataRows.Length == 0)
                        {
                            IsDefault = true;
                        }

                        // Values follow the column order from CreateLicensesTable.
                        aDataTable.Rows.Add(AUserInfo.LoginName, AUserInfo.UserType, AUserInfo.Password, AUserInfo.Verify_Code, IsDefault);
                    }
                }
                else
                {
                    CreateLicensesTable();
                    aDataTable.Rows.Add(AUserInfo.LoginName, AUserInfo.UserType, AUserInfo.Password, AUserInfo.Verify_Code, true);
                }

                aDataTable.AcceptChanges();

                byte[] aByte = aDataTable.Vdata;

                if (!Directory.Exists(aDirPath))
                {
                    Directory.CreateDirectory(aDirPath);
                }

                // The file is deleted first because OpenOrCreate does not truncate, so a shorter
                // write would otherwise leave old bytes at the end.
                if (File.Exists(AFilePath))
                {
                    File.Delete(AFilePath);
                }

                using (FileStream aFS = new FileStream(AFilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.Write))
                {
                    aFS.Write(aByte, 0, aByte.Length);
                    aFS.Flush();
                    aFS.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex.Message);
            }
        }

        /// <summary>
        /// Searches only the in-memory table, so ReadVerifyCode must have loaded the file first; it
        /// returns the first row matching login name and user type.
        /// </summary>
        public bool FindUserVerifyCode(string ALoginName, ESysUserType AUserType, out CLoginInfo ALoginInfo)
        {
            bool IsOk = false;
            ALoginInfo = null;

            DataRow[] aDataRows = m_VerifyCodeList.Select(string.Format("({0} = '{1}') and ({2} = {3})"
                                                                        , "m_loginname", EscapeFilterValue(ALoginName)
                                                                        , "m_usertype", (int)AUserType));
            if (aDataRows.Length > 0)
            {
                DataRow aDataRow = aDataRows[0];

                ALoginInfo = new CLoginInfo();
                ALoginInfo.LoginName = aDataRow["m_loginname"].ToString();
                ALoginInfo.Password = aDataRow["m_password"].ToString();
                ALoginInfo.VerifyCode = aDataRow["m_verify_code"].ToString();

                IsOk = true;
            }

            return IsOk;
        }

        /// <summary>
        /// Returns the license catalog ID for the login name, otherwise the 32-character machine
        /// ID, and the fixed fallback value when either is empty; a stored empty ID goes straight
        /// to the fallback, without the machine ID.
        /// </summary>
        public string GetUserCatalogID(string ALoginName)
        {
            string result = string.Empty;
            if (m_CatalogIDList.Contains(ALoginName))
            {
                result = (string)m_CatalogIDList[ALoginName];
            }
            else
            {
                result = CCommonOperation.GetMachineID32();
            }

            if (string.IsNullOrEmpty(result))
            {
                result = "E09B5812-3354-4ee8-A72C-D41C83F9B576";
            }
            return result;
        }

        private string GetVerifyFilePath(IAppRole AppRole)
        {
            string DirPath = m_HelperContainer.SoftPathManger.GetAppPath(AppRole.AppName, AppRole.RegisterKey, AppRole.AppConfigKeyPath);
            // For AppName Foo the file is <application path>\Data\Foo_UserData.dat.
            string aFilePath = Path.Combine(DirPath, string.Format(@"Data\{0}_UserData.dat", AppRole.AppName));
            return aFilePath;
        }

        public void SetDefaultUser(IAppRole AppRole, ESysUserType AUserType, string ALoginName)
        {
            string FilePath = GetVerifyFilePath(AppRole);

            string aDirPath = Path.GetDirectoryName(FilePath);
            // ReadVerifyCode refills m_VerifyCodeList and returns that same table, so this edit
            // also changes the in-memory list.
            ExDataTable VerifyCodeList = ReadVerifyCode(FilePath);
            try
            {
                if (VerifyCodeList != null)
                {
                    DataRow[] aDataRows = VerifyCodeList.Select(string.Format("({0} = '{1}')"
                                                                        , "m_usertype", (int)AUserType));
                    if (aDataRows.Length > 0)
                    {
                        foreach (DataRow aDataRow in aDataRows)
                        {
                            string aLoginName = aDataRow["m_loginname"].ToString();

                            // Among rows of the given user type, only the row whose name matches
                            // by SameText is marked default; all others are cleared.
                            if (CCommonOperation.SameText(aLoginName, ALoginName))
                            {
                                aDataRow["m_isdefault"] = true;
                            }
                            else
                            {
                                aDataRow["m_isdefault"] = false;
                            }
                        }
                    }

                    // The file is rewritten even when no row has this user type.
                    VerifyCodeList.AcceptChanges();

                    byte[] aByte = VerifyCodeList.Vdata;

                    if (!Directory.Exists(aDirPath))
                    {
                        Directory.CreateDirectory(aDirPath);
                    }

                    if (File.Exists(FilePath))
                    {
                        File.Delete(FilePath);
                    }

                    using (FileStream aFS = new FileStream(FilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.Write))
                    {
                        aFS.Write(aByte, 0, aByte.Length);
                        aFS.Flush();
                        aFS.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex.Message);
            }
        }
    }
}
