/*
 * Stores, updates, deletes and reads drawing areas in table T_PartDocument_Area, and exchanges
 * rows with callers as ExDataTable byte arrays (Vdata). Every public interface method follows one
 * frame: it gets the shared error object, unpacks ASysData with BeginTransactSystemData, opens
 * DataSvc in a using block, calls one private worker, passes exceptions to ErrorTransact, and in
 * finally repacks ASysData with EndTransactSystemData. Add and Save run one transaction per input
 * row, commit it with CommitAndReserveService, and cancel it and stop on the first failure.
 * Removing an area first deletes its rows from T_Part_ProcessMode, T_Part_Component and T_Part
 * inside the same transaction.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;
using System.Data;

namespace Albelia.BizPlatform.Common.DBManager
{
    /// <summary>
    /// Serves three interfaces from one set of private workers. IDocAreaService covers add, save,
    /// remove and the unfiltered load. IDocAreaQueryService covers per-document queries without an
    /// organ filter. IOrderAreaQueryService covers the variants filtered by organ code.
    /// </summary>
    public class CDocAreaDBManager : CBaseDBManager,
        IDocAreaService, IDocAreaQueryService, IOrderAreaQueryService
    {
        #region 构造函数

        public CDocAreaDBManager()
        {
        }

        #endregion 构造函数

        /// <summary>
        /// 将图纸区域存到数据库
        /// </summary>
        /// <param name="Vdata"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool AddDocumentArea(ref byte[] Vdata, ref IErrorMsg AErrorObj)
        {
            // Inserts each row of Vdata as a new area. Vdata is replaced by a relation table
            // holding, per inserted row, the client's old m_rid, the new identity, the document
            // id and the new area id. When no row was inserted Vdata becomes null.
            Boolean result = false;

            // lErrorMsg starts as the caller's error object. The data-access calls below write
            // their errors into it by reference.
            IErrorMsg lErrorMsg = AErrorObj;
            ExDataTable lData = new ExDataTable();
            lData.Vdata = Vdata;

            // Empty input records Error_AddDocumentArea and returns false with Vdata cleared,
            // before any parameters or transactions are created.
            if (lData.Rows.Count <= 0)
            {
                result = false;
                Vdata = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_AddDocumentArea", "Need data.", null, ref lErrorMsg);
                return result;
            }

            using (IDataAccess DataCmd = this.DataSvc)
            {
                IDataParameter[] Pms = null;
                IDataParameter pm = null;
                // RelationTab takes the id-mapping schema for this table from GetNewIDSchema. Its
                // columns m_OldRID, m_NewRID, m_ParentID and m_ID are filled once per committed
                // row.
                ExDataTable RelationTab = GetNewIDSchema("T_PartDocument_Area");

                // 遍历添加各个区域
                foreach (DataRow row in lData.Rows)
                {
                    // 获取主键
                    DataSvc.CreateDBParameters(5, out Pms);
                    // MakeSequence yields the number for the new area. When it returns an empty
                    // string, the row is neither inserted nor given a relation row, result is set
                    // to false for now, and the loop moves on to the next row.
                    String AreaID = DataSvc.MakeSequence(MILETECSequenceDefine.AreaID, "", 3, DBFieldDataType.Number);
                    if (AreaID.Equals(String.Empty))
                    {
                        result = false;
                        continue;
                    }

                    // The stored area id is the document id followed directly by the sequence
                    // value, with no separator. For example, document "D7" and sequence "012" give
                    // "D7012". The same string goes into m_area_id and into the relation row's
                    // m_ID.
                    String lTid = row["m_document_id"].ToString() + AreaID;
                    row.AcceptChanges();

                    //----------------------------项目编号----------------------------
                    pm = Pms[0];
                    pm.ParameterName = "m_project_id";
                    pm.DbType = DbType.String;
                    pm.Value = row["m_project_id"];

                    //----------------------------图纸ID----------------------------------
                    pm = Pms[1];
                    pm.ParameterName = "m_document_id";
                    pm.DbType = DbType.String;
                    pm.Value = row["m_document_id"];

                    //----------------------------区域ID----------------------------------
                    pm = Pms[2];
                    pm.ParameterName = "m_area_id";
                    pm.DbType = DbType.String;
                    pm.Value = lTid;

                    //----------------------------区域名----------------------------------
                    pm = Pms[3];
                    pm.ParameterName = "m_name";
                    pm.DbType = DbType.String;
                    pm.Value = row["m_name"];

                    //----------------------------设计内容-------------------------------
                    pm = Pms[4];
                    // SetValue fills the fifth of the five parameters from the row's
                    // m_designer_setting column as binary.
                    SetValue("m_designer_setting", DbType.Binary, row, ref pm);

                    // 开始事务
                    DataSvc.BeginTrans(ref lErrorMsg);
                    // Every row runs in its own transaction and is committed on its own. If a
                    // later row breaks the loop, the earlier rows stay in the table and Vdata
                    // comes back with their relation rows.
                    if (AErrorObj.IsOK)
                    {
                        // SQL---------------------数据库操作
                        Int64 lRslt = DataSvc.Insert("T_PartDocument_Area", Pms, ref lErrorMsg);
                        // Only a positive inserted-row count leads to the commit. Zero or less
                        // cancels this row's transaction and ends the loop.
                        if (lRslt > 0)
                        {
                            DataSvc.CommitAndReserveService(ref lErrorMsg);
                            if (lErrorMsg.IsOK)
                            {
                                DataRow lRelationRow = RelationTab.NewRow();
                                RelationTab.Rows.Add(lRelationRow);
                                lRelationRow["m_OldRID"] = row["m_rid"];
                                // The identity is read after the commit with repeatable-read scope
                                // and becomes m_NewRID, beside the client's own m_rid kept as
                                // m_OldRID. The caller can then match its local rows to the stored
                                // ones.
                                lRelationRow["m_NewRID"] = DataSvc.GetIdentity(EDatabaseName.MAIN, "T_PartDocument_Area", Identity_Scope.REPEATABLE_READ);
                                lRelationRow["m_ParentID"] = row["m_document_id"];
                                lRelationRow["m_ID"] = lTid;
                                lRelationRow.AcceptChanges();
                                result = true;
                            }
                            else
                            {
                                result = false;
                                DataSvc.CancelTrans(ref lErrorMsg);
                                break;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref lErrorMsg);
                            result = false;
                            break;
                        }
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }

                // Each row overwrites result, so only the outcome of the last row handled decides
                // it. A skipped row followed by a successful one still gives true. The relation
                // rows of the committed areas go back even when result is false.
                if (RelationTab.Rows.Count > 0)
                {
                    Vdata = RelationTab.Vdata;
                }
                else
                {
                    Vdata = null;
                }
            }
            return result;
        }

        /// <summary>
        /// 将图纸区域存到数据库
        /// </summary>
        /// <param name="Vdata"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool SaveToDB(Byte[] Vdata, ref IErrorMsg AErrorObj)
        {
            Boolean result = false;
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                ExDataTable lData = new ExDataTable();
                lData.Vdata = Vdata;

                // Empty input records Error_SysException with the text "need data ." and returns
                // false without opening a transaction.
                if (lData.Rows.Count <= 0)
                {
                    result = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref lErrorMsg);
                    return result;
                }

                using (IDataAccess DataCmd = this.DataSvc)
                {
                    // Every update matches rows on m_area_id, not on m_rid. The single where
                    // parameter built below fills this placeholder by position.
                    String strSql = "m_area_id = ?";
                    IDataParameter[] cmm = null;
                    IDataParameter[] whr = null;
                    IDataParameter pm = null;

                    foreach (DataRow row in lData.Rows)
                    {
                        // m_rid is only passed to GetModifiedField. It plays no part in the
                        // update's where clause.
                        Int64 rid = ExConvert.ToInt64(row["m_rid"]);

                        // GetModifiedField supplies parameters for the row's changed fields. When
                        // it yields none, the update falls back to writing m_name and
                        // m_designer_setting, so an unchanged row still overwrites those two
                        // columns.
                        cmm = lData.GetModifiedField(row, rid);
                        if (cmm == null || cmm.Length == 0)
                        {
                            // 取得参数集合
                            DataSvc.CreateDBParameters(2, out cmm);

                            //----------------------------区域名称-------------------------------
                            pm = cmm[0];
                            pm.ParameterName = "m_name";
                            pm.DbType = DbType.String;
                            pm.Value = row["m_name"];

                            //------------------------------设计内容-------------------------------
                            pm = cmm[1];
                            SetValue("m_designer_setting", DbType.Binary, row, ref pm);

                        }

                        // 取得参数集合
                        DataSvc.CreateDBParameters(1, out whr);

                        //----------------------------区域ID------------------------------
                        pm = whr[0];
                        // Only Value is set on the where parameter. It fills the single ? in
                        // strSql with the row's m_area_id.
                        pm.Value = row["m_area_id"];

                        // 开始事务
                        DataSvc.BeginTrans(ref lErrorMsg);
                        // Each row runs in its own transaction. A failure on a later row leaves
                        // the rows already committed in place, and the loop stops at the first
                        // failed begin, update or commit.
                        if (lErrorMsg.IsOK)
                        {
                            // SQL---------------------数据库操作
                            Int64 lRslt = DataSvc.Update("T_PartDocument_Area", strSql, cmm, whr, ref lErrorMsg);
                            // An update that touches zero rows cancels its transaction and ends
                            // the loop with false. This happens, for example, when m_area_id
                            // matches no stored area.
                            if (lRslt > 0)
                            {
                                DataSvc.CommitAndReserveService(ref lErrorMsg);
                                if (lErrorMsg.IsOK)
                                {
                                    // Every failure path breaks out of the loop. So result ends
                                    // true only when every row was updated and committed.
                                    result = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref lErrorMsg);
                                    result = false;
                                    break;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref lErrorMsg);
                                result = false;
                                break;
                            }
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown anywhere in the try are recorded as Error_SysException and
                // give false, including those from unpacking Vdata.
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lErrorMsg);
            }
            Vdata = null;
            return result;
        }

        /// <summary>
        /// 移除一个图纸区域
        /// </summary>
        /// <param name="ARID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool RemoveFromDB(Int64 ARID, ref IErrorMsg AErrorObj)
        {
            // 返回值
            Boolean result = false;

            // 错误信息
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                using (IDataAccess DataCmd = this.DataSvc)
                {
                    // 查询区域信息
                    DataTable areaTable = QueryAreaByID(ARID);
                    // A null table returns false without recording an error. A table with no rows
                    // makes Rows[0] throw, and the catch below records that exception.
                    if (areaTable != null)   // 找到区域
                    {
                        DataRow row = areaTable.Rows[0];
                        string docId = row["m_document_id"].ToString();
                        // Both ids are read before anything is deleted, because RemovePartByArea
                        // matches part rows on exactly these two values.
                        string areaId = row["m_area_id"].ToString();

                        // 开始事务
                        DataSvc.BeginTrans(ref lErrorMsg);

                        if (lErrorMsg.IsOK == true)
                        {
                            // Part rows are deleted first, in the same transaction as the area
                            // row. RemovePartByArea returns false unless each of its three deletes
                            // removed at least one row. So an area with no rows in any of those
                            // tables is rolled back and stays in place.
                            if (RemovePartByArea(docId, areaId) == true)
                            {
                                String strSql = String.Format("{0} = ?", "m_rid");
                                IDataParameter[] Whr = null;
                                DataSvc.CreateDBParameters(1, out Whr);

                                //----------------------------------  唯一性键值 ---------------------------------
                                Whr[0].Value = ARID;

                                // The area row itself is deleted by its m_rid, which is ARID.
                                Int64 r = DataSvc.Delete("T_PartDocument_Area", strSql, Whr, ref lErrorMsg);

                                if (r > 0)
                                {
                                    // The commit reports into the m_ErrorObj field rather than
                                    // lErrorMsg, and success is read from that field.
                                    DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                    if (m_ErrorObj.IsOK == true)
                                    {
                                        result = true;
                                    }
                                    else
                                    {
                                        // Any failure after BeginTrans ends in RollBack(null) and
                                        // leaves result false.
                                        RollBack(null);
                                    }
                                }
                                else
                                {
                                    RollBack(null);
                                }
                            }
                            else
                            {
                                RollBack(null);
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lErrorMsg);
            }
            return result;
        }

        /// <summary>
        /// Deletes the parts of one area from T_Part_ProcessMode, T_Part_Component and T_Part, in
        /// that order. Rows match when m_partdoc_id equals ADocID and m_area_id equals AreaID, and
        /// the same two positional parameters serve all three deletes. The method opens no
        /// transaction and records no error, so it runs inside the caller's transaction. A step
        /// that deletes zero rows returns false at once and leaves the tables after it untouched.
        /// </summary>
        private bool RemovePartByArea(string ADocID, string AreaID)
        {
            bool result = false;
            string strSql = String.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_area_id");
            IDataParameter[] Whr = null;

            DataSvc.CreateDBParameters(2, out Whr);

            //----------------------------------  唯一性键值 ---------------------------------
            Whr[0].Value = ADocID;
            Whr[1].Value = AreaID;

            // 移除部件加工方式
            Int64 r = DataSvc.Delete("T_Part_ProcessMode", strSql, Whr);
            if (r > 0)
            {
                // 移除comp
                r = DataSvc.Delete("T_Part_Component", strSql, Whr);
                if (r > 0)
                {
                    // 移除part
                    strSql = String.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_area_id");

                    r = DataSvc.Delete("T_Part", strSql, Whr);
                    if (r > 0)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 移除图纸下的所有部件与区域
        /// </summary>
        /// <param name="APartDocID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool Remove(string APartDocID, ref IErrorMsg AErrorObj)
        {
            //返回值
            Boolean Result = false;

            //错误信息
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                using (IDataAccess DataCmd = this.DataSvc)
                {
                    // The part tables are matched on m_partdoc_id. The area delete later switches
                    // to m_document_id but keeps the same single parameter, so APartDocID must
                    // equal the document id stored on the areas.
                    String strSql = String.Format("{0} = ?", "m_partdoc_id");

                    IDataParameter[] Whr = null;
                    DataSvc.CreateDBParameters(1, out Whr);

                    //---------------------------- 字段 ---------------------------------
                    Whr[0].Value = APartDocID;

                    // 开始事务
                    DataSvc.BeginTrans(ref lErrorMsg);
                    // The four deletes run in one transaction: process modes, components, parts,
                    // then areas. Each must remove at least one row, or everything is rolled back.
                    // So a document that has areas but no parts keeps its areas.
                    if (lErrorMsg.IsOK)
                    {
                        // SQL---------------------数据库操作

                        // 移除部件加工方式
                        Int64 r = DataSvc.Delete("T_Part_ProcessMode", strSql, Whr);
                        if (r > 0)
                        {
                            // 移除comp
                            r = DataSvc.Delete("T_Part_Component", strSql, Whr);
                            if (r > 0)
                            {
                                // 移除part
                                r = DataSvc.Delete("T_Part", strSql, Whr);
                                if (r > 0)
                                {
                                    // 移除区域
                                    strSql = String.Format("{0} = ?", "m_document_id");
                                    r = DataSvc.Delete("T_PartDocument_Area", strSql, Whr);
                                    if (r > 0)
                                    {
                                        // As in RemoveFromDB, the commit result is read from the
                                        // m_ErrorObj field, not from lErrorMsg.
                                        DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                        if (m_ErrorObj.IsOK)
                                        {
                                            Result = true;
                                        }
                                        else
                                        {
                                            RollBack(null);
                                        }
                                    }
                                    else
                                    {
                                        RollBack(null);
                                    }
                                }
                                else
                                {
                                    RollBack(null);
                                }
                            }
                            else
                            {
                                RollBack(null);
                            }
                        }
                        else
                        {
                            RollBack(null);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lErrorMsg);
            }
            return Result;
        }

        /// <summary>
        /// 返回图纸区域信息，可按组织机构过滤
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private byte[] LoadFromDB(String AOrganCode, ref IErrorMsg AErrorObj)
        {
            // 返回值
            Byte[] result = null;

            // 错误信息
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                using (IDataAccess DataCmd = this.DataSvc)
                {
                    // 进行Where参数集合的定义
                    IDataParameter[] lSqlPm = null;
                    string strSql = String.Empty;
                    // A null or empty organ code leaves strSql empty and lSqlPm null, so the
                    // select has no condition and returns every area. Otherwise only rows whose
                    // m_organ_code equals AOrganCode are returned.
                    if (!string.IsNullOrEmpty(AOrganCode))
                    {
                        strSql = String.Format("({0} = ?)", "m_organ_code");
                        DataSvc.CreateDBParameters(1, out lSqlPm);

                        lSqlPm[0].Value = AOrganCode;
                    }

                    // SQL---------------------数据库操作
                    String columns = "*";
                    DataTable pagedTable = null;
                    Int64 lRslt = DataSvc.Select("T_PartDocument_Area", columns, strSql, out pagedTable, lSqlPm, ref lErrorMsg);
                    // A count of zero or less, including a select with no matches, returns null. A
                    // failure of the select is recorded in lErrorMsg.
                    if (lRslt > 0)   // 操作数据库成功
                    {
                        //设置制表数据
                        ExDataTable lClient = new ExDataTable();
                        // CustomCopy moves the selected rows into an ExDataTable. Its Vdata is the
                        // byte form returned to the caller.
                        lClient.CustomCopy(pagedTable);
                        result = lClient.Vdata;
                    }
                    else
                    {
                        result = null;
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lErrorMsg);
            }
            return result;
        }

        /// <summary>
        /// 查询某ID的各种信息
        /// </summary>
        /// <param name="AID"></param>
        /// <returns></returns>
        private DataTable QueryAreaByID(Int64 AID)
        {
            // Looks up one area by m_rid. No error object is passed and the row count is not
            // examined, so the table is returned exactly as Select produced it. RemoveFromDB, its
            // caller in this class, handles the null and empty cases.
            DataTable rtnTable = null;
            IDataParameter[] Whr = null;
            Int64 lRslt = 0;

            string strSql = String.Format("{0} = ?", "m_rid");
            DataSvc.CreateDBParameters(1, out Whr);

            //----------------------------------  唯一性键值 ---------------------------------
            Whr[0].Value = AID;

            string columns = "*";
            lRslt = DataSvc.Select("T_PartDocument_Area", columns, strSql, out rtnTable, Whr);

            return rtnTable;
        }

        /// <summary>
        /// 查询某图纸的区域信息
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADocumentID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private byte[] QueryAreaByDocumentFromDB(String AOrganCode, String ADocumentID, ref IErrorMsg AErrorObj)
        {
            Byte[] Result = null;

            //错误信息
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                using (IDataAccess DataCmd = this.DataSvc)
                {
                    DataTable rtnTable = null;
                    string strSql = "m_document_id = ?";
                    Int64 RowsAffected = 0;

                    //  进行Where参数集合的定义
                    IDataParameter[] Whr = null;

                    // With an organ code, the filter has two placeholders, organ code first and
                    // document id second. The parameters are filled in that order because they
                    // bind by position and carry no names. Without an organ code, only the
                    // document id filters.
                    if (!string.IsNullOrEmpty(AOrganCode))
                    {
                        strSql = String.Format("({0} = ?) and ({1} = ?)", "m_organ_code", "m_document_id");
                        DataSvc.CreateDBParameters(2, out Whr);

                        //----------------------------------  唯一性键值 ---------------------------------
                        Whr[0].Value = AOrganCode;
                        Whr[1].Value = ADocumentID;
                    }
                    else
                    {
                        strSql = String.Format("({0} = ?)", "m_document_id");
                        DataSvc.CreateDBParameters(1, out Whr);

                        //----------------------------------  唯一性键值 ---------------------------------
                        Whr[0].Value = ADocumentID;
                    }

                    // SQL---------------------数据库操作
                    string columns = "*";
                    RowsAffected = DataSvc.Select("T_PartDocument_Area", columns, strSql, out rtnTable, Whr, ref lErrorMsg);
                    // Zero matching rows and a failed select both return null. A failure is
                    // recorded in lErrorMsg.
                    if (RowsAffected > 0)   // 操作数据库成功
                    {
                        // The matching rows are copied into an ExDataTable, and their byte form is
                        // the result.
                        ExDataTable lClient = new ExDataTable();
                        lClient.CustomCopy(rtnTable);
                        Result = lClient.Vdata;
                    }
                    else
                    {
                        Result = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lErrorMsg);
            }
            return Result;
        }

        #region IDocAreaService 成员

        /// <summary>
        /// 保存一个图纸区域
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool Add(ref byte[] ADocumentArea, ref byte[] ASysData)
        {
            // 返回值
            Boolean result = false;

            // 错误信息
            IErrorMsg lErrorMsg = GetErrorObj(ref m_ErrorObj);

            // 将数据解开到DataTable
            BeginTransactSystemData(ASysData);

            // AddDocumentArea opens no try block of its own, so exceptions from unpacking or
            // inserting land in the catch below.
            try
            {
                using (this.DataSvc)
                {
                    // The caller gets null instead of its input rows, or the old-to-new id
                    // mapping of the areas that were committed.
                    result = AddDocumentArea(ref ADocumentArea, ref lErrorMsg);
                }
            }
            catch (System.Exception ex)
            {
                // On an exception, the caller's area data is cleared, so it receives neither its
                // input rows nor a partial relation table.
                ADocumentArea = null;
                this.ErrorTransact(ex, ref lErrorMsg);
            }
            finally
            {
                // EndTransactSystemData runs in finally, so ASysData is replaced with the packed
                // system data and error state whether the call succeeded, failed or threw.
                ASysData = EndTransactSystemData(lErrorMsg);
            }
            return result;
        }

        /// <summary>
        /// 保存一个图纸区域
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool Save(byte[] ADocumentArea, ref byte[] ASysData)
        {
            // 返回值
            Boolean result = false;

            // 错误信息
            IErrorMsg lErrorMsg = GetErrorObj(ref m_ErrorObj);

            // 将数据解开到DataTable
            BeginTransactSystemData(ASysData);

            // SaveToDB catches its own exceptions into lErrorMsg. This catch therefore covers only
            // failures in the surrounding using block.
            try
            {
                using (this.DataSvc)
                {
                    result = SaveToDB(ADocumentArea, ref lErrorMsg);
                }
            }
            catch (System.Exception ex)
            {
                ADocumentArea = null;
                this.ErrorTransact(ex, ref lErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorMsg);
            }
            return result;
        }

        /// <summary>
        /// 移除一个图纸区域
        /// </summary>
        /// <param name="ARID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool Remove(Int64 ARID, ref byte[] ASysData)
        {
            // 返回值
            Boolean result = false;

            // 错误信息
            IErrorMsg lErrorMsg = GetErrorObj(ref m_ErrorObj);

            // 将数据解开到DataTable
            BeginTransactSystemData(ASysData);

            try
            {
                using (this.DataSvc)
                {
                    // ARID is the area's m_rid. Its part rows are deleted with it in one
                    // transaction, or nothing is deleted.
                    result = RemoveFromDB(ARID, ref lErrorMsg);
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref lErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorMsg);
            }
            return result;
        }

        /// <summary>
        /// 装载图纸区域信息
        /// </summary>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public Byte[] Load(ref byte[] ASysData)
        {
            byte[] rtnData = null;

            //错误信息
            IErrorMsg lErrorMsg = GetErrorObj(ref m_ErrorObj);

            // 将数据解开到DataTable
            BeginTransactSystemData(ASysData);

            try
            {
                using (this.DataSvc)
                {
                    // 不考虑组织机构
                    rtnData = LoadFromDB("", ref lErrorMsg);
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref lErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorMsg);
            }
            return rtnData;
        }

        #endregion

        #region IDocAreaQueryService 成员

        /// <summary>
        /// 查询图纸区域
        /// </summary>
        /// <param name="ADocumentID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public Byte[] QueryAreaByDocument(String ADocumentID, ref byte[] ASysData)
        {
            Byte[] rtnData = null;

            //错误信息
            IErrorMsg lErrorMsg = GetErrorObj(ref m_ErrorObj);

            // 将数据解开到DataTable
            BeginTransactSystemData(ASysData);

            try
            {
                using (this.DataSvc)
                {
                    // The empty organ code leaves only the m_document_id filter. A document
                    // without areas returns null.
                    rtnData = QueryAreaByDocumentFromDB("", ADocumentID, ref lErrorMsg);
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref lErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorMsg);
            }
            return rtnData;
        }

        #endregion

        #region IOrderAreaQueryService 成员

        /// <summary>
        /// Load filtered by organ code, for IOrderAreaQueryService. A null or empty AOrganCode
        /// returns all areas, the same as Load(ref byte[]).
        /// </summary>
        public byte[] Load(string AOrganCode, ref byte[] ASysData)
        {
            byte[] rtnData = null;

            //错误信息
            IErrorMsg lErrorMsg = GetErrorObj(ref m_ErrorObj);

            // 将数据解开到DataTable
            BeginTransactSystemData(ASysData);

            try
            {
                using (this.DataSvc)
                {
                    rtnData = LoadFromDB(AOrganCode, ref lErrorMsg);
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref lErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorMsg);
            }
            return rtnData;
        }

        /// <summary>
        /// Returns the areas of one document, limited to AOrganCode when it is not empty. An empty
        /// code falls back to the document filter alone.
        /// </summary>
        public byte[] QueryAreaByDocumentByOrgan(string AOrganCode, string ADocumentID, ref byte[] ASysData)
        {
            Byte[] rtnData = null;

            //错误信息
            IErrorMsg lErrorMsg = GetErrorObj(ref m_ErrorObj);

            // 将数据解开到DataTable
            BeginTransactSystemData(ASysData);

            try
            {
                using (this.DataSvc)
                {
                    rtnData = QueryAreaByDocumentFromDB(AOrganCode, ADocumentID, ref lErrorMsg);
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref lErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorMsg);
            }
            return rtnData;
        }

        #endregion

    }
}
