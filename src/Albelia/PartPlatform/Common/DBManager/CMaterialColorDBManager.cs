/*
 * Reads and writes material-color rows in table T_Model_MaterialColor. Every method except the
 * table-driven upsert and its existence check scopes its statement to the brand held in m_BrandID;
 * the upsert takes brand and ID from each incoming row instead. Each write builds its parameter
 * array first and then opens a transaction on m_DataSvc. It runs one Insert or Update and commits
 * only when that call reports more than zero affected rows, cancelling otherwise. Reads copy
 * returned DataRows into CMaterialColorEntity objects through RowToObject. Failures come back as
 * false or null with details in the caller's IErrorMsg, except that the upsert and its existence
 * check record into the shared m_ErrorObj.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Data.OleDb;

using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;


namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM clients reach
    /// this object only through the interfaces it implements, such as IMaterialColorService.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CMaterialColorDBManager : CBaseDBManager,  IMaterialColorService
    {
        /// <summary>
        /// constructor function
        /// </summary>
        public CMaterialColorDBManager()
        {
        }
        
        /// <summary>
        /// Inserts one new color under ASortID and the current brand. A fresh GUID string is
        /// written into AMaterialColor.ID before any database work, so the caller's entity carries
        /// that ID even when the insert later fails. Returns true only when Insert reports more
        /// than zero rows and the commit leaves AErrorObj OK. A failed BeginTrans returns false
        /// without attempting the insert.
        /// </summary>
        public bool Add(string ASortID, CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            bool blIsOK = false;
            long lngReturn = 0;
            //生成参数.
            IDataParameter[] parameters = null;
            IDataParameter paramItem = null;
            try
            {
                //组织SQL语句.
                m_DataSvc.CreateDBParameters(13, out parameters);
                 
                AMaterialColor.ID = Guid.NewGuid().ToString();
                paramItem = parameters[0];
                paramItem.ParameterName = "m_brand_id";
                paramItem.DbType = DbType.String;
                paramItem.Value = m_BrandID;//发布器发布的时候传BrandID.

                paramItem = parameters[1];
                paramItem.ParameterName = "m_sort_id";
                paramItem.DbType = DbType.String;
                paramItem.Value = ASortID;

                paramItem = parameters[2];
                paramItem.ParameterName = "m_materialcolor_id";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.ID;
                paramItem = parameters[3];
                paramItem.ParameterName = "m_code";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.Code;
                
                paramItem = parameters[4];
                paramItem.ParameterName = "m_name";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.Name;
                paramItem = parameters[5];
                paramItem.ParameterName = "m_texturebitmap";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.TextureBitmap;
                paramItem = parameters[6];
                paramItem.ParameterName = "m_color_rgb";
                // ColorRGB is the only value in this insert sent as Int32; every other parameter
                // is a string.
                paramItem.DbType = DbType.Int32;
                paramItem.Value = AMaterialColor.ColorRGB;
                 
                 paramItem = parameters[7];
                paramItem.ParameterName = "m_colorfile";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.ColorFile;
                paramItem = parameters[8];
                paramItem.ParameterName = "m_previewbitmap";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.PreviewBitmap;
                
                paramItem = parameters[9];
                paramItem.ParameterName = "m_stdmatparamsname";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.StdMatParamsName;
                paramItem = parameters[10];
                paramItem.ParameterName = "m_matparams1";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.MatParams1;

                paramItem = parameters[11];
                paramItem.ParameterName = "m_matparams2";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.MatParams2;

                paramItem = parameters[12];
                paramItem.ParameterName = "m_matparams3";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.MatParams3;
                
                using (DataSvc)
                {
                    m_DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        lngReturn = m_DataSvc.Insert("T_Model_MaterialColor", 
                            parameters, ref AErrorObj);

                        // A result of zero affected rows counts as failure and is rolled back,
                        // even when AErrorObj still reports OK.
                        if (lngReturn > 0)
                        {
                            // If the commit itself reports an error, the transaction is cancelled
                            // and the method returns false.
                            m_DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                blIsOK = false;
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                            else
                            {
                                blIsOK = true;
                            }

                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref AErrorObj); 
                            blIsOK = false;
                        }
                    }
                    else
                    {
                        // BeginTrans did not succeed, so no insert is attempted and AErrorObj
                        // carries what BeginTrans recorded.
                        blIsOK = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception path cancels too, covering a throw from any step inside the try;
                // the error is stored in AErrorObj and logged according to m_IsOutputLog.
                m_DataSvc.CancelTrans(ref AErrorObj);
                blIsOK = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj,m_IsOutputLog);
            }
            return blIsOK;
        }

        /// <summary>
        /// Marks rather than deletes: it sets m_rec_state to CBaseEntity.RecStatusDelete on every
        /// row of the current brand whose m_code equals AMaterialColor.Code, so Code is the only
        /// entity field read. Returns true when at least one row changed and the commit succeeded;
        /// when no row matches, the transaction is rolled back and the method returns false.
        /// </summary>
        public bool Remove(CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            bool blIsOK = false;
            long lngResult = 0;
            // This string is the filter handed to Update; its two ? markers take whereValues[0]
            // (brand) and whereValues[1] (code) in that order.
            string updateFieldValues = "(m_brand_id = ?) and (m_code = ?)";
            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    IDataParameter[] updateValues = null;
                    m_DataSvc.CreateDBParameters(1, out updateValues);
                    updateValues[0].ParameterName = "m_rec_state";
                    updateValues[0].DbType = DbType.Int16;
                    updateValues[0].Value = CBaseEntity.RecStatusDelete;
                    
                    IDataParameter[] whereValues = null;
                    // The filter parameters get only values, no names or types, so they line up
                    // with the ? markers purely by position.
                    m_DataSvc.CreateDBParameters(2, out whereValues);
                    whereValues[0].Value = m_BrandID;
                    whereValues[1].Value = AMaterialColor.Code;

                    m_DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        lngResult = m_DataSvc.Update("T_Model_MaterialColor",
                        updateFieldValues, updateValues, whereValues, ref AErrorObj);
                        if (lngResult > 0)
                        {
                            m_DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                blIsOK = false;
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                            else
                            {
                                blIsOK = true;
                            }

                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref AErrorObj);
                            blIsOK = false;
                        }
                    }
                    else
                    {
                        blIsOK = false;
                    }
                }
            }
            catch (Exception ex)
            {
                m_DataSvc.CancelTrans(ref AErrorObj);
                blIsOK = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj);
            }
            return blIsOK;
        }
       
        /// <summary>
        /// Overwrites ten columns of the row matching the current brand and AMaterialColor.ID.
        /// m_sort_id, m_brand_id and the ID are not in the set list, so Save never moves a color to
        /// another sort. An entity whose ID is not stored matches nothing, so Update returns 0, the
        /// transaction is cancelled and the result is false.
        /// </summary>
        public bool Save(CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            bool blIsOK = false;
            long lngReturn = 0;
            
            // Filter order is brand, then ID, matching whereValues[0] and whereValues[1] filled
            // just before the transaction.
            string updateFieldValues = "(m_brand_id = ?) and (m_materialcolor_id = ?)";
            try
            {
                //组织SQL语句.
                IDataParameter[] updateValues = null;
                IDataParameter[] whereValues = null;
                IDataParameter paramItem = null;
                // Ten set values (indexes 0 to 9) and two filter values are allocated up front;
                // both counts must keep pace with the assignments below.
                m_DataSvc.CreateDBParameters(10, out updateValues);
                m_DataSvc.CreateDBParameters(2, out whereValues);

                paramItem = updateValues[0];
                paramItem.ParameterName = "m_name";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.Name;
                
                paramItem = updateValues[1];
                paramItem.ParameterName = "m_code";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.Code;
                paramItem = updateValues[2];
                paramItem.ParameterName = "m_texturebitmap";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.TextureBitmap;
                paramItem = updateValues[3];
                paramItem.ParameterName = "m_color_rgb";
                paramItem.DbType = DbType.Int32;
                paramItem.Value = AMaterialColor.ColorRGB;
                
                paramItem = updateValues[4];
                paramItem.ParameterName = "m_colorfile";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.ColorFile;
                paramItem = updateValues[5];
                paramItem.ParameterName = "m_previewbitmap";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.PreviewBitmap;

                paramItem = updateValues[6];
                paramItem.ParameterName = "m_stdmatparamsname";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.StdMatParamsName;
                paramItem = updateValues[7];
                paramItem.ParameterName = "m_matparams1";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.MatParams1;

                paramItem = updateValues[8];
                paramItem.ParameterName = "m_matparams2";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.MatParams2;

                paramItem = updateValues[9];
                paramItem.ParameterName = "m_matparams3";
                paramItem.DbType = DbType.String;
                paramItem.Value = AMaterialColor.MatParams3;
                
                whereValues[0].Value = m_BrandID;
                whereValues[1].Value = AMaterialColor.ID;
                using (DataSvc)
                {
                    m_DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        lngReturn = m_DataSvc.Update("T_Model_MaterialColor",
                        updateFieldValues, updateValues, whereValues, ref AErrorObj);
                        if (lngReturn > 0)
                        {
                            m_DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                blIsOK = false;
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                            else
                            {
                                blIsOK = true;
                            }

                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref AErrorObj);
                            blIsOK = false;
                        }
                    }
                    else
                    {
                        blIsOK = false;
                    }
                }
            }
            catch (Exception ex)
            {
                m_DataSvc.CancelTrans(ref AErrorObj);
                blIsOK = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return blIsOK;
        }

        /// <summary>
        /// Looks up a color by code within the current brand and maps only the first returned row,
        /// so further rows sharing the code are ignored. Null comes back when Select reports zero
        /// or less, when the table has no rows, or on an exception, with the exception's details in
        /// AErrorObj. The filter does not test m_rec_state, so a row marked by Remove still
        /// matches.
        /// </summary>
        public CMaterialColorEntity GetMaterialColor(string ACode, ref IErrorMsg AErrorObj)
        {
            long lngReturn = 0;
            CMaterialColorEntity item = null;
            string Filter = "(m_brand_id = ?) and (m_code = ?)";
            try
            {
                IDataParameter[] parameters = null;
                m_DataSvc.CreateDBParameters(2, out parameters);
                parameters[0].Value = m_BrandID;
                parameters[1].Value = ACode;

                DataTable dataTable = null;
                // "*" fetches every column, so RowToObject receives the full row.
                string selectSQL = "*";
                using (IDataAccess dataSvc = this.DataSvc)
                {
                     lngReturn = m_DataSvc.Select("T_Model_MaterialColor", selectSQL, Filter, out dataTable, parameters, ref AErrorObj);
                    if (lngReturn > 0)
                    {
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            DataRow dataRow = dataTable.Rows[0];
                            item = new CMaterialColorEntity();
                            item.RowToObject(dataRow);
                        }
                        else
                        {
                            item = null;
                        }

                    }
                    else
                    {
                        item = null;
                    }
                }
                
                
            }
            catch (Exception ex)
            {
                item = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj);
            }
            return item;
        }

        /// <summary>
        /// The same lookup as GetMaterialColor, keyed on m_materialcolor_id instead of m_code, with
        /// the same cases that return null.
        /// </summary>
        public CMaterialColorEntity GetMaterialColorByID(string AColorID, ref IErrorMsg AErrorObj)
        {
            long lngReturn = 0;
            CMaterialColorEntity item = null;
            string Filter = "(m_brand_id = ?) and (m_materialcolor_id = ?)";
            try
            {
                IDataParameter[] parameters = null;
                m_DataSvc.CreateDBParameters(2, out parameters);
                parameters[0].Value = m_BrandID;
                parameters[1].Value = AColorID;

                DataTable dataTable = null;
                string selectSQL = "*";
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    lngReturn = m_DataSvc.Select("T_Model_MaterialColor", selectSQL, Filter, out dataTable, parameters, ref AErrorObj);
                    if (lngReturn > 0)
                    {
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            DataRow dataRow = dataTable.Rows[0];
                            item = new CMaterialColorEntity();
                            item.RowToObject(dataRow);
                        }
                        else
                        {
                            item = null;
                        }

                    }
                    else
                    {
                        item = null;
                    }
                }


            }
            catch (Exception ex)
            {
                item = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj);
            }
            return item;
        }

        /// <summary>
        /// Returns one entity per row of the current brand in sort ASortID, in the DataTable's row
        /// order. No match gives null rather than an empty array, so callers must test for null
        /// before reading Length.
        /// </summary>
        public CMaterialColorEntity[] GetList(string ASortID, ref IErrorMsg AErrorObj)
        {
            CMaterialColorEntity[] items = null;
            
            long lngResult = 0;
            try
            {
                
                string query = "(m_brand_id = ?) and (m_sort_id = ?) ";
                // The filter passes through CCommonOperation.TransactSQLString before use, as it
                // does in the existence check and the upsert; the lookups by code and by ID skip
                // this step.
                CCommonOperation.TransactSQLString(ref query);

                // These two values fill the filter's ? markers by position: brand first, then sort
                // ID.
                IDataParameter[] updateValues = null;
                m_DataSvc.CreateDBParameters(2, out updateValues);
                updateValues[0].Value = m_BrandID;
                updateValues[1].Value = ASortID;

                DataTable dataTable = null;
                string selectSQL = "*";
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    lngResult = m_DataSvc.Select("T_Model_MaterialColor", selectSQL, query, out dataTable,
                        updateValues, ref AErrorObj);
                    if (lngResult > 0)
                    {
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            DataRow dataRow = null;
                            // The array is sized from Rows.Count, so each index from 0 to Count-1
                            // receives exactly one entity.
                            items = new CMaterialColorEntity[dataTable.Rows.Count];
                            CMaterialColorEntity item = null;
                            for (int j = 0; j < dataTable.Rows.Count; j++)
                            {
                                dataRow = dataTable.Rows[j];
                                item = new CMaterialColorEntity();
                                item.RowToObject(dataRow);
                                items[j] = item;
                            }
                        }
                        else
                        {
                            items = null;
                        }
                    }
                    else
                    {
                        items = null;
                    }
                }
            }
            catch (Exception ex)
            {
                items = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return items;
        }
       
       
        /// <summary>
        /// Returns true when at least one row has this ID under ABrandID. It opens no transaction
        /// of its own; the upsert calls it after BeginTrans, on the same m_DataSvc. Errors go to
        /// the shared m_ErrorObj. Any exception yields false, which the upsert reads as "not
        /// present" and answers with an insert.
        /// </summary>
        private bool CheckIsMaterialColorExist(string AMaterialColorID, string ABrandID)
        {
             bool blnisOK = false;
             try
             {
                 IDataParameter[] updateValues = null;
                 string filter = "(m_materialcolor_id = ?) and (m_brand_id = ?)";
                 CCommonOperation.TransactSQLString(ref filter);
                 m_DataSvc.CreateDBParameters(2, out updateValues);
                 updateValues[0].Value = AMaterialColorID;
                 updateValues[1].Value = ABrandID;
                 DataTable dataTable = null;
                 string selectSQL = "*";
                 long lngResult = m_DataSvc.Select("T_Model_MaterialColor", selectSQL, filter, out dataTable,
                     updateValues, ref m_ErrorObj);
                 if (lngResult > 0 && dataTable.Rows.Count > 0)
                 {
                     blnisOK = true;
                 }
                 else
                 {
                     blnisOK = false;
                 }
             }
             catch (Exception ex)
             {
                 blnisOK = false;
                 m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref m_ErrorObj);
             }
             return blnisOK;
        }

        /// <summary>
        /// Upserts each incoming row by brand and ID. Each row runs in its own transaction. A
        /// failed row is rolled back and the loop continues, and the result is then false. An
        /// exception returns false too; it stops at that row, and earlier rows remain committed.
        /// </summary>
        public bool UpdateMaterialColorByDataTable(ExDataTable AMateiralColorDataTable)
        {
            bool blnIsOK = false;
            try
            {
                // This flag starts true and can only flip to false, so an empty input table
                // returns true without touching the database. For example, with three rows where
                // the second insert returns 0, that row is rolled back, rows one and three are
                // committed, and the result is false.
                bool AllRowsStored = true;
                foreach (DataRow dataRow in AMateiralColorDataTable.Rows)
                {
                    IDataParameter[] updateFieldvalues = null;
                    IDataParameter paramItem = null;
                    // Eleven parameters are built per row. The same array serves as the insert
                    // values and as the update's set values, so both paths write all eleven
                    // columns, brand and ID included.
                    m_DataSvc.CreateDBParameters(11, out updateFieldvalues);

                    paramItem = updateFieldvalues[0];
                    SetValue("m_brand_id", DbType.String, dataRow, ref paramItem);
                    paramItem = updateFieldvalues[1];
                    SetValue("m_code", DbType.String, dataRow, ref paramItem);
                    paramItem = updateFieldvalues[2];
                    SetValue("m_texturebitmap", DbType.String, dataRow, ref paramItem);

                    paramItem = updateFieldvalues[3];
                    SetValue("m_materialcolor_id", DbType.String, dataRow, ref paramItem);
                    paramItem = updateFieldvalues[4];
                    SetValue("m_name", DbType.String, dataRow, ref paramItem);
                    paramItem = updateFieldvalues[5];
                    SetValue("m_sort_id", DbType.String, dataRow, ref paramItem);
                    
                    paramItem = updateFieldvalues[6];
                    SetValue("m_colorfile", DbType.String, dataRow, ref paramItem);
                    paramItem = updateFieldvalues[7];
                    SetValue("m_color_rgb", DbType.Int32, dataRow, ref paramItem);
                    paramItem = updateFieldvalues[8];
                    paramItem.DbType = DbType.Int64;
                    paramItem.ParameterName = "m_time";
                    // m_time is not filled through SetValue. The row's m_time must hold a byte
                    // array, which GetRowVersion turns into an Int64. DBNull or any other type
                    // makes the cast throw, which ends the whole loop in the catch.
                    paramItem.Value = CCommonOperation.GetRowVersion((byte[])dataRow["m_time"]);

                    paramItem = updateFieldvalues[9];
                    // m_materialcolor is sent as Binary; neither Add nor Save writes this column,
                    // nor m_time.
                    SetValue("m_materialcolor", DbType.Binary, dataRow, ref paramItem);
                    paramItem = updateFieldvalues[10];
                    SetValue("m_previewbitmap", DbType.String, dataRow, ref paramItem);

                    // The transaction opens before the existence check, so the check runs on
                    // m_DataSvc while this transaction is open.
                    m_DataSvc.BeginTrans(ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        // Existence is decided by the incoming row's own brand and ID, not by
                        // m_BrandID.
                        if (!CheckIsMaterialColorExist(dataRow["m_materialcolor_id"].ToString(), dataRow["m_brand_id"].ToString()))
                        {
                            long l = m_DataSvc.Insert("T_Model_MaterialColor", updateFieldvalues, ref m_ErrorObj);
                            if (l > 0)
                            {
                                m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                if (!m_ErrorObj.IsOK)
                                {
                                    AllRowsStored = false;
                                    m_DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                            else
                            {
                                AllRowsStored = false;
                                m_DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            //组织SQL语句.
                            string updateFieldValues = "(m_brand_id = ?) and (m_materialcolor_id = ?)";
                            CCommonOperation.TransactSQLString(ref updateFieldValues);

                            IDataParameter[] whereValues = null;

                            m_DataSvc.CreateDBParameters(2, out whereValues);

                            // Filter values come from the incoming row, brand then ID, matching
                            // the order of the ? markers.
                            whereValues[0].Value = dataRow["m_brand_id"].ToString();
                            whereValues[1].Value = dataRow["m_materialcolor_id"].ToString();

                            long lngReturn = m_DataSvc.Update("T_Model_MaterialColor",
                                     updateFieldValues, updateFieldvalues, whereValues, ref m_ErrorObj);
                            // An update that touches zero rows counts as a failed row and is
                            // rolled back, and the loop continues.
                            if (lngReturn > 0)
                            {
                                m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                if (!m_ErrorObj.IsOK)
                                {
                                    AllRowsStored = false;
                                    m_DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                            else
                            {
                                AllRowsStored = false;
                                m_DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                    }
                    else
                        AllRowsStored = false;

                }
                blnIsOK = AllRowsStored;
            }
            catch (Exception ex)
            {
                blnIsOK = false;
                // The error is recorded in m_ErrorObj but not written to the log, unlike Add and
                // Save.
                m_DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref m_ErrorObj);
            }

            return blnIsOK;
        }
         #region IMaterialColorService 成员


        /// <summary>
        /// This explicit IService member can only be called through an IService reference; it
        /// forwards to the base class.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }

    
}
