/*
 * Manages user groups: it inserts, updates, deletes and lists user-group rows, and links groups to
 * users and roles through two relation managers. Most public service methods follow one pattern:
 * open the system-data bracket from ASysData, work inside a using block on DataSvc, pass
 * exceptions to ErrorTransact, and write EndTransactSystemData's result back to ASysData in
 * finally. InitService creates both relation managers with the same user info, role config and
 * data access object, and initialises the CBatchCommitManager. The Find helpers create a relation
 * manager lazily if it is absent. As a batch-commit master, it lists the two managers as children,
 * and BatchSaveEntry hands itself and the user-relation manager to the batch manager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

// ReSharper disable once CheckNamespace
namespace Albelia.Common.Services
{
    public class CUserGroupDBManager : CBaseDBManager, IGroupManagerService, IGroupQueryService, IBatchCommitMaster
    {
        /// <summary>
        /// Batch helper driving master-detail saves; Init gives it the data service in InitService.
        /// </summary>
        private CBatchCommitManager m_BatchCommitManager;
        /// <summary>
        /// Relation managers for group–role and group–user links. They are null until InitService
        /// or a Find helper creates them, and they are returned as batch-commit children.
        /// </summary>
        private CGroupRoleRelationDBManager m_RoleManager;
        private CGroupUserRelationDBManager m_UserManager;

        public CUserGroupDBManager()
        {
            m_BatchCommitManager = new CBatchCommitManager();
        }

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
        {
            base.InitService(AUserInfo, ASysConfigRole,ADataSvc);    
            // Both children get the same ADataSvc, so their work goes through the same data access
            // object as this manager.
            m_RoleManager = new CGroupRoleRelationDBManager();
            m_RoleManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);

            m_UserManager = new CGroupUserRelationDBManager();
            m_UserManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);

            m_BatchCommitManager.Init(ADataSvc);
        }

        /// <summary>
        /// Returns the role-relation manager, creating and initialising it from this instance's
        /// stored user info, config and data service if it does not exist yet.
        /// </summary>
        private CGroupRoleRelationDBManager FindGroupRoleRelSvc()
        {
            if (m_RoleManager == null)
            {
                m_RoleManager = new CGroupRoleRelationDBManager();
                m_RoleManager.InitService(this.m_UserInfo, this.m_SysConfigRole, this.DataSvc);
            }
            return m_RoleManager;
        }

        /// <summary>
        /// Lazy counterpart of FindGroupRoleRelSvc for the group–user relation manager.
        /// </summary>
        private CGroupUserRelationDBManager FindGroupUserRelSvc()
        {
            if (m_UserManager == null)
            {
                m_UserManager = new CGroupUserRelationDBManager();
                m_UserManager.InitService(this.m_UserInfo, this.m_SysConfigRole, this.DataSvc);
            }
            return m_UserManager;
        }

        /// <summary>
        /// Inserts every row of the serialized table inside one transaction, then replaces AData
        /// with a serialized map of old RID, new RID and generated group code. Each row draws a
        /// group code from the UserGroupCode sequence, and a row whose code does not parse to a
        /// positive long is skipped. On success the transaction commits; otherwise AData becomes
        /// null and RollBack runs. If CheckMethodParameters fails, AData is left as it was and
        /// false is returned.
        /// </summary>
        public bool BatchAddToDB(ref byte[] AData)
        {   
            bool ret = false;
            ExDataTable ndt = null; // 存放返回的新生成的RID
            if (CheckMethodParameters(AData))
            {
                ExDataTable table = ExDataTable.SetData(AData);
                if (table != null && table.Rows.Count > 0)
                {
                    // The NewIDFieldDefine schema supplies the m_OldRID, m_NewRID and m_ID columns
                    // filled in below.
                    ndt = GetNewIDSchema("NewIDFieldDefine");
                    IDataParameter[] aFields = null;
                    // The transaction opens only when there are rows. For an empty table ret stays
                    // false and the rollback branch below still runs.
                    DataSvc.BeginTrans();

                    foreach (DataRow row in table.Rows)
                    {
                        long ID = 0;
                        string groupCode = DataSvc.MakeSequence(UserSequenceDefine.UserGroupCode);
                        // TryParse leaves ID at 0 when the sequence value is empty or not numeric,
                        // so that row is skipped.
                        long.TryParse(groupCode, out ID);
                        if (ID > 0)
                        {
                            // The generated code is written into the row before GetInsertFields,
                            // so it is among the inserted values.
                            row[TUserGroup.UserGroupCode] = ID;

                            aFields = DataSvc.GetInsertFields(TUserGroup.TableName, row);

                            // Breaking here keeps ret from the previous row. After earlier
                            // successful rows that leads to a commit; on the first row it is false
                            // and leads to a rollback.
                            if (aFields.Length <= 0)
                                break;

                            ret = DataSvc.Insert(TUserGroup.TableName, aFields) > 0;
                            if (!ret)
                                break;

                            DataRow newRow = ndt.NewRow();
                            newRow["m_OldRID"] = row[TUserGroup.RID];
                            newRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TUserGroup.TableName);
                            newRow["m_ID"] = ID;
                            ndt.Rows.Add(newRow);
     
                            
                        }
                    }
                    // AcceptChanges marks the mapping rows unchanged before they are serialized
                    // into AData.
                    ndt.AcceptChanges();
                }

                // ret reflects the last row processed, which decides between commit and rollback.
                if (ret)
                {
                    DataSvc.CommitAndReserveService();
                    if (ndt != null && ndt.Rows.Count > 0)
                        AData = ndt.Vdata;
                    else
                        AData = null;
                }
                else
                {
                    AData = null;
                    RollBack(null);
                }
            }

            return ret;
        }
        /// <summary>
        /// Returns one organ's groups serialized as Vdata, or null when Select reports no rows or
        /// gives no table.
        /// </summary>
        private byte[] QueryUserGroupByOrganFromDB(string AOrganCode)
        {
            byte[] vdata = null;
            string selectCondition = String.Format("({0} = ?) ", TUserGroup.OrganCode);
            IDataParameter[] aParams = null;
            DataSvc.CreateDBParameters(1, out aParams);
            aParams[0].Value = AOrganCode;

            ExDataTable qdt = null;
            const string fields = "*";
            bool ret = DataSvc.Select(TUserGroup.TableName, fields, selectCondition, out qdt, aParams) > 0;
            if (ret && qdt != null)
            {
                vdata = qdt.Vdata;
            }
            return vdata;
        }

        /// <summary>
        /// Runs the master-detail batch save through BatchSaveEntry, with AData passed by ref to
        /// the batch manager. ret is true whenever BatchSaveEntry returns without throwing; other
        /// failures show up only through err and ASysData.
        /// </summary>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                BatchSaveEntry(ref AData, ref err);
                ret = true;
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }
            return ret;

        }

        /// <summary>
        /// Adds each deserialized row through the group–user relation manager, stopping at the
        /// first failure. Returns false when AData fails the parameter check, holds no rows, or any
        /// Add fails. The table name is set to the user-group table before the rows are passed on.
        /// </summary>
        public bool AddUser(byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable data = ExDataTable.SetData(AData);

                        if (data != null && data.Rows.Count > 0)
                        {
                            data.TableName = TUserGroup.TableName;
                            CGroupUserRelationDBManager funcSvc = FindGroupUserRelSvc();
                            if (funcSvc != null)
                            {
                                foreach (DataRow row in data.Rows)
                                {
                                    ret = funcSvc.Add(row);
                                    if (!ret)
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }
            return ret;
        }

        /// <summary>
        /// Mirror of AddUser that calls the relation manager's Remove for each row and stops at the
        /// first failure.
        /// </summary>
        public bool RemoveUser(byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable data = ExDataTable.SetData(AData);

                        if (data != null && data.Rows.Count > 0)
                        {
                            data.TableName = TUserGroup.TableName;
                            CGroupUserRelationDBManager funcSvc = FindGroupUserRelSvc();
                            if (funcSvc != null)
                            {
                                foreach (DataRow row in data.Rows)
                                {

                                    ret = funcSvc.Remove(row);
                                    if (!ret)
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }
            return ret;
        }

        /// <summary>
        /// Adds group–role links row by row through the role-relation manager, in the same shape as
        /// AddUser.
        /// </summary>
        public bool AddRole(byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable data = ExDataTable.SetData(AData);

                        if (data != null && data.Rows.Count > 0)
                        {
                            data.TableName = TUserGroup.TableName;
                            CGroupRoleRelationDBManager funcSvc = FindGroupRoleRelSvc();
                            if (funcSvc != null)
                            {
                                foreach (DataRow row in data.Rows)
                                {

                                    ret = funcSvc.Add(row);
                                    if (!ret)
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }
            return ret;
        }

        /// <summary>
        /// Removes group–role links row by row, stopping at the first Remove that returns false.
        /// </summary>
        public bool RemoveRole(byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable data = ExDataTable.SetData(AData);

                        if (data != null && data.Rows.Count > 0)
                        {
                            data.TableName = TUserGroup.TableName;
                            CGroupRoleRelationDBManager funcSvc = FindGroupRoleRelSvc();
                            if (funcSvc != null)
                            {
                                foreach (DataRow row in data.Rows)
                                {

                                    ret = funcSvc.Remove(row);
                                    if (!ret)
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }
            return ret;
        }

        /// <summary>
        /// Wraps BatchAddToDB in the system-data bracket. On success AData is replaced by the
        /// serialized RID and group-code mapping.
        /// </summary>
        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    ret = BatchAddToDB(ref AData);
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }

            return ret;
        }

        /// <summary>
        /// Deletes groups by RID through the base class's BatchRemoveFormDB overload that takes the
        /// key column, not through this class's batch-commit overload.
        /// </summary>
        public bool Remove(byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable data = ExDataTable.SetData(AData);
                        if (data != null && data.Rows.Count > 0)
                        {
                            data.TableName = TUserGroup.TableName;
                            ret = base.BatchRemoveFormDB(data, TUserGroup.RID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }
            return ret;
        }

        /// <summary>
        /// Updates groups by RID through the base class's BatchSaveToDB overload that takes the key
        /// column.
        /// </summary>
        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable data = ExDataTable.SetData(AData);

                        if (data != null && data.Rows.Count > 0)
                        {
                            data.TableName = TUserGroup.TableName;
                            ret = base.BatchSaveToDB(data, TUserGroup.RID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }
            return ret;
        }

        /// <summary>
        /// Returns one organ's groups serialized, or null on no rows or on a caught exception.
        /// </summary>
        public byte[] Select(string AOrganCode, ref byte[] ASysData)
        {
            byte[] vdata = null;

            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    vdata = QueryUserGroupByOrganFromDB(AOrganCode);
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }

            return vdata;
        }

        /// <summary>
        /// Returns the whole user-group table from base.LoadFormDB serialized, or null if no table
        /// comes back.
        /// </summary>
        public byte[] Load(ref byte[] ASysData)
        {
            byte[] vdata = null;

            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    ExDataTable dt = base.LoadFormDB(TUserGroup.TableName);
                    if (dt != null)
                        vdata = dt.Vdata;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }

            return vdata;
        }

        /// <summary>
        /// Reads m_UserManager directly, so it relies on InitService having created it.
        /// </summary>
        public byte[] QueryGroupByUser(string AOrganCode, string AUserCode, ref byte[] ASysData)
        {
            byte[] vdata = null;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    ExDataTable dt = m_UserManager.QueryUserGroupByUser(AOrganCode, AUserCode);
                    if (dt != null)
                        vdata = dt.Vdata;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }

            return vdata;
        }

        /// <summary>
        /// Reads m_RoleManager directly, so it likewise relies on InitService having run.
        /// </summary>
        public byte[] QueryGroupByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData)
        {
            byte[] vdata = null;
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    ExDataTable dt = m_RoleManager.QueryUserGroupByRole(AOrganCode, ARoleCode);
                    if (dt != null)
                        vdata = dt.Vdata;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }

            return vdata;
        }

        #region IBatchCOmmit 成员

        /// <summary>
        /// Batch-commit insert. It works like the byte-array overload but opens no transaction. A
        /// sequence value that parses to 0 stops the whole batch with false instead of skipping the
        /// row. Insert fields come from ExDataTable.GetInsertField, so ATable must be an
        /// ExDataTable, and NewIDTable must have m_OldRID, m_NewRID and m_ID columns.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable,ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            IDataParameter[] aFields = null;
          
            foreach (DataRow row in ATable.Rows)
            {
                long ID = 0;
                string groupCode = DataSvc.MakeSequence(UserSequenceDefine.UserGroupCode);
                long.TryParse(groupCode, out ID);
                if (ID == 0)
                {
                    ret = false;
                    break;
                }
              
                row[TUserGroup.UserGroupCode] = ID;

                aFields = ((ExDataTable)ATable).GetInsertField(row, TUserGroup.RID);

                if (aFields.Length > 0)
                {
                    ret = DataSvc.Insert(TUserGroup.TableName, aFields) > 0;
                    if (!ret)
                        break;

                    DataRow newRow = NewIDTable.NewRow();
                    newRow["m_OldRID"] = row[TUserGroup.RID];
                    newRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TUserGroup.TableName);
                    newRow["m_ID"] = ID;
                    NewIDTable.Rows.Add(newRow);
                }
            }

            return ret;
        }

        /// <summary>
        /// Deletes groups by the Original RID so rows already marked Deleted can still be read.
        /// Returns false for an empty table or at the first delete that affects no rows.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            string filter = String.Format("{0} = ?", TUserGroup.RID);
            IDataParameter[] aParams = null;
            DataSvc.CreateDBParameters(1, out aParams);

            long rid;
            foreach (DataRow row in ATable.Rows)
            {
                rid = ExConvert.ToInt64(row[TUserGroup.RID, DataRowVersion.Original]);
                aParams[0].Value = rid;
                ret = DataSvc.Delete(TUserGroup.TableName, filter, aParams) > 0;
                if (!ret)
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Updates each group row with only its modified fields, keyed by RID. Rows with no changes
        /// are skipped, so a table with no changes returns false.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable,  ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            string filter = String.Format("{0} = ?", TUserGroup.RID);
            IDataParameter[] aParams = null;
            DataSvc.CreateDBParameters(1, out aParams);

            IDataParameter[] aFields = null;
            long rid;

            foreach (DataRow row in ATable.Rows)
            {
                rid = ExConvert.ToInt64(row[TUserGroup.RID]);
                aParams[0].Value = rid;

                aFields = ((ExDataTable)ATable).GetModifiedField(row, rid);

                if (aFields.Length > 0)
                {
                    ret = DataSvc.Update(TUserGroup.TableName, filter, aFields, aParams) > 0;
                    if (!ret)
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Children come back user manager first, then role manager. Either entry is null if
        /// neither InitService nor a Find helper has created it.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            List<IBatchCommitChild> childs = new List<IBatchCommitChild>();
            childs.Add(m_UserManager);
            childs.Add(m_RoleManager);
            return childs;
        }

        /// <summary>
        /// Hands this master and the user-relation manager to the batch manager. The using block
        /// disposes DataSvc when that call returns or throws.
        /// </summary>
        public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            using (IDataAccess devSvc = this.DataSvc)
            {
                m_BatchCommitManager.BatchSaveEntry(this, m_UserManager, ref AData, ref AErrorObj);
            }
        }

        #endregion

        /// <summary>
        /// Explicit IService implementation that forwards to the base class's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
