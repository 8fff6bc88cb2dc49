/*
 * Reads and writes organization records in the organ table: whole-table load, lookup by code,
 * prefix lookup of child organizations, and add, remove and save. Each public entry point takes
 * the caller's system data into BeginTransactSystemData, routes any exception through
 * ErrorTransact, and in its finally block replaces that system data with the output of
 * EndTransactSystemData. New rows get a code from a sequence keyed by the parent code. The
 * identity and code generated for each inserted row are reported back in a table that maps old
 * RIDs to new ones. InitService must run before any data call, because it sets up the base class,
 * five related services and the batch commit manager. The batch path hands this object to the
 * manager as master, with those services as children.
 */
using System;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
	public class COrganSP : CBaseDBManager, IOrganManagerService, IOrganQueryService,IBatchCommitMaster
	{
        /// <summary>
        /// Child services for departments, posts, organ-role, organ-product and organ-brand
        /// relations. They stay null until InitService creates them.
        /// </summary>
        private CDeptDefineSP m_DeptDefineSP;
        private CPostDefineSP m_PostDefineSP; 
        private COrganRoleRelationSP m_OrganRoleSvc;
        private COrganAppProductRelationSP m_OrganProductSvc;
        private COrganBrandRelationSP m_OrganBrandSvc;
		#region DB
        /// <summary>
        /// Created in the constructor but usable only after InitService has called Init with the
        /// data access object.
        /// </summary>
        private CBatchCommitManager m_BatchCommitManager;
		/// <summary>
		/// 构建新的实例。
		/// </summary>
		public COrganSP()
		{
            m_BatchCommitManager = new CBatchCommitManager();
		}
        /// <summary>
        /// Every child service is initialized with the same user, role configuration and data
        /// access object as this instance, so all their database work goes through that one data
        /// access.
        /// </summary>
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataSvc);

            m_DeptDefineSP = new CDeptDefineSP();
            m_DeptDefineSP.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_PostDefineSP = new CPostDefineSP();
            m_PostDefineSP.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_OrganRoleSvc = new COrganRoleRelationSP();
            m_OrganRoleSvc.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_OrganProductSvc = new COrganAppProductRelationSP();
            m_OrganProductSvc.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_OrganBrandSvc = new COrganBrandRelationSP();
            m_OrganBrandSvc.InitService(AUserInfo, ASysConfigRole, ADataSvc);

            // Binds the batch manager to the same data access object that the base class and the
            // child services use.
            m_BatchCommitManager.Init(ADataSvc);

        }

		#region 私有方法
        #region 查询类私有方法
        private ExDataTable _QueryOrgan(string AOrganCode)
		{			
			ExDataTable Result = null;

            // Builds a single positional placeholder against the organ code column. The value is
            // bound through the parameter array below, not formatted into the text.
            string vFilterString = String.Format("{0} = ?", CBaseOrganDefine.OrganCode, AOrganCode);
			
            IDataParameter[] parameters = null;
            DataSvc.CreateDBParameters(1, out parameters);
            parameters[0].Value = AOrganCode;

            string vColumnsName = "*";
            DataSvc.Select(TOrganDefine.TableName, vColumnsName, vFilterString, out Result, parameters);

			return Result;
		}

        /// <summary>
        /// Returns the whole organ table when the code is null or empty. Otherwise it returns every
        /// row whose code begins with the given code, including the row for that code itself.
        /// </summary>
        private ExDataTable _QueryChildOrgan(string AOrganCode)
        {
            ExDataTable Result = null;
            if (string.IsNullOrEmpty(AOrganCode))
            {
                Result = LoadFormDB(TOrganDefine.TableName);
            }
            else
            {
                // The prefix length is counted after trimming. For example, "001" yields
                // "left(<code column>,3) = ?" bound to "001", which matches "001", "001002" and so
                // on.
                string vFilterString = String.Format("left({0},{1}) = ?", CBaseOrganDefine.OrganCode, AOrganCode.Trim().Length.ToString(), AOrganCode);
                IDataParameter[] parameters = null;
                DataSvc.CreateDBParameters(1, out parameters);
                parameters[0].Value = AOrganCode;
                string vColumnsName = "*";
                DataSvc.Select(TOrganDefine.TableName, vColumnsName, vFilterString, out Result, parameters);
            }
            return Result;
        }
		#endregion
		
		#region 增删改相关
        /// <summary>
        /// Inserts every row of the serialized table inside one transaction. On success, AData is
        /// replaced with the serialized old-to-new ID table. On any failure, AData is set to null
        /// and the work is rolled back. The method returns false when the input fails the parameter
        /// check or holds no rows.
        /// </summary>
        public bool BatchAddToDB(ref byte[] AData)
        {
            bool Result = false;
            ExDataTable vNewIDTable = null;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);            
            object[] aobj = new object[1];
            aobj[0] = AData;
            if (CheckMethodParameters(aobj))
            {
                ExDataTable vTable = ExDataTable.SetData(AData);
                if (vTable != null && vTable.Rows.Count > 0)
                {
                    // Gets an empty table shaped by the "NewIDFieldDefine" schema. Each inserted
                    // row adds m_OldRID, m_NewRID and m_ID to it.
                    vNewIDTable = GetNewIDSchema("NewIDFieldDefine");
            
                    IDataParameter[] vFields = null;
                    // The transaction opens only after the input has been decoded and found
                    // non-empty. The commit or rollback below closes it.
                    this.DataSvc.BeginTrans();
                    string vParentCode;
                    string vNewOrganCode;
                    DataRow vNewIDRow;
                    foreach (DataRow vRow in vTable.Rows)
                    {
                        vParentCode = vRow[TOrganDefine.ParentCode].ToString();
                        // Asks the sequence for the next organ code under the row's parent code,
                        // passing 3 and a string type. The generated code is written into the row
                        // before the insert fields are built.
                        vNewOrganCode = this.DataSvc.MakeSequence(UserSequenceDefine.OrganID, vParentCode, 3, DBFieldDataType.dtString);
                        // An empty sequence value aborts the whole batch with a false result, so
                        // nothing is committed.
                        if (string.IsNullOrEmpty(vNewOrganCode))
                        {
                            Result = false;
                            break;
                        }
                        vRow[CBaseOrganDefine.OrganCode] = vNewOrganCode;
                        vFields = this.DataSvc.GetInsertFields(TOrganDefine.TableName, vRow);
                        // A row that yields no insert fields stops the loop. Result keeps the
                        // value from the previous row, so it is false only when this is the first
                        // row.
                        if (vFields.Length <= 0)
                            break;
                        Result = (this.DataSvc.Insert(TOrganDefine.TableName, vFields) > 0);
                        if (!Result)
                            break;
                        vNewIDRow = vNewIDTable.NewRow();
                        vNewIDRow["m_OldRID"] = vRow[CBaseOrganDefine.RID];
                        // Reads the identity generated for this table by the insert just made. It
                        // must directly follow that Insert so it picks up this row's key.
                        vNewIDRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TOrganDefine.TableName, Identity_Scope.Identity_Scope_Self);
                        vNewIDRow["m_ID"] = vNewOrganCode;
                        vNewIDTable.Rows.Add(vNewIDRow);
                    }

                    // Marks the new ID rows as unchanged before the table is serialized back to
                    // the caller.
                    vNewIDTable.AcceptChanges();
                }
            }

            if (Result)
            {
                // Commits through CommitAndReserveService. AData is set to null if no ID rows were
                // recorded.
                this.DataSvc.CommitAndReserveService();
                if (vNewIDTable != null && vNewIDTable.Rows.Count > 0)
                    AData = vNewIDTable.Vdata;
                else
                    AData = null;
            }
            else
            {
                // The caller gets no ID table when anything failed.
                AData = null;
                RollBack(null);
            }
               


            return Result;
        }


        /// <summary>
        /// Returns the serialized whole organ table, or null when the load returns no table or
        /// throws.
        /// </summary>
        public Byte[] Load(ref Byte[] ASysData)
        {
            Byte[] Result = null;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // The using block disposes DataSvc when the block exits, whether the work
                // succeeded or threw.
                using (this.DataSvc)
                {
                    ExDataTable vTable = LoadFormDB(TOrganDefine.TableName);
                    if (vTable != null)
                        Result = vTable.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref vErrorObj);

            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// Returns the serialized rows that match the organ code exactly. Errors are reported only
        /// through the returned system data.
        /// </summary>
        public Byte[] QueryOrgan(String AOrganCode, ref Byte[] ASysData)
        {
            Byte[] Result = null;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    ExDataTable vTable = _QueryOrgan(AOrganCode);
                    if (vTable != null)
                        Result = vTable.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref vErrorObj);

            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// Returns the serialized rows of the given organization and its descendants by code
        /// prefix. With a null or empty code it returns the whole table.
        /// </summary>
        public Byte[] QueryChildOrgan(String AOrganCode, ref Byte[] ASysData)
        {
            Byte[] Result = null;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    ExDataTable vTable = _QueryChildOrgan(AOrganCode);
                    if (vTable != null)
                        Result = vTable.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref vErrorObj);

            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// Inserts new organizations and returns true only when the batch commits. On return, AData
        /// holds the serialized old-to-new ID table, or null on failure.
        /// </summary>
        public bool Add(ref Byte[] AData, ref Byte[] ASysData)
        {
            bool Result = false;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    // Transaction handling, the commit and the rollback all happen inside
                    // BatchAddToDB.
                    Result = BatchAddToDB(ref AData);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref vErrorObj);

            }
            finally
            {                
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// Deletes the organizations listed in the serialized table, keyed by RID, through the base
        /// class batch remove. It returns false for invalid or empty input.
        /// </summary>
        public bool Remove(Byte[] AData, ref Byte[] ASysData)
        {
            bool Result = false;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    object[] aobj = new object[1];
                    aobj[0] = AData;
                    if (CheckMethodParameters(aobj))
                    {
                        ExDataTable vTable = ExDataTable.SetData(AData);
                        if (vTable != null && vTable.Rows.Count > 0)
                        {
                            // Sets the table name, because the base remove works on the decoded
                            // table and takes its target from that table.
                            vTable.TableName = TOrganDefine.TableName;
                            Result = base.BatchRemoveFormDB(vTable, CBaseOrganDefine.RID);
                        }
                    }
                }                
            }
			catch (Exception e)
			{
                ErrorTransact(e, ref vErrorObj);

			}
			finally
			{
                ASysData = EndTransactSystemData(vErrorObj);
			}
            return Result;
        }

        /// <summary>
        /// Updates the organizations in the serialized table by RID through the base class batch
        /// save. It returns false for invalid or empty input.
        /// </summary>
        public bool Save(Byte[] AData, ref Byte[] ASysData)
        {
            bool Result = false;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    object[] aobj = new object[1];
                    aobj[0] = AData;
                    if (CheckMethodParameters(aobj))
                    {
                        ExDataTable vTable = ExDataTable.SetData(AData);
                        if (vTable != null && vTable.Rows.Count > 0)
                        {
                            vTable.TableName = TOrganDefine.TableName;
                            Result = base.BatchSaveToDB(vTable, CBaseOrganDefine.RID);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref vErrorObj);

            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// Commits a master table together with its child tables through the batch commit manager.
        /// AData is passed by reference so the manager can return data in it.
        /// </summary>
        public bool BatchSave(ref Byte[] AData, ref Byte[] ASysData)
        {
            bool Result = false;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                BatchSaveEntry(ref AData, ref vErrorObj);
                // Result is true whenever BatchSaveEntry returns without throwing. Failures
                // reported only through the error object still leave it true.
                Result = true;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return Result;
        }


        #region IBatchCommit接口实现
        /// <param name="ATable">数据表</param>
        /// <param name="NewIDTable">用于记录新的RID和ID对应关系数据表</param>
        /// <param name="AErrorObj">错误对象</param>
        public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
        {
            // Batch-manager version of the insert. Unlike the byte-array version, it opens no
            // transaction and does not stop on an empty sequence value or on a row with no insert
            // fields; those rows are skipped. The result reflects the last insert attempted, so it
            // is false when no row was inserted.
            bool Result = false;

            IDataParameter[] vFields = null;
            string vParentCode;
            string vNewOrganCode;
            DataRow vNewIDRow;
            foreach (DataRow vRow in ATable.Rows)
            {
                vParentCode = vRow[TOrganDefine.ParentCode].ToString();
                vNewOrganCode = this.DataSvc.MakeSequence(UserSequenceDefine.OrganID, vParentCode, 3, DBFieldDataType.dtString);
                if (!string.IsNullOrEmpty(vNewOrganCode))
                {
                    vRow[CBaseOrganDefine.OrganCode] = vNewOrganCode;
                    vFields = this.DataSvc.GetInsertFields(TOrganDefine.TableName, vRow);
                    if (vFields.Length > 0)
                    {
                        Result = (this.DataSvc.Insert(TOrganDefine.TableName, vFields) > 0);
                        if (!Result)
                            break;
                        // Records the old RID, the new identity and the generated code, so child
                        // tables can be remapped to the new keys.
                        vNewIDRow = NewIDTable.NewRow();
                        vNewIDRow["m_OldRID"] = vRow[CBaseOrganDefine.RID];
                        vNewIDRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TOrganDefine.TableName, Identity_Scope.Identity_Scope_Self);
                        vNewIDRow["m_ID"] = vNewOrganCode;
                        NewIDTable.Rows.Add(vNewIDRow);
                    }

                }
            }
            return Result;
        }

        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Deletes rows one at a time by key and stops at the first delete that affects no row.
            // It returns false for an empty table.
            bool Result = false;


            string sqlWhere = String.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] parameters = null;

            DataSvc.CreateDBParameters(1, out parameters);

            Int64 vID;
            foreach (DataRow row in ATable.Rows)
            {
                // Reads the key from the row's Original version, because a row marked deleted in a
                // DataTable has no current values to read.
                vID = ExConvert.ToInt64(row[TUserGroup.RID, DataRowVersion.Original]);
                // One parameter array is created once and reused for every row; only its value
                // changes.
                parameters[0].Value = vID;

                Result = (this.DataSvc.Delete(TOrganDefine.TableName, sqlWhere, parameters) > 0);
                if (!Result)
                    break;
            }
            return Result;
        }

        public bool BatchSaveToDB(DataTable ATable,ref IErrorMsg AErrorObj)
        {
            // Updates each row by RID with only its modified fields. Rows with no modifications
            // are skipped. It stops at the first update that affects no row and returns false if
            // no update ran.
            bool Result = false;

            string sqlWhere = String.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] parameters = null;

            DataSvc.CreateDBParameters(1, out parameters);

            IDataParameter[] fields = null;
            Int64 vRID;
            foreach (DataRow row in ATable.Rows)
            {
                vRID = ExConvert.ToInt64(row[CBaseOrganDefine.RID]);
                parameters[0].Value = vRID;

                // The cast requires ATable to be an ExDataTable; any other DataTable throws
                // InvalidCastException here.
                fields = ((ExDataTable)ATable).GetModifiedField(row, vRID);
                if (fields.Length > 0)
                {
                    Result = (this.DataSvc.Update(TOrganDefine.TableName, sqlWhere, fields, parameters) > 0);
                    if (!Result)
                        break;
                }
            }
            return Result;
        }

        /// <summary>
        /// 建立子批量提交功能
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // Returns the five child services in a fixed order. They are assigned only in
            // InitService, so calling this earlier puts null entries in the list.
            List<IBatchCommitChild> Result = new List<IBatchCommitChild>();
            Result.Add(m_DeptDefineSP);
            Result.Add(m_PostDefineSP);
            Result.Add(m_OrganRoleSvc);
            Result.Add(m_OrganProductSvc);
            Result.Add(m_OrganBrandSvc);
            return Result;
        }

        /// <summary>
        /// Passes this object as master and the department service as a second argument to the
        /// manager. DataSvc is disposed when the using block ends.
        /// </summary>
        public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            using (this.DataSvc)
            {
                m_BatchCommitManager.BatchSaveEntry(this, this.m_DeptDefineSP, ref AData, ref AErrorObj);
            }
        }
        #endregion
		#endregion

		#endregion



		#endregion

        #region IService 成员

        /// <summary>
        /// Explicit IService implementation that forwards to the base class.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }

}
