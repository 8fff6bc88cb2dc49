/*
 * Stores and reads product style rows, one table per subclass, and for the factory variant also
 * the per-style size rows in T_FactoryStyle_Size. The public methods that end in out AErrorData
 * get an error object, call a protected worker, and serialize that object into AErrorData when it
 * is not OK. The style row writers share one pattern on DataSvc: build positional parameters,
 * BeginTrans, run one statement, commit only when at least one row changed, and otherwise roll
 * back or cancel. Exceptions cancel the transaction and are passed to ErrorTransact. Subclasses
 * supply GetTableName and SaveStyleSizeList, and Add and Save call SaveStyleSizeList only after a
 * successful commit.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.DBManager;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// Base for the style managers. All SQL below targets the table named by GetTableName, so one
    /// implementation serves both the product style table and the factory style table.
    /// </summary>
    public abstract   class  CBaseStyleDBManager: CBaseDBManager
    {
        /// <summary>
        /// Returns the style table that every insert, update, delete and select in this class uses.
        /// Each subclass returns a constant name.
        /// </summary>
        protected abstract string GetTableName();
 
        /// <summary>
        /// Receives the new or existing style id and the raw m_style_size_data bytes. Add and Save
        /// call it only after their commit succeeded, and both discard its result.
        /// </summary>
        public abstract bool SaveStyleSizeList(string AStyleID, byte[] ASizeData);
        public CBaseStyleDBManager() { }
        /// <summary>
        /// Inserts the first row of the serialized table under a freshly generated id. On success
        /// AStyleData is replaced by a serialized one-row table holding that id in m_ID, so the
        /// caller gets the key back through the same ref buffer. An empty table returns false
        /// without touching the database, and any rows after the first are ignored.
        /// </summary>
        public bool Add(ref byte[] AStyleData, ref CErrorMsg AErrorObj)
        {
            bool vResult = false;
            IErrorMsg vErrorObj = AErrorObj;
            try
            {
                ExDataTable vdtStyle = new ExDataTable();
                vdtStyle.Vdata = AStyleData;
                if (vdtStyle.Rows.Count > 0)
                {
                    DataRow vWorkRow = vdtStyle.Rows[0];
                    using (IDataAccess vWorkDataAccess = this.DataSvc)
                    {
                        IDataParameter[] vDataParameterArray = null;
                        byte[] vSizeData = null;
                        // The size data is read out before the insert because it is stored
                        // separately through SaveStyleSizeList. The column is optional, and when
                        // it is absent no size save happens.
                        if (vdtStyle.Columns.Contains("m_style_size_data"))
                        {
                            
                            vSizeData = ExConvert.ToBytes(vWorkRow["m_style_size_data"]);
                        }
                        // Format N gives 32 hex digits with no hyphens, so
                        // 5c0a7d1e-9b42-4e6f-8a13-2d7c4b9e0f61 becomes
                        // 5c0a7d1e9b424e6f8a132d7c4b9e0f61. Any m_style_id the caller sent is
                        // overwritten.
                        string vNewID = System.Guid.NewGuid().ToString("N");
                        // The id must be written into the row before GetInsertFields, because the
                        // insert parameters are built from the row's values.
                        vWorkRow["m_style_id"] = vNewID;
                        string vTableName = GetTableName(); 
                        vDataParameterArray = DataSvc.GetInsertFields(vTableName, vWorkRow);
                        // If no insert parameters come back, the method falls through with false
                        // and no transaction is started.
                        if ((vDataParameterArray != null) && (vDataParameterArray.Length > 0))
                        {
                            DataSvc.BeginTrans(ref vErrorObj);
                            if (vErrorObj.IsOK)
                            {
                                long vCount = DataSvc.Insert(vTableName, vDataParameterArray, ref vErrorObj);
                                // A count of zero is treated as failure even without an exception,
                                // and leads to RollBack.
                                if (vCount > 0)
                                {
                                    // The result is set and the id is returned only after the
                                    // commit succeeds. A failed commit goes to RollBack and leaves
                                    // AStyleData as the caller sent it.
                                    this.DataSvc.CommitAndReserveService(ref vErrorObj);
                                    if (vErrorObj.IsOK)
                                    {
                                        vResult = true;
                                        //构造返回用的ID结构
                                        ExDataTable vIdTable = GetNewIDSchema("NewIDFieldDefine");
                                        DataRow vIdRow = vIdTable.NewRow();
                                        vIdRow["m_ID"] = vNewID;
                                        vIdTable.Rows.Add(vIdRow);
                                        // AcceptChanges marks the new id row unchanged before the
                                        // table is serialized through Vdata.
                                        vIdTable.AcceptChanges();
                                        AStyleData = vIdTable.Vdata;
                                        // Sizes are saved after the commit, outside the style
                                        // transaction, and the returned flag is not checked. A
                                        // size failure therefore leaves the inserted style row in
                                        // place and vResult true.
                                        if (vSizeData != null)
                                        { 
                                              SaveStyleSizeList(vNewID,vSizeData);
 
                                        }
                                    }
                                    else
                                    {
                                        this.RollBack(null, ref vErrorObj);
                                        vResult = false;
                                    }
                                }
                                else
                                {
                                    this.RollBack(null, ref vErrorObj);
                                    vResult = false;
                                }
                            }
                            else
                            {
                                vResult = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // vResult is not reset here, so it keeps the value it had when the exception was
                // thrown.
                DataSvc.CancelTrans(ref vErrorObj);
                this.ErrorTransact(ex, ref vErrorObj);
            }
            return vResult;
        }
        #region 删除操作
        /// <summary>
        /// Hard-deletes the style row by m_style_id alone, because ABrandID is accepted but is not
        /// part of the where clause. RemoveAt uses it for the ProShopApp role. It commits only when
        /// at least one row was deleted.
        /// </summary>
        protected bool RemoveUserProductStyle(string ABrandID, string AStyleID, ref CErrorMsg AErrorObj)
        {
            bool vResult = false;
            long vUpdatedCount = 0;
            IErrorMsg vErrorObj = AErrorObj;
            // The where clause has one placeholder, so exactly one parameter is created below and
            // bound to AStyleID.
            string strWhere = string.Format("({0} = ?)", "m_style_id");
            try
            {
                using (IDataAccess vWorkDataAccess = this.DataSvc)
                {
                    IDataParameter[] vDataParameterArray = null;
                    DataSvc.CreateDBParameters(1, out vDataParameterArray);
                    vDataParameterArray[0].Value = AStyleID;
                    DataSvc.BeginTrans(ref vErrorObj);
                    if (vErrorObj.IsOK)
                    {
                        string vTableName = GetTableName();
                        vUpdatedCount = DataSvc.Delete(vTableName, strWhere, vDataParameterArray, ref vErrorObj);
                        // Zero deleted rows, for example an unknown style id, cancel the
                        // transaction and return false.
                        if (vUpdatedCount > 0)
                        {
                            this.DataSvc.CommitAndReserveService(ref vErrorObj);
                            if (vErrorObj.IsOK)
                            {
                                vResult = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref vErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref vErrorObj);
                            vResult = false;
                        }
                    }
                    else
                    {
                        vResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                DataSvc.CancelTrans(ref vErrorObj);
                this.ErrorTransact(ex, ref vErrorObj);
            }
            return vResult;
        }
        /// <summary>
        /// Removes a style in one of two ways, chosen by the application role. ProShopApp deletes
        /// the row outright. Every other role marks the row deleted through m_rec_state and keeps
        /// it. CFactoryStyleDBManager overrides this method so that the soft-delete branch also
        /// marks the size rows.
        /// </summary>
        protected virtual bool RemoveAt(string ABrandID, string AStyleID, ref CErrorMsg AErrorObj)
        {
            bool vResult = false;
            if (m_SysConfigRole.AppRole.AppType == EAppType.ProShopApp)
            {
                vResult = RemoveUserProductStyle(ABrandID, AStyleID, ref AErrorObj);
            }
            else
            {
                long vUpdatedCount = 0;
                IErrorMsg vErrorObj = AErrorObj;
                string strWhere = string.Empty;
                // The soft delete matches on both brand and style, unlike the hard-delete path, so
                // the same style id under another brand is left untouched.
                strWhere = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_style_id");
                try
                {
                    using (IDataAccess vWorkDataAccess = this.DataSvc)
                    {
                        IDataParameter[] vDataParameterArray = null;
                        IDataParameter[] vWhereParames = null;
                        IDataParameter vWorkParameter = null;
                        // A single set-parameter is enough because only m_rec_state changes, to
                        // CBaseEntity.RecStatusDelete. Its name and type are set by hand because
                        // there is no source row to copy them from.
                        DataSvc.CreateDBParameters(1, out vDataParameterArray);
                        vWorkParameter = vDataParameterArray[0];

                        vWorkParameter.ParameterName = "m_rec_state";
                        vWorkParameter.DbType = DbType.Int16;
                        vWorkParameter.Value = CBaseEntity.RecStatusDelete;

                        // Where-parameters are positional and follow the placeholder order in
                        // strWhere: brand first, then style.
                        DataSvc.CreateDBParameters(2, out vWhereParames);
                        vWhereParames[0].Value = ABrandID;
                        vWhereParames[1].Value = AStyleID;

                        DataSvc.BeginTrans(ref vErrorObj);
                        if (vErrorObj.IsOK)
                        {
                            string vTableName = GetTableName();
                            vUpdatedCount = DataSvc.Update(vTableName, strWhere, vDataParameterArray, vWhereParames, ref vErrorObj);
                            // Only a changed row leads to a commit. Zero matches cancel the
                            // transaction and return false.
                            if (vUpdatedCount > 0)
                            {
                                this.DataSvc.CommitAndReserveService(ref vErrorObj);
                                if (vErrorObj.IsOK)
                                {
                                    vResult = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref vErrorObj);
                                    vResult = false;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref vErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            vResult = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataSvc.CancelTrans(ref vErrorObj);
                    this.ErrorTransact(ex, ref vErrorObj);
                }
            }
            return vResult;
        }
        #endregion
        /// <summary>
        /// Updates an existing style from the first row of a serialized table, matched by that
        /// row's m_brand_id and m_style_id. Only the 15 columns filled below are written, so the
        /// brand, the style id and any other columns in the row are not changed. Size data, if
        /// present, is saved after the commit.
        /// </summary>
        protected bool Save(byte[] AStyleData, ref CErrorMsg AErrorObj)
        {
            bool vResult = false;
            long vUpdatedCount = 0;
            IErrorMsg vErrorObj = AErrorObj;
            string strWhere = string.Format("({0} = ?) and ({1} = ?) ", "m_brand_id", "m_style_id");

            try
            {
                ExDataTable vdtStyle = new ExDataTable();
                vdtStyle.Vdata = AStyleData;
                if (vdtStyle.Rows.Count > 0)
                {
                    using (IDataAccess vWorkDataAccess = this.DataSvc)
                    {
                        DataRow vWorkRow = vdtStyle.Rows[0];
                        // The style id comes from the row, so unlike Add the caller must send an
                        // existing id. The same id is passed to SaveStyleSizeList.
                        string vStyleID=vWorkRow["m_style_id"].ToString();   
                        IDataParameter[] vDataParameterArray = null;
                        IDataParameter[] vWhereParames = null;
                        byte[] vSizeData = null;
                        if (vdtStyle.Columns.Contains("m_style_size_data"))
                        {

                            vSizeData = ExConvert.ToBytes(vWorkRow["m_style_size_data"]);
                        }
                        IDataParameter vWorkParameter = null;
                        // The count 15 must match the SetValue calls that follow, which fill
                        // indexes 0 to 14. A new column needs both a larger count and its own
                        // slot.
                        m_DataSvc.CreateDBParameters(15, out vDataParameterArray);
                        m_DataSvc.CreateDBParameters(2, out vWhereParames);


                        vWorkParameter = vDataParameterArray[0];
                        // SetValue fills each parameter from the named column of the row, and the
                        // DbType given with each column decides how the value is sent.
                        SetValue("m_previewfile", DbType.String, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[1];
                        SetValue("m_minwidth", DbType.Int32, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[2];
                        SetValue("m_maxwidth", DbType.Int32, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[3];
                        SetValue("m_minheight", DbType.Int32, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[4];
                        SetValue("m_maxheight", DbType.Int32, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[5];
                        SetValue("m_code", DbType.String, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[6];
                        SetValue("m_data", DbType.Binary, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[7];
                        SetValue("m_name", DbType.String, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[8];
                        SetValue("m_flashfile", DbType.String, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[9];
                        SetValue("m_rule_id", DbType.Int64, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[10];
                        SetValue("m_product_style", DbType.Binary, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[11];
                        SetValue("m_catalog_id", DbType.String, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[12];
                        SetValue("m_designer_id", DbType.String, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[13];
                        SetValue("m_preview_bmp", DbType.Binary, vWorkRow, ref vWorkParameter);

                        vWorkParameter = vDataParameterArray[14];
                        SetValue("m_order", DbType.Int32, vWorkRow, ref vWorkParameter);

                        // ToString turns a DBNull key into an empty string rather than a null
                        // parameter value.
                        vWhereParames[0].Value = vWorkRow["m_brand_id"].ToString();
                        vWhereParames[1].Value = vWorkRow["m_style_id"].ToString();

                        this.DataSvc.BeginTrans(ref vErrorObj);
                        if (vErrorObj.IsOK)
                        {
                            string vTableName = GetTableName();

                            vUpdatedCount = DataSvc.Update(vTableName, strWhere, vDataParameterArray, vWhereParames, ref vErrorObj);
                            // Zero updated rows, such as a brand and style pair that does not
                            // exist, cancel the transaction and return false without saving sizes.
                            if (vUpdatedCount > 0)
                            {
                                this.DataSvc.CommitAndReserveService(ref vErrorObj);
                                if (vErrorObj.IsOK)
                                {
                                    // Sizes are saved only after a successful commit. Their result
                                    // is discarded, so vResult becomes true whenever the style
                                    // update committed, unless the size save throws.
                                    if (vSizeData != null)
                                    {
                                        SaveStyleSizeList(vStyleID,vSizeData);

                                    }
                                    vResult = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref vErrorObj);
                                    vResult = false;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref vErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            vResult = false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                DataSvc.CancelTrans(ref vErrorObj);
                this.ErrorTransact(ex, ref vErrorObj);
            }
            return vResult;
        }
        
        #region 查询操作
        /// <summary>
        /// Returns all rows of the style table for one brand, serialized through Vdata. It returns
        /// null when nothing matches or an error occurs. Soft-deleted rows are included because the
        /// query does not test m_rec_state.
        /// </summary>
        protected virtual byte[] QuerySpecifityBrandUnitStyle(string ABrandID, ref CErrorMsg AErrorObj)
        {
            byte[] vResult = null;
            IErrorMsg vErrorObj = AErrorObj;
            try
            {
                string vTableName;
                string strSQLCode;
                using (IDataAccess vWorkDataAccess = this.DataSvc)
                {
                    vTableName = GetTableName();
                    strSQLCode = string.Format("select * from {0} where (m_brand_id = ?) ", vTableName);
                    // TransactSQLString receives the SQL by ref, and the text it leaves behind is
                    // what runs. That text must keep exactly one placeholder for the single
                    // parameter created below.
                    CCommonOperation.TransactSQLString(ref strSQLCode);
                    IDataParameter[] vDataParameterArray = null;
                    this.DataSvc.CreateDBParameters(1, out vDataParameterArray);
                    vDataParameterArray[0].Value = ABrandID;
                    ExDataTable vQueryTable = null;
                    using (IDataAccess vWorkDataAccess2 = this.DataSvc)
                    {
                        long vReturn = this.DataSvc.GetDataTable(strSQLCode, ref vQueryTable, ref vErrorObj, vDataParameterArray);
                        // The return must be positive for a result. Zero rows yield null, the same
                        // as a failure, so callers can tell the two apart only through the error
                        // object.
                        if (vReturn > 0)
                        {
                            vResult = vQueryTable.Vdata;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref vErrorObj);
            }
            return vResult;
        }
        /// <summary>
        /// Returns the rows for one brand, catalog and designer, ordered by m_order ascending. Like
        /// the brand query, it does not filter out soft-deleted rows. Null means no rows or an
        /// error.
        /// </summary>
        protected virtual byte[] QueryUnitStyle(string ABrandID, string AProductCatalogID, string AProductDesignerID, ref CErrorMsg AErrorObj)
        {
            byte[] vResult = null;
            IErrorMsg vErrorObj = AErrorObj;
            try
            {
                string vTableName;
                string strSQLCode;
                using (IDataAccess vWorkDataAccess = this.DataSvc)
                {
                    vTableName = GetTableName();
                    strSQLCode = string.Format("select * from {0} where (m_brand_id = ?) and (m_catalog_id = ?)  and (m_designer_id = ?) ", vTableName);
                    CCommonOperation.TransactSQLString(ref strSQLCode);
                    // The ordering clause is appended after TransactSQLString, so that call only
                    // sees the filtered select.
                    strSQLCode += " order by m_order asc";
                    IDataParameter[] vDataParameterArray = null;
                    this.DataSvc.CreateDBParameters(3, out vDataParameterArray);
                    vDataParameterArray[0].Value = ABrandID;
                    vDataParameterArray[1].Value = AProductCatalogID;
                    vDataParameterArray[2].Value = AProductDesignerID;
                    ExDataTable vQueryTable = null;
                    using (IDataAccess vWorkDataAccess2 = this.DataSvc)
                    {
                        long vReturn = this.DataSvc.GetDataTable(strSQLCode, ref vQueryTable, ref vErrorObj, vDataParameterArray);
                        if (vReturn > 0)
                        {
                            vResult = vQueryTable.Vdata;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref vErrorObj);
            }
            return vResult;
        }
        /// <summary>
        /// Finds styles whose size range contains the requested width and height, and skips rows
        /// whose m_rec_state is 1; a null m_rec_state counts as not deleted. Both bounds are
        /// inclusive. For AWidth 500 and AHeight 300, a row with widths 400 to 500 and heights 300
        /// to 800 matches, while a row with m_maxwidth 499 does not.
        /// </summary>
        protected virtual byte[] SearchCStyleDefine(string ABrandID, string AProductCatalogID, string AProductDesignerID, int AWidth, int AHeight, ref CErrorMsg AErrorObj)
        {
            byte[] vResult = null;
            IErrorMsg vErrorObj = AErrorObj;
            try
            {
                string vTableName;
                string strSQLCode;
                using (IDataAccess vWorkDataAccess = this.DataSvc)
                {
                    vTableName = GetTableName();
                    strSQLCode = string.Format("select m_rid,m_brand_id, m_catalog_id,m_style_id,m_designer_id,m_previewfile,m_minwidth,m_maxwidth,m_minheight,m_maxheight,m_code,m_name,m_data,m_flashfile,m_rule_id   from {0} where (m_brand_id = ?) and (m_catalog_id = ?)  and (m_designer_id = ?) and ((m_rec_state <> 1) or (m_rec_state is null)) and ((? >= m_minwidth ) and (? <= m_maxwidth)) and ((? >= m_minheight ) and (? <= m_maxheight))", vTableName);
                    IDataParameter[] vDataParameterArray = null;
                    // Seven positional parameters fill seven placeholders: brand, catalog and
                    // designer, then the width twice and the height twice, because each bound
                    // comparison has its own placeholder.
                    this.DataSvc.CreateDBParameters(7, out vDataParameterArray);
                    vDataParameterArray[0].Value = ABrandID;
                    vDataParameterArray[1].Value = AProductCatalogID;
                    vDataParameterArray[2].Value = AProductDesignerID;
                    vDataParameterArray[3].Value = AWidth;
                    vDataParameterArray[4].Value = AWidth;
                    vDataParameterArray[5].Value = AHeight;
                    vDataParameterArray[6].Value = AHeight;
                    ExDataTable vQueryTable = null;
                    long vReturn = this.DataSvc.GetDataTable(strSQLCode, ref vQueryTable, ref vErrorObj, vDataParameterArray);
                    if (vReturn > 0)
                    {
                        vResult = vQueryTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                vResult = null;
                this.ErrorTransact(ex, ref vErrorObj);
            }
            return vResult;
        }
        #endregion
        /// <summary>
        /// Entry point for inserting a style. It wraps the protected Add and turns a non-OK error
        /// object into bytes in AErrorData. A null AStyleData returns false without a database
        /// call. On success AStyleData holds the serialized new-id table.
        /// </summary>
        public bool Add(ref byte[] APassport, ref byte[] AStyleData, out byte[] AErrorData)
        {
            bool vResult = false;
            AErrorData = null;
            CErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                if (AStyleData != null)
                {
                    vResult = Add(ref AStyleData, ref vErrorObj);
                }
            }
            finally
            {
                // The finally block runs on every path, so error bytes are produced whenever the
                // error object ends up not OK.
                if (!vErrorObj.IsOK)
                {
                    AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj);
                }
            }
            return vResult;
        }
        /// <summary>
        /// Wraps RemoveAt, so the role checked there decides between a hard and a soft delete, and
        /// a subclass override of RemoveAt takes effect here.
        /// </summary>
        public bool Remove(ref byte[] APassport, string ABrandID, string AStyleID, out byte[] AErrorData)
        {
            bool vResult = false;
            AErrorData = null;
            CErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                vResult = RemoveAt(ABrandID, AStyleID, ref vErrorObj);
            }
            finally
            {
                if (!vErrorObj.IsOK)
                {
                    AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj);
                }
            }
            return vResult;
        }
        /// <summary>
        /// Wraps the protected Save. A null AStyleData returns false without a database call.
        /// </summary>
        public bool Save(ref byte[] APassport, byte[] AStyleData, out byte[] AErrorData)
        {
            bool vResult = false;
            AErrorData = null;
            CErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                if (AStyleData != null)
                {
                    vResult = this.Save(AStyleData, ref vErrorObj);
                }
            }
            finally
            {
                if (!vErrorObj.IsOK)
                {
                    AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj);
                }
            }
            return vResult;
        }
        /// <summary>
        /// Wraps the brand query. The result is null when nothing matched or an error occurred, and
        /// AErrorData is set only when the error object is not OK.
        /// </summary>
        public byte[] QuerySpecifityBrandUnitStyle(ref byte[] APassport, string ABrandID, out byte[] AErrorData)
        {
            byte[] vResult = null;
            AErrorData = null;
            CErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                vResult = QuerySpecifityBrandUnitStyle(ABrandID, ref vErrorObj);
            }
            finally
            {
                if (!vErrorObj.IsOK)
                {
                    AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj);
                }
            }
            return vResult;
        }
        /// <summary>
        /// Wraps QueryUnitStyle with the same error handling, and the rows come back in m_order
        /// order.
        /// </summary>
        public byte[] QueryUnitStyle(ref byte[] APassport, string ABrandID, string AProductCatalogID, string AProductDesignerID, out byte[] AErrorData)
        {
            byte[] vResult = null;
            AErrorData = null;
            CErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                vResult = QueryUnitStyle(ABrandID, AProductCatalogID, AProductDesignerID, ref vErrorObj);
            }
            finally
            {
                if (!vErrorObj.IsOK)
                {
                    AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj);
                }
            }
            return vResult;
        }
        /// <summary>
        /// Wraps the size-range search. AWidth and AHeight are passed unchanged to the inclusive
        /// bound checks.
        /// </summary>
        public byte[] SearchCStyleDefine(ref byte[] APassport, string ABrandID, string AProductCatalogID, string AProductDesignerID, int AWidth, int AHeight, out byte[] AErrorData)
        {
            byte[] vResult = null;
            AErrorData = null;
            CErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                vResult = SearchCStyleDefine(ABrandID, AProductCatalogID, AProductDesignerID, AWidth, AHeight, ref vErrorObj);
            }
            finally
            {
                if (!vErrorObj.IsOK)
                {
                    AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj);
                }
            }
            return vResult;
        }
 
    }
    /// <summary>
    /// 本地模板通用数据服务及存储服务实现类。
    /// 注意处理流程
    /// </summary>
    public class CStyleDBManager : CBaseStyleDBManager,ILoaclStandedStyleQueryService,IRemoteStandedStyleQueryService,IRemoteStyleDefineServiceByConfig,IStyleDefineService,IRemoteStyleDefineQueryServiceByConfig,IStyleDefineQueryService,IService
    {
        /// <summary>
        /// Works on T_ProductStyle and has no size table, so its size operations do nothing.
        /// </summary>
        public CStyleDBManager()
        {
            
        }
        protected override string GetTableName()
        {
            return "T_ProductStyle";
        }

        /// <summary>
        /// Returns false for any input. Add and Save discard this result, so size data in a product
        /// style row is accepted and then not stored.
        /// </summary>
        public override bool SaveStyleSizeList(string AStyleID, byte[] ASizeData)
        {
            return false;
        }
        #region IStyleStyleDefineQueryService 成员


        /// <summary>
        /// Returns null for any arguments and leaves ASysData as passed.
        /// </summary>
        public byte[] QueryStyleSize(string ABrandID, string AProductStyleID, ref byte[] ASysData)
        {
            return null;
        }


        /// <summary>
        /// Explicit IService member that forwards to the base class implementation.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
        #endregion
    }
   
    /// <summary>
    /// 加工厂模板通用数据服务及数据存储服务实现类。
    /// 注意处理流程
    /// </summary>
    public class CFactoryStyleDBManager:CBaseStyleDBManager,IFactoryStyleService,IStyleDefineService, IRemoteFactoryStyleQueryService,ILoaclFactoryStyleQueryService,IStyleDefineQueryService,IService
    {
        /// <summary>
        /// Works on T_Factory_ProductStyle and its per-style size rows in T_FactoryStyle_Size.
        /// Removal also marks the size rows deleted, and Add and Save apply size changes row by
        /// row.
        /// </summary>
        public CFactoryStyleDBManager()
        {
            
        }


        #region 创建表

        protected override string GetTableName()
        {
            return "T_Factory_ProductStyle";
        }

      
        #endregion

        #region IStyleStyleDefineQueryService 成员

        /// <summary>
        /// Reads all T_FactoryStyle_Size rows for a brand and style, including soft-deleted ones.
        /// ASysData is opened by BeginTransactSystemData before the work. It is replaced in finally
        /// by EndTransactSystemData, which is given the error object, so the caller gets new system
        /// data on every path, even when the query throws.
        /// </summary>
        public byte[] QueryStyleSize(string ABrandID, string AProductStyleID,  ref byte[] ASysData)
        {
            byte[] vResult = null; 
            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            string vErrorMessage = string.Empty;
            
            this.BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess vWorkDataAccess = this.DataSvc)
                {
                    string strWhere = string.Format("({0} = ?) and ({1} = ?)","m_brand_id","m_style_id");
                    // Here TransactSQLString processes only the where clause, because the table
                    // and field list are passed to Select separately.
                    CCommonOperation.TransactSQLString(ref strWhere);
                    IDataParameter[] vDataParameterArray=null;
                    this.DataSvc.CreateDBParameters(2, out vDataParameterArray);
                    vDataParameterArray[0].Value = ABrandID;
                    vDataParameterArray[1].Value = AProductStyleID;
                    string vFields = "*";
                    ExDataTable vQueryTable = null;
                    long vSelectState = 0;
                    vSelectState = this.DataSvc.Select("T_FactoryStyle_Size", vFields, strWhere, out vQueryTable, vDataParameterArray);
                    // Zero matching rows return null, the same as an error.
                    if (vSelectState > 0)
                    {
                        vResult = vQueryTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref vErrorObj);
            }
            finally
            {
                
                // The ErrorMessage property is added before EndTransactSystemData builds the bytes
                // returned in ASysData.
                DataWrapSvc.AddSysDataProperty("ErrorMessage", vErrorMessage);
                ASysData = this.EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }
        #endregion
        #region 删除操作
        /// <summary>
        /// 标记删除模板
        /// </summary>
        protected override bool RemoveAt(string ABrandID,string AStyleID, ref CErrorMsg AErrorObj)
        {
            // Uses the same role split as the base RemoveAt. In the soft-delete branch it also
            // marks the style's size rows deleted before the commit. The ProShopApp branch deletes
            // only the style row and leaves T_FactoryStyle_Size untouched.
            bool vResult = false; 
            if (m_SysConfigRole.AppRole.AppType == EAppType.ProShopApp)
            {
                vResult = RemoveUserProductStyle(ABrandID, AStyleID, ref AErrorObj);
            }
            else
            {

                long vUpdatedCount = 0;
                IErrorMsg vErrorObj = AErrorObj;
                string strWhere = string.Empty;
                strWhere = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_style_id");

                try
                {
                    using (IDataAccess vWorkDataAccess = this.DataSvc)
                    {
                        IDataParameter[] vDataParameterArray = null;
                        IDataParameter[] vWhereParames = null;
                        IDataParameter vWorkParameter = null;
                        DataSvc.CreateDBParameters(1, out vDataParameterArray);
                        vWorkParameter = vDataParameterArray[0];

                        vWorkParameter.ParameterName = "m_rec_state";
                        vWorkParameter.DbType = DbType.Int16;
                        vWorkParameter.Value = CBaseEntity.RecStatusDelete;

                        this.DataSvc.CreateDBParameters(2, out vWhereParames);
                        vWhereParames[0].Value = ABrandID;
                        vWhereParames[1].Value = AStyleID;
                        this.DataSvc.BeginTrans(ref vErrorObj);
                        if (vErrorObj.IsOK)
                        {
                            string vTableName = GetTableName();
                            
                            vUpdatedCount = DataSvc.Update(vTableName, strWhere, vDataParameterArray, vWhereParames, ref vErrorObj);
                            if (vUpdatedCount > 0)
                            {
                                
                                // The size rows are marked while the transaction begun above is
                                // still open, before the commit. The result is not checked, so a
                                // style with no size rows still commits.
                                _DeleteStyleSizeList(ABrandID,AStyleID);
                                this.DataSvc.CommitAndReserveService(ref vErrorObj);
                                if (vErrorObj.IsOK)
                                {
                                    vResult = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref vErrorObj);
                                    vResult = false;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref vErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            vResult = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataSvc.CancelTrans(ref vErrorObj);
                    this.ErrorTransact(ex, ref vErrorObj);
                }

            }
            return vResult;
        }

        /// <summary>
        /// Marks every size row of a brand and style as deleted by setting m_rec_state, and returns
        /// true if at least one row changed. It opens no transaction of its own.
        /// </summary>
        protected bool _DeleteStyleSizeList(string ABrandID,string AStyleID)
        {
            bool vResult = false;
            string strWhere = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_style_id");
            IDataParameter[] vDataParameterArray = null;
            IDataParameter vWorkParameter = null;
            IDataParameter[] vWhereParames = null;
            DataSvc.CreateDBParameters(1, out vDataParameterArray);
            vWorkParameter = vDataParameterArray[0];

            vWorkParameter.ParameterName = "m_rec_state";
            vWorkParameter.DbType = DbType.Int16;
            vWorkParameter.Value = CBaseEntity.RecStatusDelete;
            DataSvc.CreateDBParameters(2, out vWhereParames);
            vWhereParames[0].Value = ABrandID;
            vWhereParames[1].Value = AStyleID;
            vResult = (DataSvc.Update("T_FactoryStyle_Size", strWhere, vDataParameterArray, vWhereParames) > 0);
            return vResult;
        }
        #endregion
        #region 保存操作
        /// <summary>
        /// Applies a change set of size rows loaded through Delta, so each row keeps its row state.
        /// Deleted rows are marked deleted, and added rows are inserted under AStyleID. Any other
        /// state, including unchanged rows, goes to _UpdateSize, which matches on the original
        /// m_rid. Null or empty input counts as success. No transaction is opened here, so rows
        /// already applied stay applied when a later row fails.
        /// </summary>
        public override bool SaveStyleSizeList(string AStyleID, byte[] ASizeData)
        {
            bool vResult = false;
            if (ASizeData == null)
            {
                vResult = true;
            }
            else
            {
                ExDataTable vSaveData = new ExDataTable();
                vSaveData.Delta = ASizeData;
                if ((vSaveData == null) || (vSaveData.Rows.Count == 0))
                {
                    vResult = true;
                }
                else
                {
                    foreach (DataRow vRow in vSaveData.Rows)
                    {
                        // A deleted row exposes only its original values, which is why _DeleteSize
                        // reads DataRowVersion.Original.
                        if (vRow.RowState == DataRowState.Deleted)
                        {
                            vResult = _DeleteSize(vRow);
                        }
                        else if (vRow.RowState == DataRowState.Added)
                        {
                            // Added rows get the style id here, so after Add the freshly generated
                            // id links the new sizes to the new style.
                            vRow["m_style_id"] = AStyleID;
                            vResult = _InsertSize(vRow);
                        }
                        else
                        {
                            vResult = _UpdateSize(vRow);

                        }
                        // The first failure ends the loop and becomes the return value. With three
                        // rows where the second fails, the first stays applied and the third is
                        // never tried.
                        if (vResult == false)
                        {
                            break;
                        }
                    }
                }
            }
            return vResult;
        }
        /// <summary>
        /// Counts the T_FactoryStyle_Size rows with the given m_rid, and returns true when the
        /// count read back as m_count is above zero.
        /// </summary>
        private bool _IsExists(long ARID)
        {
            bool vResult = false;
            string vWhere = string.Format("{0} = ?", "m_rid");    
            IDataParameter[] vParams = null;
            DataSvc.CreateDBParameters(1, out vParams);
            vParams[0].Value = ARID;
            string vFields = "count(1) as m_count";
            DataTable vtbCount = null;
            if (DataSvc.Select("T_FactoryStyle_Size", vFields, vWhere, out vtbCount, vParams) > 0)
            {
                if ((vtbCount != null) && (vtbCount.Rows.Count > 0))
                {
                    vResult = ExConvert.ToInt32(vtbCount.Rows[0]["m_count"]) > 0;
                }
 
            }
            return vResult;
        }
        /// <summary>
        /// Insert parameters come from the row's columns through GetInsertFields, so the columns
        /// sent are the ones present in the row, including the m_style_id set by the caller.
        /// </summary>
        private bool _InsertSize(DataRow ARow)
        {
            IDataParameter[] vParams = DataSvc.GetInsertFields("T_FactoryStyle_Size", ARow);     
            return DataSvc.Insert("T_FactoryStyle_Size", vParams) > 0;

        }
        /// <summary>
        /// Only the three sizes m_d1, m_d2 and m_d3 are written. The row is found by its original
        /// m_rid, so a key changed on the client still targets the stored row.
        /// </summary>
        private bool _UpdateSize(DataRow ARow)
        {
            bool vResult = false;
            string vWhere = string.Format("{0} = ?", "m_rid"); 
            IDataParameter[] vParams = null;
            IDataParameter vParam = null;
            IDataParameter[] vWhereParams = null;
            DataSvc.CreateDBParameters(3, out vParams);
            vParam = vParams[0];
            SetValue("m_d1", DbType.Double, ARow, ref vParam);
            vParam = vParams[1];
            SetValue("m_d2", DbType.Double, ARow, ref vParam);
            vParam = vParams[2];
            SetValue("m_d3", DbType.Double, ARow, ref vParam);
            DataSvc.CreateDBParameters(1, out vWhereParams);
            vWhereParams[0].Value = ExConvert.ToInt64(ARow["m_rid", DataRowVersion.Original]);
            vResult = DataSvc.Update("T_FactoryStyle_Size", vWhere, vParams, vWhereParams) > 0;
            return vResult;
        }
        /// <summary>
        /// Soft-deletes size rows by setting m_rec_state. It matches on the original brand, style
        /// and three sizes rather than on m_rid, so every stored row with those same values is
        /// marked. Zero matches return false.
        /// </summary>
        private bool _DeleteSize(DataRow ARow)
        {
            bool vResult = false;
            string vWhere = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?) and ({4} = ?)"
                , "m_brand_id", "m_style_id"
                , "m_d1", "m_d2"
                , "m_d3");
            IDataParameter[] vParams = null;
            IDataParameter vParam = null;
            IDataParameter[] vWhereParams = null;
            DataSvc.CreateDBParameters(1, out vParams);
            vParam = vParams[0];
            vParam.ParameterName = "m_rec_state";
            vParam.DbType = DbType.Int16;
            vParam.Value = CBaseEntity.RecStatusDelete;

            // Where-parameters follow the placeholder order: brand, style, m_d1, m_d2 and m_d3.
            // The sizes are compared for equality, so the original values must equal the stored
            // ones exactly.
            DataSvc.CreateDBParameters(5, out vWhereParams);
            vWhereParams[0].Value = ARow["m_brand_id",DataRowVersion.Original];
            vWhereParams[1].Value = ARow["m_style_id", DataRowVersion.Original];
            vWhereParams[2].Value = ARow["m_d1", DataRowVersion.Original];
            vWhereParams[3].Value = ARow["m_d2", DataRowVersion.Original];
            vWhereParams[4].Value = ARow["m_d3", DataRowVersion.Original];          
            vResult = DataSvc.Update("T_FactoryStyle_Size", vWhere, vParams, vWhereParams) > 0;
            return vResult;
        }

        #endregion
        /// <summary>
        /// Explicit IService member that forwards to the base implementation, as in
        /// CStyleDBManager.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
