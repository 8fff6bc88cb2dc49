/*
 * Manages sub-accounts, which are rows of T_Base_UserAccount whose parent code points at another
 * account, using the same schema and item setup as CAccountManager. It shares the app,
 * machine-list and account-app managers handed in by the parent manager and keeps its own
 * CAccountManagerService. A parent's children come from items already held when any match, and
 * otherwise from the service. AddChildAccount and AddAccountMachine post single rows directly,
 * while BatchSave sends all pending changes.
 */
using System;
using System.Collections;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;

namespace Albelia.Common.Client
{
    public class CChildAccountManager : CBaseManagerTemplateEx<CAccountDefine>
    {
        private CAccountManagerService m_Svc = null;
        private CAssociatorGradeManager m_AssGradeManager = null;
        private CAppDefineManager m_AppManager = null;
        private CAccountAppManager m_AccountAppManager = null;
        private CAccountMacManager m_AccountMacManager = null;
        private CAppMacManager m_AppMacManager = null;
        /// <summary>
        /// Has the same keys as in CAccountManager except T_UserActivateBrands and Child, so
        /// CAccountDefine items built here get a table without those entries.
        /// </summary>
        private Hashtable m_ManagerTable = new Hashtable();

        /// <summary>
        /// Leaves the service and every sub-manager null; only the six-argument constructor gives a
        /// working instance.
        /// </summary>
        public CChildAccountManager()
        {
            
        }

        public CChildAccountManager(ISysConfigRole ASysConfigRole,
            CAssociatorGradeManager AAssGradeManager, CAppDefineManager AAppManager,
            CAppMacManager AppMacManager, CAccountAppManager AccountAppManager,
            CAccountMacManager AccountMacManager)
            : base("T_Base_UserAccount", ASysConfigRole)
        {
            this.m_AssGradeManager = AAssGradeManager;
            this.m_AppManager = AAppManager;
            this.m_AppMacManager = AppMacManager;
            this.m_AccountAppManager = AccountAppManager;
            this.m_AccountMacManager = AccountMacManager;
            // Only the account-app manager is registered as a child manager here.
            this.AppendChildManager(m_AccountAppManager);
            m_Svc = new CAccountManagerService(ASysConfigRole);
            m_ManagerTable.Add("T_Base_AppDefine", this.m_AppManager);
            m_ManagerTable.Add("T_Associator_Grade", AAssGradeManager);
            m_ManagerTable.Add("T_User_MachineDefine", this.m_AccountMacManager);
            m_ManagerTable.Add("T_User_MachineList", this.m_AppMacManager);
            m_ManagerTable.Add("T_User_Application", this.m_AccountAppManager);
        }

        /// <summary>
        /// Builds the same columns and m_rid primary key as CAccountManager's schema; clearing
        /// first makes repeated calls yield exactly this set.
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();

            m_DataTable.TableName = "T_Base_UserAccount";

            m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_sn", typeof(Int64));
            m_DataTable.Columns.Add("m_user_id", typeof(string));
            m_DataTable.Columns.Add("m_parent_code", typeof(string));
            m_DataTable.Columns.Add("m_account_code", typeof(string));
            m_DataTable.Columns.Add("m_login_name", typeof(string));
            m_DataTable.Columns.Add("m_server_id", typeof(Int32));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_password", typeof(string));
            m_DataTable.Columns.Add("m_name_cn", typeof(string));
            m_DataTable.Columns.Add("m_name_en", typeof(string));
            m_DataTable.Columns.Add("m_address", typeof(string));
            m_DataTable.Columns.Add("m_fax", typeof(string));
            m_DataTable.Columns.Add("m_telephone", typeof(string));
            m_DataTable.Columns.Add("m_mobilephone", typeof(string));
            m_DataTable.Columns.Add("m_linkmen", typeof(string));
            m_DataTable.Columns.Add("m_email", typeof(string));
            m_DataTable.Columns.Add("m_url", typeof(string));
            m_DataTable.Columns.Add("m_remark", typeof(string));
            m_DataTable.Columns.Add("m_usertype", typeof(int));
            m_DataTable.Columns.Add("m_user_group", typeof(int));
            m_DataTable.Columns.Add("m_grade_id", typeof(string));
            m_DataTable.Columns.Add("m_biz_associator_type", typeof(int));
            m_DataTable.Columns.Add("m_part_associator_type", typeof(int));
            m_DataTable.Columns.Add("m_status", typeof(int));
            m_DataTable.Columns.Add("m_isactivate", typeof(bool));
            m_DataTable.Columns.Add("m_begin_date", typeof(DateTime));
            m_DataTable.Columns.Add("m_end_date", typeof(DateTime));
            m_DataTable.Columns.Add("m_is_webuser", typeof(bool));
            m_DataTable.Columns.Add("m_is_debug", typeof(bool));
            m_DataTable.Columns.Add("m_area_id", typeof(Int32));
            m_DataTable.Columns.Add("m_city_id", typeof(Int32));
            m_DataTable.Columns.Add("m_zone_code", typeof(string));
            m_DataTable.Columns.Add("m_web_area", typeof(string));
            m_DataTable.Columns.Add("m_user_sort", typeof(string));
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
        }

        /// <summary>
        /// NewItem comes before the property setup and AddItem after it. RID and SN both come from
        /// GetNewID. AccountCode starts as the RID's text until a save returns the server's m_ID.
        /// The first grade in m_AssGradeManager is the default when any exist.
        /// </summary>
        protected override CAccountDefine CreateCtrlItem()
        {
            CAccountDefine accountCtrl = new CAccountDefine(this.m_SysConfigRole, m_Svc, m_ManagerTable);
            this.NewItem(accountCtrl);
            accountCtrl.RID = this.GetNewID("m_rid");
            accountCtrl.SN = this.GetNewID("m_sn");
            accountCtrl.AccountCode = accountCtrl.RID.ToString();
            accountCtrl.Password = m_HelperContainer.SecurityManager.EncryStringByMD5(DefaultPassword.Value, EncodeMode.MODE64);
            accountCtrl.LoginName = string.Empty;
            accountCtrl.LoginServerID = 1;
            if (this.m_AssGradeManager.Count > 0)
            {
                accountCtrl.GradID = this.m_AssGradeManager[0].GradeID;
            }
            this.AddItem(accountCtrl);

            return accountCtrl;
        }

        public CAccountDefine Create()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// Returns early, without UpdateID or AcceptChanges, when the service rejects the change
        /// set. On success, each returned row updates its item, and then AcceptChanges is called
        /// for the whole manager.
        /// </summary>
        public void BatchSave()
        {
            byte[] upData = GetChanges();
            if (!m_Svc.Save(ref upData)) return;
            UpdateID(upData);
            AcceptChanges();
        }

        /// <summary>
        /// Writes the server's m_ID and m_NewRID into the item and accepts it; unlike
        /// CAccountManager, this method fires no callback.
        /// </summary>
        protected override void UpdateID(CAccountDefine AObject, DataRow ARow)
        {
            AObject.AccountCode = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            this.AcceptChanges(AObject);
        }

        /// <summary>
        /// Marks the manager unloaded, clears the table rows, and refreshes each held item plus the
        /// app and machine managers. These managers are the instances shared with CAccountManager,
        /// so its copies are refreshed too.
        /// </summary>
        public void Refresh()
        {
            this.m_IsLoaded = false;
            this.m_DataTable.Clear();
            foreach (CAccountDefine AccountDefine in this)
            {
                AccountDefine.Refresh();
            }
            this.m_AccountAppManager.Refresh();
            this.m_AccountMacManager.Refresh();
        }

        /// <summary>
        /// Fills AList with the children of AParent, creating the list if it is null and clearing
        /// it otherwise. Held items whose ParentAccountCode equals AParent.AccountCode under
        /// CCommonOperation.StringEquals are used first, and LoadChildAccount is called only when
        /// none match. As a result, every call for a parent with no children goes back to the
        /// service.
        /// </summary>
        public void Load(CAccountDefine AParent, ref CAccountList AList)
        {
            if (AList == null)
            {
                AList = new CAccountList();
            }
            else
            {
                AList.Clear();
            }
            foreach (CAccountDefine A in this)
            {
                if (CCommonOperation.StringEquals(AParent.AccountCode, A.ParentAccountCode))
                {
                    AList.Add(A);
                }
            }

            if (AList.Count == 0)
            {
                ExDataTable dtResult = m_Svc.LoadChildAccount(AParent.AccountCode);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    CAccountDefine accountCtrl = null;
                    foreach (DataRowView rowView in dtResult.DefaultView)
                    {
                        // A row whose m_rid is already held reuses that item, so repeated loads
                        // never add a second item with the same primary key.
                        long lRID = ExConvert.ToInt64(rowView["m_rid"]);
                        accountCtrl = this.Find(lRID);
                        if (accountCtrl == null)
                        {
                            accountCtrl = new CAccountDefine(this.m_SysConfigRole, m_Svc, m_ManagerTable);
                            this.NewItem(accountCtrl);
                            accountCtrl.RowToObject(rowView.Row);
                            // New items get SN from the table's GetNewID and are accepted, so
                            // BatchSave does not send them again.
                            accountCtrl.SN = m_DataTable.GetNewID("m_sn");
                            this.AddItem(accountCtrl);
                            this.AcceptChanges(accountCtrl);
                        }
                        AList.Add(accountCtrl);
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the items first, then the base template, then the shared app and machine
        /// managers.
        /// </summary>
        public override void CancelEdit()
        {
            foreach (CAccountDefine A in this)
            {
                A.CancelEdit();
            }
            base.CancelEdit();
            m_AccountAppManager.CancelEdit();
            m_AccountMacManager.CancelEdit();
        }

        /// <summary>
        /// AccountDefine is the parent: the posted row takes its AccountCode as m_parent_code and
        /// copies its grade, activation and state, along with the default password string. When the
        /// reply holds a row, a local item is built from m_NewRID and m_ID, with its login name set
        /// to that code and IsWebUser set to false, and then accepted. Null is returned on failure
        /// or an empty reply.
        /// </summary>
        public CAccountDefine AddChildAccount(CAccountDefine AccountDefine)
        {
            CAccountDefine ResultAccount = null;
            // The posted row is built in a table returned by CustomClone rather than in
            // m_DataTable.
            ExDataTable APostData = m_DataTable.CustomClone();
            DataRow addDataRow = APostData.NewRow();
            addDataRow["m_parent_code"] = AccountDefine.AccountCode;
            addDataRow["m_grade_id"] = AccountDefine.GradID;   
            addDataRow["m_isactivate"] = AccountDefine.IsActivate;
            addDataRow["m_status"] = AccountDefine.State;
            addDataRow["m_password"] = m_HelperContainer.SecurityManager.EncryStringByMD5(DefaultPassword.Value, EncodeMode.MODE64);
            APostData.Rows.Add(addDataRow);
            byte[] upData = APostData.Delta;
            // The reply replaces upData only when the service added the child.
            if (m_Svc.AddChildAccount(ref upData) && upData != null)
            {
                ExDataTable NewRecord = new ExDataTable();
                NewRecord.Vdata = upData;
                if (NewRecord.Rows.Count > 0)
                {
                    DataRow dataRow = NewRecord.Rows[0];
                    CAccountDefine account = new CAccountDefine(m_SysConfigRole, m_Svc, m_ManagerTable);
                    this.NewItem(account);
                    account.RID = ExConvert.ToInt64(dataRow["m_NewRID"]);
                    account.SN = this.GetNewID("m_sn");
                    account.AccountCode = dataRow["m_ID"].ToString();
                    account.LoginName = account.AccountCode;
                    account.ParentAccountCode = AccountDefine.AccountCode;
                    account.GradID = AccountDefine.GradID;
                    // The child keeps the same password string that was posted.
                    account.Password = addDataRow["m_password"].ToString();
                    account.IsActivate = AccountDefine.IsActivate;
                    account.State = AccountDefine.State;
                    account.IsWebUser = false;
                    this.AddItem(account);
                    this.AcceptChanges(account);
                    ResultAccount = account;
                }
            }
            return ResultAccount;
        }

        /// <summary>
        /// Follows the same flow as CAccountManager.AddAccountMachine. One row is built from the
        /// machine manager's schema, and the first reply row, read through NewIDFieldDefine, gives
        /// RID (as Int32) and MachineID. On success the item is accepted even when there is no
        /// reply.
        /// </summary>
        public bool AddAccountMachine(CAccountMac AccountMac)
        { 
            ExDataTable APostData = m_AccountMacManager.GetSchema();
            DataRow addDataRow = APostData.NewRow();
            addDataRow["m_account_code"] = AccountMac.AccountCode;
            addDataRow["m_machine_code"] = AccountMac.MachineCode;
            addDataRow["m_rid"] = AccountMac.RID;
            addDataRow["m_machine_id"] = AccountMac.MachineID;
            APostData.Rows.Add(addDataRow);
            byte[] upData = APostData.Delta;
            bool result = m_Svc.AddAccountMachine(ref upData);
            if (result)
            {
                if (upData != null)
                {
                    ExDataTable newIDTable = this.GetNewIDSchema("NewIDFieldDefine");
                    newIDTable.Vdata = upData;
                    if (newIDTable.Rows.Count > 0)
                    {
                        DataRow row = newIDTable.Rows[0];
                        AccountMac.RID = ExConvert.ToInt32(row["m_NewRID"]);
                        AccountMac.MachineID = row["m_ID"].ToString();
                    }
                }
                AccountMac.AcceptChanges();
            }
            return result;
        }
    }
}
