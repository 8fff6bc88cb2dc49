/*****
 * 软件注册码
 * *****/
using System.Data;
using quaveTia.Common.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// Holds CAppMac items that link a user-app ID to a machine ID with a state and an activation
    /// flag. They are loaded through CAccountAppMacService one user-app at a time.
    /// </summary>
    public class CAppMacManager : CBaseManagerTemplateEx<CAppMac>
    {
        /// <summary>
        /// Null when the parameterless constructor is used; QueryAppMac needs it.
        /// </summary>
        private CAccountAppMacService m_Svc;

        public CAppMacManager()
        {
        }

        public CAppMacManager(ISysConfigRole ASysConfigRole)
            : base("T_User_MachineList", ASysConfigRole)
        {
            m_Svc = new CAccountAppMacService(ASysConfigRole);
        }

        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();

            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_rid, typeof(long));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_sn, typeof(long));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_user_app_id, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_machine_id, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_state, typeof(int));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_isactivate, typeof(bool));

            // Making rid the primary key is what lets QueryAppMac look rows up with Rows.Find.
            DataColumn[] PrimaryKeys = new DataColumn[1];
            PrimaryKeys[0] = m_DataTable.Columns[CEntityLoader.NameSpace.m_rid];
            m_DataTable.PrimaryKey = PrimaryKeys;
        }

        /// <summary>
        /// Rows whose RID already maps to a loaded item via Find(RID) are skipped, so refilling
        /// with the same table adds nothing. New rows keep their own SN and are accepted as
        /// unchanged.
        /// </summary>
        public void FillData(DataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                CAppMac AppMac = null;
                long RID;

                foreach (System.Data.DataRow Row in ATable.Rows)
                {
                    RID = ExConvert.ToInt64(Row[CEntityLoader.NameSpace.m_rid]);
                    AppMac = Find(RID);
                    if (AppMac == null)
                    {
                        AppMac = new CAppMac(m_SysConfigRole); 
                        this.NewItem(AppMac);
                        AppMac.RowToObject(Row);
                        this.AddItem(AppMac);
                        this.AcceptChanges(AppMac);
                    }
                }
            }
        }

        /// <summary>
        /// Sets only RID and SN, both from GetNewID; the caller must set UserAppID and MachineID.
        /// </summary>
        protected override CAppMac CreateCtrlItem()
        {
            CAppMac AppMac = new CAppMac(m_SysConfigRole);
            NewItem(AppMac);
            AppMac.RID = GetNewID(CEntityLoader.NameSpace.m_rid);
            AppMac.SN = GetNewID(CEntityLoader.NameSpace.m_sn);
            AddItem(AppMac);

            return AppMac;
        }

        /// <summary>
        /// 对用户进行授权，产生了一个授权书
        /// </summary>
        public CAppMac AddMac()
        {
            return this.CreateCtrlItem();
        }

        /// <summary>
        /// Matches on account code, app ID and machine ID together. Returns false and deletes
        /// nothing when no item matches.
        /// </summary>
        public bool DeleteMac(CAccountDefine AccountDefine, CAppDefine AppDefine, CAccountMac AMachine)
        {
            bool Result = false;
            CAppMac AppMac = Find(AccountDefine.AccountCode, AppDefine.AppID, AMachine.MachineID); 
            if (AppMac != null)
            {
                Result = this.Delete(AppMac);
            }

            return Result;
        }

        /// <summary>
        /// Clears only this table; CAccountAppManager.Refresh calls it alongside clearing its own.
        /// </summary>
        public void Refresh()
        {
            this.m_DataTable.Clear();
        }


        /// <summary>
        /// Appends the matching loaded items first. The service is queried only if AList is still
        /// empty afterwards, so a non-empty list passed in skips the load.
        /// </summary>
        public void QueryAppMac(CAccountApp AccountApp, ref CAppMacList AList)
        {
            foreach (CAppMac Product in this)
            {
                if (CCommonOperation.StringEquals(Product.UserAppID, AccountApp.UserAppID))
                {
                    AList.Add(Product);
                }
            }

            if (AList.Count == 0)
            {
                //本地没有，服务端查
                ExDataTable Table = m_Svc.Select(AccountApp.UserAppID); 
                if (Table != null && Table.Rows.Count > 0)
                {
                    long RID;
                    CAppMac AppMac = null;

                    foreach (DataRow Row in Table.Rows)
                    {
                        RID = ExConvert.ToInt64(Row[CEntityLoader.NameSpace.m_rid]);
                        // A row already in the table with this RID is reused instead of added
                        // again, and it is still appended to AList.
                        AppMac = GetObject(m_DataTable.Rows.Find(RID));
                        if (AppMac == null)
                        {
                            AppMac = new CAppMac(m_SysConfigRole);
                            NewItem(AppMac);
                            AppMac.RowToObject(Row);
                            // New rows get a local SN in place of the loaded one.
                            AppMac.SN = GetNewID(CEntityLoader.NameSpace.m_sn);
                            this.AddItem(AppMac);
                            this.AcceptChanges(AppMac);
                        }
                        AList.Add(AppMac);
                    }
                }
            }
        }
      

        /// <summary>
        /// Copies RID from NewRID and UserAppID from ParentID; MachineID is left as it was.
        /// </summary>
        protected override void UpdateID(CAppMac AObject, DataRow ARow)
        {
            AObject.RID = ExConvert.ToInt64(ARow[CEntityLoader.NameSpace.m_NewRID]);
            AObject.UserAppID = ARow[CEntityLoader.NameSpace.m_ParentID].ToString();
            AcceptChanges(AObject);
        }
    }
}
