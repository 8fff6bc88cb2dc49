/*
 * Manages the post definition table for organs: it queries posts by organ code or in full, adds
 * posts with sequence-generated codes, removes and updates them by RID, and takes part in
 * master/child batch commits. The public entry points open system data from ASysData, do their
 * work inside a using block on DataSvc, pass exceptions to ErrorTransact and return the error
 * state through ASysData. Each add path first makes sure the organ of the first incoming row has a
 * default post. It then inserts rows one by one and records, for each inserted row, its incoming
 * RID, the database identity and the new post code in a new-ID table. Batch commit work goes to
 * two helper managers, which InitService must set up before any batch call.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
    /// <summary>
    /// Implements both the master side (BatchSaveEntry) and the child side (BatchAdd, BatchRemove,
    /// BatchSave) of the batch commit interfaces, so one instance can act in either role.
    /// </summary>
    public class CPostDefineSP : CBaseDBManager, IPostDefineManagerService,
        IBaseOrganManagerService, IBaseOrganQueryService,IPostDefineQueryService,
        IBatchCommitMaster, IBatchCommitChild
    {
        #region 构造函数
        /// <summary>
        /// Runs BatchSaveEntry when this service is the master of a batch commit; InitService
        /// initializes it with DataSvc only.
        /// </summary>
        private CBatchCommitManager m_MainBatchCommitManager;
        /// <summary>
        /// Child-side batch helper, also used through GetParentID to map organ codes when posts are
        /// added under parent organs in the same batch; InitService initializes it with Name and
        /// DataSvc.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;

        /// <summary>
        /// Only creates the helpers; they are not ready for database work until InitService has
        /// initialized them.
        /// </summary>
        public CPostDefineSP()
        {
            m_MainBatchCommitManager = new CBatchCommitManager();
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        #endregion

        #region 重载基类
        public override void InitService(IUserInfo AUserInfo,
            ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
        {
            // The base call comes first, and the helpers are initialized after it with the
            // service's DataSvc; the child helper also gets Name, the post table name.
            base.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_BatchCommitManager.Init(Name, DataSvc);
            m_MainBatchCommitManager.Init(DataSvc);
        }
        #endregion

        #region 内部函数
        /// <summary>
        /// Returns the serialized rows (all columns) of the post table whose organ code equals
        /// AOrganCode. It returns null when Select returns zero or less or gives no table, so an
        /// organ without posts and a query that finds nothing look the same to callers.
        /// </summary>
        private byte[] QueryPostByOrgan(string AOrganCode)
        {
            byte[] v_Result = null;
            // The organ code is bound through the single positional parameter and is not
            // concatenated into the SQL.
            string v_WhereSQL = "(" + CBaseOrganDefine.OrganCode + " = ?) ";
            IDataParameter[] v_Params = null;
            DataSvc.CreateDBParameters(1, out v_Params);
            v_Params[0].Value = AOrganCode;
            ExDataTable v_Table = null;
            string v_FieldName = "*";
            bool v_Exec = DataSvc.Select(TPostDefine.TableName,
                v_FieldName, v_WhereSQL, out v_Table, v_Params)>0;
            if (v_Exec && v_Table != null)
            {
                v_Result = v_Table.Vdata;
            }
            return v_Result;
        }
        #endregion

        #region IPostDefineManagerService
        /// <summary>
        /// Deserializes AData and inserts each row as a new post inside one transaction. On success
        /// AData is replaced with the serialized new-ID table; on failure AData becomes null and
        /// RollBack is called. Example: a row sent with RID 12 that receives identity 305 and code
        /// C yields the new-ID row m_OldRID 12, m_NewRID 305, m_ID C, which lets the caller match
        /// its rows to stored ones. A table with no rows leaves the result false and AData null.
        /// </summary>
        public bool BatchAddToDB(ref byte[] AData)
        {
            bool v_Result = false;
            ExDataTable v_NewIDTable = null;

            GetErrorObj(ref m_ErrorObj);
            
            // When the parameters fail this check, the method returns false and leaves AData as it
            // was.
            if (CheckMethodParameters(AData))
            {
                ExDataTable v_Table = ExDataTable.SetData(AData);
                if (v_Table != null && v_Table.Rows.Count > 0)
                {
                    // The new-ID table takes its schema from the NewIDFieldDefine definition,
                    // which must provide the m_OldRID, m_NewRID and m_ID columns that the loop
                    // fills.
                    v_NewIDTable = GetNewIDSchema("NewIDFieldDefine");
                    #region 检查部门中是否存在默认的岗位
                    // Only the first row's organ code is checked, so a batch is treated as
                    // belonging to one organ. The default post is inserted before BeginTrans is
                    // called, so it is not among the steps that the transaction covers.
                    string v_OrganCode = v_Table.Rows[0][CBaseOrganDefine.OrganCode].ToString();
                    CreateDefaultPost(v_OrganCode);
                    #endregion

                    DataSvc.BeginTrans();
                    foreach (DataRow v_Row in v_Table.Rows)
                    {
                        // Each row gets a fresh code from the PostCode sequence, which overwrites
                        // any code the client sent; an empty code stops the batch and leads to the
                        // rollback branch.
                        string v_PostCode = DataSvc.MakeSequence(
                            UserSequenceDefine.PostCode, "", 4, DBFieldDataType.ftBCD);
                        if (string.IsNullOrEmpty(v_PostCode))
                        {
                            v_Result = false;
                            break;
                        }
                        v_Row[TPostDefine.PostCode] = v_PostCode;
                        #region SetValue
                        IDataParameter[] v_Params = DataSvc.GetInsertFields(TPostDefine.TableName, v_Row);
                        if (v_Params.Length <= 0)
                        {
                            break;
                        }
                        v_Result = DataSvc.Insert(TPostDefine.TableName, v_Params)
                            > 0;
                        #endregion
                        if (!v_Result)
                        {
                            break;
                        }
                        DataRow v_NewRow = v_NewIDTable.NewRow();
                        v_NewRow["m_OldRID"] = v_Row[CBaseOrganDefine.RID];
                        // The identity is read right after this row's insert and before the next
                        // one, so it pairs with this row.
                        v_NewRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TPostDefine.TableName);
                        v_NewRow["m_ID"] = v_PostCode;
                        v_NewIDTable.Rows.Add(v_NewRow);
                    }
                    // AcceptChanges marks the new-ID rows as unchanged before the table is
                    // serialized back to the caller.
                    v_NewIDTable.AcceptChanges();
                }
                #region 更新结果
                if (v_Result)
                {
                    // The serialized new-ID table is returned only when at least one row was
                    // recorded in it.
                    DataSvc.CommitAndReserveService();
                    if (v_NewIDTable != null && v_NewIDTable.Rows.Count > 0)
                    {
                        AData = v_NewIDTable.Vdata;
                    }
                    else
                    {
                        AData = null;
                    }
                }
                else
                {
                    AData = null;
                    RollBack(null);
                }
                #endregion
            }
            return v_Result;
        }

        /// <summary>
        /// Makes sure the organ has a post flagged IsDefault, inserting one whose code and name are
        /// both "default" if needed. Returns false for an empty organ code or a failed insert, and
        /// true when a default post already exists or was added; every caller in this class ignores
        /// the result.
        /// </summary>
        private bool CreateDefaultPost(string AOrganCode)
        {
            bool v_Result = false;
            if (string.IsNullOrEmpty(AOrganCode))
            {
                return v_Result;
            }
            if (IsHasDefaultPost(AOrganCode))
            {
                v_Result = true;
                return v_Result;
            }

            IDataParameter[] v_Params = null;
            IDataParameter v_Param = null;
            DataSvc.CreateDBParameters(4, out v_Params);

            v_Param = v_Params[0]; 
            v_Param.ParameterName = CBaseOrganDefine.OrganCode;
            v_Param.DbType = DbType.String;
            v_Param.Value = AOrganCode;

            v_Param = v_Params[1]; 
            v_Param.ParameterName = TPostDefine.PostCode;
            v_Param.DbType = DbType.String;
            v_Param.Value = "default";

            v_Param = v_Params[2]; 
            v_Param.ParameterName = TPostDefine.Name;
            v_Param.DbType = DbType.String;
            v_Param.Value = "default";

            v_Param = v_Params[3]; 
            v_Param.ParameterName = TPostDefine.IsDefault;
            v_Param.DbType = DbType.Boolean;
            v_Param.Value = true;

            v_Result = DataSvc.Insert(TPostDefine.TableName, v_Params) > 0;
            return v_Result;
        }

        
        /// <summary>
        /// Counts the organ's rows with IsDefault true and returns whether the count is above zero.
        /// A failed Select also gives false, in which case CreateDefaultPost goes on to insert a
        /// default post.
        /// </summary>
        private bool IsHasDefaultPost(string AOrganCode)
        {
            bool v_Result = false;
            if (string.IsNullOrEmpty(AOrganCode))
            {
                return v_Result;
            }
            // The two placeholders bind in order: the organ code first, then true for IsDefault.
            string v_WhereSql = string.Format("({0} = ?) and ({1} = ?)",
                CBaseOrganDefine.OrganCode, TPostDefine.IsDefault);
            IDataParameter[] v_Params = null;
            DataSvc.CreateDBParameters(2, out v_Params);
            v_Params[0].Value = AOrganCode;
            v_Params[1].Value = true;

            string v_Fields = "count(1) as m_count";//执行多个表达式需使用as
            DataTable v_Table = null;
            if (DataSvc.Select(TPostDefine.TableName, v_Fields, 
                v_WhereSql, out v_Table, v_Params) > 0)
            {
                if (v_Table != null && v_Table.Rows.Count > 0)
                {
                    // Two or more default rows for one organ still give true; only their presence
                    // matters.
                    v_Result = ExConvert.ToInt32(v_Table.Rows[0]["m_count"])>0;
                }
            }
            return v_Result;
        }
        #endregion


        #region IBaseOrganQueryService 成员

        /// <summary>
        /// Follows the wrapper used by every public query and manager method here: system data
        /// opens from ASysData, the work runs in using(DataSvc) so DataSvc is disposed when the
        /// block ends, exceptions go to ErrorTransact instead of propagating, and the finally block
        /// always replaces ASysData from the error object. After an exception the method returns
        /// null.
        /// </summary>
        public byte[] Select(string AOrganCode, ref byte[] ASysData)
        {
            byte[] v_Result = null;
            IErrorMsg v_ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    v_Result = QueryPostByOrgan(AOrganCode);
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref v_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(v_ErrorObj);
            }
            return v_Result;
        }

        /// <summary>
        /// Returns every row of the post table in serialized form, or null when LoadFormDB gives no
        /// table or an exception occurs.
        /// </summary>
        public byte[] Load(ref byte[] ASysData)
        {
            byte[] v_Result = null;
            IErrorMsg v_ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {

                    ExDataTable v_Table = LoadFormDB(TPostDefine.TableName);
                    if (v_Table != null)
                        v_Result = v_Table.Vdata;
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref v_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(v_ErrorObj);
            }
            return v_Result;
        }
		#endregion

		#region IBaseOrganManagerService 成员

		/// <summary>
		/// Runs the transactional byte[] BatchAddToDB inside the wrapper, so after a completed call
		/// AData holds the serialized new-ID table on success and null otherwise.
		/// </summary>
		public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            bool v_Result = false;
            IErrorMsg v_ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    v_Result = BatchAddToDB(ref AData);
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref v_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(v_ErrorObj);
            }
            return v_Result;
        }

        /// <summary>
        /// Deletes posts by RID through the base class helper, with the table renamed to the post
        /// table name. Returns false when the parameter check fails or the data has no rows.
        /// </summary>
        public bool Remove(byte[] AData, ref byte[] ASysData)
        {
            bool v_Result = false;
            IErrorMsg v_ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable v_Table = ExDataTable.SetData(AData);
                        if (v_Table != null && v_Table.Rows.Count > 0)
                        {
                            v_Table.TableName = TPostDefine.TableName;
                            v_Result = BatchRemoveFormDB(v_Table, CBaseOrganDefine.RID);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref v_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(v_ErrorObj);
            }
            return v_Result;
        }

        /// <summary>
        /// Updates posts by RID through the base class helper, with the table renamed to the post
        /// table name. Returns false when the parameter check fails or the data has no rows.
        /// </summary>
        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            bool v_Result = false;
            IErrorMsg v_ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    if (CheckMethodParameters(AData))
                    {
                        ExDataTable v_Table = ExDataTable.SetData(AData);
                        if (v_Table != null && v_Table.Rows.Count > 0)
                        {
                            v_Table.TableName = TPostDefine.TableName;
                            v_Result = BatchSaveToDB(v_Table, CBaseOrganDefine.RID);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref v_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(v_ErrorObj);
            }
            return v_Result;
        }

        /// <summary>
        /// Starts a master batch commit through BatchSaveEntry. The result only shows that no
        /// exception escaped; any other outcome has to be read from the error state returned in
        /// ASysData.
        /// </summary>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool v_Result = false;
            IErrorMsg v_ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                BatchSaveEntry(ref AData, ref v_ErrorObj);
                v_Result = true;
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref v_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(v_ErrorObj);
            }
            return v_Result;
        }

        #endregion

        #region IBatchCommitChild Members

        /// <summary>
        /// Child-side insert used when posts are committed together with their parent organs.
        /// Before each insert, the row's organ code is replaced with what GetParentID returns for
        /// it. ATable must be an ExDataTable because it is cast to one for GetInsertField. Unlike
        /// the byte[] overload, this method opens no transaction and adds its new-ID rows to the
        /// caller's ANewIDTable.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable,
            ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string v_OrganCode = Convert.ToString(m_BatchCommitManager.GetParentID(
                    AParentIDTable, ATable.Rows[0][CBaseOrganDefine.OrganCode]));
                // The default post check uses the organ code mapped to the parent's new id, as
                // the remapping below does for each row.
                CreateDefaultPost(v_OrganCode);
                IDataParameter[] v_Params = null;
                foreach (DataRow v_Row in ATable.Rows)
                {
                    v_Row[CBaseOrganDefine.OrganCode] = 
                        m_BatchCommitManager.GetParentID(AParentIDTable, v_Row[CBaseOrganDefine.OrganCode]);
                    string v_PostCode = DataSvc.MakeSequence(
                        UserSequenceDefine.PostCode, "", 4, DBFieldDataType.ftBCD);
                    if (string.IsNullOrEmpty(v_PostCode))
                    {
                        v_Result = false;
                        break;
                    }
                    v_Row[TPostDefine.PostCode] = v_PostCode;
                    #region SetValue
                    // A row that yields no insert fields is skipped and gets no new-ID entry.
                    v_Params = ((ExDataTable)ATable).GetInsertField(v_Row, CBaseOrganDefine.RID);
                    if (v_Params.Length > 0)
                    {
                        v_Result = DataSvc.Insert(TPostDefine.TableName, v_Params)
                            > 0;
                        if (!v_Result)
                        {
                            break;
                        }
                        DataRow v_NewRow = ANewIDTable.NewRow();
                        v_NewRow["m_OldRID"] = v_Row[CBaseOrganDefine.RID];
                        v_NewRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TPostDefine.TableName);
                        v_NewRow["m_ID"] = v_PostCode;
                        ANewIDTable.Rows.Add(v_NewRow);
                    }
                    #endregion
                }
            }
            return v_Result;
        }

        /// <summary>
        /// Deletes each row by its original RID; reading the Original version also works for rows
        /// marked deleted, whose current values cannot be read. The loop stops at the first delete
        /// that affects no row and returns false, and an empty table also returns false. The single
        /// parameter object is reused for every row.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            string v_WhereClause = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] v_Params = null;
            DataSvc.CreateDBParameters(1, out v_Params);
            foreach (DataRow v_Row in ATable.Rows)
            {
                long v_OldRID = ExConvert.ToInt64(v_Row[CBaseOrganDefine.RID, DataRowVersion.Original]);
                v_Params[0].Value = v_OldRID;
                v_Result = DataSvc.Delete(TPostDefine.TableName, v_WhereClause, v_Params) > 0;
                if (!v_Result)
                {
                    break;
                }
            }
            return v_Result;
        }

        /// <summary>
        /// Updates each row by its RID, setting only the fields GetModifiedField returns, and skips
        /// rows that have none. The result is false for an empty table or when no row had changes,
        /// and the loop stops at the first update that affects no row. ATable must be an
        /// ExDataTable.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            string v_WhereClause = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] v_Params = null;
            DataSvc.CreateDBParameters(1, out v_Params);
            IDataParameter[] v_SetParams = null;
            foreach (DataRow v_Row in ATable.Rows)
            {
                long v_OldRID = ExConvert.ToInt64(v_Row[CBaseOrganDefine.RID]);
                v_Params[0].Value = v_OldRID;
                v_SetParams = ((ExDataTable)ATable).GetModifiedField(v_Row, v_OldRID);
                if (v_SetParams.Length > 0)
                {
                    v_Result = DataSvc.Update(TPostDefine.TableName, v_WhereClause, v_SetParams, v_Params) > 0;
                    if (!v_Result)
                    {
                        break;
                    }
                }
            }
            return v_Result;
        }


        /// <summary>
        /// The post table name; InitService passes it to the child helper.
        /// </summary>
        public string Name
        {
            get {
                return TPostDefine.TableName;
            }
        }

        /// <summary>
        /// SetCommitData and the three batch members below pass this instance and their arguments
        /// straight to the child helper.
        /// </summary>
        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }

        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, 
            out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            AResultTable = null;
            v_Result = m_BatchCommitManager.BatchAdd(this, AParentTable,
                AParentIDTable, out AResultTable, ref AErrorObj);
            return v_Result;
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this,ref AErrorObj);
        }
        #endregion

        /// <summary>
        /// Returns a new empty list on each call, so posts add no child batch participants of their
        /// own.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            return new List<IBatchCommitChild>();
        }

        #region IPostDefineManagerService 成员


        /// <summary>
        /// Adds rows without a transaction and without remapping organ codes, using
        /// DataSvc.GetInsertFields. A row whose sequence code comes back empty is skipped and does
        /// not stop the loop. New-ID rows go into the caller's NewIDTable, which must not be null
        /// once any row is inserted.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string v_OrganCode = ATable.Rows[0][CBaseOrganDefine.OrganCode].ToString();
                CreateDefaultPost(v_OrganCode);

                IDataParameter[] v_Params = null;
                foreach (DataRow v_Row in ATable.Rows)
                {
                    string v_PostCode = DataSvc.MakeSequence(
                        UserSequenceDefine.PostCode, "", 4, DBFieldDataType.ftBCD);
                    if (!string.IsNullOrEmpty(v_PostCode))
                    {
                        v_Row[TPostDefine.PostCode] = v_PostCode;
                        #region SetValue
                        v_Params = DataSvc.GetInsertFields(TPostDefine.TableName, v_Row);
                        if (v_Params.Length > 0)
                        {
                            v_Result = DataSvc.Insert(TPostDefine.TableName, v_Params)
                                > 0;
                            if (!v_Result)
                            {
                                break;
                            }
                            DataRow v_NewRow = NewIDTable.NewRow();
                            v_NewRow["m_OldRID"] = v_Row[CBaseOrganDefine.RID];
                            v_NewRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TPostDefine.TableName);
                            v_NewRow["m_ID"] = v_PostCode;
                            NewIDTable.Rows.Add(v_NewRow);
                        }
                        #endregion
                    }
                }
            }
            return v_Result;
        }

        #endregion

        #region IBatchCommitMaster 成员

        /// <summary>
        /// Master entry point: passes null as the helper's second argument and passes AData by
        /// reference, so the helper may replace it; DataSvc is disposed once the helper returns.
        /// </summary>
        public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            using (DataSvc)
            {
                m_MainBatchCommitManager.BatchSaveEntry(this, null, ref AData, ref AErrorObj);
            }
        }

        #endregion

        #region IService 成员

        /// <summary>
        /// Explicit IService implementation that forwards to the base class Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
