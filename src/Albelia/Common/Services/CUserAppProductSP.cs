/*
 * Stores which applications are assigned to a user, keyed by organ code and user ID. It serves
 * them as a query service and takes part in batch commits. Select wraps LoadUserAppProduct in the
 * same system-data transaction pattern and returns the rows as Vdata. Batch inserts give each row
 * a new sequence ID and the parent user's ID, and they record an old-to-new RID mapping that also
 * carries the ID and user ID. Deletes go by the original RID, updates touch only modified rows,
 * and RemoveAllFromDBByUser clears a user's rows in one statement. InitService must run before the
 * batch members are used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.Common;
using Albelia.Common.Services;

namespace Albelia.Common.Services
{
    /// <summary>
    /// 显示菜单服务的数据库操作服务
    /// </summary>
    public class CUserAppProductSP : CBaseDBManager, IUserAppProductQueryService, IBatchCommitChild
    {
        #region IBatchCommitChild 成员

        /// <summary>
        /// Created in the constructor; InitService initialises it with this table's name and
        /// DataSvc.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;

        #region 构造函数

        public CUserAppProductSP()
            : base()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        #endregion

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Runs after base.InitService, which sets DataSvc.
            m_BatchCommitManager.Init(this.Name, this.DataSvc);
        }
        #endregion
        #region 函数

        private byte[] LoadUserAppProduct(string AOrganCode, string AUserID, ref IErrorMsg AErrorObj)
        {
            byte[] lvRet = null;

            string lvWhere = string.Format("({0} = ?) and ({1} = ?)"
                , TUserAppProductTable.OrganCode
                , TUserAppProductTable.UserID);

            IDataParameter[] lvDBParams = null;

            this.DataSvc.CreateDBParameters(2, out lvDBParams);
            lvDBParams[0].Value = AOrganCode;
            lvDBParams[1].Value = AUserID;

            ExDataTable lvTable = null;
            // Uses the Select overload that takes the error object. Vdata is returned only when
            // more than zero rows match; otherwise the result is null.
            if (this.DataSvc.Select(TUserAppProductTable.TableName,
                "*",
                lvWhere,
                out lvTable,
                lvDBParams,
                ref AErrorObj) > 0)
            {
                lvRet = lvTable.Vdata;
            }
            return lvRet;
        }

        #endregion

        #region IUserAppProductQueryService 成员

        /// <summary>
        /// 获取用户的应用程序
        /// </summary>
        /// <returns></returns>
        public byte[] Select(string AOrganCode, string AUserID, ref byte[] ASysData)
        {
            byte[] lvRet = null;
            IErrorMsg lvErrorObj = GetErrorObj(ref m_ErrorObj);

            // Opened before the try block and closed in finally, so ASysData is always replaced,
            // even when loading throws.
            this.BeginTransactSystemData(ASysData);

            try
            {
                using (DataSvc)
                {
                    // LoadUserAppProduct can write errors into lvErrorObj through the ref
                    // argument, alongside errors caught below.
                    lvRet = this.LoadUserAppProduct(AOrganCode, AUserID, ref lvErrorObj);
                }
            }
            catch (Exception ex)
            {

                this.ErrorTransact(ex, ref lvErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lvErrorObj);
            }

            return lvRet;
        }
        #endregion

        #region IBatchCommitChild 成员

        /// <summary>
        /// 处理要提交数据的表名。
        /// </summary>
        public string Name
        {
            // The user app product table's name, used to initialise the batch manager.
            get { return TUserAppProductTable.TableName; }
        }

        public System.Collections.Generic.List<IBatchCommitChild> GetChildBatchCommit()
        {
            // Has no child batch members and returns a new empty list on each call.
            return new List<IBatchCommitChild>();
        }

        public void SetCommitData(ExDataTable ATable)
        {
            this.m_BatchCommitManager.SetCommitData(this, ATable);
        }

        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable,
            out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            bool lvRet = false;
            AResultTable = null;
            lvRet = this.m_BatchCommitManager.BatchAdd(this, AParentTable,
                AParentIDTable,
                out AResultTable,
                ref AErrorObj);
            return lvRet;
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return this.m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return this.m_BatchCommitManager.BatchSave(this, ref AErrorObj);
        }

        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable,
            ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool lvRet = false;
            // A null or empty table returns false without touching the database.
            if (ATable != null && ATable.Rows.Count > 0)
            {
                IDataParameter[] lvParams = null;
                this.DataSvc.CreateDBParameters(12, out lvParams);
                foreach (DataRow lvRow in ATable.Rows)
                {
                    try
                    {
                        // A new ID is made for each row. If it comes back null or empty, the row
                        // is skipped silently and lvRet is left unchanged.
                        string lvID = this.DataSvc.MakeSequence(UserSequenceDefine.UserAppProductID, "", 2, DBFieldDataType.DBTypeString);

                        if (!string.IsNullOrEmpty(lvID))
                        {
                            // The ID is written into the row before the insert fields are built,
                            // so the insert includes it.
                            lvRow[TUserAppProductTable.ID] = lvID;

                            string lvUserID = string.Empty;

                            // With no parent table, the user ID comes from ATable's first row and
                            // the row is left as is. With a parent that has rows, the first parent
                            // row's user ID is also written into every row; a parent with no rows
                            // leaves it empty. For example, parent user "u1" gives every inserted
                            // row and every mapping row the user "u1".
                            if (AParentTable == null)
                            {
                                lvUserID = ATable.Rows[0][TUserInfoTable.UserID].ToString();
                            }
                            else
                            {
                                if (AParentTable.Rows.Count > 0)
                                {
                                    lvUserID = AParentTable.Rows[0][TUserInfoTable.UserID].ToString();
                                    lvRow[TUserAppProductTable.UserID] = lvUserID;
                                }
                            }

                            lvParams = this.DataSvc.GetInsertFields(TUserAppProductTable.TableName, lvRow);
                            if (lvParams.Length > 0)
                            {
                                lvRet = this.DataSvc.Insert(
                                    TUserAppProductTable.TableName,
                                    lvParams, ref AErrorObj) > 0;
                                // The first failed insert ends the loop, and the rows inserted
                                // before it stay inserted.
                                if (!lvRet)
                                {
                                    break;
                                }
                                else
                                {
                                    // Adds a string column named TUserInfoTable.UserID to
                                    // ANewIDTable once, if it is missing. ANewIDTable must already
                                    // have the m_OldRID, m_NewRID, m_ID and m_user_id columns.
                                    if (!ANewIDTable.Columns.Contains(TUserInfoTable.UserID))
                                    {
                                        ANewIDTable.Columns.Add(TUserInfoTable.UserID, typeof(string));
                                    }
                                    DataRow lvNewIdRow = ANewIDTable.NewRow();
                                    // The old RID is read from the row's m_rid column; the new one
                                    // is the session-scope identity read right after the insert.
                                    lvNewIdRow["m_OldRID"] = lvRow["m_rid"];
                                    lvNewIdRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TUserAppProductTable.TableName, Identity_Scope.Session);
                                    lvNewIdRow["m_ID"] = lvID;

                                    lvNewIdRow["m_user_id"] = lvUserID;

                                    ANewIDTable.Rows.Add(lvNewIdRow);
                                    // Moves the mapping row out of the Added state once it is
                                    // stored.
                                    lvNewIdRow.AcceptChanges();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception records the error, returns false and ends the loop.
                        ErrorTransact(ex, ref AErrorObj);
                        lvRet = false;
                        break;
                    }
                }
            }
            return lvRet;
        }

        /// <summary>
        /// 根据用户ID，从数据库删除该用户的
        /// 所有应用程序授权信息
        /// </summary>
        /// <param name="AUserID"></param>
        /// <returns></returns>
        public bool RemoveAllFromDBByUser(string AOrganCode, string AUserID)
        {
            // Returns true only if at least one row was deleted. Exceptions are not caught here.
            bool lvRet = false;

            IDataParameter[] lvDBParams = null;

            string lvWhere = string.Format("({0} = ?) and ({1} = ?)"
                , TUserAppProductTable.OrganCode
                , TUserAppProductTable.UserID);

            this.DataSvc.CreateDBParameters(2, out lvDBParams);
            lvDBParams[0].Value = AOrganCode;
            lvDBParams[1].Value = AUserID;

            lvRet = this.DataSvc.Delete(TUserAppProductTable.TableName, lvWhere, lvDBParams) > 0;

            return lvRet;
        }

        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool lvRet = false;

            IDataParameter[] lvDBParams = null;

            string lvWhere = string.Format("({0} = ?) {1}"
                , TUserAppProductTable.RID
                , string.Empty);

            // One parameter array is reused for each row's RID.
            this.DataSvc.CreateDBParameters(1, out lvDBParams);

            foreach (DataRow lvRow in ATable.Rows)
            {
                try
                {
                    // The Original version is needed because a deleted row's current values cannot
                    // be read.
                    long lvRID = ExConvert.ToInt64(lvRow[TUserAppProductTable.RID, DataRowVersion.Original]);
                    lvDBParams[0].Value = lvRID;

                    lvRet = this.DataSvc.Delete(TUserAppProductTable.TableName, lvWhere, lvDBParams, ref AErrorObj) > 0;
                    if (!lvRet)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    this.ErrorTransact(ex, ref AErrorObj);
                    lvRet = false;
                    break;
                }
            }

            return lvRet;
        }

        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool lvRet = false;
            if (ATable != null)
            {
                // GetChanges copies only the Modified rows. It returns null when there are none,
                // which makes the method return false.
                DataTable lvUpdateTable = ATable.GetChanges(DataRowState.Modified);
                if (lvUpdateTable != null && lvUpdateTable.Rows.Count > 0)
                {
                    IDataParameter[] lvUpdateParams = null;
                    IDataParameter[] lvDbParams = null;

                    string lvWhere = string.Format("{0} = ?", TUserAppProductTable.RID);
                    this.DataSvc.CreateDBParameters(1, out lvDbParams);

                    foreach (DataRow lvRow in lvUpdateTable.Rows)
                    {
                        try
                        {
                            long lvRID = ExConvert.ToInt64(lvRow[TUserAppProductTable.RID]);
                            // ATable must be an ExDataTable for this cast. The rows come from the
                            // copy made by GetChanges, but the fields are read through ATable.
                            lvUpdateParams = ((ExDataTable)ATable).GetModifiedField(lvRow, lvRID);
                            // Rows with no changed fields are skipped, so if all are skipped the
                            // result stays false.
                            if (lvUpdateParams == null || lvUpdateParams.Length == 0)
                            {
                                continue;
                            }

                            lvDbParams[0].Value = lvRID;

                            lvRet = this.DataSvc.Update(TUserAppProductTable.TableName, lvWhere, lvUpdateParams, lvDbParams, ref AErrorObj) > 0;

                            if (!lvRet)
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception records the error, forces false and stops further
                            // updates.
                            this.ErrorTransact(ex, ref AErrorObj);
                            lvRet = false;
                            break;
                        }
                    }

                }

            }
            return lvRet;
        }
        #endregion
    }
}
