/*
 * Reads and changes the links between roles and departments within an organ. Rows are matched on
 * the organ code together with the department code, the role code or both. Internal methods do the
 * single-row work: querying, adding one link and removing one or all links. The public query
 * wrappers add the shared system-data error handling around them. As a batch-commit child, it
 * gives its table name to a CBatchCommitChildManager in InitService and hands BatchAdd, BatchSave
 * and BatchRemove to it. Its BatchAddToDB, BatchRemoveFormDB and BatchSaveToDB do the row-by-row
 * database work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.Common.Services
{
    public class CRoleDeptRelationSP: CBaseDBManager, IDeptRoleRelationQueryService, IDeptRoleRelationManagerService, IBatchCommitChild
    {
        /// <summary>
        /// This helper has no name or data access until InitService calls Init.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
        public CRoleDeptRelationSP()
            : base()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        //初始化自己的服务
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // The batch members can only be used after this call has given the helper the table
            // name and the data access object.
            m_BatchCommitManager.Init(Name, DataSvc);
        }
        //从数据库中取得部门的权限
        internal ExDataTable QueryRoleByDeptFromDB(string AOrganCode, string ADeptCode)
        {
            ExDataTable Result = null;
            //建立查询过滤条件
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?)",
                        CBaseOrganDefine.OrganCode,
                        TRoleDeptRelationDefine.DepartmentCode);
            //构造过滤参数
            IDataParameter[] p = null;
            // p[0] is the organ code and p[1] the department code, in the same order as the
            // placeholders. The result holds every role linked to that department.
            DataSvc.CreateDBParameters(2, out p);
            p[0].Value = AOrganCode;
            p[1].Value = ADeptCode;
            //查询内容
            string SelectFields = "*";
            //查询数据表
            DataSvc.Select(TRoleDeptRelationDefine.TableName, SelectFields, SQLFilter, out Result, p);
            return Result;
        }
        //从数据库中查询权限的部门
        internal ExDataTable QueryDeptByRoleFromDB(string AOrganCode, long ARoleCode)
        {
            ExDataTable Result = null;
            //建立查询过滤条件
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?)",
                        CBaseOrganDefine.OrganCode,
                        TRoleDeptRelationDefine.RoleCode);
            //构造过滤参数
            IDataParameter[] p = null;
            // The second placeholder here takes the role code, so the result lists every
            // department that holds the role.
            DataSvc.CreateDBParameters(2, out p);
            p[0].Value = AOrganCode;
            p[1].Value = ARoleCode;
            //查询内容
            string SelectFields = "*";
            //查询数据表
            DataSvc.Select(TRoleDeptRelationDefine.TableName, SelectFields, SQLFilter, out Result, p);
            return Result;
        }
        internal bool Add(string AOrganCode, string ADeptCode, long ARole)
        {
            bool Result = false;
            //创建参数数组
            IDataParameter[] Params = null;
            IDataParameter ModifyParam = null;
            // Unlike the filter parameters, these are named after their columns and given types:
            // organ and department codes as String and the role code as Int64.
            DataSvc.CreateDBParameters(3,out Params);
            //设置参数
            //- 帐套编码参数信息
            ModifyParam = Params[0];
            ModifyParam.ParameterName = CBaseOrganDefine.OrganCode;
            ModifyParam.DbType = DbType.String;
            ModifyParam.Value = AOrganCode;
            //- 部门编码参数信息
            ModifyParam = Params[1];
            ModifyParam.ParameterName = TRoleDeptRelationDefine.DepartmentCode;
            ModifyParam.DbType = DbType.String;
            ModifyParam.Value = ADeptCode;
            //- 角色编码参数信息
            ModifyParam = Params[2];
            ModifyParam.ParameterName = TRoleDeptRelationDefine.RoleCode;
            ModifyParam.DbType = DbType.Int64;
            ModifyParam.Value = ARole;
            //插入数据
            Result = DataSvc.Insert(TRoleDeptRelationDefine.TableName, Params) > 0;
            return Result;
        }
        internal bool Remove(string AOrganCode, string ADeptCode, long ARoleCode)
        {
            bool Result = false;
            //建立查询过滤条件
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                        CBaseOrganDefine.OrganCode,
                        TRoleDeptRelationDefine.DepartmentCode,
                        TRoleDeptRelationDefine.RoleCode);
            //构造过滤参数
            IDataParameter[] p = null;
            // Only the row matching all three values is deleted, and the method returns false when
            // no such link exists.
            DataSvc.CreateDBParameters(3, out p);
            p[0].Value = AOrganCode;
            p[1].Value = ADeptCode;
            p[2].Value = ARoleCode;
            //删除行数据
            Result = DataSvc.Delete(TRoleDeptRelationDefine.TableName,SQLFilter,p) > 0;
            return Result;
        }
        internal bool RemoveAllRoleByDept(string AOrganCode, string ADeptCode)
        {
            bool Result = false;
            //建立查询过滤条件
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?)",
                        CBaseOrganDefine.OrganCode,
                        TRoleDeptRelationDefine.DepartmentCode);
            //构造过滤参数
            IDataParameter[] p = null;
            // This removes every role link of the department. A department with no links gives
            // false, so false does not by itself mean a database error.
            DataSvc.CreateDBParameters(2, out p);
            p[0].Value = AOrganCode;
            p[1].Value = ADeptCode;
            //删除数据
            Result = DataSvc.Delete(TRoleDeptRelationDefine.TableName, SQLFilter, p) > 0;
            return Result;
        }
        internal bool RemoveAllDeptByRole(string AOrganCode, long ARole)
        {
            bool Result = false;
            //建立查询过滤条件
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?)",
                        CBaseOrganDefine.OrganCode,
                        TRoleDeptRelationDefine.RoleCode);
            //构造过滤参数
            IDataParameter[] p = null;
            // This removes the role from every department in the organ. As above, it returns false
            // when nothing matched.
            DataSvc.CreateDBParameters(2, out p);
            p[0].Value = AOrganCode;
            p[1].Value = ARole;
            //删除行数据
            Result = DataSvc.Delete(TRoleDeptRelationDefine.TableName, SQLFilter, p) > 0;
            return Result;
        }
        //将传输来的所有数据保存到数据库表中：
        //- 传入参数：
        //      ATable:     要保存的数据
        //      AParentTable:   父表数据，这里不起作用
        //      AParentIDTable:  可以获取父表ID的相关数据
        //- 输出参数：
        //      ANewIDTable    DataTable:  新增加的行(old_RID,new_RID)
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            // No sequence is used here. The rows are inserted as sent, and the mapping rows fill
            // only m_OldRID and m_NewRID, leaving m_ID unset.
            bool Result = false;
            IDataParameter[] DBParams = null;
            DataRow newRow;
            foreach (DataRow row in ATable.Rows)
            {
                //判断是否允许的操作
                DBParams = DataSvc.GetInsertFields(TRoleDeptRelationDefine.TableName, row);
                // Rows that yield no insert fields are skipped. Result reflects only the last
                // insert, so an empty table returns false.
                if(DBParams.Length > 0)
                {
                    Result = DataSvc.Insert(TRoleDeptRelationDefine.TableName, DBParams) > 0;
                    // The first failed insert ends the batch, and rows inserted before it remain.
                    if (Result == false) break;
                    newRow = ANewIDTable.NewRow();
                    newRow["m_OldRID"] = row[CBaseOrganDefine.RID];
                    // The new RID is the identity read right after the insert with scope isScope.
                    // For example, a sent RID of 4 stored as 90 adds the row (4, 90).
                    newRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TRoleDeptRelationDefine.TableName, Identity_Scope.isScope);
                    ANewIDTable.Rows.Add(newRow);
                }
            }
            return Result;
        }
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            // Rows are keyed by the CBaseOrganDefine.RID column.
            string Filter = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] DBParams = null;
            DataSvc.CreateDBParameters(1, out DBParams);
            long RID;
            foreach (DataRow row in ATable.Rows)
            {
                // Deleted rows are read through their Original version, since they have no Current
                // values.
                RID = ExConvert.ToInt64(row[CBaseOrganDefine.RID, DataRowVersion.Original]);
                DBParams[0].Value = RID;
                Result = DataSvc.Delete(TRoleDeptRelationDefine.TableName, Filter, DBParams) > 0;
                // A delete that affects no row stops the loop and returns false.
                if (Result == false) break;
            }
            return Result;
        }
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        { 
            bool Result = false;
            string Filter = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] DBParams = null;
            DataSvc.CreateDBParameters(1, out DBParams);
            IDataParameter[] UpdateFields = null;
            long RID;
            foreach (DataRow row in ATable.Rows)
            {
                RID = ExConvert.ToInt64(row[CBaseOrganDefine.RID]);
                DBParams[0].Value = RID;
                // ATable must be an ExDataTable. Rows without changed fields are skipped and do
                // not change Result.
                UpdateFields = (ATable as ExDataTable).GetModifiedField(row, RID);
                if (UpdateFields.Length > 0)
                {
                    Result = DataSvc.Update(TRoleDeptRelationDefine.TableName, Filter, UpdateFields, DBParams) > 0;
                    // The first update that affects no row ends the loop, and earlier updates stay
                    // in place.
                    if (Result == false) break;
                }
            }
            return Result;
        }
        #region IBatchCommitChild 成员

        public string Name
        {
            // The table name is the name this child is registered under in InitService.
            get { return TRoleDeptRelationDefine.TableName; }
        }
        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }
        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
        }

        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // Role-department links have no child tables.
            return new List<IBatchCommitChild>();
        }
        #endregion
        #region IDeptRoleRelationQueryService 成员

        /// <summary>
        /// Opens the system data, runs the query inside a using block that disposes DataSvc, and
        /// returns the Vdata bytes or null. Exceptions go to ErrorTransact, and ASysData is
        /// rewritten in finally.
        /// </summary>
        public byte[] QueryDeptByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData)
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
                    Data = QueryDeptByRoleFromDB(AOrganCode, ARoleCode);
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

        /// <summary>
        /// Same flow as QueryDeptByRole, but this one filters by department code and returns the
        /// department's roles.
        /// </summary>
        public byte[] QueryRoleByDept(string AOrganCode, string ADeptCode, ref byte[] ASysData)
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
                    Data = QueryRoleByDeptFromDB(AOrganCode, ADeptCode);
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
    }
}
