/*****
 * 用户产品(关系)产品管理器
 * *****/
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Windows.Forms;

namespace Albelia.Common.Client
{
    /// <summary>
    /// Caches CAccountApp objects in the inherited m_DataTable and asks CAccountAppService only
    /// when the cache has no rows for an account. It drives CAppMacManager directly in Refresh and
    /// CancelEdit, while the device-info manager is registered as a child manager.
    /// </summary>
    public class CAccountAppManager : CBaseManagerTemplateEx<CAccountApp>
    {
        /// <summary>
        /// Set only by the three-argument constructor. With the parameterless one it stays null, so
        /// QueryAccountProduct and FindBindMac need the full constructor.
        /// </summary>
        private CAccountAppService m_Svc;

        /// <summary>
        /// Not registered as a child manager, so Refresh and CancelEdit below reach it explicitly.
        /// </summary>
        private CAppMacManager m_AppMacManager;

        /// <summary>
        /// Passed into every CAccountApp built here, and also appended as a child manager of this
        /// one.
        /// </summary>
        private CUserDeviceInfoManager m_UserDeviceManager;

        /// <summary>
        /// Leaves all three fields null, so the methods that use them require the other
        /// constructor.
        /// </summary>
        public CAccountAppManager()
        {
        }

        public CAccountAppManager(ISysConfigRole ASysConfigRole, CAppMacManager AppMacManager,
            CUserDeviceInfoManager AUserDeviceInfoManager)
            : base("T_User_Application", ASysConfigRole)
        {
            m_AppMacManager = AppMacManager;
            m_UserDeviceManager = AUserDeviceInfoManager;
            AppendChildManager(AUserDeviceInfoManager);

            m_Svc = new CAccountAppService(ASysConfigRole);
        }

        protected override void CreateSchema()
        {
            // Rows are cleared before columns so the schema can be rebuilt from scratch each time
            // this runs.
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_rid, typeof(long));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_sn, typeof(long));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_user_app_id, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_account_code, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_app_id, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_usedegree, typeof(int));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_verifymode, typeof(int));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_verifycode, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_isactivate, typeof(bool));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_begin_date, typeof(DateTime));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_end_date, typeof(DateTime));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_availability_mode, typeof(int));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_usefullife, typeof(int));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_isbindmac, typeof(bool));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_machine_id, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_machine_code, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_used_amount, typeof(long));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_activate_brand, typeof(byte[]));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_group_policy, typeof(byte[]));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_certificate_policy, typeof(byte[]));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_certificate, typeof(byte[]));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_signature, typeof(byte[]));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_is_download, typeof(bool));

            // Keying on rid alone means the DataTable rejects a second row with an RID it already
            // holds.
            DataColumn[] PrimaryKeys = new DataColumn[1];
            PrimaryKeys[0] = m_DataTable.Columns[CEntityLoader.NameSpace.m_rid];
            m_DataTable.PrimaryKey = PrimaryKeys;
        }

        /// <summary>
        /// The order matters: NewItem first, then local RID and SN, then AddItem. RID comes from
        /// GetNewID but SN from GetSn, and UserAppID is the RID as text, e.g. RID 1005 gives
        /// "1005". AccountCode and AppID are left for the caller.
        /// </summary>
        protected override CAccountApp CreateCtrlItem()
        {
            CAccountApp AccountApp = new CAccountApp(m_SysConfigRole, m_UserDeviceManager, m_Svc);
            base.NewItem(AccountApp);
            AccountApp.RID = GetNewID(CEntityLoader.NameSpace.m_rid);
            AccountApp.SN = GetSn(CEntityLoader.NameSpace.m_sn);
            AccountApp.UserAppID = AccountApp.RID.ToString();
            base.AddItem(AccountApp);

            return AccountApp;
        }


        #region CreateUserApp

        /// <summary>
        /// Only the account code is copied from the definition; AppID and the other fields are not
        /// set here.
        /// </summary>
        public CAccountApp AddUserApp(CAccountDefine AAccountDefine)
        {
            CAccountApp AccountApp = CreateCtrlItem();
            AccountApp.AccountCode = AAccountDefine.AccountCode;

            return AccountApp;
        }

        /// <summary>
        /// Looks the item up by the account's code and AccountApp.AppID rather than by reference.
        /// It returns false without deleting anything when no cached row matches.
        /// </summary>
        public bool DeleteApp(CAccountDefine AAccountDefine, CAccountApp AccountApp)
        {
            bool Result = false;
            CAccountApp App = Find(AAccountDefine.AccountCode, AccountApp.AppID);
            if (App != null)
            {
                Result = this.Delete(App);
            }

            return Result;
        }

        /// <summary>
        /// The second value is compared with the app_id column, whatever the parameter name says.
        /// Single quotes are doubled for the Select expression, so account O'Neil and app A1 give
        /// (… = 'O''Neil') and (… = 'A1'), and a null becomes an empty quoted string. Only the
        /// first matching row is turned into an object.
        /// </summary>
        private CAccountApp Find(string AccountCode, string AUserAppID)
        {
            CAccountApp Result = null;

            string filterExpression = string.Format("({0} = '{1}') and ({2} = '{3}')",
                CEntityLoader.NameSpace.m_account_code, AccountCode == null ? null : AccountCode.Replace("'", "''"),
                CEntityLoader.NameSpace.m_app_id, AUserAppID == null ? null : AUserAppID.Replace("'", "''"));
            System.Data.DataRow[] Rows = m_DataTable.Select(filterExpression);
            if (Rows.Length > 0)
            {
                Result = GetObject(Rows[0]);
            }

            return Result;
        }

        /// <summary>
        /// Clears the cached rows here and in the app-machine manager, so the next
        /// QueryAccountProduct call goes to the service.
        /// </summary>
        public void Refresh()
        {
            this.m_DataTable.Clear();
            m_AppMacManager.Refresh();
        }


        /// <summary>
        /// Appends to AList without clearing it. The service is queried only when no cached row has
        /// this account code; if even one is cached, only cached rows are returned.
        /// </summary>
        public void QueryAccountProduct(CAccountDefine Account, ref CAccountAppList AList)
        {
            CAccountApp Product = null;

            string AccountCode = Account.AccountCode;
            string filterExpression = string.Format("{0} = '{1}'",
                CEntityLoader.NameSpace.m_account_code, AccountCode == null ? null : AccountCode.Replace("'", "''"));
            DataRow[] Rows = m_DataTable.Select(filterExpression);
            if (Rows.Length == 0)
            {
                ExDataTable Table = m_Svc.Select(Account.AccountCode);
                FillData(Table, ref AList);
            }
            else
            {
                foreach (DataRow Row in Rows)
                {
                    Product = GetObject(Row);
                    AList.Add(Product);
                }
            }
        }

        /// <summary>
        /// For each incoming row, this reuses the object that Find returns for the row's account
        /// code and user_app_id value, or else builds a new one. Either way the object is appended
        /// to AList.
        /// </summary>
        public void FillData(DataTable ATable, ref CAccountAppList AList)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                CAccountApp Product = null;

                string AccountCode;
                string UserAppID;

                foreach (DataRow Row in ATable.Rows)
                {
                    AccountCode = Row[CEntityLoader.NameSpace.m_account_code].ToString();
                    UserAppID = Row[CEntityLoader.NameSpace.m_user_app_id].ToString();
                    Product = Find(AccountCode, UserAppID);

                    if (Product == null)
                    {
                        Product = new CAccountApp(m_SysConfigRole, m_UserDeviceManager, m_Svc);
                        NewItem(Product);
                        Product.RowToObject(Row);
                        // The row's own SN is replaced with a locally generated one.
                        Product.SN = GetSn(CEntityLoader.NameSpace.m_sn);
                        AddItem(Product);
                        // Accepting right after AddItem marks the loaded row as unchanged, so it
                        // is not treated as a pending addition.
                        AcceptChanges(Product);
                    }
                    AList.Add(Product);
                }
            }
        }

        /// <summary>
        /// Cancels each item's edits first, then the manager's own, then the app-machine manager's.
        /// </summary>
        public override void CancelEdit()
        {
            foreach (CAccountApp AccountApp in this)
            {
                AccountApp.CancelEdit();
            }
            base.CancelEdit();
            m_AppMacManager.CancelEdit();
        }

        #endregion

        /// <summary>
        /// The returned row carries the new RID in NewRID, the account code in ParentID and the
        /// user-app ID in ID. These overwrite the local values, and the object is then accepted as
        /// unchanged.
        /// </summary>
        protected override void UpdateID(CAccountApp AObject, DataRow ARow)
        {
            AObject.RID = ExConvert.ToInt64(ARow[CEntityLoader.NameSpace.m_NewRID]);
            AObject.AccountCode = ARow[CEntityLoader.NameSpace.m_ParentID].ToString();
            AObject.UserAppID = ARow[CEntityLoader.NameSpace.m_ID].ToString();
            AcceptChanges(AObject);
        }

        /// <summary>
        /// Goes straight to the service without consulting the local cache.
        /// </summary>
        public DataTable FindBindMac(string AppID,string AMachineCode)
        {
            return m_Svc.FindBindMac(AppID,AMachineCode);
        }     
    }
}
