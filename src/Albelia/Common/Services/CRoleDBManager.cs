/*
 * Manages roles as the master of a batch commit that covers the role table and six relation
 * tables. It creates and initialises one service for each relation and lists them as children for
 * CBatchCommitManager. Load returns the whole role table as bytes. BatchSave sends a batch package
 * to the commit manager inside the system-data error handling. BatchAddToDB gives each new role a
 * code from a sequence and records how the sent row IDs map to the stored IDs.
 */
using System;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
    /// <summary>
    /// 角色管理，包含与角色相关的子表：
    /// - 角色标识表
    /// - 组角色关联表
    /// - 角色组关联表
    /// - 角色权限对象关联表
    /// - 角色与部门关联表
    /// - 角色与职位关联表
    /// </summary>
    public class CRoleDBManager: CBaseDBManager, IRoleQueryService,IRoleManagerService,IBatchCommitMaster
    {
        /// <summary>
        /// This is the master-side commit helper. It gets only the data access object in
        /// InitService and receives this object and its children on every BatchSaveEntry call.
        /// </summary>
        private CBatchCommitManager m_BatchCommitManager;
        private CUserRoleRelationDBManager m_UserRoleRelManager;
        private CRoleRightRelationDBManager m_RoleRightObjectRelManager;
        private CGroupRoleRelationDBManager m_GroupRoleManager;
        private COrganRoleRelationSP m_OrganRoleSvc;
        private CRoleDeptRelationSP m_RoleDeptSvc;
        private CRoleDeptPostRelationSP m_RolePostSvc;
        public CRoleDBManager()
            : base()
        {
            m_BatchCommitManager = new CBatchCommitManager();
            m_UserRoleRelManager = new CUserRoleRelationDBManager();
            m_RoleRightObjectRelManager = new CRoleRightRelationDBManager();
            // Only three relation managers are built in the constructor; the department, post and
            // organ relation services are built in InitService.
            m_GroupRoleManager = new CGroupRoleRelationDBManager();
        }
        //初始化自己的服务
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_UserRoleRelManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_RoleRightObjectRelManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_GroupRoleManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            // These three fields stay null until InitService runs, so GetChildBatchCommit and
            // BatchSaveEntry depend on InitService having been called first.
            m_RoleDeptSvc = new CRoleDeptRelationSP();
            m_RoleDeptSvc.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_RolePostSvc = new CRoleDeptPostRelationSP();
            m_RolePostSvc.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_OrganRoleSvc = new COrganRoleRelationSP();
            m_OrganRoleSvc.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            m_BatchCommitManager.Init(ADataSvc);
        }
        #region IRoleQueryService Members
        /// <summary>
        /// Reads the whole role table through LoadFormDB and returns its Vdata bytes, or null when
        /// nothing is loaded or an error is recorded in ASysData.
        /// </summary>
        public byte[] Load(ref byte[] ASysData)
        {
            byte[] Result = null;
            ExDataTable Data;
            //接收错误信息
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            //增加系统数据
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess DAccess = DataSvc)
                {
                    Data = LoadFormDB(TRoleTable.TableName);
                    if (Data != null)
                        Result = Data.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return Result;
        }
        #endregion

        #region IRoleManagerService 成员

        /// <summary>
        /// Returns true only when BatchSaveEntry finishes without throwing. AData is passed by
        /// reference, so the commit manager can replace it with the data it sends back.
        /// </summary>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool Result = false;
            //接收错误信息
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            //增加系统数据
            BeginTransactSystemData(ASysData);
            try
            {
                BatchSaveEntry(ref AData, ref ErrorObj);
                Result = true;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return Result;
        }
        public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            IDataParameter[] DBParams = null;
            long lastSeqValue;
            string LastSeqValueStr;
            DataRow newRow;
            foreach (DataRow row in ATable.Rows)
            {
                //获取ID号
                lastSeqValue = 0;
                LastSeqValueStr = DataSvc.MakeSequence(UserSequenceDefine.RoleCode, "", 0, DBFieldDataType.ftAutoAdd);
                long.TryParse(LastSeqValueStr, out lastSeqValue);
                // A sequence value of zero, which is also the result when the text fails to parse,
                // stops the batch with false. Roles inserted before this row stay inserted.
                if (lastSeqValue == 0)
                {
                    Result = false;
                    break;
                }
                // The new role code is written into the row before the insert fields are built, so
                // the insert stores it.
                row[TRoleTable.RoleCode] = lastSeqValue;
                //判断是否允许的操作
                DBParams = DataSvc.GetInsertFields(TRoleTable.TableName, row);
                if (DBParams.Length > 0)
                {
                    Result = DataSvc.Insert(TRoleTable.TableName, DBParams) > 0;
                    if (Result == false) break;
                    //增加新增加的ID行
                    newRow = NewIDTable.NewRow();
                    newRow["m_OldRID"] = row[TRoleTable.RID];
                    newRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TRoleTable.TableName, Identity_Scope.isScope);
                    // m_ID carries the new role code back to the caller, next to the old and new
                    // RID.
                    newRow["m_ID"] = lastSeqValue;
                    NewIDTable.Rows.Add(newRow);
                }
            }
            return Result;
        }
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            string Filter = string.Format("{0} = ?", TRoleTable.RID);
            IDataParameter[] DBParams = null;
            DataSvc.CreateDBParameters(1, out DBParams);
            long RID;
            foreach (DataRow row in ATable.Rows)
            {
                // Deleted rows are read through their Original version, since they have no Current
                // values.
                RID = ExConvert.ToInt64(row[TRoleTable.RID, DataRowVersion.Original]);
                DBParams[0].Value = RID;
                Result = DataSvc.Delete(TRoleTable.TableName, Filter, DBParams) > 0;
                if (Result == false) break;
            }
            return Result;
        }
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            string Filter = string.Format("{0} = ?", TRoleTable.RID);
            IDataParameter[] DBParams = null;
            DataSvc.CreateDBParameters(1, out DBParams);
            IDataParameter[] UpdateFields = null;
            long RID;
            foreach (DataRow row in ATable.Rows)
            {
                RID = ExConvert.ToInt64(row[TRoleTable.RID]);
                DBParams[0].Value = RID;
                // ATable must be an ExDataTable. Only rows with changed fields are updated, and
                // the first update that affects no row ends the loop.
                UpdateFields = (ATable as ExDataTable).GetModifiedField(row, RID);
                if (UpdateFields.Length > 0)
                {
                    Result = DataSvc.Update(TRoleTable.TableName, Filter, UpdateFields, DBParams) > 0;
                    if (Result == false) break;
                }
            }
            return Result;
        }
		//批量提交保存内容
        public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            // DataSvc is disposed once the batch commit returns or throws.
            using (DataSvc)
                m_BatchCommitManager.BatchSaveEntry(this, m_UserRoleRelManager, ref AData, ref AErrorObj);
        }
        #endregion
        #region IBatchCommitMaster 成员
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // Children are listed in a fixed order: user-role, role-right, group-role, department,
            // post and organ relations.
            List<IBatchCommitChild> Result = new List<IBatchCommitChild>();
            Result.Add(m_UserRoleRelManager);
            Result.Add(m_RoleRightObjectRelManager);
            Result.Add(m_GroupRoleManager);
            Result.Add(m_RoleDeptSvc);
            Result.Add(m_RolePostSvc);
            Result.Add(m_OrganRoleSvc);
            return Result;
        }
        #endregion
    }
}
