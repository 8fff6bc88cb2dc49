/*
 * Reads the organ–app-product relation table by organ code or by app ID, and takes part in batch
 * commits as a child table. Each of the two public queries wraps an internal single-parameter
 * select in the base class's system-data bracket: BeginTransactSystemData first, ErrorTransact on
 * exception, and EndTransactSystemData in finally, whose result replaces ASysData. The
 * IBatchCommitChild members forward to a CBatchCommitChildManager, passing this instance. That
 * manager is set up in InitService with the table name and data service, so InitService must run
 * before any batch call. The BatchAddToDB, BatchRemoveFormDB and BatchSaveToDB methods do the
 * per-row insert, delete and update work.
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
    public class COrganAppProductRelationSP : CBaseDBManager, IOrganAppProductRelationQueryService, IBatchCommitChild
    {
        /// <summary>
        /// Batch helper that receives the table given to SetCommitData. It is created in the
        /// constructor but only gets its name and data service when InitService calls Init.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;

        public COrganAppProductRelationSP()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Init runs after base.InitService has received the data access object, because it is
            // handed this.DataSvc and this.Name.
            m_BatchCommitManager.Init(this.Name, this.DataSvc);
        }

        /// <summary>
        /// Selects every column of the rows whose OrganCode column equals AOrganCode. The code is
        /// bound to a positional ? parameter, not spliced into the filter text. Returns whatever
        /// Select leaves in qdt, which may be null.
        /// </summary>
        internal ExDataTable QueryProductByOrganFromDB(string AOrganCode)
        {
            ExDataTable qdt = null;
            string strFilter = String.Format("({0} = ?)", TOrganAppProductRelation.OrganCode);
            IDataParameter[] aParams = null;
            DataSvc.CreateDBParameters(1, out aParams);
            aParams[0].Value = AOrganCode;

            const string fields = "*";
            DataSvc.Select(TOrganAppProductRelation.TableName, fields, strFilter, out qdt, aParams);
            return qdt;
        }

        /// <summary>
        /// Same select as QueryProductByOrganFromDB, but matching the AppID column against a single
        /// bound parameter.
        /// </summary>
        internal ExDataTable QueryOrganByProductFromDB(string AppID)
        {
            ExDataTable qdt = null;
            string strFilter = String.Format("({0} = ?)", TOrganAppProductRelation.AppID);
            IDataParameter[] aParams = null;
            DataSvc.CreateDBParameters(1, out aParams);
            aParams[0].Value = AppID;

            const string fields = "*";
            DataSvc.Select(TOrganAppProductRelation.TableName, fields, strFilter, out qdt, aParams);
            return qdt;
        }

        /// <summary>
        /// Returns one organ's relation rows serialized as Vdata, or null when no table comes back
        /// or an exception is caught. Exceptions go to ErrorTransact, and the finally block
        /// replaces ASysData with the bracket's result, so callers read status from ASysData.
        /// </summary>
        public byte[] QueryAppProductByOrgan(string AOrganCode, ref byte[] ASysData)
        {
            byte[] vdata = null;

            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                // The using block disposes DataSvc when the query ends, whether or not it throws.
                using (IDataAccess devSvc = this.DataSvc)
                {
                    ExDataTable qdt = QueryProductByOrganFromDB(AOrganCode);
                    if (qdt != null)
                        vdata = qdt.Vdata;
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
        /// Same bracket and null handling as QueryAppProductByOrgan, but filtered by AppID.
        /// </summary>
        public byte[] QueryOrganByAppProduct(string AppID, ref byte[] ASysData)
        {
            byte[] vdata = null;

            IErrorMsg err = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess devSvc = this.DataSvc)
                {
                    ExDataTable qdt = QueryOrganByProductFromDB(AppID);
                    if (qdt != null)
                        vdata = qdt.Vdata;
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
        /// Inserts each row of ATable and adds an old-to-new RID pair to ANewIDTable, which must
        /// already have m_OldRID and m_NewRID columns. The loop stops at the first insert that
        /// affects no rows and returns false. Rows with no insertable fields are skipped, so an
        /// empty table returns false. The parent tables and AErrorObj are not read here.
        /// </summary>
        public bool BatchAddToDB(System.Data.DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            IDataParameter[] aFields = null;

            foreach (DataRow row in ATable.Rows)
            {
                aFields = DataSvc.GetInsertFields(TOrganAppProductRelation.TableName, row);

                if (aFields.Length > 0)
                {
                    ret = DataSvc.Insert(TOrganAppProductRelation.TableName, aFields) > 0;
                    if (!ret)
                        break;

                    DataRow newRow = ANewIDTable.NewRow();
                    newRow["m_OldRID"] = row[TOrganAppProductRelation.RID];
                    // The identity is read right after the insert so that the new RID belongs to
                    // the row just added.
                    newRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TOrganAppProductRelation.TableName);
                    ANewIDTable.Rows.Add(newRow);
                }
            }

            return ret;
        }

        /// <summary>
        /// Deletes rows by RID, reading the Original row version because a DataRow already marked
        /// Deleted cannot give its Current values. One parameter array is reused for every row.
        /// Returns false for an empty table or at the first delete that affects no rows.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            string filter = String.Format("{0} = ?", TOrganAppProductRelation.RID);
            IDataParameter[] aParams = null;
            DataSvc.CreateDBParameters(1, out aParams);

            long rid;
            foreach (DataRow row in ATable.Rows)
            {
                rid = ExConvert.ToInt64(row[TOrganAppProductRelation.RID, DataRowVersion.Original]);
                aParams[0].Value = rid;

                ret = DataSvc.Delete(TOrganAppProductRelation.TableName, filter, aParams) > 0;
                if (!ret)
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Updates each row by RID with only the fields that GetModifiedField reports, so ATable
        /// must really be an ExDataTable for the cast. Rows with no changed fields leave ret
        /// untouched, so a table where nothing changed returns false.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            string filter = String.Format("{0} = ?", TOrganAppProductRelation.RID);
            IDataParameter[] aParams = null;
            DataSvc.CreateDBParameters(1, out aParams);

            IDataParameter[] aFields = null;
            long rid;

            foreach (DataRow row in ATable.Rows)
            {
                rid = ExConvert.ToInt64(row[TOrganAppProductRelation.RID]);
                aParams[0].Value = rid;

                aFields = ((ExDataTable)ATable).GetModifiedField(row, rid);

                if (aFields.Length > 0)
                {
                    ret = DataSvc.Update(TOrganAppProductRelation.TableName, filter, aFields, aParams) > 0;
                    if (!ret)
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns an empty list, so this table has no batch-commit children of its own.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            return new List<IBatchCommitChild>();
        }

        #region IBatchCommitChild 成员

        /// <summary>
        /// The table name serves as this child's name and is what InitService passes to the batch
        /// manager.
        /// </summary>
        public string Name
        {
            get { return TOrganAppProductRelation.TableName; }
        }

        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            // An out parameter must be assigned on every path; the manager's own out argument then
            // overwrites it.
            AResultTable = null;

            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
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

        /// <summary>
        /// Explicit IService implementation that forwards to the base class's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
