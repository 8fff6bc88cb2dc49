/*
 * Reads and writes department-post rows and department-employee relation rows, exchanging data
 * with callers as serialized ExDataTable byte arrays. Each public interface method follows one
 * pattern: it prepares an error object, calls BeginTransactSystemData, runs a private helper
 * inside a using block on DataSvc, sends any exception to ErrorTransact, and always hands
 * EndTransactSystemData's bytes back through ASysData. Query helpers build WHERE text with
 * positional ? placeholders and fill a parameter array in the same order. For batch commits the
 * class serves both as master (BatchSaveEntry) and as child (BatchAdd, BatchRemove, BatchSave),
 * passing itself to two commit managers that InitService must set up before any of these run.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;
using System.Collections.Generic;

namespace Albelia.Common.Services
{
    public class CDeptPostSP : CBaseDBManager, IDeptPostManagerService, IDeptPostQueryService, IBatchCommitMaster, IBatchCommitChild
    {
        /// <summary>
        /// Commit manager for the master role; it is created in the constructor but only gets its
        /// data service in InitService, and BatchSaveEntry uses it.
        /// </summary>
        private CBatchCommitManager m_MainBatchCommitManager;
        /// <summary>
        /// Commit manager for the child role; the child-interface methods BatchAdd, BatchRemove,
        /// BatchSave and SetCommitData all delegate to it and pass this as the child.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
        /// <summary>
        /// Child service for the post-employee relation; it stays null until InitService runs, so
        /// GetChildBatchCommit and BatchSaveEntry depend on InitService having been called first.
        /// </summary>
        private CPostEmployeeRelationSP m_PostEmployeeRelationSP;
        private CRoleDeptPostRelationSP m_RolePostSvc;

        public CDeptPostSP()
            : base()
        {
            // Only the managers are built here, because the child services and the managers' Init
            // calls need the user, config and data access objects that arrive in InitService.
            m_MainBatchCommitManager = new CBatchCommitManager();
            m_BatchCommitManager = new CBatchCommitChildManager();
        }

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            // The base call must come first so that DataSvc is available to the manager Init calls
            // below.
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            m_PostEmployeeRelationSP = new CPostEmployeeRelationSP();
            // The child services get the same user, config and data access objects as this
            // service, so they share its DataSvc context.
            m_PostEmployeeRelationSP.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            m_RolePostSvc = new CRoleDeptPostRelationSP();
            m_RolePostSvc.InitService(AUserInfo, ASysConfigRole, ADataAccess);

            // Name resolves to the department-post table name, so the child manager is keyed by
            // that table.
            m_BatchCommitManager.Init(Name, DataSvc);
            m_MainBatchCommitManager.Init(DataSvc);
        }

        /// <summary>
        /// Returns every column of the department-post rows for one organ code, or null. Select
        /// must report more than zero and hand back a table, so an organ with no rows also yields
        /// null rather than an empty table.
        /// </summary>
        private Byte[] QueryDeptPostByOrganFromDB(string AOrganCode)
        {
            Byte[] vResult = null;
            //Part 1: Organize query sql text
            string vSQLText = string.Format("({0} = ?) ",
                CBaseOrganDefine.OrganCode);

            //Part 2: Organize query parameters.
            IDataParameter[] vPars = null;
            // One ? in the WHERE text means exactly one parameter; only Value is set, since the
            // placeholder is matched by position.
            DataSvc.CreateDBParameters(1, out vPars);
            vPars[0].Value = AOrganCode;

            //Part 3: Execute query.
            ExDataTable vTable = null;
            string vFieldNames = "*";
            bool vOK = DataSvc.Select(TDepartmentPostDefine.TableName, vFieldNames, vSQLText, out vTable, vPars) > 0;
            if ((vOK) && (vTable != null))
            {
                vResult = vTable.Vdata;
            }

            return vResult;
        }

        private Byte[] QueryPostByDeptFromDB(string AOrganCode, string ADeptCode)
        {
            Byte[] vResult = null;
            // The two placeholders bind in order: organ code first, then department code, which
            // matches vPars[0] and vPars[1] below.
            string vSQLText = string.Format("({0} = ?) and ({1} = ?)",
                CBaseOrganDefine.OrganCode, TDepartmentPostDefine.DepartmentCode);
            IDataParameter[] vPars = null;
            DataSvc.CreateDBParameters(2, out vPars);
            vPars[0].Value = AOrganCode;
            vPars[1].Value = ADeptCode;

            ExDataTable vTable = null;
            string vFieldNames = "*";
            bool vOK = DataSvc.Select(TDepartmentPostDefine.TableName, vFieldNames, vSQLText, out vTable, vPars) > 0;
            if ((vOK) && (vTable != null))
            {
                vResult = vTable.Vdata;
            }

            return vResult;
        }

        /// <summary>
        /// Returns the employee rows linked to one department of one organ through the relation
        /// table, or null when the query reports no rows.
        /// </summary>
        private Byte[] QueryEmployeeByDeptFromDB(string AOrganCode, string ADeptCode)
        {
            Byte[] vResult = null;
            // This joins the relation table (t1) to the employee table (t2) on department code and
            // post code and employee code. It filters on t1's organ and department. The ? placeholders are
            // positional, so vPars must stay in the same order as the WHERE terms.
            string vSQLText = @"select t2.* from {0} as t1 inner join {1} as t2
                                                  on t1.{2} = t2.{3}
                                                  and t1.{4} = t2.{5}
                                                  and t1.{8} = t2.{9}
                                                  where (t1.{6} = ?) and (t1.{7} = ?) ";
            // The format indices map as follows: {0}/{1} are the tables, {2}-{5} and {8}/{9} are
            // the join columns, and {6}/{7} are the filter columns. Renumbering any argument
            // changes the join or the filter.
            vSQLText = string.Format(vSQLText, TDepartmentEmployeeRelationDefine.TableName, TEmployeeDefine.TableName, 
                TDepartmentEmployeeRelationDefine.DepartmentCode, TEmployeeDefine.DepartmentCode,
                TDepartmentEmployeeRelationDefine.PostCode, TEmployeeDefine.PostCode,
                TDepartmentEmployeeRelationDefine.OrganCode, TDepartmentEmployeeRelationDefine.DepartmentCode,
                TDepartmentEmployeeRelationDefine.EmployeeCode, TEmployeeDefine.EmployeeCode);
            IDataParameter[] vPars = null;
            DataSvc.CreateDBParameters(2, out vPars);
            vPars[0].Value = AOrganCode;
            vPars[1].Value = ADeptCode;

            ExDataTable vTable = null;
            // Unlike the single-table helpers, this one runs full SQL text through GetDataTable,
            // because the query spans two tables.
            bool vOK = DataSvc.GetDataTable(vSQLText, ref vTable, vPars) > 0;
            if ((vOK) && (vTable != null))
            {
                vResult = vTable.Vdata;
            }

            return vResult;
        }

        /// <summary>
        /// Overload that takes no ASysData. The public QueryEmployeeByPost calls it with three
        /// arguments, which resolves here and not back to the public method.
        /// </summary>
        private Byte[] QueryEmployeeByPost(string AOrganCode, string ADeptCode, string APostCode)
        {
            Byte[] vResult = null;
            // This has the same join as the department query plus a post-code filter. Here
            // {9}/{10} join on employee code, and {6},{7},{8} are organ, department and post in
            // WHERE order.
            string vSQLText = @"select t2.* from {0} as t1 inner join {1} as t2
                                                  on t1.{2} = t2.{3}
                                                  and t1.{4} = t2.{5}
                                                  and t1.{9} = t2.{10}
                                                  where (t1.{6} = ?) and (t1.{7} = ?) and (t1.{8} = ?)";
            vSQLText = string.Format(vSQLText, TDepartmentEmployeeRelationDefine.TableName, TEmployeeDefine.TableName,
                TDepartmentEmployeeRelationDefine.DepartmentCode, TEmployeeDefine.DepartmentCode,
                TDepartmentEmployeeRelationDefine.PostCode, TEmployeeDefine.PostCode,
                TDepartmentEmployeeRelationDefine.OrganCode, TDepartmentEmployeeRelationDefine.DepartmentCode, TDepartmentEmployeeRelationDefine.PostCode,
                TDepartmentEmployeeRelationDefine.EmployeeCode, TEmployeeDefine.EmployeeCode);
            IDataParameter[] vPars = null;
            // Three parameters in the order organ, department, post, matching the three ? terms in
            // the WHERE clause.
            DataSvc.CreateDBParameters(3, out vPars);
            vPars[0].Value = AOrganCode;
            vPars[1].Value = ADeptCode;
            vPars[2].Value = APostCode;

            ExDataTable vTable = null;
            bool vOK = DataSvc.GetDataTable(vSQLText, ref vTable, vPars) > 0;
            if ((vOK) && (vTable != null))
            {
                vResult = vTable.Vdata;
            }

            return vResult;
        }

        /// <summary>
        /// Inserts every row of the serialized table into the department-post table under one
        /// BeginTrans. Any false result then goes to RollBack. This includes a failed parameter
        /// check, an empty table, or a table whose rows all yield no insert fields.
        /// </summary>
        private bool AddPostToDB(Byte[] AData)
        {
            bool vResult = false;
            if (CheckMethodParameters(new Object[] { AData }))
            {
                ExDataTable vTable = ExDataTable.SetData(AData);
                if ((vTable != null) && (vTable.Rows.Count > 0))
                {
                    IDataParameter[] vDataField = null;
                    DataSvc.BeginTrans();
                    foreach (DataRow vRow in vTable.Rows)
                    {
                        // GetInsertFields builds the insert parameters from the row. A row with
                        // none is skipped, and vResult keeps its earlier value.
                        vDataField = DataSvc.GetInsertFields(TDepartmentPostDefine.TableName, vRow);
                        if (vDataField.Length <= 0)
                        {
                            continue;
                        }

                        vResult = DataSvc.Insert(TDepartmentPostDefine.TableName, vDataField) > 0;
                        if (!vResult)
                        {
                            // A failed insert stops the loop. For example, with three rows where
                            // the second insert fails, the third row is never tried and the method
                            // returns false.
                            break;
                        }
                    }
                }
            }

            if (vResult)
            {
                // The commit happens only after every attempted insert in the loop has succeeded.
                DataSvc.CommitAndReserveService();
            }
            else
            {
                RollBack(null);
            }

            return vResult;
        }

        /// <summary>
        /// Inserts one relation row per input row, taking the four codes from named columns. It
        /// begins no transaction of its own and stops at the first insert that fails. An empty
        /// table returns false.
        /// </summary>
        private bool AddEmployeeToDB(Byte[] AData)
        {
            bool vResult = false;
            if (CheckMethodParameters(new Object[] { AData }))
            {
                ExDataTable vTable = ExDataTable.SetData(AData);
                if ((vTable != null) && (vTable.Rows.Count > 0))
                {
                    string vOrganCode;
                    string vDeptCode;
                    string vPostCode;
                    string vEmployeeCode;
                    foreach (DataRow vRow in vTable.Rows)
                    {
                        // ToString is used on each column, so the row must contain all four
                        // relation columns. A missing column throws, and the exception reaches the
                        // caller's catch.
                        vOrganCode = vRow[TDepartmentEmployeeRelationDefine.OrganCode].ToString();
                        vDeptCode = vRow[TDepartmentEmployeeRelationDefine.DepartmentCode].ToString();
                        vPostCode = vRow[TDepartmentEmployeeRelationDefine.PostCode].ToString();
                        vEmployeeCode = vRow[TDepartmentEmployeeRelationDefine.EmployeeCode].ToString();

                        vResult = CreatePostAndEmployeeRelation(vOrganCode, vDeptCode, vPostCode, vEmployeeCode);
                        if (!vResult)
                        {
                            break;
                        }
                    }
                }
            }

            return vResult;
        }

        /// <summary>
        /// Mirrors AddEmployeeToDB but deletes. Each row's four codes must match an existing
        /// relation row, because a delete that affects zero rows counts as failure and ends the
        /// loop.
        /// </summary>
        private bool RemoveEmployeeFromDB(Byte[] AData)
        {
            bool vResult = false;
            if (CheckMethodParameters(new Object[] { AData }))
            {
                ExDataTable vTable = ExDataTable.SetData(AData);
                if ((vTable != null) && (vTable.Rows.Count > 0))
                {
                    string vOrganCode;
                    string vDeptCode;
                    string vPostCode;
                    string vEmployeeCode;
                    foreach (DataRow vRow in vTable.Rows)
                    {
                        vOrganCode = vRow[TDepartmentEmployeeRelationDefine.OrganCode].ToString();
                        vDeptCode = vRow[TDepartmentEmployeeRelationDefine.DepartmentCode].ToString();
                        vPostCode = vRow[TDepartmentEmployeeRelationDefine.PostCode].ToString();
                        vEmployeeCode = vRow[TDepartmentEmployeeRelationDefine.EmployeeCode].ToString();

                        vResult = RemovePostAndEmployeeRelation(vOrganCode, vDeptCode, vPostCode, vEmployeeCode);
                        if (!vResult)
                        {
                            break;
                        }
                    }
                }
            }

            return vResult;
        }

        /// <summary>
        /// Unlike the query helpers, each parameter gets a ParameterName equal to its column
        /// constant and a string DbType, because Insert receives only this array and the table
        /// name.
        /// </summary>
        private bool CreatePostAndEmployeeRelation(string AOrganCode, string ADeptCode, string APostCode, string AEmployeeCode)
        {
            bool vResult = false;
            IDataParameter[] vDataField = null;
            IDataParameter vParam = null;
            DataSvc.CreateDBParameters(4, out vDataField);

            vParam = vDataField[0];
            vParam.ParameterName = TDepartmentEmployeeRelationDefine.OrganCode;
            vParam.DbType = DbType.String;
            vParam.Value = AOrganCode;

            vParam = vDataField[1];
            vParam.ParameterName = TDepartmentEmployeeRelationDefine.DepartmentCode;
            vParam.DbType = DbType.String;
            vParam.Value = ADeptCode;

            vParam = vDataField[2];
            vParam.ParameterName = TDepartmentEmployeeRelationDefine.PostCode;
            vParam.DbType = DbType.String;
            vParam.Value = APostCode;

            vParam = vDataField[3];
            vParam.ParameterName = TDepartmentEmployeeRelationDefine.EmployeeCode;
            vParam.DbType = DbType.String;
            vParam.Value = AEmployeeCode;

            vResult = DataSvc.Insert(TDepartmentEmployeeRelationDefine.TableName, vDataField) > 0;
            return vResult;
        }

        /// <summary>
        /// Deletes relation rows matching all four codes at once. A return above zero counts as
        /// success, so a relation that is already gone makes the method return false.
        /// </summary>
        private bool RemovePostAndEmployeeRelation(string AOrganCode, string ADeptCode, string APostCode, string AEmployeeCode)
        {
            bool vResult = false;
            string vSQLText = "({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)";
            vSQLText =string.Format(vSQLText,
                TDepartmentEmployeeRelationDefine.OrganCode, TDepartmentEmployeeRelationDefine.DepartmentCode,
                TDepartmentEmployeeRelationDefine.PostCode, TDepartmentEmployeeRelationDefine.EmployeeCode);
            IDataParameter[] vPars = null;
            DataSvc.CreateDBParameters(4, out vPars);
            vPars[0].Value = AOrganCode;
            vPars[1].Value = ADeptCode;
            vPars[2].Value = APostCode;
            vPars[3].Value = AEmployeeCode;

            vResult = DataSvc.Delete(TDepartmentEmployeeRelationDefine.TableName, vSQLText, vPars) > 0; ;
            return vResult;
        }

        #region IDeptPostService 接口实现

        /// <summary>
        /// Adds post-employee relations from the serialized rows. The result is false when any row
        /// fails or when an exception is caught.
        /// </summary>
        public bool AddEmployee(Byte[] AData, ref Byte[] ASysData)
        {
            bool vResult = false;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // The using block calls Dispose on DataSvc when the block ends, including when an
                // exception leaves it.
                using (DataSvc)
                {
                    vResult = AddEmployeeToDB(AData);
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                // This runs on success and failure alike, so ASysData is overwritten on every
                // call.
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        public bool RemoveEmployee(Byte[] AData, ref Byte[] ASysData)
        {
            bool vResult = false;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    vResult = RemoveEmployeeFromDB(AData);
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// AData is passed by ref but is only read here. The rows go to AddPostToDB, which owns the
        /// transaction for the insert.
        /// </summary>
        public bool Add(ref Byte[] AData, ref Byte[] ASysData)
        {
            bool vResult = false;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    vResult = AddPostToDB(AData);
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Deletes department-post rows given in the serialized table, using the two-argument
        /// BatchRemoveFormDB with RID as the key column name.
        /// </summary>
        public bool Remove(Byte[] AData, ref Byte[] ASysData)
        {
            bool vResult = false;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    if (CheckMethodParameters(new Object[] { AData }))
                    {
                        ExDataTable vRemoveTable = ExDataTable.SetData(AData);
                        if ((vRemoveTable != null) && (vRemoveTable.Rows.Count > 0))
                        {
                            // The incoming table's name is replaced with the department-post table
                            // name before the batch call, so the call receives the right table
                            // name whatever the serializer left in it.
                            vRemoveTable.TableName = TDepartmentPostDefine.TableName;
                            vResult = BatchRemoveFormDB(vRemoveTable, CBaseOrganDefine.RID);
                        }
                    }
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Updates department-post rows from the serialized table, passing RID as the key column
        /// name to the two-argument BatchSaveToDB.
        /// </summary>
        public bool Save(Byte[] AData, ref Byte[] ASysData)
        {
            bool vResult = false;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    if (CheckMethodParameters(new Object[] { AData }))
                    {
                        ExDataTable vSaveTable = ExDataTable.SetData(AData);
                        if ((vSaveTable != null) && (vSaveTable.Rows.Count > 0))
                        {
                            vSaveTable.TableName = TDepartmentPostDefine.TableName;
                            vResult = BatchSaveToDB(vSaveTable, CBaseOrganDefine.RID);
                        }
                    }
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// vResult becomes true whenever BatchSaveEntry returns without throwing. Any failure that
        /// the entry records only in vErrorObj shows up in ASysData, not in the return value.
        /// </summary>
        public bool BatchSave(ref Byte[] AData, ref Byte[] ASysData)
        {
            bool vResult = false;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // There is no using here, because BatchSaveEntry opens its own using block on
                // DataSvc.
                BatchSaveEntry(ref AData, ref vErrorObj);
                vResult = true;
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        public byte[] QueryEmployeeByPost(string AOrganCode, string ADeptCode, string APostCode, ref Byte[] ASysData)
        {
            Byte[] vResult = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    // This resolves to the private three-argument overload, so the method does not
                    // call itself.
                    vResult = QueryEmployeeByPost(AOrganCode, ADeptCode, APostCode);
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Returns the serialized employee rows for one department, or null when no rows match or
        /// an exception is caught.
        /// </summary>
        public byte[] QueryEmployeeByDept(string AOrganCode, string ADeptCode, ref Byte[] ASysData)
        {
            Byte[] vResult = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    vResult = QueryEmployeeByDeptFromDB(AOrganCode, ADeptCode);
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Returns the serialized department-post rows for one department in an organ, or null.
        /// </summary>
        public byte[] QueryPostByDept(string AOrganCode, string ADeptCode, ref Byte[] ASysData)
        {
            Byte[] vResult = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    vResult = QueryPostByDeptFromDB(AOrganCode, ADeptCode);
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Returns all department-post rows for one organ code, or null when there are none.
        /// </summary>
        public Byte[] Select(string AOrganCode, ref Byte[] ASysData)
        {
            Byte[] vResult = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    vResult = QueryDeptPostByOrganFromDB(AOrganCode);
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Loads the whole department-post table through the base LoadFormDB, with no filter. A
        /// null table leaves the result null.
        /// </summary>
        public Byte[] Load(ref Byte[] ASysData)
        {
            Byte[] vResult = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    ExDataTable vTable = LoadFormDB(TDepartmentPostDefine.TableName);
                    if (vTable != null)
                    {
                        vResult = vTable.Vdata;
                    }
                }
            }
            catch (Exception vError)
            {
                (this).ErrorTransact(vError, ref vErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        #endregion IDeptPostService 接口实现

        #region IBaseManagerService 接口实现

        #region Part 1 BatchAdd

        /// <summary>
        /// 单表的批量新增
        /// </summary>
        /// <param name="ATable">需要写入数据库的数据集</param>
        /// <param name="AParentTable">新增数据的父表（通常是由系统生成）</param>
        /// <param name="AParentIDTable">AParentTable的新ID集合，如果是树型表结构，则对应的结构为(m_OldRID,m_NewRID,m_ParentID)</param>
        ///                             比如：数据有两层的树型结构
        ///                                   1 -
        ///                                       | -2
        ///                                   3 -
        ///                                       | -4
        ///                                   则 AParentTable           AParentIDTable   
        ///                                            |RID|ParentID|        |m_OldRID|m_NewRID|m_ParentID|
        ///                                            | 1 |        |        |   1    | 1001   | 0        |
        ///                                            | 2 |   1    |        |        |        |          |
        ///                                            | 3 |        |        |   3    | 1002   | 0        |
        ///                                            | 4 |   3    |   --》 |        |        |          |
        /// <param name="ANewIDTable">主数据表的新数据对应的新ID列表</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>是否成功新增数据</returns>
        public bool BatchAddToDB(DataTable ATable, 
                                 DataTable AParentTable, ExDataTable AParentIDTable, 
                                 ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            // Inserts each row and records an old-to-new RID pair for it in ANewIDTable. For
            // example, rows with RID 1 and 3 add the pairs (1, new id) and (3, new id). Rows that
            // yield no insert fields add no pair.
            bool vResult = false;
            IDataParameter[] vDataField = null;
            foreach (DataRow vRow in ATable.Rows)
            {
                vDataField = DataSvc.GetInsertFields(TDepartmentPostDefine.TableName, vRow);
                if (vDataField.Length > 0)
                {
                    vResult = DataSvc.Insert(TDepartmentPostDefine.TableName, vDataField) > 0;
                    if (!vResult)
                    {
                        break;
                    }

                    // ANewIDTable must be non-null and already hold m_OldRID and m_NewRID columns,
                    // or building the row throws.
                    DataRow vNewRow = ANewIDTable.NewRow();
                    vNewRow["m_OldRID"] = vRow[CBaseOrganDefine.RID];
                    // The new id is read after this row's insert and before the next one, so each
                    // pair takes the identity of its own row.
                    vNewRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TDepartmentPostDefine.TableName);
                    ANewIDTable.Rows.Add(vNewRow);
                }
            }

            return vResult;
        }

        #endregion Part 1 BatchAdd

        #region Part 2 BatchRemove

        /// <summary>
        /// Deletes department-post rows one by one by RID. One parameter array is reused, with only
        /// its value replaced for each row. An empty table returns false, and a delete that affects
        /// zero rows stops the loop with false.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            string vSQLText = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] vDataField = null;
            DataSvc.CreateDBParameters(1, out vDataField);
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                // The row's RID is converted to a long before binding. A table without the RID
                // column throws here.
                vRID = ExConvert.ToInt64(vRow[CBaseOrganDefine.RID]);
                vDataField[0].Value = vRID;

                vResult = DataSvc.Delete(TDepartmentPostDefine.TableName, vSQLText, vDataField) > 0;
                if (!vResult)
                {
                    break;
                }
            }

            return vResult;
        }

        #endregion Part 2 BatchRemove

        #region Part 4 BatchSave

        /// <summary>
        /// Updates each row by RID with only its modified fields. vDataParam binds the WHERE key,
        /// and vDataField carries the SET values.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            string vSQLText = string.Format("{0} = ?", CBaseOrganDefine.RID);
            IDataParameter[] vDataParam = null;
            DataSvc.CreateDBParameters(1, out vDataParam);
            IDataParameter[] vDataField = null;
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                vRID = ExConvert.ToInt64(vRow[CBaseOrganDefine.RID]);
                vDataParam[0].Value = vRID;

                // The cast requires ATable to actually be an ExDataTable, or it throws
                // InvalidCastException. Rows with no modified fields are skipped, so a table with
                // no changes returns false.
                vDataField = ((ExDataTable)ATable).GetModifiedField(vRow, vRID);
                if (vDataField.Length > 0)
                {
                    vResult = DataSvc.Update(TDepartmentPostDefine.TableName, vSQLText, vDataField, vDataParam) > 0;
                    if (!vResult)
                    {
                        break;
                    }
                }
            }

            return vResult;
        }

        #endregion Part 4 BatchSave

        #endregion IBaseManagerService 接口实现

        #region IBatchCommitChild 接口实现

        /// <summary>
        /// The child manager's Init receives this name, and it is the department-post table name.
        /// </summary>
        public string Name
        {
            get
            {
                return TDepartmentPostDefine.TableName;
            }
        }

        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }

        /// <summary>
        /// AResultTable is cleared first, then the child manager fills it through its own out
        /// parameter.
        /// </summary>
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

        /// <summary>
        /// 子级对象的批量提交接口
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // A new list is built on each call, holding the post-employee relation service and
            // then the role-post service. Both are null before InitService.
            List<IBatchCommitChild> vChildList = new List<IBatchCommitChild>();
            vChildList.Add(m_PostEmployeeRelationSP);
            vChildList.Add(m_RolePostSvc);
            return vChildList;
        }

        #region Part 1 BatchAdd

        /// <summary>
        /// 将新数据添加到数据库
        /// </summary>
        /// <param name="ATable">需要写入数据库的数据集</param>
        /// <param name="NewIDTable">返回写入新记录后的ID集（m_OldRID，m_NewRID）</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>是否成功新增数据</returns>
        public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
        {
            // This overload does the same work as the one with parent tables: insert each row and
            // record (m_OldRID, m_NewRID) in NewIDTable. Skipped rows add no pair, and the first
            // failed insert ends the loop with false.
            bool vResult = false;
            IDataParameter[] vDataField = null;
            foreach (DataRow vRow in ATable.Rows)
            {
                vDataField = DataSvc.GetInsertFields(TDepartmentPostDefine.TableName, vRow);
                if (vDataField.Length > 0)
                {
                    vResult = DataSvc.Insert(TDepartmentPostDefine.TableName, vDataField) > 0;
                    if (!vResult)
                    {
                        break;
                    }

                    // NewIDTable must already have the m_OldRID and m_NewRID columns, or this row
                    // construction throws.
                    DataRow vNewRow = NewIDTable.NewRow();
                    vNewRow["m_OldRID"] = vRow[CBaseOrganDefine.RID];
                    vNewRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TDepartmentPostDefine.TableName);
                    NewIDTable.Rows.Add(vNewRow);
                }
            }

            return vResult;
        }

        #endregion Part 1 BatchAdd

        #endregion IBatchCommitChild 接口实现

        #region IBatchCommitMaster 接口实现

        /// <summary>
        /// 批量提交数据
        /// </summary>
        public void BatchSaveEntry(ref Byte[] AData, ref IErrorMsg AErrorObj)
        {
            // The using block covers the whole batch entry, so Dispose is called on DataSvc once
            // the master manager returns or throws.
            using (DataSvc)
            {
                // The master manager receives this service and the post-employee relation service
                // together with the serialized data and the error object, and it may write back
                // into both through ref.
                m_MainBatchCommitManager.BatchSaveEntry(this, m_PostEmployeeRelationSP, ref AData, ref AErrorObj);
            }
        }

        #endregion IBatchCommitMaster 接口实现

        #region IService 接口实现

        /// <summary>
        /// Explicit interface implementation that forwards to the base class's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion IService 接口实现
    }
}
