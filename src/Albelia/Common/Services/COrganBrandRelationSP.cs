/*
 * Reads and writes rows of the organ-brand relation table. QueryBrandByOrgan and QueryOrganByBrand
 * each look up relation rows through their internal FromDB helper, one by organ code and one by
 * brand ID. They return the table as Vdata bytes inside a session wrapper that rewrites ASysData.
 * The batch-commit methods work one row at a time on a DataTable: BatchAddToDB inserts rows and
 * records old-to-new RID pairs, BatchRemoveFormDB deletes by original RID, and BatchSaveToDB
 * updates changed columns. BatchAdd, BatchSave, BatchRemove and SetCommitData pass this instance
 * to a CBatchCommitChildManager, which InitService must set up before any of them is called.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using System.Data;

namespace Albelia.Common.Services
{
    public class COrganBrandRelationSP : CBaseDBManager, IOrganBrandRelationQueryService,IService, IBatchCommitChild
    {
        /// <summary>
        /// Created in the constructor and bound to this table's name and data access in
        /// InitService; the four public batch entry points at the end of the class go through it.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
        public COrganBrandRelationSP()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Must follow base.InitService, because the manager is handed this.DataSvc as it
            // stands once the base has been initialised.
            m_BatchCommitManager.Init(this.Name, this.DataSvc);
        }

        #region 方法接口
        #region 业务逻辑方法


        internal ExDataTable QueryBrandByOrganFromDB(string AOrganCode)
        {
            ExDataTable vTable = null;
            // The ? is a positional placeholder filled from the single parameter created below, so
            // the organ code is never pasted into the SQL text; e.g. organ code "A01" selects
            // every relation row whose organ code column equals "A01".
            string vWhere = string.Format("({0} = ?)", TOrganBrandRelation.OrganCode);
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            vParams[0].Value = AOrganCode;

            string vFieldsStr = "*";
            // Selects all columns; vTable is filled through the out argument.
            this.DataSvc.Select(TOrganBrandRelation.TableName, vFieldsStr, vWhere, out vTable, vParams);

            return vTable;
        }

        internal ExDataTable QueryOrganByBrandFromDB(string ABrandID)
        {

            ExDataTable vTable = null;
            // Same pattern as the organ lookup, with the brand ID bound to the one placeholder.
            string vWhere = string.Format("({0} = ?)", TOrganBrandRelation.BrandID);
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            vParams[0].Value = ABrandID;

            string vFieldsStr = "*";
            this.DataSvc.Select(TOrganBrandRelation.TableName, vFieldsStr, vWhere, out vTable, vParams);
            return vTable;
        }


        /// <summary>
        /// 查找机构关联的品牌，返回品牌关联表（TOrganBrandRelation）的所有字段，
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ASysData">会话ID</param>
        /// <returns></returns>
        public byte[] QueryBrandByOrgan(string AOrganCode, ref byte[] ASysData)
        {
            byte[] result = null;
            // The error object is fetched before the session data is loaded, so it is available to
            // both the catch and the finally.
            IErrorMsg vErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                try
                {
                    // Disposes the data access object held in DataSvc when the block ends, whether
                    // or not the query throws.
                    using (IDataAccess vDataAccess = this.DataSvc)
                    {
                        ExDataTable vTable = QueryBrandByOrganFromDB(AOrganCode);
                        // If no table came back, result stays null and the caller receives null.
                        if (vTable != null)
                        {
                            result = vTable.Vdata;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A query failure is recorded into vErrorMsg rather than rethrown, so the
                    // method then returns null.
                    this.ErrorTransact(e, ref vErrorMsg);
                }
            }
            finally
            {
                // Runs on success and failure alike, so ASysData comes back replaced by session
                // data built from vErrorMsg.
                ASysData = this.EndTransactSystemData(vErrorMsg);
            }
            return result;
        }

        /// <summary>
        /// Same flow as QueryBrandByOrgan, keyed on brand ID instead of organ code.
        /// </summary>
        public byte[] QueryOrganByBrand(string ABrandID, ref byte[] ASysData)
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
                        ExDataTable vTable = QueryOrganByBrandFromDB(ABrandID);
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
        /// Inserts each row of ATable and appends a pair to ANewIDTable that maps the row's RID to
        /// the identity the database assigned. Rows for which GetInsertFields yields no fields are
        /// skipped and leave result unchanged. An empty table, or one where every row is skipped,
        /// returns false. The loop stops at the first insert that affects no row, and earlier
        /// inserts and their pairs stay in place.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDataParameter[] vParams = null;
            foreach (DataRow vRow in ATable.Rows)
            {
                vParams = this.DataSvc.GetInsertFields(TOrganBrandRelation.TableName, vRow);
                if (vParams.Length > 0)
                {
                    result = this.DataSvc.Insert(TOrganBrandRelation.TableName, vParams) >= 1;
                    if (!result)
                    {
                        break;
                    }
                    else
                    {
                        // ANewIDTable must already define the m_OldRID and m_NewRID columns.
                        DataRow vNewRow = ANewIDTable.NewRow();
                        vNewRow["m_OldRID"] = vRow[TOrganBrandRelation.RID];
                        // Read straight after this row's insert and before the next one, so the
                        // scope identity belongs to this row; e.g. a row sent with RID 5 and
                        // stored as 812 adds m_OldRID 5, m_NewRID 812.
                        vNewRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TOrganBrandRelation.TableName, Identity_Scope.Scope_Identity);
                        ANewIDTable.Rows.Add(vNewRow);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes each row of ATable by RID and stops at the first delete that removes nothing; an
        /// empty table returns false. One parameter object is reused, with its value reset for each
        /// row.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            string vWhere = string.Format("{0} = ?", TOrganBrandRelation.RID);
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                // Reads the Original version because a DataRow marked deleted throws when its
                // current values are read.
                vRID = quaveTia.Common.ExConvert.ToInt64(vRow[TOrganBrandRelation.RID, DataRowVersion.Original]);
                vParams[0].Value = vRID;
                result = this.DataSvc.Delete(TOrganBrandRelation.TableName, vWhere, vParams) >= 1;
                if (!result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates each row by RID, writing only the columns GetModifiedField reports as changed.
        /// Rows with no changes are skipped and leave result as it was. ATable must actually be an
        /// ExDataTable, or the cast throws InvalidCastException. The loop stops at the first update
        /// that affects no row.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            string vWhere = string.Format("{0} = ?", TOrganBrandRelation.RID);

            IDataParameter[] vWhereParams = null;
            this.DataSvc.CreateDBParameters(1, out vWhereParams);

            IDataParameter[] vParams = null;
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                // Uses the current RID value, unlike the removal path, since these rows are not
                // deleted.
                vRID = quaveTia.Common.ExConvert.ToInt64(vRow[TOrganBrandRelation.RID]);
                vWhereParams[0].Value = vRID;
                vParams = ((ExDataTable)ATable).GetModifiedField(vRow, vRID);

                if (vParams.Length > 0)
                {
                    result = this.DataSvc.Update(TOrganBrandRelation.TableName, vWhere, vParams, vWhereParams) >= 1;
                    if (!result)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// An empty list: no child tables are committed beneath this one.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            return new List<IBatchCommitChild>();
        }

        public string Name
        {
            // The table name doubles as this service's name and is what InitService passes to the
            // manager.
            get { return TOrganBrandRelation.TableName; }
        }

        #endregion

        #region IBatchCommitChild 成员


        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
            // Passes this instance and every argument to the manager; AResultTable ends as
            // whatever the manager writes to it.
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
