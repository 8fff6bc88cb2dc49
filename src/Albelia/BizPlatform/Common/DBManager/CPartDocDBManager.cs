/*
 * Stores, updates, removes and queries part documents (quotes) in the table named by
 * PartDocumentFieldDefine.TableName. It keeps a companion row in T_PartDocument_Area and the part
 * rows in T_Part, T_Part_Component, T_Part_ProcessMode and T_Part_Property in step with each
 * document. Every method that takes ref byte[] ASysData has the same shape: it gets an error
 * object from the base class, opens the system data with BeginTransactSystemData, and runs one
 * private helper inside a using block over DataSvc. Exceptions go to ErrorTransact, and finally
 * writes the closing system data back into ASysData. Rows cross the boundary as ExDataTable Vdata
 * byte arrays, and batch inserts and updates commit one row per transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Runtime.Remoting;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Common.DBManager
{
    /// <summary>
    /// PartDocDBManager Description 
    /// </summary>	
    public class CPartDocDBManager : CBaseDBManager, IPartDocService, IPartDocQueryService, IRemotePartDocService, IService
    {
        public CPartDocDBManager()
        {

        }
        #region 内部CRUDメソッド

        /// <summary>
        /// Writes the token to the area row first and touches the main document row only when that
        /// update changed at least one row. The result is true only when the main table update also
        /// changed a row, so a document with no area row always returns false.
        /// </summary>
        private bool _SaveDocToken(string ADocID, string ADocToken)
        { 
            bool areturn = false;

            if (_SaveDocTokenToArea(ADocID,ADocToken))
            {
                IDataParameter[] dbparams = null;
                IDataParameter dbParam = null;
                IDataParameter[] valueDBparams = null;
                string sqlWhere = string.Format("{0} = ?", PartDocumentFieldDefine.DocumentID);
                //更新データを更新
                DataSvc.CreateDBParameters(1, out dbparams);
                dbParam = dbparams[0];
                dbParam.ParameterName = "m_doc_token";
                dbParam.DbType = DbType.String;
                dbParam.Value = ADocToken;

                // The where parameter gets only a value, with no name or type, and is matched by
                // position to the single ? placeholder in sqlWhere.
                DataSvc.CreateDBParameters(1, out valueDBparams);
                valueDBparams[0].Value = ADocID;
                // Update returns the affected row count, and any count above zero counts as
                // success.
                areturn = (DataSvc.Update(PartDocumentFieldDefine.TableName, sqlWhere, dbparams, valueDBparams) > 0 );

            }

            return areturn;
        }
        private bool _SaveDocTokenToArea(string ADocID, string ADocToken)
        {
            // Sets m_doc_token on every T_PartDocument_Area row with a matching document ID. It
            // returns true when at least one row changed, and that result is what lets
            // _SaveDocToken go on to the main table.
            bool areturn = false;

            IDataParameter[] dbparams = null;
            IDataParameter dbParam = null;
            IDataParameter[] valueDBparams = null;
            string sqlWhere = string.Format("{0} = ?", PartDocumentFieldDefine.DocumentID);
            //更新データを更新
            DataSvc.CreateDBParameters(1, out dbparams);
            dbParam = dbparams[0];
            dbParam.ParameterName = "m_doc_token";
            dbParam.DbType = DbType.String;
            dbParam.Value = ADocToken;

            DataSvc.CreateDBParameters(1, out valueDBparams);
            valueDBparams[0].Value = ADocID;
            areturn = (DataSvc.Update("T_PartDocument_Area", sqlWhere, dbparams, valueDBparams) > 0);

            
            return areturn;
        }

        /// <summary>
        /// 設計書No取出
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <returns></returns>
        private string _GetDesignBillID(string AOrganCode)
        {
            // Builds a design bill number from the DocID sequence keyed by the organ code. Any
            // occurrence of the organ code is stripped from the sequence text, and the rest is
            // appended to "D", today's local date as yyyyMMdd and a hyphen. For example, with
            // organ code "X" and a sequence value of "X001", the result is "D" + date + "-001".
            string blResult = string.Empty;

            using (IDataAccess tmpDataSvc = DataSvc)
            {
                string tmpSequence = DataSvc.MakeSequence(MILETECSequenceDefine.DocID, AOrganCode, 3, DBFieldDataType.DBString);
                // A null or empty organ code makes String.Replace throw. GetDesignBillID catches
                // that, and its result stays an empty string.
                tmpSequence = tmpSequence.Replace(AOrganCode, "");
                blResult = string.Format("{0}{1}-{2}", "D", DateTime.Now.ToString("yyyyMMdd"), tmpSequence);
            }

            return blResult;
        }

        /// <summary>
        /// レポート一覧を追加
        /// </summary>
        /// <param name="Vdata"></param>
        /// <returns></returns>
        private bool AddToDB(ref byte[] Vdata, ref IErrorMsg AErrorObj)
        {
            // Inserts each row of the serialized table as a new document and commits each row in
            // its own transaction. It generates a document ID, a quote code and a document token
            // where needed. A failed begin, insert or commit ends the loop, and rows committed
            // before it stay in the database. The return value reflects only the last row handled,
            // so a true result after a skipped row does not mean every row was inserted.
            bool aResult = false;

            ExDataTable tmpStatusDataTable = new ExDataTable();
            // This table collects, for each inserted row, the old row ID, the new identity, the
            // document ID and the quote code. It replaces the caller's Vdata so the client can
            // match its committed rows to the generated values.
            ExDataTable tmpNewIDTable = base.GetNewIDSchema("T_PartDocument");

            IErrorMsg tmpError = AErrorObj;
            try
            {
                tmpStatusDataTable.Vdata = Vdata;
                // The Vdata setter deserializes the caller's bytes into the table. With no rows,
                // the else branch sets an error instead of doing nothing.
                if (tmpStatusDataTable.Rows.Count > 0)
                {
                    using (IDataAccess dataAccess = DataSvc)
                    {
                        IDataParameter[] custParams = null;
                        IDataParameter dbParam = null;

                        // Each row goes through the same steps in order: build 22 parameters, open
                        // a transaction, insert, commit, then record the generated IDs in the map.
                        foreach (DataRow dr in tmpStatusDataTable.Rows)
                        {
                            string tmpProjectID = dr["m_project_id"].ToString();
                            // A fresh 32-hex-digit token (GUID in N format, without hyphens) is
                            // made for every inserted row, whatever the incoming row holds.
                            string tmpDocToken = Guid.NewGuid().ToString("N");

                            // Slots 0 to 21 are filled in the order below, so adding a column
                            // means raising this count and taking the next free index.
                            DataSvc.CreateDBParameters(22, out custParams);

                            string tmpDocID = dr[PartDocumentFieldDefine.DocumentID].ToString();
                            // A missing document ID becomes the project ID followed by the next
                            // DocID sequence value. For example, project "P1" with sequence value
                            // "005" gives "P1005".
                            if (string.IsNullOrEmpty(tmpDocID))
                            {
                                tmpDocID = tmpProjectID + DataSvc.MakeSequence(MILETECSequenceDefine.DocID, "", 3, DBFieldDataType.DBString);
                            }
                            //見積書No生成
                            string tmpCode = dr["m_code"].ToString();
                            // A missing quote code becomes "Q", today's local date as yyyyMMdd, a
                            // hyphen and the DocCode sequence value, so sequence "007" yields "Q"
                            // + date + "-007".
                            if (string.IsNullOrEmpty(tmpCode))
                            {
                                tmpCode = DataSvc.MakeSequence(MILETECSequenceDefine.DocCode, "", 3, DBFieldDataType.DBString);
                                tmpCode = string.Format("{0}{1}-{2}", "Q", DateTime.Now.ToString("yyyyMMdd"), tmpCode);
                            }

                            // This is reached only when both the stored ID and the generated one
                            // are empty. The row is then skipped with no transaction and no entry
                            // in the ID map.
                            if (tmpDocID.Equals(string.Empty))
                            {
                                aResult = false;
                                continue;
                            }

                            dbParam = custParams[0];
                            SetValue(PartDocumentFieldDefine.ProjectID, DbType.String, dr, ref dbParam);
                            dbParam = custParams[1];
                            dbParam.ParameterName = PartDocumentFieldDefine.DocumentID;
                            dbParam.DbType = DbType.String;
                            dbParam.Value = tmpDocID;
                            dbParam = custParams[2];
                            dbParam.ParameterName = "m_code";
                            dbParam.DbType = DbType.String;
                            dbParam.Value = tmpCode;

                            dbParam = custParams[3];
                            SetValue("m_name", DbType.String, dr, ref dbParam);
                            dbParam = custParams[4];
                            SetValue("m_customer_id", DbType.String, dr, ref dbParam);
                            dbParam = custParams[5];
                            SetValue("m_sum_money", DbType.Decimal, dr, ref dbParam);
                            dbParam = custParams[6];
                            SetValue("m_discount_money", DbType.Decimal, dr, ref dbParam);
                            dbParam = custParams[7];
                            SetValue("m_actual_money", DbType.Decimal, dr, ref dbParam);
                            dbParam = custParams[8];
                            SetValue("m_shipment_address", DbType.String, dr, ref dbParam);
                            dbParam = custParams[9];
                            SetValue("m_undertaker", DbType.String, dr, ref dbParam);
                            dbParam = custParams[10];
                            SetValue("m_phone", DbType.String, dr, ref dbParam);
                            dbParam = custParams[11];
                            SetValue("m_mobile_phone", DbType.String, dr, ref dbParam);
                            dbParam = custParams[12];
                            SetValue("m_fax", DbType.String, dr, ref dbParam);
                            dbParam = custParams[13];
                            SetValue("m_email", DbType.String, dr, ref dbParam);
                            dbParam = custParams[14];
                            SetValue("m_remark", DbType.String, dr, ref dbParam);
                            dbParam = custParams[15];
                            // Access gets this date bound as a string, and every other database
                            // gets it as DateTime. The usefullife and shipment dates below, and
                            // the same three dates in SaveToDB, follow this split.
                            if (dr["m_quote_date"] != null)
                            {
                                if(DataSvc.CurrDataBase == EDatabaseName.Access)
                                {
                                    SetValue("m_quote_date", DbType.String, dr, ref dbParam);
                                }
                                else
                                {
                                    SetValue("m_quote_date", DbType.DateTime, dr, ref dbParam);
                                }
                            }
                            dbParam = custParams[16];
                            if (dr["m_usefullife_date"] != null)
                            {
                                if (DataSvc.CurrDataBase == EDatabaseName.Access)
                                {
                                    SetValue("m_usefullife_date", DbType.String, dr, ref dbParam);
                                }
                                else
                                {
                                    SetValue("m_usefullife_date", DbType.DateTime, dr, ref dbParam);
                                }
                            }
                            dbParam = custParams[17];
                            SetValue("m_order_status", DbType.Int16, dr, ref dbParam);
                            dbParam = custParams[18];
                            SetValue("m_cbill_code", DbType.String, dr, ref dbParam);
                            dbParam = custParams[19];
                            dbParam.ParameterName = "m_doc_token";
                            dbParam.DbType = DbType.String;
                            dbParam.Value = tmpDocToken;
                            dbParam = custParams[20];
                            if (dr["m_shipment_date"] != null)
                            {
                                if (DataSvc.CurrDataBase == EDatabaseName.Access)
                                {
                                    SetValue("m_shipment_date", DbType.String, dr, ref dbParam);
                                }
                                else
                                {
                                    SetValue("m_shipment_date", DbType.DateTime, dr, ref dbParam);
                                }
                            }
                            dbParam = custParams[21];
                            SetValue("m_organ_code", DbType.String, dr, ref dbParam);

                            // A transaction per row means a later failure cannot undo rows that
                            // were already committed.
                            DataSvc.BeginTrans(ref tmpError);
                            if (tmpError.IsOK)
                            {
                                long lResult = DataSvc.Insert(PartDocumentFieldDefine.TableName, custParams, ref tmpError);
                                if (lResult > 0)
                                {
                                    DataSvc.CommitAndReserveService(ref tmpError);
                                    if (tmpError.IsOK)
                                    {
                                        aResult = true;
                                        // The identity is read right after this row's commit,
                                        // before the next row's insert starts.
                                        long tmpNID = DataSvc.GetIdentity(EDatabaseName.SqlServer, PartDocumentFieldDefine.TableName);
                                        // m_code is added to the map schema on the first committed
                                        // row if the base schema lacks it, so later rows find it
                                        // present.
                                        if (!tmpNewIDTable.Columns.Contains("m_code"))
                                        {
                                            tmpNewIDTable.Columns.Add("m_code", typeof(string));
                                        }
                                        DataRow tmpDR = tmpNewIDTable.NewRow();
                                        tmpDR["m_OldRID"] = dr["m_rid"];
                                        tmpDR["m_NewRID"]= tmpNID;
                                        tmpDR["m_ID"] = tmpDocID;
                                        tmpDR["m_code"] = tmpCode;
                                        tmpNewIDTable.Rows.Add(tmpDR);
                                        tmpDR.AcceptChanges();
                                        continue;
                                    }
                                    else
                                    {
                                        // A failed commit, like a failed insert below, rolls back
                                        // only this row's transaction and ends the loop. Earlier
                                        // rows keep their entries in the ID map.
                                        aResult = false;
                                        DataSvc.CancelTrans(ref tmpError);
                                        break;
                                    }
                                }
                                else
                                {
                                    aResult = false;
                                    DataSvc.CancelTrans(ref tmpError);
                                    break;
                                }
                            }
                            else
                            {
                                // If BeginTrans fails, nothing was opened, so there is nothing to
                                // cancel before leaving the loop.
                                aResult = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    aResult = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref tmpError);
                }
            }
            catch (Exception e)
            {
                aResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref tmpError);
            }

            // After a failure Vdata still maps the rows committed before it, so the caller can
            // take their new IDs; it is cleared only when no row was committed, so the caller
            // never gets back its own input.
            if (tmpNewIDTable.Rows.Count > 0)
            {
                Vdata = tmpNewIDTable.Vdata;
            }
            else
            {
                Vdata = null;
            }
            return aResult;
        }

        /// <summary>
        /// SQLServer Save Doc
        /// </summary>
        /// <param name="AVdata"></param>
        /// <returns></returns>
        private bool SaveToDB(byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            // Updates each incoming row in place, matching it on both project ID and document ID,
            // one transaction per row. An update that changes no row, or a failed commit, rolls
            // back that row and the loop moves on. Only a failed BeginTrans stops the loop. As in
            // AddToDB, the result tracks the last row handled. The token, order status, customer
            // bill code and both key columns are not among the 17 written columns.
            bool aResult = false;
            IErrorMsg tmpError = AErrorObj;

            ExDataTable tmpStatusDataTable = new ExDataTable();

            try
            {
                tmpStatusDataTable.Vdata = AVdata;
                // An empty table leaves the result false, and no error is set.
                if (tmpStatusDataTable.Rows.Count > 0)
                {
                    using (IDataAccess dataAccess = DataSvc)
                    {
                        IDataParameter[] custParams = null;
                        IDataParameter[] whereparams = null;
                        IDataParameter dbParam = null;
                        foreach (DataRow dr in tmpStatusDataTable.Rows)
                        {
                            DataSvc.CreateDBParameters(17, out custParams);
                            dbParam = custParams[0];
                            SetValue("m_name", DbType.String, dr, ref dbParam);
                            dbParam = custParams[1];
                            SetValue("m_customer_id", DbType.String, dr, ref dbParam);
                            dbParam = custParams[2];
                            SetValue("m_sum_money", DbType.Decimal, dr, ref dbParam);
                            dbParam = custParams[3];
                            SetValue("m_discount_money", DbType.Decimal, dr, ref dbParam);
                            dbParam = custParams[4];
                            SetValue("m_actual_money", DbType.Decimal, dr, ref dbParam);
                            dbParam = custParams[5];
                            SetValue("m_shipment_address", DbType.String, dr, ref dbParam);
                            dbParam = custParams[6];
                            SetValue("m_undertaker", DbType.String, dr, ref dbParam);
                            dbParam = custParams[7];
                            SetValue("m_phone", DbType.String, dr, ref dbParam);
                            dbParam = custParams[8];
                            SetValue("m_mobile_phone", DbType.String, dr, ref dbParam);
                            dbParam = custParams[9];
                            SetValue("m_fax", DbType.String, dr, ref dbParam);
                            dbParam = custParams[10];
                            SetValue("m_email", DbType.String, dr, ref dbParam);
                            dbParam = custParams[11];
                            SetValue("m_remark", DbType.String, dr, ref dbParam);
                            dbParam = custParams[12];
                            if (dr["m_quote_date"] != null)
                            {
                                if (DataSvc.CurrDataBase == EDatabaseName.Access)
                                {
                                    SetValue("m_quote_date", DbType.String, dr, ref dbParam);
                                }
                                else
                                {
                                    SetValue("m_quote_date", DbType.DateTime, dr, ref dbParam);
                                }
                            }
                            dbParam = custParams[13];
                            if (dr["m_usefullife_date"] != null)
                            {
                                if (DataSvc.CurrDataBase == EDatabaseName.Access)
                                {
                                    SetValue("m_usefullife_date", DbType.String, dr, ref dbParam);
                                }
                                else
                                {
                                    SetValue("m_usefullife_date", DbType.DateTime, dr, ref dbParam);
                                }
                            }
                            dbParam = custParams[14];
                            SetValue("m_code", DbType.String, dr, ref dbParam);
                            dbParam = custParams[15];
                            SetValue("m_organ_code", DbType.String, dr, ref dbParam);
                            dbParam = custParams[16];
                            if (dr["m_shipment_date"] != null)
                            {
                                if (DataSvc.CurrDataBase == EDatabaseName.Access)
                                {
                                    SetValue("m_shipment_date", DbType.String, dr, ref dbParam);
                                }
                                else
                                {
                                    SetValue("m_shipment_date", DbType.DateTime, dr, ref dbParam);
                                }
                            }

                            // Both key values come from the incoming row and must match a stored
                            // row exactly. Otherwise Update returns 0 and this row's transaction
                            // is cancelled.
                            string tmpWhere = string.Format("({0} = ?) and ({1} = ?)"
                                                            , PartDocumentFieldDefine.ProjectID
                                                            , PartDocumentFieldDefine.DocumentID);
                            DataSvc.CreateDBParameters(2, out whereparams);
                            whereparams[0].Value = dr[PartDocumentFieldDefine.ProjectID];
                            whereparams[1].Value = dr[PartDocumentFieldDefine.DocumentID];

                            // Each row opens its own transaction, so the updates before a failing
                            // row stay committed.
                            DataSvc.BeginTrans(ref tmpError);
                            if (tmpError.IsOK)
                            {
                                long lResult = DataSvc.Update(PartDocumentFieldDefine.TableName, tmpWhere, custParams, whereparams, ref tmpError);
                                if (lResult > 0)
                                {
                                    DataSvc.CommitAndReserveService(ref tmpError);
                                    if (tmpError.IsOK)
                                    {
                                        aResult = true;
                                    }
                                    else
                                    {
                                        DataSvc.CancelTrans(ref tmpError);
                                        aResult = false;
                                    }
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref tmpError);
                                    aResult = false;
                                }
                            }
                            else
                            {
                                aResult = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                aResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref tmpError);
            }
            AVdata = null;
            return aResult;
        }
        /// <summary>
        /// Remove Part Document
        /// </summary>
        /// <param name="APartDocID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool RemoveFromDB(string APartDocID, ref IErrorMsg AErrorObj)
        {
            // Deletes one document and everything attached to it inside a single transaction. The
            // order is: process modes, components and parts through RemovePartByDoc, then the
            // T_PartDocument_Area rows, then the main row. Every step must remove at least one
            // row, so a document without any process-mode rows, for example, cancels the whole
            // removal and returns false.
            bool aResult = false;
            IErrorMsg tmpError = AErrorObj;
            ExDataTable tmpDT = new ExDataTable();

            try
            {
                using (IDataAccess dataAccess = DataSvc)
                {
                    IDataParameter[] sqlParams = null;
                    // The area table is matched on the literal column m_document_id. The main
                    // table uses PartDocumentFieldDefine.DocumentID, and its parameter array is
                    // rebuilt before that delete.
                    string sqlWhere = string.Format("{0} = ?", "m_document_id");
                    DataSvc.CreateDBParameters(1, out sqlParams);
                    sqlParams[0].Value = APartDocID;
                    DataSvc.BeginTrans(ref tmpError);
                    if (tmpError.IsOK)
                    {
                        // RemovePartByDoc records no error, so a false result here only cancels
                        // the transaction, and tmpError gets no message from that step.
                        if(RemovePartByDoc(APartDocID))
                        {
                            //删除
                            long lresult = DataSvc.Delete("T_PartDocument_Area", sqlWhere, sqlParams, ref tmpError);
                            if (lresult > 0)
                            {
                                //删除
                                sqlWhere = string.Format("{0} = ?", PartDocumentFieldDefine.DocumentID);
                                DataSvc.CreateDBParameters(1, out sqlParams);
                                sqlParams[0].Value = APartDocID;
                                lresult = DataSvc.Delete(PartDocumentFieldDefine.TableName, sqlWhere, sqlParams, ref tmpError);
                                if (lresult > 0)
                                {
                                    // The commit happens only after all three stages succeed. A
                                    // commit failure still cancels the transaction and returns
                                    // false.
                                    DataSvc.CommitAndReserveService(ref tmpError);
                                    if (tmpError.IsOK)
                                    {
                                        aResult = true;
                                    }
                                    else
                                    {
                                        aResult = false;
                                        DataSvc.CancelTrans(ref tmpError);
                                    }
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref tmpError);
                                    aResult = false;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref tmpError);
                                aResult = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref tmpError);
                            aResult = false;
                        }
                    }
                    else
                    {
                        aResult = false;
                    }
                }
            }
            catch (Exception e)
            {
                aResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref tmpError);
            }
            return aResult;
        }

        public bool RemoveAllBizPart(string APartDocID, ref CErrorMsg AErrorObj)
        {
            // Deletes the properties, components and part rows of every T_Part row linked to the
            // document, in that order. It opens no transaction and handles no system data. It
            // returns true when the final T_Part delete removes rows, and also when the lookup
            // reports a count but yields no rows. A zero count, or any stage that deletes nothing,
            // returns false, and earlier stages' deletes are not reverted here.
            bool aResult = false;
            IErrorMsg tmpError = AErrorObj;
            try
            {
                //根据零件文档获取零件ID
                string tmpSQLSelect = "select m_bizpart_id from T_Part where m_partdoc_id = ?";
                IDataParameter[] tmpDBParams = null;
                DataSvc.CreateDBParameters(1, out tmpDBParams);
                tmpDBParams[0].Value = APartDocID;

                DataTable tmpDT = null;
                string tmpSQLWhere = string.Empty;
                long tmpCount = DataSvc.GetDataTable(tmpSQLSelect, ref tmpDT, ref tmpError, tmpDBParams);
                if (tmpCount > 0)
                {
                    if (tmpDT != null && tmpDT.Rows.Count > 0)
                    {
                        // Builds one OR clause with one positional parameter per part, in row
                        // order. For parts P1 and P2, the where is "(m_part_id = ?) or (m_part_id
                        // = ?)" with the values P1 and P2.
                        StringBuilder tmpSB = new StringBuilder();
                        DataSvc.CreateDBParameters(tmpDT.Rows.Count, out tmpDBParams);
                        tmpSQLWhere = string.Format("({0} = ?)", "m_part_id");
                        //删除零件加工参数信息
                        for (int i = 0; i < tmpDT.Rows.Count; i++)
                        {
                            DataRow tmpDR = tmpDT.Rows[i];
                            string tmpBizPartID = tmpDR["m_bizpart_id"].ToString();
                            tmpDBParams[i].Value = tmpBizPartID;
                            if (i == 0)
                            {
                                tmpSB.Append(tmpSQLWhere);
                            }
                            else
                            {
                                tmpSB.Append(" or ");
                                tmpSB.Append(tmpSQLWhere);
                            }
                        }
                        // Properties are matched on m_part_id. At least one property row must
                        // exist before components and parts are deleted.
                        long tmpCount2 = DataSvc.Delete("T_Part_Property", tmpSB.ToString(), tmpDBParams, ref tmpError);
                        if (tmpCount2 > 0)
                        {
                            //删除材料清单
                            DataSvc.CreateDBParameters(tmpDT.Rows.Count, out tmpDBParams);
                            tmpSQLWhere = string.Format("({0} = ?)", "m_bizpart_id");
                            // The builder is cleared and rebuilt on m_bizpart_id. This clause is
                            // then reused unchanged for the T_Part delete below.
                            tmpSB.Remove(0, tmpSB.Length);
                            for (int i = 0; i < tmpDT.Rows.Count; i++)
                            {
                                DataRow tmpDR = tmpDT.Rows[i];
                                string tmpBizPartID = tmpDR["m_bizpart_id"].ToString();
                                tmpDBParams[i].Value = tmpBizPartID;
                                if (i == 0)
                                {
                                    tmpSB.Append(tmpSQLWhere);
                                }
                                else
                                {
                                    tmpSB.Append(" or ");
                                    tmpSB.Append(tmpSQLWhere);
                                }
                            }
                            // At least one component row must exist before T_Part is deleted.
                            tmpCount2 = DataSvc.Delete("T_Part_Component", tmpSB.ToString(), tmpDBParams, ref tmpError);
                            if (tmpCount2 > 0)
                            {
                                //删除零件
                                DataSvc.CreateDBParameters(tmpDT.Rows.Count, out tmpDBParams);
                                for (int i = 0; i < tmpDT.Rows.Count; i++)
                                {
                                    DataRow tmpDR = tmpDT.Rows[i];
                                    string tmpBizPartID = tmpDR["m_bizpart_id"].ToString();
                                    tmpDBParams[i].Value = tmpBizPartID;
                                }
                                // T_Part is matched on m_bizpart_id, the column the IDs were first
                                // selected from.
                                tmpCount2 = DataSvc.Delete("T_Part", tmpSB.ToString(), tmpDBParams, ref tmpError);
                                if (tmpCount2 > 0)
                                {
                                    aResult = true;
                                }
                                else
                                {
                                    aResult = false;
                                }
                            }
                            else
                            {
                                aResult = false;
                            }
                        }
                        else
                        {
                            aResult = false;
                        }
                    }
                    else
                    {
                        aResult = true;
                    }
                }
                else
                {
                    aResult = false;
                }
            }
            catch (Exception e)
            {
                aResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_Exception", e.Message, e, ref tmpError);
            }

            return aResult;
        }
        /// <summary>
        /// 通过文档删除所有零件
        /// </summary>
        /// <param name="ADocID"></param>
        /// <returns></returns>
        private bool RemovePartByDoc(string ADocID)
        {
            // Deletes the document's process modes, components and parts, all matched on
            // m_partdoc_id with one shared parameter array. It succeeds only if each delete
            // removes at least one row, and it stops at the first delete that removes none.
            // RemoveFromDB calls it after beginning its transaction.
            bool aResult = false;
            string strWhere = string.Format("({0} = ?)", "m_partdoc_id");
            IDataParameter[] sqlParams = null;
            DataSvc.CreateDBParameters(1, out sqlParams);
            sqlParams[0].Value = ADocID;

            if (DataSvc.Delete("T_Part_ProcessMode", strWhere, sqlParams) > 0)
            {
                if (DataSvc.Delete("T_Part_Component", strWhere, sqlParams) > 0)
                {
                    strWhere = string.Format("({0} = ?)", "m_partdoc_id");
                    aResult = (DataSvc.Delete("T_Part", strWhere, sqlParams) > 0);
                }
            }
            return aResult;
        }

        /// <summary>
        /// レポートリスト取出
        /// </summary>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private byte[] LoadFromDB(ref IErrorMsg AErrorObj)
        {
            // Reads every document together with its customer's name and phone, adds blank
            // m_organ_code and m_organ_name columns, and returns the table serialized. If there
            // are no rows, the result is null.
            byte[] aResult = null;

            IErrorMsg tmpError = AErrorObj;
            try
            {
                using (IDataAccess dataAccess = DataSvc)
                {  
                    // The left join keeps documents with no matching customer, and their customer
                    // name and phone come back null.
                    string strSql = string.Format("select t1.*,'' as m_organ_code,'' as m_organ_name,t2.m_name as m_customer_name,t2.m_phone as m_customer_phone  from {0} as t1 left join T_Customer as t2 on t1.m_customer_id = t2.m_customer_id "
                                                  , PartDocumentFieldDefine.TableName);
                    DataTable dt = null;
                      
                    IDataParameter[] sqlParams = null;

                    // sqlParams stays null because the query has no placeholders. Query errors go
                    // to the m_ErrorObj field, while exceptions are recorded on tmpError.
                    long tmpCount = DataSvc.GetDataTable(strSql, ref dt, ref m_ErrorObj, sqlParams);
                    if (tmpCount > 0)
                    {
                        if (dt != null)
                        {
                            ExDataTable exTable = new ExDataTable();

                            // CustomCopy moves the plain DataTable into an ExDataTable so that it
                            // can be serialized through Vdata.
                            exTable.CustomCopy(dt);
                            aResult = exTable.Vdata;
                        }
                        else
                        {
                            aResult = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                aResult = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref tmpError);
            }
            return aResult;
        }

        /// <summary>
        /// Sets m_order_status only when both the organ code and the document ID match. A
        /// mismatched organ code changes nothing and returns false, and a null DataSvc returns
        /// false without querying.
        /// </summary>
        private bool _SetPartDocStatus(string AOrganCode,string ADocID,int AStatus)
        {
            bool aResult = false;

            if (DataSvc != null)
            {
                IDataParameter[] upValues = null;
                IDataParameter dbparma = null;
                DataSvc.CreateDBParameters(1, out upValues);

                dbparma = upValues[0];
                dbparma.ParameterName = "m_order_status";
                dbparma.DbType = DbType.Int16;
                dbparma.Value = AStatus; 

                string tmpWhere = string.Format("({0} = ?) and ({1} = ?)", "m_organ_code", PartDocumentFieldDefine.DocumentID);

                IDataParameter[] conValues = null;
                DataSvc.CreateDBParameters(2, out conValues);

                conValues[0].Value = AOrganCode;
                conValues[1].Value = ADocID;

                aResult = DataSvc.Update(PartDocumentFieldDefine.TableName, tmpWhere, upValues, conValues) > 0 ;

            }

            return aResult;
        }

        /// <summary>
        /// Uses the same join and blank organ columns as LoadFromDB, limited to one project and
        /// ordered by m_rid ascending. If the project has no documents, the result is null.
        /// </summary>
        private byte[] QueryPartDocByProjectFromDB(string AProjectID, ref IErrorMsg AErrorObj)
        {
            byte[] aResult = null;

            IErrorMsg tmpError = AErrorObj;
            try
            {
                using (IDataAccess dataAccess = DataSvc)
                {                        
                    string strSql = string.Format("select t1.*,'' as m_organ_code,'' as m_organ_name,t2.m_name as m_customer_name,t2.m_phone as m_customer_phone "
                                                  + " from {0} as t1 left join T_Customer as t2 on t1.m_customer_id = t2.m_customer_id "
                                                  + " where m_project_id = ? order by t1.m_rid asc"
                                                    , PartDocumentFieldDefine.TableName);
                    DataTable dt = null;
                    IDataParameter[] sqlParams = null;
                    DataSvc.CreateDBParameters(1, out sqlParams);
                    sqlParams[0].Value = AProjectID;
                    long tmpCount = DataSvc.GetDataTable(strSql, ref dt, ref m_ErrorObj, sqlParams);
                    if (tmpCount > 0)
                    {
                        if (dt != null)
                        {
                            ExDataTable exTable = new ExDataTable();

                            exTable.CustomCopy(dt);
                            aResult = exTable.Vdata;
                        }
                        else
                        {
                            aResult = null;
                        }
                    }
                    else
                    {
                        aResult = null;
                    }
                }
            }
            catch (Exception e)
            {
                aResult = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref tmpError);
            }
            return aResult;
        }

        /// <summary>
        /// Looks up one document, with the source depending on the application role. A BranchStore
        /// reads T_Order, matching the given ID against m_design_bill_id and also filtering on the
        /// organ code. Every other role reads the part document table by m_document_id and ignores
        /// AOrganCode. The table filled by GetDataTable is returned directly, and it is null after
        /// an exception.
        /// </summary>
        public ExDataTable QuerySpecifityDocumentFromDB(string AOrganCode,string APartDocumentID, ref IErrorMsg AErrorObj)
        {
            ExDataTable returnResult = null;

            IErrorMsg tmpError = AErrorObj;
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    IDataParameter[] dbparmsgs = null;
                    string strSql = string.Empty;
                    if (m_SysConfigRole.AppRole.AppType == EAppType.BranchStore)
                    {
                        strSql = string.Format("select t1.*,'' as m_organ_code,'' as m_organ_name,t2.m_name as m_customer_name,t2.m_phone as m_customer_phone  "
                                                 + " from {0} as t1 left join T_Customer as t2 on t1.m_customer_id = t2.m_customer_id "
                                                 + " where (t1.m_design_bill_id = ?) and (t1.m_organ_code = ?)"
                                                  , "T_Order", "m_organ_code");
                        DataSvc.CreateDBParameters(2, out dbparmsgs);
                        dbparmsgs[0].Value = APartDocumentID;
                        dbparmsgs[1].Value = AOrganCode;
                    }
                    else
                    {
                        strSql = string.Format("select t1.*,'' as m_organ_code,'' as m_organ_name,t2.m_name as m_customer_name,t2.m_phone as m_customer_phone "
                                                 + " from {0} as t1 left join T_Customer as t2 on t1.m_customer_id = t2.m_customer_id "
                                                 + " where (m_document_id = ?)"
                                                  , PartDocumentFieldDefine.TableName);
                        DataSvc.CreateDBParameters(1, out dbparmsgs);
                        dbparmsgs[0].Value = APartDocumentID;
                    }

                    DataSvc.GetDataTable(strSql, ref returnResult, ref m_ErrorObj, dbparmsgs);
                }
            }
            catch (Exception e)
            {
                returnResult = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref tmpError);
            }
            return returnResult;
        }
        #endregion

        #region IPartDocService メソッド
        /// <summary>
        /// データベースに追加
        /// </summary>
        /// <param name="Vdata"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool Add(ref byte[] Vdata, ref byte[] ASysData)
        {
            // Inserts the rows in Vdata through AddToDB. An exception that escapes AddToDB clears
            // Vdata here, so the caller never gets its own input back.
            bool aResult = false;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            // BeginTransactSystemData runs before the helper and EndTransactSystemData runs in
            // finally, so ASysData is replaced on success and failure alike. The other service
            // methods below repeat this pairing.
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = AddToDB(ref Vdata, ref tmpError);
                    // Vdata holds the serialized old-to-new ID map built by AddToDB of the rows
                    // it committed, not the rows that were sent in.
                }
            }
            catch (Exception e)
            {
                Vdata = null;  
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }
        /// <summary>
        /// 保存Doc Token
        /// </summary>
        /// <param name="ADocID"></param>
        /// <param name="ADocToken"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool SaveDocToken(string ADocID, string ADocToken, ref byte[] ASysData)
        {
            // Saves a caller-supplied token to the area row and then to the main row, and returns
            // false when either update changes nothing. Only exceptions reach ErrorTransact,
            // because _SaveDocToken takes no error object.
            bool aResult = false;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = _SaveDocToken(ADocID,ADocToken);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }

        public byte[] Load(ref byte[] ASysData)
        {
            // Returns every document serialized, or null when there are none or an exception
            // occurs.
            byte[] aResult = null;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = LoadFromDB(ref tmpError);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }

        public byte[] QueryPartDocByProject(string AProjectID, ref byte[] ASysData)
        {
            // Returns one project's documents serialized in m_rid order, or null when there are
            // none.
            byte[] aResult = null;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = QueryPartDocByProjectFromDB(AProjectID,ref tmpError);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }

        /// <summary>
        /// 根据指定文档No获取数
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="APartDocumentID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] QuerySpecifityDocument(string AOrganCode, string APartDocumentID, ref byte[] ASysData)
        {
            // Any non-null table from the helper is serialized, even one with no rows. A null
            // table leaves the result null.
            byte[] aResult = null;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    ExDataTable etable = QuerySpecifityDocumentFromDB(AOrganCode, APartDocumentID, ref tmpError);
                    if (etable != null)
                    {
                        aResult = etable.Vdata;                        
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }

        /// <summary>
        /// Remove one Part Document
        /// </summary>
        /// <param name="APartDocID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool Remove(string APartDocID, ref byte[] ASysData)
        {
            // Removes one document with its parts and area rows through RemoveFromDB. It returns
            // false when any delete step removes nothing.
            bool aResult = false;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = RemoveFromDB(APartDocID, ref tmpError);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }

        /// <summary>
        /// Save Change DataTable 
        /// </summary>
        /// <param name="AVdata"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool Save(byte[] AVdata, ref byte[] ASysData)
        {
            // Updates existing documents from AVdata. Unlike Add, the caller's buffer is not
            // replaced.
            bool aResult = false;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = SaveToDB(AVdata, ref tmpError);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }
        #endregion

        #region IPartDocQueryService 成员


        public bool SetPartDocStatus(string AOrganCode, string ADocID, int AStatus, ref byte[] ASysData)
        {
            // Changes a document's order status for one organ code, and returns false when no row
            // matches both values.
            bool aResult = false;

            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);

            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = _SetPartDocStatus(AOrganCode, ADocID,AStatus);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }

        #endregion

        #region IRemotePartDocService 成员

        public string GetDesignBillID(string AOrganCode, ref byte[] ASysData)
        {
            // Returns a new design bill number of the form "D" + yyyyMMdd + "-" + sequence, or an
            // empty string when generation throws.
            string aResult = string.Empty;
            IErrorMsg tmpError = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    aResult = _GetDesignBillID(AOrganCode);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpError);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpError);
            }

            return aResult;
        }

        #endregion


        /// <summary>
        /// 用来避免父类调用时报错误。。
        /// </summary>
        /// <returns></returns>
        int IService.Nothing()
        {
            // Explicit IService implementation that only forwards to the base class.
            return base.Nothing();
        }
    }
}
