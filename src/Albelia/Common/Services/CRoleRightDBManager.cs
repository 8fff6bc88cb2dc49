/*
 * Queries the role-right list table by right object and role, and takes part as a child in a
 * master's batch commit. InitService must run before any batch call so the commit manager is bound
 * to this table's name and to the data access object. The four IBatchCommitChild methods delegate
 * to that manager, passing this object, and the manager calls back into the BatchAddToDB,
 * BatchRemoveFormDB and BatchSaveToDB methods declared here. This class reports no further child
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
	public class CRoleRightDBManager : CBaseDBManager, IRoleRightQueryService,IBatchCommitChild
	{
        /// <summary>
        /// Created in the constructor and given this table's name and the data access object in
        /// InitService.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
		/// <summary>
		/// 构建新的实例。
		/// </summary>
		public CRoleRightDBManager()
		{
            m_BatchCommitManager = new CBatchCommitChildManager();
		}

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Name returns the role-right table name. The base initialization must come first so
            // that DataSvc is set before it is passed to the manager.
            m_BatchCommitManager.Init(this.Name, DataSvc);
        }
		#region 私有方法
        #region 查询类私有方法
        private ExDataTable QueryRoleRightListFromDB(Int64 ARightObjectCode, Int64 ARoleCode)
		{			
			ExDataTable Result = null;

            // Both conditions must hold. The placeholders are positional, so parameter 0 binds the
            // right object code and parameter 1 binds the role code, in that order.
            string vFilterString = String.Format("({0} = ?) and ({1} = ?) ", TRoleRightList.RightObjectCode, TRoleRightList.RoleCode);
			
            IDataParameter[] parameters = null;
            DataSvc.CreateDBParameters(2, out parameters);
            parameters[0].Value = ARightObjectCode;
            parameters[1].Value = ARoleCode;

            string vColumnsName = "*";
            DataSvc.Select(TRoleRightList.TableName, vColumnsName, vFilterString, out Result, parameters);

			return Result;
		}
		#endregion

        #region 查询接口
        /// <summary>
        /// Returns the serialized role-right rows for one right object and role, or null on no
        /// table or an exception. The error object is reported through the system data.
        /// </summary>
        public byte[] QueryRoleRight(Int64 ARightObjectCode, Int64 ARoleCode, ref byte[] ASysData)
        {
            Byte[] Result = null;

            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    ExDataTable vTable = QueryRoleRightListFromDB(ARightObjectCode, ARoleCode);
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
        #endregion
		
		#region 增删改相关
        /// <summary>
        /// 批量提交增加操作
        /// </summary>
        /// <param name="ATable">要新增加的数据表</param>
        /// <param name="AParentTable">主表数据表</param>
        /// <param name="AParentIDTable">主表ID对应表</param>
        /// <param name="ANewIDTable">记录RID和ID对应表</param>
        /// <param name="AErrorObj">错误对象</param>
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable,ref ExDataTable ANewIDTable,ref IErrorMsg AErrorObj)
        {
            // Inserts each row and records its old RID and new identity; no m_ID column is filled
            // in here. AParentTable and AParentIDTable are not read by this code. Rows that yield
            // no insert fields are skipped, the loop stops at the first failed insert, and an
            // empty table returns false.
            bool Result = false;

            IDataParameter[] vFields = null;
            DataRow vRow;
            foreach (DataRow vRow1 in ATable.Rows)
            {
                vFields = this.DataSvc.GetInsertFields(TRoleRightList.TableName, vRow1);
                if (vFields.Length > 0)
                {
                    Result = (this.DataSvc.Insert(TRoleRightList.TableName, vFields) > 0);
                    if (!Result)
                        break;
                    vRow = ANewIDTable.NewRow();
                    vRow["m_OldRID"] = vRow1[TRoleRightList.RID];
                    // Must directly follow the Insert so it reads the identity created for this
                    // row.
                    vRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TRoleRightList.TableName, Identity_Scope.Identity_Scope_Self);
                    ANewIDTable.Rows.Add(vRow);
                }

            }
            return Result;
        }

        /// <summary>
        /// 删除数据表中的数据
        /// </summary>
        /// <param name="ATable">要删除的数据表</param>
        /// <param name="AErrorObj">错误对象</param>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Stops at the first delete that affects no row. Each key is read from the row's
            // Original version, because deleted rows carry no current values.
            bool Result = false;

            
            string sqlWhere = String.Format("{0} = ?", TRoleRightList.RID);
            IDataParameter[] parameters = null;

            DataSvc.CreateDBParameters(1, out parameters);

            Int64 vID;
            foreach (DataRow row in ATable.Rows)
            {               
                vID = ExConvert.ToInt64(row[TRoleRightList.RID, DataRowVersion.Original]);
                parameters[0].Value = vID;

                Result = (this.DataSvc.Delete(TRoleRightList.TableName, sqlWhere, parameters) > 0);
                if (!Result)
                    break;
            }
            return Result;
        }

        /// <summary>
        /// 更新数据表
        /// </summary>
        /// <param name="ATable">要更新的数据表</param>
        /// <param name="AErrorObj">错误对象</param>
        public bool BatchSaveToDB(DataTable ATable,ref IErrorMsg AErrorObj)
        {
            // Only modified fields are written, and rows with none are skipped. The result is
            // false if no update ran or an update affected no row.
            bool Result = false;

            string sqlWhere = String.Format("{0} = ?", TRoleRightList.RID);
            IDataParameter[] parameters = null;

            DataSvc.CreateDBParameters(1, out parameters);

            IDataParameter[] fields = null;
            Int64 vRID;
            foreach (DataRow row in ATable.Rows)
            {
                vRID = ExConvert.ToInt64(row[TRoleRightList.RID]);
                parameters[0].Value = vRID;
                
                // The cast requires the passed table to be an ExDataTable.
                fields = ((ExDataTable)ATable).GetModifiedField(row, vRID);
                if (fields.Length > 0)
                {
                    Result = (this.DataSvc.Update(TRoleRightList.TableName, sqlWhere, fields, parameters) > 0);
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
            // An empty list, so the batch commit goes no deeper than this table.
            return new List<IBatchCommitChild>();
        }
        #endregion
        #endregion

        #region IBatchCommitChild 成员

        /// <summary>
        /// Also serves as the name this child is registered under in its batch commit manager.
        /// </summary>
        public string Name
        {
            get { return TRoleRightList.TableName; }
        }

        /// <summary>
        /// AResultTable is filled by the manager. The parent table and parent ID table are passed
        /// on to it unchanged.
        /// </summary>
        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this,ref AErrorObj);
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        /// <summary>
        /// Hands the rows to commit to the manager. The later BatchAdd, BatchSave and BatchRemove
        /// calls work on the data stored here.
        /// </summary>
        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }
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
