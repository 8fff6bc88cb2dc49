/*
 * Reads and writes the role–post relation table, which ties an organ code, a department code and a
 * post code to a role code. Internal helpers run single parameterised statements that a parent
 * service can combine. The two public query methods wrap those helpers in the error and
 * system-data frame and return serialized ExDataTable bytes. As an IBatchCommitChild, it receives
 * its rows through SetCommitData and leaves BatchAdd, BatchRemove and BatchSave to
 * CBatchCommitChildManager, next to its own per-row methods BatchAddToDB, BatchRemoveFormDB and
 * BatchSaveToDB.
 */
using System;
using System.Data;

using quaveTia.Common;
using Albelia.Common.Services;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using System.Collections.Generic;

namespace Albelia.Common.Services {
	/// <summary>
	///“CRoleDeptPostRelationSP”类
	///实现CRoleDeptPostRelationSP数据业务处理功能Service
	///</summary>
	public class CRoleDeptPostRelationSP : CBaseDBManager, IDeptPostRoleRelationQueryService, IDeptPostRoleRelationService, IService, IBatchCommitChild
	{
		#region 私有属性
		//批量更新支持
		// 批量更新支持抽象类
        private  CBatchCommitChildManager m_BatchCommitManager ;
		#endregion 私有属性

		/// <summary>
		/// 构造函数
		/// </summary>
		public CRoleDeptPostRelationSP() {
			// The manager is created here but is bound to the table name and the data service only
			// in InitService.
			m_BatchCommitManager = new CBatchCommitChildManager();	
		}
		/// <summary>
		/// 初始化Service
		/// </summary>
		/// <param name="AUserInfo">用户信息</param>
		/// <param name="ASysConfigRole">系统配置</param>
		/// <param name="ADataAccess">数据访问服务</param>
		public override void InitService(IUserInfo AUserInfo, 
			ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
		{
			base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			// Init needs DataSvc, so it must follow base.InitService. Name supplies the relation
			// table name the manager works under.
			m_BatchCommitManager.Init(Name, DataSvc);
		}
		#region 角色-部门-岗位关系服务
		/// <summary>
		/// 按部门-岗位-角色关系从数据库获取角色
		/// </summary>
        /// <param name="AOrganCode">小区码</param>
        /// <param name="ADeptCode">部门码</param>
        /// <param name="APostCode">岗位码</param>
		/// <returns>角色信息DataTable</returns>
		internal ExDataTable QueryRoleByPostFromDB(string AOrganCode, string ADeptCode, string APostCode)
		{
			// Select's row count is ignored, so the result may be an empty table as well as null.
			// Callers test only for null.
			ExDataTable texDataTable = null;
            //--------
            string condition = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                CBaseOrganDefine.OrganCode,
                TRolePostRelationDefine.DepartmentCode,
                TRolePostRelationDefine.PostCode);
            //--设置参数
            IDataParameter[] AParameters = null;
            // Three positional parameters fill the three ? placeholders in order: organ,
            // department, post.
            this.DataSvc.CreateDBParameters(3, out AParameters);
            AParameters[0].Value = AOrganCode;
            AParameters[1].Value = ADeptCode;
            AParameters[2].Value = APostCode;
            //--------
            string strField = "*";
            this.DataSvc.Select(TRolePostRelationDefine.TableName,
                strField, condition, out texDataTable, AParameters);
			return texDataTable;
		}

        /// <summary>
        /// 通过权限从数据库获取部门岗位信息
        /// </summary>
        /// <param name="AOrganCode">小区码</param>
        /// <param name="ARole">权限</param>
        /// <returns>部门岗位信息DataTable</returns>
        internal ExDataTable QueryDeptPostByRoleFromDB(string AOrganCode, Int64 ARole)
        {
            ExDataTable texDataTable = null;
            //--------
            string condition = string.Format("({0} = ?) and ({1} = ?)",
                CBaseOrganDefine.OrganCode,
                TRolePostRelationDefine.RoleCode);
            //--设置参数
            IDataParameter[] AParameters = null;
            this.DataSvc.CreateDBParameters(2, out AParameters);
            AParameters[0].Value = AOrganCode;
            // The role is bound as an Int64 against the role code column, while the organ code is
            // a string.
            AParameters[1].Value = ARole;
            //-----------
            string strField = "*";
            this.DataSvc.Select(TRolePostRelationDefine.TableName, strField, condition, out texDataTable, AParameters);
            return texDataTable;
        }

        //---------------------------------------------------------
        internal bool Add(string AOrganCode, string ADeptCode, string APostCode, long ARole)
        {
            bool result = false;
            //--设置参数
            IDataParameter[] AParameters = null;
            // Insert receives only parameters and no SQL text. Each parameter therefore carries
            // its column name and DbType, unlike the condition-based calls, which bind values by
            // position.
            this.DataSvc.CreateDBParameters(4, out AParameters);
            
            //--------
            IDataParameter curParameter = AParameters[0];
            curParameter.ParameterName = CBaseOrganDefine.OrganCode;
            curParameter.DbType = System.Data.DbType.String;
            curParameter.Value = AOrganCode;
            //--------
            curParameter = AParameters[1];
            curParameter.ParameterName = TRolePostRelationDefine.DepartmentCode;
            curParameter.DbType = System.Data.DbType.String;
            curParameter.Value = ADeptCode;
            //--------
            curParameter = AParameters[2];
            curParameter.ParameterName = TRolePostRelationDefine.PostCode;
            curParameter.DbType = System.Data.DbType.String;
            curParameter.Value = APostCode;
            //--------
            curParameter = AParameters[3];
            curParameter.ParameterName = TRolePostRelationDefine.RoleCode;
            curParameter.DbType = System.Data.DbType.Int64;
            curParameter.Value = ARole;
            // True only when the insert affects at least one row.
            result = (this.DataSvc.Insert(TRolePostRelationDefine.TableName, AParameters) > 0);
            return result;
        }

        internal bool Remove(string AOrganCode, string ADeptCode, string APostCode, long ARole)
        {
            bool result = false;
            //--------
            string condition = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)",
                CBaseOrganDefine.OrganCode,
                TRolePostRelationDefine.DepartmentCode,
                TRolePostRelationDefine.PostCode,
                TRolePostRelationDefine.RoleCode);
            //--设置参数
            IDataParameter[] AParameters = null;
            // Only rows matching all four keys are deleted, and false means none matched.
            this.DataSvc.CreateDBParameters(4, out AParameters);
            AParameters[0].Value = AOrganCode;
            AParameters[1].Value = ADeptCode;
            AParameters[2].Value = APostCode;
            AParameters[3].Value = ARole;
            //-------------------
            result = (this.DataSvc.Delete(TRolePostRelationDefine.TableName, condition, AParameters) > 0);
            return result;
        }

        internal bool RemoveAllRoleByPost(string AOrganCode, string ADeptCode, string APostCode)
        {
            bool result = false;
            //--------
            string condition = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                                CBaseOrganDefine.OrganCode,
                                TRolePostRelationDefine.DepartmentCode,
                                TRolePostRelationDefine.PostCode);
            //--设置参数
            IDataParameter[] AParameters = null;
            this.DataSvc.CreateDBParameters(3, out AParameters);
            AParameters[0].Value = AOrganCode;
            AParameters[1].Value = ADeptCode;
            AParameters[2].Value = APostCode;
            // Deletes every role linked to this department and post. A post with no roles yields
            // false even though nothing failed.
            result = (this.DataSvc.Delete(TRolePostRelationDefine.TableName, condition, AParameters) > 0);
            return result;
        }

        internal bool RemoveAllPostByRole(string AOrganCode, long ARole)
        {
            bool result = false;
            //--------
            string condition = string.Format("({0} = ?) and ({1} = ?)",
                                CBaseOrganDefine.OrganCode,
                                TRolePostRelationDefine.RoleCode);
            //--设置参数
            IDataParameter[] AParameters = null;
            this.DataSvc.CreateDBParameters(2, out AParameters);
            AParameters[0].Value = AOrganCode;
            AParameters[1].Value = ARole;
            // Deletes every department-post link for this role within the organ. A role with no
            // links returns false.
            result = (this.DataSvc.Delete(TRolePostRelationDefine.TableName, condition, AParameters) > 0);
            return result;
        }
		#endregion 角色-部门-岗位关系服务
		
        #region 批量更新接口实现

        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            // Stays false for an empty table or when every row is skipped. No transaction is begun
            // or ended in this method.
            bool result = false;
            IDataParameter[] AParameters = null;

            foreach (DataRow dr in ATable.Rows)
            {

                AParameters = this.DataSvc.GetInsertFields(TRolePostRelationDefine.TableName, dr);
                // A row with no insert fields is skipped without an ID entry, and result keeps the
                // value left by the previous row.
                if (AParameters.Length <= 0)
                    continue;
                result = this.DataSvc.Insert(TRolePostRelationDefine.TableName, AParameters) > 0;
                if (!result)
                    break;

                DataRow newIdRow = ANewIDTable.NewRow();
                newIdRow["m_OldRID"] = dr[CBaseOrganDefine.RID];
                // The identity is read right after this row's insert, before the next one, and
                // paired with the row's client-side RID. Unlike the employee service, no m_ID code
                // is recorded.
                newIdRow["m_NewRID"] =
                 this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TRolePostRelationDefine.TableName, Identity_Scope.Session);
                ANewIDTable.Rows.Add(newIdRow);

            }

            return result;
        }

        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            // Rows are deleted by their RID alone, with one reused parameter whose value is
            // replaced for each row.
            string condition = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] AParameters = null;
            this.DataSvc.CreateDBParameters(1, out AParameters);

            long rid = 0;
            foreach (DataRow dr in ATable.Rows)
            {
                // The Original version is read because a DataRow marked Deleted has no Current
                // version.
                rid = ExConvert.ToInt64(dr[CBaseOrganDefine.RID, DataRowVersion.Original]);
                AParameters[0].Value = rid;

                result = this.DataSvc.Delete(TRolePostRelationDefine.TableName, condition, AParameters) > 0;
                // The first delete that affects nothing stops the loop and returns false, leaving
                // later rows untouched.
                if (!result)
                    break;
            }
            return result;
        }

        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            string condition = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] AParameters = null;
            this.DataSvc.CreateDBParameters(1, out AParameters);
            IDataParameter[] DataBaseParameters = null;

            long rid = 0;
            foreach (DataRow dr in ATable.Rows)
            {
                rid = ExConvert.ToInt64(dr[CBaseOrganDefine.RID]);
                AParameters[0].Value = rid;
				// The as cast yields null for a plain DataTable, which would then throw at
				// GetModifiedField. An unchanged row produces no parameters and is skipped.
				DataBaseParameters = (ATable as ExDataTable).GetModifiedField(dr,rid);
                if (DataBaseParameters.Length <= 0)
                    continue;
                // Updates are keyed on the current RID, so the key column is expected to be
                // unchanged. The first update affecting no row stops the loop.
                result = this.DataSvc.Update(TRolePostRelationDefine.TableName, condition, DataBaseParameters, AParameters) > 0;
                if (!result)
                    break;
            }
            return result;
        }
        #endregion

        #region IBatchCommitChild 成员
        /// <summary>
        /// 返回本ANOType支持的表名.
        /// </summary>
        public String Name
        {
            // This name is passed to the batch manager at Init and is also the table that all
            // statements in this class target.
            get { return TRolePostRelationDefine.TableName; }
        }

        /// <summary>
        /// 设置提交表数据
        /// </summary>
        /// <param name="ATable">表数据</param>
		public void SetCommitData(quaveTia.Common.Data.ExDataTable ATable)
		{
			//------注意初始化，不然会出错
			m_BatchCommitManager.SetCommitData(this, ATable);
		}

        /// <summary>
        /// 批量添加
        /// </summary>
        /// <param name="AParentTable">父记录ADataTable</param>
        /// <param name="AParentIDTable">父记录ANewIDTable</param>
        /// <param name="AResultTable">存储机构的编号</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>true / false</returns>
        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
            // The out value is produced by the manager, which receives this instance together with
            // the parent's rows and the parent's new-ID table.
            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>true / false</returns>
        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
			// BatchRemove and BatchSave both delegate to the manager with this instance, relying
			// on the data passed earlier to SetCommitData.
			return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
		}

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>true / false</returns>
        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
			return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
		}

        /// <summary>
        /// 返回子业务对象.
        /// </summary>
        /// <returns>子业务对象</returns>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // Returns a new empty list on each call: this relation table has no child tables, so
            // any cascade stops here.
            return new List<IBatchCommitChild>();
        } 
        #endregion
		#region 角色-部门-岗位关系服务
		/// <summary>
		/// 通过权限获取部门+岗位
		/// </summary>
		/// <param name="AOrganCode">小区码</param>
		/// <param name="ARoleCode">权限</param>
		/// <param name="ASysData">系统数据</param>
		/// <returns>部门岗位数据</returns>
		public byte[] QueryDeptPostByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable texDataTable = QueryDeptPostByRoleFromDB(AOrganCode, ARoleCode);
					// A null result can mean either no data or a caught error, which only the
					// returned ASysData distinguishes.
					if (texDataTable != null)
					{
						result = texDataTable.Vdata;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref errorMessage);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorMessage);
			}
			return result;
		}

		/// <summary>
		/// 获取某部门某岗位拥有的角色
		/// </summary>
		/// <param name="AOrganCode">小区码</param>
		/// <param name="ADeptCode">部门码</param>
		/// <param name="APostCode">岗位码</param>
		/// <param name="ASysData">系统数据</param>
		/// <returns>角色数据</returns>
		public byte[] QueryRoleByDeptPost(string AOrganCode, string ADeptCode, string APostCode, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					// Because the helper ignores Select's row count, a post with no roles may
					// still come back as a serialized empty table rather than null.
					ExDataTable texDataTable = QueryRoleByPostFromDB(AOrganCode, ADeptCode, APostCode);
					if (texDataTable != null)
					{
						result = texDataTable.Vdata;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref errorMessage);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorMessage);
			}
			return result;
		}
		#endregion 角色-部门-岗位关系服务

        #region IService 成员

        int IService.Nothing()
        {
            // The explicit IService member forwards to the Nothing method accessible from this
            // class.
            return Nothing();
        }
        #endregion
    }
}
