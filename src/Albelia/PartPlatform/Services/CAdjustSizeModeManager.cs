/*
 * Saves, soft-deletes and loads size adjustment schemes and their items for a brand, exchanging
 * data with callers as serialized byte arrays. BatchSave unpacks a request row whose m_1 and m_2
 * columns hold change sets for the scheme and item tables. BatchSaveToDB then applies adds,
 * updates and deletes in a fixed order on the shared DataSvc. A new scheme takes its ID from a
 * sequence, and that ID is written onto its pending new items before they are inserted, so the
 * items point at the stored scheme. Deletes set a record state column to DeleteRecord instead of
 * removing rows, and the public save, remove and query methods wrap their work in
 * BeginTransactSystemData and EndTransactSystemData around one shared error object.
 */
using System;
using quaveTia.Common;
using System.Data;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;


namespace Albelia.PartPlatform.Services
{
	/// <summary>
	/// Implements the local and remote scheme service and query interfaces on top of
	/// CBaseDBManager, whose DataSvc, error object and system-data helpers the methods here rely
	/// on.
	/// </summary>
	public class CAdjustSizeModeManager : CBaseDBManager, ILocalAdjustSizeModeService, IAdjustSizeModeService, ILocalAdjustSizeModeQueryService, IAdjustSizeModeQueryService, IService
	{
		public CAdjustSizeModeManager()
		{
           // Clears the base flag m_IsOutputLog before any service call runs.
           m_IsOutputLog = false;
		}

        #region 重写ICommonOperationFunc成员方法

		/// <summary>
		/// Passes straight to the base initialization, with no extra setup for this service.
		/// </summary>
		public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
		{
			base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
		}

        #endregion	
        
        #region 概况信息相关方法

        #region 批量保存


        /// <summary>
        /// Applies both change sets to the database and reports success through AErrorObj rather
        /// than through the step results. AResultTable must already hold at least one row, because
        /// row 0 is read before the try block. BatchAddAdjustMode then refills that row with the
        /// new-ID maps.
        /// </summary>
        private bool BatchSaveToDB(ExDataSet Ads, ref ExDataTable AResultTable, IErrorMsg AErrorObj)
        {
            bool lResult = false;
            ExDataTable lModeTable = (ExDataTable)Ads.Tables[TableNameDefine.NAME_SIZEADJUST_MODE];
            ExDataTable lItemTable = (ExDataTable)Ads.Tables[TableNameDefine.NAME_SIZEADJUST_ITEM];
            DataRow lResultRow = AResultTable.Rows[0];
            try
            {
                // The using block disposes DataSvc when the five steps finish or when one of them
                // throws.
                using (DataSvc)
                {
                    // Adds must run first. Inserting a new scheme rewrites the mode ID on its new
                    // items, and those items are inserted inside this call. Each step opens and
                    // commits its own transaction, so a later failure leaves earlier steps saved.
                    // A step that fails records it in AErrorObj, and each later step then skips
                    // its work.
                    BatchAddAdjustMode(Ads, ref AResultTable, ref AErrorObj);
                    BatchUpdateAdjustMode(Ads, ref AErrorObj);
                    BatchUpdateAdjustItem(Ads, ref AErrorObj);
                    BatchDeleteAdjustItem(Ads, ref AErrorObj);
                    BatchDeleteAdjustMode(Ads, ref AErrorObj);

                    // A step returns false also when it has nothing to do, so the batch succeeds
                    // when no step recorded a failure.
                    lResult = AErrorObj.IsOK;
                }

            }
            catch (Exception Ex)
            {
                // An exception in any step is recorded in AErrorObj and the method returns false.
                // Steps that had already committed stay saved.
                ErrorTransact(Ex, ref AErrorObj);
            }
            return lResult;
        }
        
        
        
        /// <summary>
        /// Inserts the added scheme rows in one transaction, then the added items, and writes two
        /// new-ID maps into AResultTable row 0: m_1 for schemes and m_2 for items. The return value
        /// reflects only the scheme inserts. With no added schemes it returns false even when items
        /// were inserted.
        /// </summary>
        private bool BatchAddAdjustMode(ExDataSet Ads, ref ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            bool lResult = false;
            // Two tables with the same schema: one collects the scheme ID mappings and the other
            // the item ID mappings.
            ExDataTable lModeNewIDTable = base.GetNewIDSchema("NewIDFieldDefine");
            ExDataTable lItemNewIDTable = base.GetNewIDSchema("NewIDFieldDefine");

            ExDataTable lModeTable = (ExDataTable)Ads.Tables[TableNameDefine.NAME_SIZEADJUST_MODE];
            ExDataTable lItemTable = (ExDataTable)Ads.Tables[TableNameDefine.NAME_SIZEADJUST_ITEM];
            // GetChanges returns copies holding only the Added rows, or null when there are none.
            // Edits made below to lAddItemTable therefore do not reach the caller's item table.
            DataTable lAddModeTable = lModeTable.GetChanges(DataRowState.Added);
            DataTable lAddItemTable = lItemTable.GetChanges(DataRowState.Added);
            if (lAddModeTable != null)
            {
                if (lAddModeTable != null)
                {
                    IDataParameter[] lDbParams = null;
                    IDataParameter lDbParam = null;
                    // Five parameters are created once and refilled for every scheme row.
                    DataSvc.CreateDBParameters(5, out lDbParams);
                    // Opening the transaction writes into AErrorObj, and the inserts run only
                    // while it is still OK.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow lRow in lAddModeTable.Rows)
                        {
                            //m_brand_id ,m_adjustmode_id,m_code,m_name,m_rec_state
                            long lModeID = Int64.Parse(DataSvc.MakeSequence(PriceSequenceDefine.AdjustModeID,"", 0, DBFieldDataType.ftInt64));
                            //保存尺码调整表参数
                            lDbParam = lDbParams[0];
                            SetValue(FieldNameDefine.MODE_BRAND_ID, DbType.String, lRow, ref lDbParam);
                            lDbParam = lDbParams[1];
                            lDbParam.ParameterName = FieldNameDefine.MODE_MODEID;
                            lDbParam.DbType = DbType.Int64;
                            lDbParam.Value = lModeID;
                            lDbParam = lDbParams[2];
                            SetValue(FieldNameDefine.MODE_CODE, DbType.String, lRow, ref lDbParam);
                            lDbParam = lDbParams[3];
                            SetValue(FieldNameDefine.MODE_NAME, DbType.String, lRow, ref lDbParam);
                            lDbParam = lDbParams[4];
                            lDbParam.ParameterName = FieldNameDefine.MODE_STATE;
                            lDbParam.DbType = DbType.Int16;
                            lDbParam.Value = RecordState.NewRecord;
                            // An insert that reports zero rows stops the loop, and the transaction
                            // is cancelled below.
                            lResult = DataSvc.Insert(TableNameDefine.NAME_SIZEADJUST_MODE, lDbParams, ref AErrorObj) > 0;
                            //保存尺码调整表参数
                            if (!lResult)
                            {
                                break;
                            }
                            //保存返回给调用者参数
                            DataRow lReturnRow = lModeNewIDTable.NewRow();
                            // Each map row pairs the client's row ID with the identity the
                            // database assigned and with the sequence ID, so the caller can
                            // rewrite its local keys.
                            lReturnRow[FieldNameDefine.NEWID_OLDID] = lRow[FieldNameDefine.MODE_RID];
                            lReturnRow[FieldNameDefine.NEWID_NEWID] = DataSvc.GetIdentity(EDatabaseName.Main, TableNameDefine.NAME_SIZEADJUST_MODE, Identity_Scope.LastInsertInScope);
                            lReturnRow[FieldNameDefine.NEWID_ID] = lModeID.ToString();
                            lModeNewIDTable.Rows.Add(lReturnRow);
                            //保存返回给调用者参数
                            long lOldModeID = ExConvert.ToInt64(lRow[FieldNameDefine.MODE_MODEID]);
                            string lModeSelectTitle = string.Format("{0} = {1}", FieldNameDefine.MODE_MODEID, lOldModeID);
                            if (lAddItemTable != null)
                            {
                                DataRow[] lItems = lAddItemTable.Select(lModeSelectTitle);
                                if (lItems != null && lItems.Length > 0)
                                {
                                    foreach (DataRow lItem in lItems)
                                    {
                                        lItem[FieldNameDefine.MODE_MODEID] = lModeID;
                                    }
                                }
                            }
                        }
                        // The commit happens only when every scheme insert succeeded. A break
                        // leaves lResult false and cancels the transaction.
                        if (lResult)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lModeNewIDTable.AcceptChanges();
                                lItemNewIDTable.AcceptChanges();
                                AResultTable.Clear();
                                // The result table is emptied and given a single row carrying both
                                // maps. The item map is still empty at this point and is filled in
                                // at the end of the method.
                                AResultTable.Rows.Add(lModeNewIDTable.Vdata, lItemNewIDTable.Vdata);
                                AResultTable.AcceptChanges();
                            }
                            else
                            {
                                // A failed commit also cancels the transaction and turns the
                                // result false.
                                DataSvc.CancelTrans(ref AErrorObj);
                                lResult = false;
                            }

                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lResult = false;
                        }

                    }
                }
            }

            // Runs whether or not any scheme was added, so new items for existing schemes are
            // inserted too, but not after a failed scheme insert. No BeginTrans is issued for
            // these inserts here.
            if (lAddItemTable != null && AErrorObj.IsOK)
            {
                BatchAddAdjustItem(ref lItemNewIDTable, lAddItemTable, ref AErrorObj);
            }
            //填充返回表的附加表中的数据
            {
                // Row 0 is either the row added above or, when no scheme was added, the caller's
                // request row. Its m_1 and m_2 change-set columns are overwritten here with the
                // maps, or with null when a map is empty.
                if (AResultTable.Rows.Count > 0)
                {
                    DataRow lReturnRow = AResultTable.Rows[0];
                    if (lModeNewIDTable.Rows.Count > 0)
                    {
                        lReturnRow["m_1"] = lModeNewIDTable.Vdata;
                    }
                    else
                    {
                        lReturnRow["m_1"] = null;
                    }
                    if (lItemNewIDTable.Rows.Count > 0)
                    {
                        lReturnRow["m_2"] = lItemNewIDTable.Vdata;
                    }
                    else
                    {
                        lReturnRow["m_2"] = null;
                    }
                }
                return lResult;
            }
        }
        
        
        
        /// <summary>
        /// Inserts each added item row in order, appending to ANewIDTable, and stops at the first
        /// insert that fails. Rows inserted before that failure stay inserted. Whether anything
        /// runs depends on CCommonOperation.CheckMethodParameters for ATable.
        /// </summary>
        private void BatchAddAdjustItem(ref ExDataTable ANewIDTable, DataTable ATable, ref IErrorMsg AErrorObj)
        {
            ExDataTable lValues = ANewIDTable;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                foreach (DataRow lRow in ATable.Rows)
                {
                    ExConvert.ToInt64(lRow[FieldNameDefine.ITEM_MODEID]);
                    if (!AddAdjustItemToDB(lValues, lRow, ref AErrorObj))
                    {
                        break;
                    }
                }
            }
        }
        
        
        
        
        
        
        
        /// <summary>
        /// Inserts one item row with state NewRecord, taking ITEM_BRAND_ID, ITEM_MODEID, ITEM_SPEC,
        /// ITEM_SN and ITEM_VALUE from ARow. On a zero-row insert nothing is appended and false is
        /// returned.
        /// </summary>
        private bool AddAdjustItemToDB(ExDataTable ANewIDTable, DataRow ARow, ref IErrorMsg AErrorObj)
        {
            bool lResult = false;
            IDataParameter[] lDbParams = null;
            IDataParameter lDbParam = null;
            //m_brand_id,m_adjustmode_id,m_size_spec,m_size_sn,m_size_value,m_rec_state
            DataSvc.CreateDBParameters(6, out lDbParams);
            lDbParam = lDbParams[0];
            SetValue(FieldNameDefine.ITEM_BRAND_ID, DbType.String, ARow, ref lDbParam);
            lDbParam = lDbParams[1];
            SetValue(FieldNameDefine.ITEM_MODEID, DbType.Int64, ARow, ref lDbParam);
            lDbParam = lDbParams[2];
            SetValue(FieldNameDefine.ITEM_SPEC, DbType.String, ARow, ref lDbParam);
            lDbParam = lDbParams[3];
            SetValue(FieldNameDefine.ITEM_SN, DbType.Int32, ARow, ref lDbParam);
            lDbParam = lDbParams[4];
            SetValue(FieldNameDefine.ITEM_VALUE, DbType.Double, ARow, ref lDbParam);
            lDbParam = lDbParams[5];
            lDbParam.ParameterName = FieldNameDefine.ITEM_STATE;
            lDbParam.DbType = DbType.Int16;
            lDbParam.Value = RecordState.NewRecord;
            if (DataSvc.Insert(TableNameDefine.NAME_SIZEADJUST_ITEM, lDbParams, ref AErrorObj) > 0)
            {
                DataRow lReturnRow = ANewIDTable.NewRow();
                lReturnRow[FieldNameDefine.NEWID_OLDID] = ARow[FieldNameDefine.ITEM_RID];
                lReturnRow[FieldNameDefine.NEWID_NEWID] = DataSvc.GetIdentity(EDatabaseName.Main, TableNameDefine.NAME_SIZEADJUST_ITEM, Identity_Scope.LastInsertInScope);
                // The parent ID is read after BatchAddAdjustMode has rewritten it. For an item of
                // a new scheme it is therefore the sequence ID, not the client's temporary one.
                lReturnRow[FieldNameDefine.NEWID_PARENTID] = ARow[FieldNameDefine.ITEM_MODEID].ToString();
                ANewIDTable.Rows.Add(lReturnRow);
                // Accepting changes on both the map and ARow after each insert leaves them in the
                // Unchanged state.
                ANewIDTable.AcceptChanges();
                ARow.AcceptChanges();
                lResult = true;
            }
            return lResult;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="AParentID"></param>
        /// <param name="ARows"></param>
        /// <param name="AErrorObj"></param>
        private ExDataTable BatchAddAdjustItem(long AParentID, DataRow[] ARows, ref IErrorMsg AErrorObj)
        {
            // Sets each row's mode ID to AParentID before inserting it, so all rows go under one
            // scheme. The returned map holds the rows inserted before the first failure.
            ExDataTable lValues = GetNewIDSchema("NewIDFieldDefine");

            foreach (DataRow lRow in ARows)
            {

                lRow[FieldNameDefine.ITEM_MODEID] = AParentID;
                if (!AddAdjustItemToDB(lValues, lRow, ref AErrorObj))
                {
                    break;
                }
            }
            if (lValues != null)
            {
                lValues.AcceptChanges();
            }
            return lValues;
        }
        
        
        
        
        
        /// <summary>
        /// 保存尺码调整计算方案概况表
        /// </summary>
        /// <param name="Ads"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>

        private bool BatchUpdateAdjustMode(ExDataSet Ads, ref IErrorMsg AErrorObj)
        {
            // Updates the code, name and state of each modified scheme row, matched by its row ID,
            // in one transaction. Brand and mode ID are not written. Returns false without doing
            // any work when nothing was modified.
            bool lResult = false;
            ExDataTable lModeTable = (ExDataTable)Ads.Tables[TableNameDefine.NAME_SIZEADJUST_MODE];
            DataTable lEditModeTable = lModeTable.GetChanges(DataRowState.Modified);
            if (lEditModeTable != null)
            {
                // The filter has one placeholder, filled for each row from lParams[0].
                string lTitle = string.Format("{0} = ?", FieldNameDefine.RID);
                CCommonOperation.TransactSQLString(ref lTitle);
                IDataParameter[] lParams = null;
                IDataParameter[] lDbParams = null;
                IDataParameter lDbParam = null;
                // Three set parameters and one key parameter are created once and refilled for
                // each row.
                DataSvc.CreateDBParameters(3, out lDbParams);
                DataSvc.CreateDBParameters(1, out lParams);

                DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow lRow in lEditModeTable.Rows)
                    {
                        //m_code、m_name、m_rec_state
                        //保存尺码调整表参数
                        lDbParam = lDbParams[0];
                        SetValue(FieldNameDefine.MODE_CODE, DbType.String, lRow, ref lDbParam);
                        lDbParam = lDbParams[1];
                        SetValue(FieldNameDefine.MODE_NAME, DbType.String, lRow, ref lDbParam);
                        lDbParam = lDbParams[2];
                        lDbParam.ParameterName = FieldNameDefine.MODE_STATE;
                        lDbParam.DbType = DbType.Int16;
                        // Saving an edit sets the stored state to UnmodifiedRecord.
                        lDbParam.Value = RecordState.UnmodifiedRecord;
                        //保存尺码调整表参数
                        lParams[0].Value = lRow[FieldNameDefine.RID];

                        // An update that touches no rows, such as one for a row ID not in the
                        // table, counts as a failure and cancels every update in this batch.
                        lResult = DataSvc.Update(TableNameDefine.NAME_SIZEADJUST_MODE, lTitle, lDbParams, lParams, ref AErrorObj) > 0;
                        if (!lResult)
                        {
                            break;
                        }
                    }

                    if (lResult)
                    {
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            // When the commit fails, the transaction is cancelled and none of this
                            // batch's updates is reported as saved.
                            DataSvc.CancelTrans(ref AErrorObj);
                            lResult = false;
                        }
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            return lResult;
        }

        
        private bool BatchUpdateAdjustItem(ExDataSet Ads, ref IErrorMsg AErrorObj)
        {
            // Same shape as the scheme update, for items: writes ITEM_SPEC, ITEM_SN, ITEM_VALUE
            // and the UnmodifiedRecord state by row ID. Brand and mode ID stay as stored, so an
            // item cannot move to another scheme here.
            bool lResult = false;
            DataTable lItemTable = Ads.Tables[TableNameDefine.NAME_SIZEADJUST_ITEM];
            DataTable lEditItemTable = lItemTable.GetChanges(DataRowState.Modified);
            if (lEditItemTable != null)
            {
                string lTitle = string.Format("{0} = ?", FieldNameDefine.RID);
                CCommonOperation.TransactSQLString(ref lTitle);
                IDataParameter[] lParams = null;
                IDataParameter[] lDbParams = null;
                IDataParameter lDbParam = null;
                DataSvc.CreateDBParameters(4, out lDbParams);
                DataSvc.CreateDBParameters(1, out lParams);
                DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow lRow in lEditItemTable.Rows)
                    {
                        //m_brand_id,m_adjustmode_id,m_size_spec,m_size_sn,m_size_value,m_rec_state
                        lDbParam = lDbParams[0];
                        SetValue(FieldNameDefine.ITEM_SPEC, DbType.String, lRow, ref lDbParam);
                        lDbParam = lDbParams[1];
                        SetValue(FieldNameDefine.ITEM_SN, DbType.Int32, lRow, ref lDbParam);
                        lDbParam = lDbParams[2];
                        SetValue(FieldNameDefine.ITEM_VALUE, DbType.Double, lRow, ref lDbParam);
                        lDbParam = lDbParams[3];
                        lDbParam.ParameterName = FieldNameDefine.ITEM_STATE;
                        lDbParam.DbType = DbType.Int16;
                        lDbParam.Value = RecordState.UnmodifiedRecord;
                        //保存尺码调整表参数
                        lParams[0].Value = lRow[FieldNameDefine.RID];

                        // A single item row that matches nothing cancels all item updates of this
                        // batch.
                        lResult = DataSvc.Update(TableNameDefine.NAME_SIZEADJUST_ITEM, lTitle, lDbParams, lParams, ref AErrorObj) > 0;
                        if (!lResult)
                        {
                            break;
                        }
                    }

                    if (lResult)
                    {
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lResult = false;
                        }
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            return lResult;
        }
        
        /// <summary>
        /// 删除尺码调整计算方案概况表
        /// </summary>
        /// <param name="Ads"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>

        private bool BatchDeleteAdjustMode(ExDataSet Ads, ref IErrorMsg AErrorObj)
        {
            // Soft-deletes each deleted scheme, together with its items, through RemoveFromDB
            // inside one transaction, so one failure cancels all of them.
            bool lResult = false;
            ExDataTable lModeTable = (ExDataTable)Ads.Tables[TableNameDefine.NAME_SIZEADJUST_MODE];

            DataTable lRemoveModeTable = lModeTable.GetChanges(DataRowState.Deleted);
            if (lRemoveModeTable != null)
            {
                DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    string lBrandID = null;
                    long lModeID = 0;
                    foreach (DataRow lModeRow in lRemoveModeTable.Rows)
                    {
                        // Deleted rows expose only their Original version, and reading the current
                        // version would throw. Brand and mode ID are therefore read from Original.
                        lBrandID = lModeRow[FieldNameDefine.MODE_BRAND_ID, DataRowVersion.Original].ToString();
                        lModeID = ExConvert.ToInt64(lModeRow[FieldNameDefine.MODE_MODEID, DataRowVersion.Original]);
                        lResult = RemoveFromDB(lBrandID, lModeID, ref AErrorObj);
                        if(!lResult)
                        {
                            break;
                        }
                    }

                    if (lResult)
                    {
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lResult = false;
                        }
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }



            return lResult;
        }
        
        private bool BatchDeleteAdjustItem(ExDataSet Ads, ref IErrorMsg AErrorObj)
        {
            // Marks each deleted item row with the DeleteRecord state by its original row ID
            // instead of removing it. A row ID that matches nothing fails the whole batch.
            bool lResult = false;
            DataTable lItemTable = Ads.Tables[TableNameDefine.NAME_SIZEADJUST_ITEM];

            DataTable lRemoveItemTable = lItemTable.GetChanges(DataRowState.Deleted);
            if (lRemoveItemTable != null)
            {
                string lTitle = string.Format("{0} = ?", FieldNameDefine.RID);
                CCommonOperation.TransactSQLString(ref lTitle);
                IDataParameter[] lParams = null;
                IDataParameter[] lDbParams = null;
                IDataParameter lDbParam = null;

                DataSvc.CreateDBParameters(1, out lDbParams);
                DataSvc.CreateDBParameters(1, out lParams);
                DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow lItemRow in lRemoveItemTable.Rows)
                    {
                        lDbParam = lDbParams[0];
                        lDbParam.ParameterName = FieldNameDefine.ITEM_STATE;
                        lDbParam.DbType = DbType.Int16;
                        lDbParam.Value = RecordState.DeleteRecord;
                        //保存尺码调整表参数
                        lParams[0].Value = lItemRow[FieldNameDefine.RID,DataRowVersion.Original];

                        lResult = DataSvc.Update(TableNameDefine.NAME_SIZEADJUST_ITEM, lTitle, lDbParams, lParams, ref AErrorObj) > 0;
                        if (!lResult)
                        {
                            break;
                        }
                    }

                    if (lResult)
                    {
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lResult = false;
                        }
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            return lResult;
        }
        
        
        
        

	
        /// <summary>
        /// 删除品牌指定的尺码调整计算方案信息
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AModeID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool RemoveFromDB(string ABrandID,long AModeID,ref IErrorMsg AErrorObj)
        {
            // Opens and commits no transaction, so callers must wrap it in one. Marks every item
            // of the brand and mode with DeleteRecord, then the scheme row itself. The scheme row
            // is updated only after the item update reports at least one changed row; otherwise
            // false is returned and the scheme stays as stored.
            bool lResult = false;
            // The same two-placeholder filter and lDbParams values serve both tables, with brand
            // first and mode ID second.
            string lTitle = string.Format("({0} = ?) and ({1} = ?)", FieldNameDefine.MODE_BRAND_ID, FieldNameDefine.MODE_MODEID);
            CCommonOperation.TransactSQLString(ref lTitle);

            IDataParameter[] lDb1 = null;
            IDataParameter[] lDbParams = null;
            IDataParameter lDbParam = null;
            DataSvc.CreateDBParameters(1, out lDb1);
            lDbParam = lDb1[0];
            lDbParam.ParameterName = FieldNameDefine.ITEM_STATE;
            lDbParam.DbType = DbType.Int16;
            lDbParam.Value = RecordState.DeleteRecord;
            DataSvc.CreateDBParameters(2, out lDbParams);
            lDbParams[0].Value = ABrandID;
            lDbParams[1].Value = AModeID;

            if (DataSvc.Update(TableNameDefine.NAME_SIZEADJUST_ITEM, lTitle, lDb1, lDbParams, ref AErrorObj) > 0)
            {
                lTitle = string.Format("({0} = ?) and ({1} = ?)", FieldNameDefine.MODE_BRAND_ID, FieldNameDefine.MODE_MODEID);
                // lDbParam is still the element inside lDb1. Renaming it points the same set
                // clause at the scheme state column instead of the item one, while keeping the
                // DeleteRecord value.
                lDbParam.ParameterName = FieldNameDefine.MODE_STATE;
                lResult = DataSvc.Update(TableNameDefine.NAME_SIZEADJUST_MODE, lTitle, lDb1, lDbParams, ref AErrorObj) > 0;
            }
            return lResult;
        }

        /// <summary>
        /// 批量保存品牌的所有尺码调整计算方案概况信息
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            // AData is a serialized table whose first row carries the scheme change set in m_1 and
            // the item change set in m_2. On success AData is replaced by that table, whose row 0
            // now holds the new-ID maps. On failure AData becomes null, and an empty request
            // leaves AData untouched and returns false.
            bool lResult = false;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // Assigning Vdata deserializes the request into lTable.
                ExDataTable lTable = new ExDataTable();
                lTable.Vdata = AData;
                if (lTable.Rows.Count > 0)
                {
                    ExDataSet lAds = new ExDataSet();
                    ExDataTable lModeTable = new ExDataTable(TableNameDefine.NAME_SIZEADJUST_MODE);
                    ExDataTable lItemTable = new ExDataTable(TableNameDefine.NAME_SIZEADJUST_ITEM);
                    lAds.Tables.Add(lModeTable);
                    lAds.Tables.Add(lItemTable);
                    DataRow lRow = lTable.Rows[0];
                    // The steps pick rows by their row state, so these change sets must keep their
                    // Added, Modified and Deleted states.
                    lModeTable.Delta = ExConvert.ToBytes(lRow["m_1"]);
                    lItemTable.Delta = ExConvert.ToBytes(lRow["m_2"]);
                    // lTable is passed as the result table, so its row 0 is reused for the reply.
                    lResult= BatchSaveToDB(lAds, ref lTable, lErrorObj);
                    if(lResult)
                    {
                        AData = lTable.Vdata;
                    }
                    else
                    {
                        AData = null;
                    }
                }
            }
            catch(Exception Ex)
            {
                ErrorTransact(Ex, ref lErrorObj);
            }
            finally
            {
                // ASysData is rebuilt from the error object in finally, so the caller gets it on
                // success, failure and exception.
                ASysData = EndTransactSystemData(lErrorObj);
            }
            return lResult;
        }

	
        #endregion

        #region 批量删除
        /// <summary>
        /// 删除指定的品牌，方案的尺码调整计算方案
        /// </summary>
        /// <returns>是否删除成功</returns>
        public bool Remove(string ABrandID, long AModeID, ref byte[] ASysData)
        {
            // Soft-deletes one scheme and its items and returns whether the scheme row was marked.
            // ASysData is rebuilt in finally whatever the outcome.
            bool lResult = false;
            BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                // The using block disposes DataSvc once the transaction has been committed or
                // cancelled.
                using (DataSvc)
                {
                    // Soft-deletes the scheme's items and then the scheme, inside one
                    // transaction.
                    DataSvc.BeginTrans(ref lErrorObj);
                    if (lErrorObj.IsOK)
                    {
                        lResult = RemoveFromDB(ABrandID,AModeID, ref lErrorObj);
                        if (lResult)
                        {
                            DataSvc.CommitAndReserveService(ref lErrorObj);
                            if (!lErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref lErrorObj);
                                lResult = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref lErrorObj);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ErrorTransact(Ex, ref lErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorObj);
            }
            return lResult;
        }

        public bool RemoveRange(byte[] AData, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region 批量查询
        /// <summary>
        /// 查询指定品牌的所有尺码调整计算方案概况
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] Load(string ABrandID, ref byte[] ASysData)
        {
            // Returns every scheme row stored for the brand, serialized, or null when no row
            // matches or the query fails. Rows are filtered on brand alone, and the state column
            // comes back with all other fields.
            byte[] lResult = null;
            BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                string lTitle = string.Format("{0} = ?", FieldNameDefine.MODE_BRAND_ID);
                CCommonOperation.TransactSQLString(ref lTitle);
                IDataParameter[] lParams = null;
                DataSvc.CreateDBParameters(1, out lParams);
                lParams[0].Value = ABrandID;
                // "*" selects every column.
                string lFieldList = "*";

                ExDataTable lTable = null;
                using (DataSvc)
                {
                    // Select returns the row count, and only a positive count sets the result.
                    if (DataSvc.Select(TableNameDefine.NAME_SIZEADJUST_MODE, lFieldList, lTitle, out lTable, lParams, ref lErrorObj) > 0)
                    {
                        lResult = lTable.Vdata;
                    }
                }
            }
            catch (Exception Ex)
            {
                ErrorTransact(Ex, ref lErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorObj);
            }
            return lResult;
        }
        
        /// <summary>
        /// 查询指定档次的尺码调整方案
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AModeID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] QuerySpecifityMode(string ABrandID, string AModeID, ref byte[] ASysData)
        {
            // Returns a serialized data set holding the matching scheme table and, when the scheme
            // has items, the item table. Returns null when no scheme row matches. The mode ID
            // arrives as a string and is bound as given.
            byte[] lResult = null;
            BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                ExDataSet lResultDs = new ExDataSet();
                using (IDataAccess lDataSvc = DataSvc)
                {
                    string lTitle = string.Format("({0} = ?) and ({1} = ?)", FieldNameDefine.MODE_BRAND_ID,FieldNameDefine.MODE_MODEID);
                    CCommonOperation.TransactSQLString(ref lTitle);
                    IDataParameter[] lParams = null;
                    DataSvc.CreateDBParameters(2, out lParams);
                    lParams[0].Value = ABrandID;
                    // lParams is reused for the item query, so both queries filter on the same
                    // brand and mode values in the same order.
                    lParams[1].Value = AModeID;
                    string lFieldList = "*";
                    ExDataTable lModeTable = null;
                    if (DataSvc.Select(TableNameDefine.NAME_SIZEADJUST_MODE, lFieldList, lTitle, out lModeTable, lParams, ref lErrorObj) > 0)
                    {
                        // The table names are set so the caller can find each table in the set
                        // under the same names that BatchSave uses.
                        lModeTable.TableName = TableNameDefine.NAME_SIZEADJUST_MODE;
                        lResultDs.Tables.Add(lModeTable);
                        lTitle = string.Format("({0} = ?) and ({1} = ?)", FieldNameDefine.MODE_BRAND_ID, FieldNameDefine.ITEM_MODEID);
                        ExDataTable lItemTable = null;
                        if (DataSvc.Select(TableNameDefine.NAME_SIZEADJUST_ITEM, lFieldList, lTitle, out lItemTable, lParams, ref lErrorObj) > 0)
                        {
                            lItemTable.TableName = TableNameDefine.NAME_SIZEADJUST_ITEM;
                            lResultDs.Tables.Add(lItemTable);
                        }
                        // The set is returned even when the item query found nothing; it then
                        // holds only the scheme table.
                        lResult = lResultDs.Vdata;
                    }
                }

            }
            catch (Exception Ex)
            {
                ErrorTransact(Ex, ref lErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorObj);
            }
            return lResult;
        }

 
        #endregion

      
        #endregion

        /// <summary>
        /// Explicit IService member that forwards to the base Nothing method.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }    
	}
}
