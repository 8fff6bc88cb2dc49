/*
 * Manages the organ-kind table for remote callers. Add, Remove, Save and Load each bracket their
 * work with BeginTransactSystemData and EndTransactSystemData, send exceptions to ErrorTransact,
 * and exchange tables as serialised byte arrays through ExDataTable.SetData and Vdata. Add gives
 * each new row a kind code from a database sequence and inserts it. It then returns a table that
 * maps the client's RID to the database identity and the new code. BatchSave instead hands the
 * whole payload to a CBatchCommitManager, with this object as master and no child committers. That
 * manager must receive the data service in InitService before any batch call.
 */
using System;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.Common.Services;

namespace Albelia.Common.Services
{
    public class COrganKindSP : CBaseDBManager, IOrganKindManagerService, IOrganKindQueryService, IBatchCommitMaster
    {
        /// <summary>
        /// Shared by every batch call on this instance; it is created in the constructor but only
        /// receives a data service in InitService.
        /// </summary>
        private CBatchCommitManager m_BatchCommitManager;

        public COrganKindSP()
        {
            m_BatchCommitManager = new CBatchCommitManager();
        }

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataSvc);

            // Runs after the base initialisation and gives the manager the same IDataAccess object
            // that the base received.
            m_BatchCommitManager.Init(ADataSvc);
        }

        /// <summary>
        /// 新增门类到数据库
        /// </summary>
        public bool BatchAddToDB(ref byte[] AData)
        {
            bool Result = false;
            ExDataTable NewIDTable = null;
            GetErrorObj(ref m_ErrorObj);

            // If the parameter check fails, Result stays false and AData is left untouched, with
            // neither commit nor rollback.
            if (CheckMethodParameters(new object[] {AData}))
            {
                ExDataTable ModifiedTable = ExDataTable.SetData(AData);
                if (ModifiedTable != null && ModifiedTable.Rows.Count > 0)
                {
                    // Collects one row per inserted record: m_OldRID holds the incoming RID,
                    // m_NewRID holds the database identity and m_ID holds the generated code.
                    NewIDTable = GetNewIDSchema("NewIDFieldDefine");

                    IDataParameter[] UpdateFields = null;

                    // All rows of the payload share one transaction, which is closed below by
                    // CommitAndReserveService on success or RollBack otherwise, so a failure on
                    // any row undoes the earlier inserts.
                    DataSvc.BeginTrans();

                    foreach (DataRow OneRow in ModifiedTable.Rows)
                    {
                        string NewCode = DataSvc.MakeSequence(UserSequenceDefine.OrganKindCode, "", 2,
                                               DBFieldDataType.String);
                        // An empty code stops the loop with Result false, which leads to the
                        // rollback below.
                        if (string.IsNullOrEmpty(NewCode))
                        {
                            Result = false;
                            break;
                        }
                        OneRow[TOrganKindDefine.KindCode] = NewCode;

                        UpdateFields = DataSvc.GetInsertFields(TOrganKindDefine.TableName, OneRow);

                        // A row that yields no insert fields ends the loop, and Result keeps the
                        // previous row's outcome; on the first row that is false.
                        if (UpdateFields.Length <= 0)
                        {
                            break;
                        }
                        Result = DataSvc.Insert(TOrganKindDefine.TableName, UpdateFields) > 0;
                        if (!Result)
                        {
                            break;
                        }

                        DataRow NewIDRow = NewIDTable.NewRow();

                        NewIDRow["m_OldRID"] = OneRow[TOrganKindDefine.RID];
                        // Read straight after this row's Insert with session scope, so it returns
                        // the identity generated by that insert.
                        NewIDRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TOrganKindDefine.TableName, Identity_Scope.Session);
                        NewIDRow["m_ID"] = NewCode;

                        NewIDTable.Rows.Add(NewIDRow);
                    }

                    // Puts the added mapping rows into the Unchanged state before they are
                    // serialised.
                    NewIDTable.AcceptChanges();
                }
                // Also reached when the payload was empty: Result is then false, so AData becomes
                // null and RollBack runs.
                if (Result)
                {
                    DataSvc.CommitAndReserveService();
                    if (NewIDTable != null && NewIDTable.Rows.Count > 0)
                    {
                        // On success the caller's array is replaced by the serialised mapping
                        // table, not by the original rows.
                        AData = NewIDTable.Vdata;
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

            }

            return Result;
        }

        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            bool Result = false;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // DataSvc is disposed when BatchAddToDB returns or throws; an exception is
                // recorded in AErrorObj, and the result of EndTransactSystemData comes back
                // through ASysData.
                using (DataSvc)
                {
                    Result = BatchAddToDB(ref AData);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }

            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return Result;
        }

        public bool Remove(byte[] AData, ref byte[] ASysData)
        {
            bool Result = false;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess AData1 = DataSvc)
                {
                    if (CheckMethodParameters(new object[] {AData}))
                    {
                        ExDataTable RemovedTable = ExDataTable.SetData(AData);
                        if (RemovedTable != null && RemovedTable.Rows.Count > 0)
                        {
                            RemovedTable.TableName = TOrganKindDefine.TableName;
                            // Calls the overload that takes a key column, not the ref-IErrorMsg
                            // overload declared in this class; Result stays false for a null or
                            // empty table.
                            Result = BatchRemoveFormDB(RemovedTable, CBaseOrganDefine.RID);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }

            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return Result;
        }

        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            bool Result = false;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess AData1 = DataSvc)
                {
                    if (CheckMethodParameters(new object[] {AData}))
                    {
                        ExDataTable ModifiedTable = ExDataTable.SetData(AData);
                        if (ModifiedTable != null && ModifiedTable.Rows.Count > 0)
                        {
                            ModifiedTable.TableName = TOrganKindDefine.TableName;
                            // Uses the key-column overload, not the batch overload below; an empty
                            // payload leaves Result false.
                            Result = BatchSaveToDB(ModifiedTable, CBaseOrganDefine.RID);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }

            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return Result;
        }

        public byte[] Load(ref byte[] ASysData)
        {
            byte[] Result = null;

            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess AData = DataSvc)
                {
                    // When LoadFormDB yields no table, the method returns null rather than an
                    // empty array.
                    ExDataTable LoadedTable = LoadFormDB(TOrganKindDefine.TableName);
                    if (LoadedTable != null)
                    {
                        Result = LoadedTable.Vdata;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }

            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return Result;
        }

        #region 批量提交功能

        /// <summary>
        /// 批量提交门类
        /// </summary>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool Result = false;

            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);

            try
            {
                BatchSaveEntry(ref AData, ref AErrorObj);

                // Becomes true whenever BatchSaveEntry returns without throwing; the outcome of
                // each individual insert, update or delete is not checked here.
                Result = true;
            }
            catch (Exception ErrorMsg)
            {
                ErrorTransact(ErrorMsg, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// 新增门类到数据库
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            IDataParameter[] UpdateFields = null;
            // Unlike the byte-array overload, this one opens no transaction and skips rows without
            // insert fields instead of stopping; NewIDTable must already contain the m_OldRID,
            // m_NewRID and m_ID columns.
            foreach (DataRow OneRow in ATable.Rows)
            {
                string NewCode = DataSvc.MakeSequence(UserSequenceDefine.OrganKindCode, "", 2,
                                       DBFieldDataType.String);
                if (string.IsNullOrEmpty(NewCode))
                {
                    Result = false;
                    break;
                }
                OneRow[TOrganKindDefine.KindCode] = NewCode;

                UpdateFields = DataSvc.GetInsertFields(TOrganKindDefine.TableName, OneRow);

                if (UpdateFields.Length > 0)
                {
                    Result = DataSvc.Insert(TOrganKindDefine.TableName, UpdateFields) > 0;

                    if (!Result)
                    {
                        break;
                    }

                    DataRow NewIDRow = NewIDTable.NewRow();

                    NewIDRow["m_OldRID"] = OneRow[TOrganKindDefine.RID];
                    NewIDRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TOrganKindDefine.TableName, Identity_Scope.Session);
                    NewIDRow["m_ID"] = NewCode;

                    NewIDTable.Rows.Add(NewIDRow);
                }
            }
            // Returns false for an empty table, an empty code, a failed insert, or when no row had
            // insert fields; otherwise it returns the last insert's outcome.
            return Result;
        }

        /// <summary>
        /// 批量删除门类到数据库
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            string Filter = string.Format("{0} = ?", TOrganKindDefine.RID);
            IDataParameter[] Parameters = null;
            DataSvc.CreateDBParameters(1, out Parameters);
            long RID;
            foreach (DataRow OneRow in ATable.Rows)
            {
                // The Original version is read because rows marked Deleted throw when their
                // current values are accessed.
                RID = ExConvert.ToInt64(OneRow[TOrganKindDefine.RID, DataRowVersion.Original]);
                Parameters[0].Value = RID;
                Result = DataSvc.Delete(TOrganKindDefine.TableName, Filter, Parameters) > 0;
                // Stops at the first row that deletes nothing, so later rows are not attempted; an
                // empty table returns false.
                if (!Result)
                {
                    break;
                }
            }

            return Result;
        }

        /// <summary>
        /// 批量保存门类到数据库
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            string Filter = string.Format("{0} = ?", TOrganKindDefine.RID);
            IDataParameter[] Parameters = null;
            DataSvc.CreateDBParameters(1, out Parameters);
            IDataParameter[] UpdateFields = null;

            long RID;
            foreach (DataRow OneRow in ATable.Rows)
            {
                // Reads the current version, because a modified row keeps its key; the cast below
                // throws unless ATable is an ExDataTable.
                RID = ExConvert.ToInt64(OneRow[TOrganKindDefine.RID]);
                Parameters[0].Value = RID;
                UpdateFields = ((ExDataTable) ATable).GetModifiedField(OneRow, RID);
                // Rows with no changed fields are skipped and leave Result as it was, so a table
                // where nothing changed returns false.
                if (UpdateFields.Length > 0)
                {
                    Result = DataSvc.Update(TOrganKindDefine.TableName, Filter, UpdateFields, Parameters) > 0;
                    if (!Result)
                    {
                        break;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// 获取批量提交的子项
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // Returns a new empty list on each call, so the manager gets no child committers from
            // this master.
            return new List<IBatchCommitChild>();
        }

        /// <summary>
        /// 批量提交总入口
        /// </summary>
        public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            // The manager receives this object as master and no parent data; DataSvc is disposed
            // when the manager returns or throws.
            using (DataSvc)
            {
                m_BatchCommitManager.BatchSaveEntry(this, null, ref AData, ref AErrorObj);
            }
        }

        #endregion
    }
}
