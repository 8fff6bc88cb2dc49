/*
 * Manages the machines defined for accounts, held as CAccountMac items in a local table keyed by
 * rid. GetList serves an account's machines from the loaded items and loads them from
 * CAccountMacService only when it finds none; FillData loads a given table without asking the
 * service. Rows loaded either way are accepted at once, so they do not count as pending changes.
 * CreateMachine builds new items with local RID, SN and MachineID, and UpdateID copies identifiers
 * from a row returned after saving back into the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common.Data;
using quaveTia.Common;


namespace Albelia.Common.Client
{
    /// <summary>
    /// 机器
    /// </summary>
    public class CAccountMacManager : CBaseManagerTemplateEx<CAccountMac>
    {
        /// <summary>
        /// Set only by the one-argument constructor; GetList needs it.
        /// </summary>
        private CAccountMacService m_Svc;

        public CAccountMacManager()
        {
        }

        public CAccountMacManager(ISysConfigRole ASysConfigRole)
            : base("T_User_MachineDefine", ASysConfigRole)
        {
            m_Svc = new CAccountMacService(ASysConfigRole);
        }

        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_rid, typeof(long));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_sn, typeof(long));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_account_code, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_machine_id, typeof(string));
            m_DataTable.Columns.Add(CEntityLoader.NameSpace.m_machine_code, typeof(string));

            DataColumn[] PrimaryKeys = new DataColumn[1];
            PrimaryKeys[0] = m_DataTable.Columns[CEntityLoader.NameSpace.m_rid];
            m_DataTable.PrimaryKey = PrimaryKeys;
        }

        /// <summary>
        /// Both RID and SN come from GetNewID here, and MachineID is the RID as text, e.g. RID 42
        /// gives "42". AccountCode and MachineCode are left to the caller.
        /// </summary>
        protected override CAccountMac CreateCtrlItem()
        {
            CAccountMac AccountMachine = new CAccountMac(m_SysConfigRole);
            this.NewItem(AccountMachine);
            AccountMachine.RID = GetNewID(CEntityLoader.NameSpace.m_rid);
            AccountMachine.SN = GetNewID(CEntityLoader.NameSpace.m_sn);
            AccountMachine.MachineID = AccountMachine.RID.ToString();
            AddItem(AccountMachine);

            return AccountMachine;
        }

        public CAccountMac CreateMachine()
        {
            return this.CreateCtrlItem();
        }
       

        public bool RemoveMachine(CAccountMac AMachine)
        {
            return this.Delete(AMachine);
        }

        /// <summary>
        /// Every row is added as a new item with no check for an RID already loaded, and each row
        /// keeps its own SN.
        /// </summary>
        public void FillData(DataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                CAccountMac Machine = null;

                foreach (System.Data.DataRow Row in ATable.Rows)
                {
                    Machine = new CAccountMac(m_SysConfigRole); 
                    this.NewItem(Machine);
                    Machine.RowToObject(Row);
                    this.AddItem(Machine);
                    this.AcceptChanges(Machine);
                }
            }
        }

        public void Refresh()
        {
            this.m_DataTable.Clear();
        }

        /// <summary>
        /// The service is asked only when AList is still empty after the local scan, so a list
        /// passed in with items already in it never triggers a load.
        /// </summary>
        public void GetList(CAccountDefine Account, ref CAccountMacList AList)
        {
            foreach (CAccountMac Machine in this)
            {
                if (CCommonOperation.StringEquals(Machine.AccountCode, Account.AccountCode))
                {
                    AList.Add(Machine);
                }
            }

            if (AList.Count == 0)
            {
                //本地没有，服务端查
                ExDataTable Table = m_Svc.Select(Account.AccountCode); 
                if (Table != null && Table.Rows.Count > 0)
                {
                    CAccountMac Machine = null;

                    foreach (DataRow Row in Table.Rows)
                    {
                        Machine = new CAccountMac(m_SysConfigRole); 
                        this.NewItem(Machine);
                        Machine.RowToObject(Row);
                        // Unlike FillData, this replaces the loaded row's SN with a local one.
                        Machine.SN = GetNewID(CEntityLoader.NameSpace.m_sn);
                        this.AddItem(Machine);
                        AList.Add(Machine);
                        // Each loaded row is accepted on its own, leaving other pending rows as they are.
                        this.AcceptChanges(Machine);
                    }
                }
            }
        }

        /// <summary>
        /// Quotes in the code are doubled for the filter, and a null code becomes an empty string.
        /// Returns the first match from the inherited Find, or null when there is none.
        /// </summary>
        public CAccountMac FindByCode(string ACode)
        {
            CAccountMac Result = null;
            string filterExpression = string.Format("{0} = '{1}'",
                CEntityLoader.NameSpace.m_machine_code, ACode == null ? null : ACode.Replace("'", "''"));
            List<CAccountMac> Machines = this.Find(filterExpression);
            if( Machines != null && Machines.Count > 0)
            {
                Result = Machines[0];
            }

            return Result;
        }
        

        public ExDataTable GetSchema()
        {
            return this.m_DataTable.CustomClone();
        }

        /// <summary>
        /// Only RID, AccountCode (from ParentID) and MachineID (from ID) are taken from the
        /// returned row.
        /// </summary>
        protected override void UpdateID(CAccountMac AObject, DataRow ARow)
        {
            AObject.RID = ExConvert.ToInt64(ARow[CEntityLoader.NameSpace.m_NewRID]);
            AObject.AccountCode = ARow[CEntityLoader.NameSpace.m_ParentID].ToString();
            AObject.MachineID = ARow[CEntityLoader.NameSpace.m_ID].ToString();
            AcceptChanges(AObject);
        }
    }
}
