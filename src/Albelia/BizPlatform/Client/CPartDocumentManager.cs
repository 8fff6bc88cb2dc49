/*
 * Manages part documents as rows of a client-side table whose columns CreateSchema defines, and
 * each CPartDocument wraps one of those rows. New documents get defaults such as draft status, an
 * ID for client users, dates and a sequence number. Add, Save and Remove send the serialized row
 * through CPartDocService and then accept or roll back the local changes to match the service
 * result. The lookups search rows already loaded and fall back to the service, wrapping each
 * returned row in a new document added to this table. The open-document handler stored by
 * RegisterOpenDocEvent is handed to documents as they are created, so it should be registered
 * before documents are created or queried.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Client.Services;
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    #region CPartDocumentManager ÁÇ
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartDocumentManager : BaseBizManagerTemplete<CPartDocument>, IOrderCommit
    {
        #region ªÊ‡““
        public CPartDocumentManager()
        {
        }

        /// <summary>
        /// Passes the table name "T_PartDocument" to the base class. The services used by Add,
        /// Save, Remove and the queries are set only in this constructor.
        /// </summary>
        public CPartDocumentManager(CDocAreaManager ADocAreaManager, IQueryCustomerSvc AQueryCustomerSvc,
		ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base("T_PartDocument",ASysConfigRole, ADataSvc)
        {
            m_DocAreaManager = ADocAreaManager;
            m_QueryCustomerSvc = AQueryCustomerSvc;
            m_Svc = new CPartDocService(ASysConfigRole, ADataSvc);
        }
        #endregion

        #region IPartDocumentManager ≥…‘±
        public int Count
        {
            get { return this.Rows.Count; }
        }

        public IPartDocument this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < this.Count))
                {
                    return GetObject(AIndex);
                }
                else
                {
                    return null;
                } 
            }
        }
        #endregion

        #region ∆‰À¸
        /// <summary>
        /// π§≥Ãµ•∑˛ŒÒ
        /// </summary>
        private CPartDocService Svc
        {
            get { return m_Svc; }
        }
        #endregion

        #region ÷ÿ‘ÿ∑Ω∑®±‰¡ø
        /// <summary>
        /// Clears existing rows and columns before defining them, so rebuilding the schema discards
        /// any loaded documents. The column names must match those read and written by
        /// CPartDocument and by the rows the service returns.
        /// </summary>
        protected override void CreateSchema()
        {
            base.Clear();
            Columns.Clear();
            Columns.Add("m_rid", typeof(long));
            Columns.Add("m_sn", typeof(long));
            Columns.Add("m_organ_code", typeof(string));
            Columns.Add("m_organ_name", typeof(string));
            Columns.Add("m_doc_token", typeof(string));
            Columns.Add(PartDocumentFieldDefine.ProjectID, typeof(string));
            Columns.Add(PartDocumentFieldDefine.DocumentID, typeof(string));
            Columns.Add("m_code", typeof(string));
            Columns.Add("m_name", typeof(string));
            Columns.Add("m_customer_id", typeof(string));
            Columns.Add("m_customer_name", typeof(string));
            Columns.Add("m_customer_phone", typeof(string));
            Columns.Add("m_sum_money", typeof(double));
            Columns.Add("m_discount_money", typeof(double));
            Columns.Add("m_actual_money", typeof(double));
            Columns.Add("m_quote_date", typeof(DateTime));
            Columns.Add("m_usefullife_date", typeof(DateTime));
            Columns.Add("m_shipment_date", typeof(DateTime));
            Columns.Add("m_undertaker", typeof(string));
            Columns.Add("m_shipment_address", typeof(string));
            Columns.Add("m_phone", typeof(string));
            Columns.Add("m_mobile_phone", typeof(string));
            Columns.Add("m_fax", typeof(string));
            Columns.Add("m_email", typeof(string));
            Columns.Add("m_cbill_code", typeof(string));
            Columns.Add("m_remark", typeof(string));
            Columns.Add("m_order_status", typeof(int));
        }

        /// <summary>
        /// ¥¥Ω®”¶”√≤„µƒœÓ
        /// </summary>
        /// <returns></returns>
        protected override CPartDocument CreateCtrlItem()
        {
            // The row is added to the table before any property is set, because the document's
            // properties write into its row.
            CPartDocument Result =CreatePartDoc();
            AddRow(Result);

            // Only client-kind users get a default organ code; for other users, or when no local
            // user is found, OrganCode stays unset.
            IUserInfo LocalUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
            if ((LocalUserInfo != null) && (LocalUserInfo.LocalUserKind == ELocalUserKind.Kind_Client))
            {
                Result.OrganCode = LocalUserInfo.OrganCode;
            }
            // Registers the handler the manager holds at this moment. Assigning a new handler
            // later does not change documents that were already created.
            Result.RegisterOpenDocEvent(this.OnOpenDocThink);
            return Result;
        }
        #endregion

        #region IPartDocumentManager ≥…‘±
        /// <summary>
        /// ◊¢≤·¥Úø™±È¿˙Œƒµµ«Î«Û¬ﬂº≠°£
        /// </summary>
        /// <param name="AEvent"></param>
        public void RegisterOpenDocEvent(OpenDocThinkEvent AEvent)
        {
            OnOpenDocThink = AEvent;
        }

        /// <summary>
        /// ¥¥Ω®“ªÃı–¬µƒœÓ–°°£
        /// </summary>
        /// <returns></returns>
        public IPartDocument CreatePartDocument(string AProjectID)
        {
            // Builds a new draft document with defaults; the result is returned to the caller
            // without being sent to the service.
            CPartDocument Result = CreateCtrlItem();
            if (Result != null)
            {
                Result.OrderStatus = (int)EPartBillStatus.pbsDraw;
                IUserInfo LocalUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                if (LocalUserInfo != null)
                {
                    if (LocalUserInfo.LocalUserKind == ELocalUserKind.Kind_Client)
                    {
                        // Client users get an ID from the remote service for their organ code.
                        // Other users get an empty ID, which Add later replaces with the ID
                        // returned by the service.
                        Result.ID = Svc.GetRemoteDesignBillID(LocalUserInfo.OrganCode);
                    }
                    else
                    {
                        Result.ID = string.Empty;
                    }
                    Result.CBillCode = quaveTia.Client.Common.CUserLicensesManager.GetUserEmployeeCode(LocalUserInfo);
                }
                Result.ProjectID = AProjectID;
                Result.QuotePriceDate = DateTime.Now;
                //Ëå∫è¢π·¥µ•”––ßƒ⁄£®‘› ±√ª”–‘⁄ÕÊ∆§¬ﬂº≠÷–”√µΩ£¨”––ÿ”•µ˜’˚ªÚ’ﬂ…æ≥˝£©
                Result.UsefullifeDate = Result.QuotePriceDate.AddMonths(1);
                Result.ShipmentDate = Result.UsefullifeDate;
                string lsFieldName = "m_sn";
                // The format call yields the expression "m_sn =Max(m_sn)", which is passed to
                // GetNewID together with the field name.
                Result.SN = GetNewID(lsFieldName, string.Format("{0} =Max({1})", lsFieldName, lsFieldName));
            }
            return Result;
        }

        /// <summary>
        /// Sends the serialized document by reference, and the service replaces the buffer with a
        /// result table. Its first row provides the new RID, ID and Code, which are copied into the
        /// document before its row is accepted. A null reply returns false. An empty table raises
        /// an exception.
        /// </summary>
        public bool Add(IPartDocument APartDocument)
        {
            bool Result = false;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            CPartDocument LocPartDoc =(CPartDocument)APartDocument;
            byte[] bData =GetObjectData(LocPartDoc);

            Result = Svc.Add(ref bData, ref ErrorObj);
            // Service errors are checked before the reply is read, so a reported failure stops
            // processing before any field is copied back.
            CheckError(m_ErrorObj);
            if (bData != null)
            {
                ExDataTable LocTable = this.GetNewIDSchema("");
                LocTable.Vdata = bData;
                if (LocTable.Rows.Count > 0)
                {
                    DataRow LocRow = LocTable.Rows[0];
                    // long.Parse throws if m_NewRID is empty or not numeric.
                    LocPartDoc.RID = long.Parse(LocRow["m_NewRID"].ToString());
                    LocPartDoc.ID = LocRow["m_ID"].ToString();
                    LocPartDoc.Code = LocRow["m_code"].ToString();
                    this.AcceptChanges(LocPartDoc);
                }
                else
                {
                    m_ErrorManager.RaiseException("Add the project fail.");
                }
            }
            else
            {
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// For client users an empty OrganCode is filled in before serializing, so the sent data
        /// includes it. On failure, RejectChanges also undoes that fill along with the caller's
        /// edits, and then the error is raised.
        /// </summary>
        public bool Save(IPartDocument APartDocument)
        {
            bool Result = false;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            CPartDocument LocPartDoc =(CPartDocument)APartDocument;
            IUserInfo LocalUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
            if ((LocalUserInfo != null) && (LocalUserInfo.LocalUserKind == ELocalUserKind.Kind_Client)
                && (string.IsNullOrEmpty(LocPartDoc.OrganCode)))
            {
                LocPartDoc.OrganCode =LocalUserInfo.OrganCode;
            }

            byte[] bData = GetObjectData(LocPartDoc);
            Result = Svc.Save(bData, ref ErrorObj);
            if (Result)
            {
                AcceptChanges(LocPartDoc);
            }
            else
            {
                // Rolls back the pending changes of this document only.
                LocPartDoc.Row.RejectChanges();
                CheckError(m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// Returns false when the document is null or no local user is found. For client users, the
        /// linked order must first be deleted through DeleteOrder, and if that fails a localized
        /// exception is thrown. Other user kinds skip this step.
        /// </summary>
        public bool Remove(IPartDocument APartDocument)
        {
            bool Result = false;
            if (APartDocument!= null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                CPartDocument LocPartDoc =(CPartDocument)APartDocument;
                IUserInfo LocalUserInfo = m_SysConfigRole.AppRole.UserManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                if (LocalUserInfo != null)
                {
                    bool LocBool = false;
                    if (LocalUserInfo.LocalUserKind == ELocalUserKind.Kind_Client)
                    {
                        LocBool = this.DeleteOrder(APartDocument.OrganCode, LocPartDoc.ID);
                    }
                    else
                    {
                        LocBool = true;
                    }
                    if (LocBool)
                    {
                        Result = Svc.Remove(LocPartDoc.ID, ref ErrorObj);
                        if (Result)
                        {
                            // On success, the row is removed and every pending change in the whole
                            // table is accepted, not only this document's.
                            Rows.Remove(((CPartDocument)APartDocument).Row);
                            this.AcceptChanges();
                        }
                        else
                        {
                            // On failure, every pending change in the table is rolled back,
                            // including unsaved edits to other documents.
                            RejectChanges();
                            CheckError(m_ErrorObj);
                        }
                    }
                    else
                    {
                        throw new Exception(GetLocalString("删除失败！"));
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Counts only rows in the Unchanged state, so new or edited documents are skipped, and
        /// project IDs are compared without regard to case. If any cached match exists, only those
        /// are returned and the service is not asked for others.
        /// </summary>
        public IPartDocList QueryPartDocByProject(string AProjectID)
        {
            CPartDocList Result = new CPartDocList();
            foreach (CPartDocument l_Doc in this)
            {
                if ((l_Doc.Row.RowState == DataRowState.Unchanged) &&
                    (l_Doc.ProjectID.Equals(AProjectID,StringComparison.OrdinalIgnoreCase)))
                {
                    Result.Add(l_Doc);
                }
            }
            if (Result.Count == 0)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] bData = Svc.QueryPartDocByProject(AProjectID,ref ErrorObj);
                CheckError(m_ErrorObj);
                // The fetched rows are added to this table as Unchanged, so the next query for the
                // same project is answered from the cache.
                FillData(bData,ref Result);
            }

            return Result;
        }

        /// <summary>
        /// A null buffer leaves the list as passed in, which can still be null.
        /// </summary>
        private void FillData(byte[] AData, ref CPartDocList AList)
        {
            if (AData != null)
            {
                if (AList == null)
                {
                    AList = new CPartDocList();
                }
                ExDataTable LocTable = new ExDataTable();
                LocTable.Vdata = AData;
                FillData(LocTable, ref AList);
            }
        }

        /// <summary>
        /// Each incoming row becomes a new document whose row is appended to this table. The row is
        /// accepted so its state is Unchanged, which the cache check in QueryPartDocByProject
        /// relies on. The current open-document handler is attached as well.
        /// </summary>
        private void FillData(ExDataTable ATable, ref CPartDocList AList)
        {
            if (ATable != null)
            {
                if (AList == null)
                {
                    AList = new CPartDocList();
                }
                CPartDocument LocPartDoc;
                foreach (DataRow LocRow in ATable.Rows)
                {
                    LocPartDoc = CreatePartDoc();
                    AddRow(LocPartDoc);
                    LocPartDoc.RowToObject(LocRow);
                    AcceptChanges(LocPartDoc);
                    LocPartDoc.RegisterOpenDocEvent(OnOpenDocThink);
                    AList.Add(LocPartDoc);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the service returns no table, because Result
        /// starts as null and FillData only creates a list for a non-null table.
        /// </summary>
        public IPartDocList ColligateQuery(IDataParameterList AParams)
        {
            CPartDocList Result = null;
            ExDataTable LocTable = Svc.ColligateQuery(AParams);
            FillData(LocTable, ref Result);
            return Result;
        }

        private CPartDocument CreatePartDoc()
        {
            return new CPartDocument(this, this.m_DocAreaManager, m_QueryCustomerSvc, m_SysConfigRole,m_DataSvc);
        }

        /// <summary>
        /// Matches IDs without regard to case across every loaded row, including new and modified
        /// ones, unlike the project query. Otherwise only the first row from the service is loaded.
        /// The result is null when the service returns no rows.
        /// </summary>
        public IPartDocument QuerySpecifityDocument(string APartDocumentID)
        {
            CPartDocument Result = null;
            foreach (CPartDocument LocPartDoc in this)
            {
                if (LocPartDoc.ID.Equals(APartDocumentID, StringComparison.OrdinalIgnoreCase))
                {
                    Result = LocPartDoc;
                    break;
                }
            }
            if (Result == null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] bData = Svc.QuerySpecifityDocument(APartDocumentID, ref ErrorObj);
                CheckError(m_ErrorObj);
                ExDataTable LocTable = new ExDataTable();
                LocTable.Vdata =bData;
                if (LocTable.Rows.Count > 0)
                {
                    DataRow LocRow = LocTable.Rows[0];
                    // CreateCtrlItem adds the row to this table and registers the handler before
                    // the service values are copied in.
                    Result = CreateCtrlItem();
                    Result.RowToObject(LocRow);
                    AcceptChanges(Result);
                }
            }
            return Result;
        }

        /// <summary>
        /// Rolls back every pending change in the table, for all documents at once.
        /// </summary>
        public void Cancel()
        {
            this.RejectChanges();
        }

        /// <summary>
        /// These members pass straight through to the document's own methods.
        /// </summary>
        public void CancelSpecifityDoc(IPartDocument APartDoc)
        {
            APartDoc.Cancel();
        }

        public void Refresh(IPartDocument APartDoc)
        {
            APartDoc.Refresh();
        }

        public void Open(IPartDocument APartDoc)
        {
            APartDoc.Open();
        }

        public void Close(IPartDocument APartDoc)
        {
            APartDoc.Close();
        }

        public void ClearAll(IPartDocument APartDoc)
        {
            APartDoc.ClearAll();
        }
        #endregion

        #region IOrderCommit ≥…‘±
        /// <summary>
        /// Both order calls share one COrderCS, which is created on whichever call comes first.
        /// </summary>
        public bool ReferOrder(string AOrderID)
        {
            bool Result = false;
            if (m_OrderSvc == null)
            {
                m_OrderSvc = new COrderCS(m_SysConfigRole);
            }
            Result=m_OrderSvc.ReferOrder(AOrderID);
            return Result;
        }

        public bool DeleteOrder( string AOrganCode,string AOrderID)
        {
            bool Result = false;
            if (m_OrderSvc == null)
            {
                m_OrderSvc = new COrderCS(m_SysConfigRole);
            }
            Result = m_OrderSvc.DeleteOrder(AOrganCode, AOrderID);
            return Result;
        }
        #endregion

        #region ±‰¡ø
        /// <summary>
        /// Handler passed to each document when it is created or filled from service data.
        /// </summary>
        private OpenDocThinkEvent OnOpenDocThink = null;

        private CPartDocService m_Svc = null;

        /// <summary>
        /// ¡Íº˛”Î∂©µ•Ù≤∂‘”¶
        /// </summary>
        private COrderCS m_OrderSvc = null;

        /// <summary>
        /// ∂©µ•Ù≤Ø˝ÕÁ¬ﬂº≠
        /// </summary>
        private CDocAreaManager m_DocAreaManager;

        /// <summary>
        /// ≤È—Ø øÕªß∑˛ŒÒµ˜”√¿‡
        /// </summary>
        private IQueryCustomerSvc m_QueryCustomerSvc;
        #endregion
    }
    #endregion
}
