/*
 * Reads and writes rows of the organ-role relation table. QueryOrganByRole selects relation rows
 * by role code. QueryRoleByOrgan runs a joined query that adds the role name and organ name to
 * each relation row of one organ. Both return the table as Vdata bytes inside a session wrapper
 * that rewrites ASysData. The batch-commit methods insert, delete and update relation rows one at
 * a time and stop at the first failure; inserts record old-to-new RID pairs. The public batch
 * entry points pass this instance to a CBatchCommitChildManager, which InitService sets up with
 * the table name and data access.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using System.Data;


namespace Albelia.Common.Services
{
    public class COrganRoleRelationSP : CBaseDBManager, IOrganRoleRelationQueryService, IService, IBatchCommitChild
    {
        /// <summary>
        /// Created in the constructor and bound in InitService; BatchAdd, BatchSave, BatchRemove
        /// and SetCommitData all go through it.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;

        public COrganRoleRelationSP()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Must follow base.InitService, because the manager is handed this.DataSvc as it
            // stands once the base is initialised.
            m_BatchCommitManager.Init(this.Name, this.DataSvc);
        }


        #region 方法接口

        #region 业务逻辑方法

        /// <summary>
        /// Builds a three-table inner join: relation rows (t1) with role rows (t2) matched on role
        /// code, and organ definition rows (t3) matched on the m_organ_code column, filtered by
        /// organ code. Because the joins are inner, a relation row whose role or organ has no match
        /// is left out of the result.
        /// </summary>
        internal ExDataTable QueryRoleByOrganFromDB(string AOrganCode)
        {
            ExDataTable vTable = null;
            string vFromSQL = @"select t1.*,t2.{0} as {1},t3.{2} as {3} from {4} as t1  inner join {5} as t2   
                                                    on t1.{6} = t2.{7} inner join {8} as t3   
                                                    on t1.m_organ_code = t3.m_organ_code where (t1.{9} = ?)";
            // Fills the template so that t2's role name is aliased as the relation's RoleName and
            // t3's name as OrganName. The result therefore carries those names under the relation
            // table's own column names; e.g. a role named Cashier appears as the RoleName of every
            // relation row linked to it.
            string vSQL = string.Format(vFromSQL, TRoleTable.RoleName, TOrganRoleRelation.RoleName, TOrganDefine.Name, TOrganRoleRelation.OrganName,
                                                                        TOrganRoleRelation.TableName, TRoleTable.TableName,
                                                                        TOrganRoleRelation.RoleCode, TRoleTable.RoleCode,
                                                                        TOrganDefine.TableName,
                                                                        TOrganRoleRelation.OrganCode, CBaseOrganDefine.OrganCode, TOrganRoleRelation.OrganCode);

            IDataParameter[] vParams = null;
            // The single ? in the WHERE clause of t1 is bound here to the organ code.
            this.DataSvc.CreateDBParameters(1, out vParams);
            vParams[0].Value = AOrganCode;

            // Runs the raw SQL through GetDataTable rather than Select, since the query spans
            // three tables.
            this.DataSvc.GetDataTable(vSQL, ref vTable, vParams);
            return vTable;
        }

        /// <summary>
        /// A plain single-table lookup by role code with no joined names, unlike
        /// QueryRoleByOrganFromDB.
        /// </summary>
        internal ExDataTable QueryOrganByRoleFromDB(long ARoleCode)
        {
            ExDataTable vTable = null;
            string vWhere = string.Format("({0} = ?)", TOrganRoleRelation.RoleCode);
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            vParams[0].Value = ARoleCode;

            string vFieldsStr = "*";
            this.DataSvc.Select(TOrganRoleRelation.TableName, vFieldsStr, vWhere, out vTable, vParams);
            return vTable;
        }


        /// <summary>
        /// Wraps QueryOrganByRoleFromDB in session and error handling: a failure is recorded into
        /// vErrorMsg, the method returns null, and ASysData is replaced in the finally block either
        /// way.
        /// </summary>
        public byte[] QueryOrganByRole(long ARoleCode, ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg vErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                try
                {
                    // Disposes the data access object held in DataSvc when the block ends,
                    // including when the query throws.
                    using (IDataAccess vDataAccess = this.DataSvc)
                    {
                        ExDataTable vTable = QueryOrganByRoleFromDB(ARoleCode);
                        if (vTable != null)
                        {
                            result = vTable.Vdata;
                        }
                    }
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref vErrorMsg);
                }
            }
            finally
            {
                // Runs on success and failure alike, so the caller always gets back session data
                // built from vErrorMsg.
                ASysData = this.EndTransactSystemData(vErrorMsg);
            }
            return result;
        }

        /// <summary>
        /// The same wrapper around the joined QueryRoleByOrganFromDB, so the bytes include the
        /// RoleName and OrganName columns.
        /// </summary>
        public byte[] QueryRoleByOrgan(string AOrganCode, ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg vErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                try
                {
                    using (IDataAccess vDataAccess = this.DataSvc)
                    {
                        ExDataTable vTable = QueryRoleByOrganFromDB(AOrganCode);
                        if (vTable != null)
                        {
                            result = vTable.Vdata;
                        }
                    }
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref vErrorMsg);
                }
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorMsg);
            }
            return result;
        }
        
        #endregion


        #endregion

        #region IBatchCommitChild 成员

        /// <summary>
        /// Inserts each row of ATable and appends an m_OldRID/m_NewRID pair to ANewIDTable, which
        /// must already define both columns. Rows with no insert fields are skipped and leave
        /// result unchanged. An empty table, or one where every row is skipped, returns false. The
        /// loop stops at the first insert that affects no row, and earlier inserts stay.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDataParameter[] vParams = null;
            foreach (DataRow vRow in ATable.Rows)
            {
                vParams = this.DataSvc.GetInsertFields(TOrganRoleRelation.TableName, vRow);
                if(vParams.Length > 0)
                {
                    result = this.DataSvc.Insert(TOrganRoleRelation.TableName, vParams) >= 1;
                    if (!result)
                    {
                        break;
                    }
                    else
                    {
                        DataRow vNewRow = ANewIDTable.NewRow();
                        vNewRow["m_OldRID"] = vRow[TOrganRoleRelation.RID];
                        // Read immediately after this row's insert, so the scope identity belongs
                        // to it; e.g. RID 5 stored as 812 yields the pair 5 to 812.
                        vNewRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TOrganRoleRelation.TableName, Identity_Scope.Scope_Identity);
                        ANewIDTable.Rows.Add(vNewRow);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes each row by RID and stops at the first delete that removes nothing; an empty
        /// table returns false. One parameter object is reused across rows.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            string vWhere = string.Format("{0} = ?", TOrganRoleRelation.RID);
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                // The Original version is read because a DataRow marked deleted throws on access
                // to its current values.
                vRID = quaveTia.Common.ExConvert.ToInt64(vRow[TOrganRoleRelation.RID, DataRowVersion.Original]);
                vParams[0].Value = vRID;
                result = this.DataSvc.Delete(TOrganRoleRelation.TableName, vWhere, vParams) >= 1;
                if (!result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates each row by RID with only the columns GetModifiedField reports as changed;
        /// unchanged rows are skipped. ATable must be an ExDataTable, or the cast throws. The loop
        /// stops at the first update that affects no row.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            string vWhere = string.Format("{0} = ?", TOrganRoleRelation.RID);

            IDataParameter[] vWhereParams = null;
            this.DataSvc.CreateDBParameters(1, out vWhereParams);

            IDataParameter[] vParams = null;
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                // The current RID is read here, since rows being saved are not deleted.
                vRID = quaveTia.Common.ExConvert.ToInt64(vRow[TOrganRoleRelation.RID]);
                vWhereParams[0].Value = vRID;
                vParams = ((ExDataTable)ATable).GetModifiedField(vRow, vRID);
                if (vParams.Length>0)
                {
                    result = this.DataSvc.Update(TOrganRoleRelation.TableName, vWhere, vParams, vWhereParams) >= 1;
                    if (!result)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// An empty list: nothing is committed as a child of this table.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            return new List<IBatchCommitChild>();
        }

        public string Name
        {
            // Serves as the service name handed to the manager in InitService.
            get { return TOrganRoleRelation.TableName; }
        }

        #endregion

        #region IBatchCommitChild 成员


        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
            // Passes this instance and the arguments to the manager; AResultTable ends as the
            // manager sets it.
            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this,  ref AErrorObj);
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }

        #endregion


    }
}
