/*
 * Reads and writes a brand's product catalogue entries and their designer links through an
 * IDataAccess, and passes search-engine calls on to a second manager. InitService must run first;
 * it hands its user, brand and data access to the base class and to that second manager, which the
 * three search-engine methods forward to. Each lookup builds a filter with ? placeholders on the
 * brand plus one key column, selects every column of T_ProductCatalog and fills entities with
 * RowToObject. Each write fills parameters, opens a transaction, runs an insert or one or two
 * updates, and commits only when the row count and AErrorObj allow it, cancelling otherwise.
 * Deletion is soft: Remove and RemoveDesigner set m_rec_state instead of deleting rows, and none
 * of the reads filter on it.
 */
using System;
using System.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// Data access for a brand's product catalogue (T_ProductCatalog) and its designer links. Most
    /// reads and writes are scoped to the brand given to InitService. Methods report failure
    /// through AErrorObj and return null or false; caught exceptions are logged and not rethrown.
    /// </summary>
    public class CProductCatalogDBManager : CBaseDBManager, IProductCatalogServiceV2
    {
        /// <summary>
        /// Holds the manager that the three search-engine methods forward to. It is built with the
        /// same user, brand and data access as this manager, so both work on one data access.
        /// </summary>
        protected CSearchEngineDBManager m_SearchEngineServ;

        /// <summary>
        /// The constructor sets up nothing beyond the base, so the manager is not usable until
        /// InitService is called.
        /// </summary>
        public CProductCatalogDBManager() : base() { }

        /// <summary>
        /// Must run before any other method. The search-engine manager is created here on the same
        /// data access, so the search-engine methods throw a null reference until this has run.
        /// </summary>
        public override void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess)
        {
            // The base call comes first, and the search-engine manager then gets the same three
            // arguments, so both managers share one brand and one data access.
            base.InitService(AUserInfo, ABrandID, ADataAccess);
            // A new search-engine manager is created on every call, so calling InitService again
            // replaces the previous one instead of reusing it.
            m_SearchEngineServ = new CSearchEngineDBManager();
            // Both InitService overloads of the search-engine manager are called: first with the
            // data access alone, then with user, brand and data access.
            m_SearchEngineServ.InitService(ADataAccess);
            m_SearchEngineServ.InitService(AUserInfo, ABrandID, ADataAccess);
        }
        /// <summary>
        /// Returns every T_ProductCatalog row of the service brand as entities, in the order Select
        /// returns them. No sort is requested, so callers that need m_index order must sort the
        /// array themselves.
        /// </summary>
        public virtual CProductCatalogEntity[] Load(ref IErrorMsg AErrorObj)
        {
            // Only the positive-count path creates an array. The no-rows path and the catch both
            // leave the result null.
            CProductCatalogEntity[] result = null;
            try
            {
                // d is the same object as DataSvc and is disposed when the block ends; the body
                // works through DataSvc.
                using (IDataAccess d = DataSvc)
                {
                    #region
                    // m_rec_state is not filtered, so entries marked deleted by Remove are loaded
                    // as well.
                    string _filter = "(m_brand_id = ?)";
                    CCommonOperation.TransactSQLString(ref _filter);
                    IDataParameter[] _parameters = null;
                    // Filter parameters get only a value, with no name or type, so they are
                    // matched to the ? marks by position. Here parameter 0 binds the single brand
                    // placeholder.
                    DataSvc.CreateDBParameters(1, out _parameters);
                    _parameters[0].Value = BrandID;
                    // All columns are selected, and each entity is then filled from the whole row.
                    string _fields = "*";
                    DataTable _table = null;
                    CProductCatalogEntity _productCatalog = null;
                    // Select fills _table and returns a record count, and AErrorObj is handed
                    // through. A count of zero or less goes to the else branch, which logs
                    // whatever AErrorObj then holds.
                    long _recCount = DataSvc.Select("T_ProductCatalog", _fields, _filter, out _table, _parameters, ref AErrorObj);
                    // When the brand has no rows the result is null, not an empty array, and the
                    // zero-record outcome is logged like an error. Callers must check for null.
                    if (_recCount > 0)
                    {
                        // The array is sized from the rows actually loaded, not from _recCount.
                        result = new CProductCatalogEntity[_table.Rows.Count];
                        DataRow _row = null;
                        // For a brand with three rows, the loop fills result[0], result[1] and
                        // result[2] in table order, one new entity per row.
                        for (int i = 0; i < _table.Rows.Count; i++)
                        {
                            _row = _table.Rows[i];
                            _productCatalog = new CProductCatalogEntity();
                            _productCatalog.RowToObject(_row);

                            result[i] = _productCatalog;
                        }
                    }
                    else
                    {
                        result = null;
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                    }
                    #endregion
                }
            }
            catch (Exception _exp)
            {

                result = null;
                // The exception becomes Error_SysException on AErrorObj and is logged. The method
                // returns null instead of throwing.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Looks up one catalogue entry of the service brand by m_catalog_id. It returns null when
        /// nothing matches or when an exception is caught, and leaves AErrorObj as Select or the
        /// catch set it.
        /// </summary>
        public virtual CProductCatalogEntity QueryCatalogByID(string AID, ref IErrorMsg AErrorObj)
        {
            CProductCatalogEntity result = null;
            try
            {
                // A null id is bound as an empty string instead of null.
                if (AID == null)
                {
                    AID = string.Empty;
                }
                using (IDataAccess d = DataSvc)
                {
                    #region
                    // Entries marked deleted (m_rec_state 1) still match this filter.
                    string _filter = "(m_brand_id = ?) and (m_catalog_id = ?)";
                    CCommonOperation.TransactSQLString(ref _filter);
                    IDataParameter[] _parameters = null;
                    DataSvc.CreateDBParameters(2, out _parameters);
                    // The parameter order must follow the placeholder order in _filter: parameter
                    // 0 is the brand, parameter 1 is the catalogue id.
                    _parameters[0].Value = m_BrandID;
                    _parameters[1].Value = AID;
                    string _fields = "*";
                    DataTable _table = null;
                    long _recCount = DataSvc.Select("T_ProductCatalog", _fields, _filter, out _table, _parameters, ref AErrorObj);
                    // Only a count above zero reads the table. A count of zero or less returns
                    // null and logs AErrorObj, the same way an empty brand does in Load.
                    if (_recCount > 0)
                    {
                        // If several rows share the id, only the first is returned.
                        if (_table.Rows.Count > 0)
                        {
                            DataRow _row = _table.Rows[0];
                            result = new CProductCatalogEntity();
                            // The entity is created only after a row is found, so a miss never
                            // yields a half-filled entity.
                            result.RowToObject(_row);
                        }
                    }
                    else
                    {
                        result = null;
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                    }
                    #endregion
                }
            }
            catch (Exception _exp)
            {
                result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Uses the same lookup pattern as QueryCatalogByID, but matches on m_code, with the brand
        /// taken from m_BrandID.
        /// </summary>
        public virtual CProductCatalogEntity QueryCatalogByCode(string ACode, ref IErrorMsg AErrorObj)
        {
            CProductCatalogEntity result = null;
            try
            {
                #region
                using (IDataAccess d = DataSvc)
                {
                    // If several rows of the brand share a code, the method returns only the first
                    // row Select gives back.
                    string _filter = "(m_brand_id = ?) and (m_code = ?)";
                    CCommonOperation.TransactSQLString(ref _filter);
                    IDataParameter[] _parameters = null;
                    DataSvc.CreateDBParameters(2, out _parameters);
                    _parameters[0].Value = m_BrandID;
                    // Unlike the id and key lookups, the code is bound as given, null included.
                    _parameters[1].Value = ACode;
                    string _fields = "*";
                    DataTable _table = null;

                    long _recCount = DataSvc.Select("T_ProductCatalog", _fields, _filter, out _table, _parameters, ref AErrorObj);
                    if (_recCount > 0)
                    {
                        if (_table.Rows.Count > 0)
                        {
                            DataRow _row = _table.Rows[0];
                            result = new CProductCatalogEntity();
                            result.RowToObject(_row);
                        }
                    }
                    else
                    {
                        result = null;
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                    }
                }
                #endregion
            }
            catch (Exception _exp)
            {
                result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Finds an entry of the service brand by m_key. Unlike the id and code lookups, it checks
        /// the table for null before reading its rows.
        /// </summary>
        public virtual CProductCatalogEntity QueryCatalogByKey(string Akey, ref IErrorMsg AErrorObj)
        {
            CProductCatalogEntity result = null;
            try
            {
                #region
                // A null key is bound as an empty string instead of null.
                if (Akey == null)
                {
                    Akey = string.Empty;
                }
                using (IDataAccess d = DataSvc)
                {
                    string _filter = "(m_brand_id = ?) and (m_key = ?)";
                    CCommonOperation.TransactSQLString(ref _filter);
                    IDataParameter[] _parameters = null;
                    DataSvc.CreateDBParameters(2, out _parameters);
                    _parameters[0].Value = m_BrandID;
                    _parameters[1].Value = Akey;
                    string _fields = "*";
                    DataTable _table = null;

                    long _recCount = DataSvc.Select("T_ProductCatalog", _fields, _filter, out _table, _parameters, ref AErrorObj);
                    if (_recCount > 0)
                    {
                        if (_table != null && _table.Rows.Count > 0)
                        {
                            DataRow _row = _table.Rows[0];
                            result = new CProductCatalogEntity();
                            result.RowToObject(_row);
                        }
                        else
                        {
                            // A positive count without a usable table returns null, but unlike the
                            // zero-count branch it writes no log entry.
                            result = null;
                        }
                    }
                    else
                    {
                        result = null;
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                    }
                }
                #endregion
            }
            catch (Exception _exp)
            {
                result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Inserts a new entry for the service brand in its own transaction, with a newly made
        /// catalogue id and m_rec_state 0. It returns true only after the commit reports OK.
        /// AProductCatalog is passed by ref, but only its CatalogID property is written; the
        /// caller's reference is never replaced.
        /// </summary>
        public virtual bool Add(ref CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            try
            {
                using (IDataAccess d = DataSvc)
                {
                    #region
                    // The new id is written onto the caller's entity before anything is inserted.
                    // It stays set even when the insert fails or is rolled back, so check the
                    // return value, not CatalogID, to know whether the row exists.
                    AProductCatalog.CatalogID = DataSvc.MakeSequence(BrandConfigSequenceDefine.ProductCatalogID, "", 6, DBFieldDataType.AnsiString);

                    IDataParameter[] _parameters = null;
                    // _parameter is a working reference, pointed at each slot of _parameters in
                    // turn while that slot is filled.
                    IDataParameter _parameter = null;
                    // The count must equal the number of parameters filled below. Each parameter
                    // is named after its column in T_ProductCatalog.
                    DataSvc.CreateDBParameters(16, out _parameters);
                    _parameter = _parameters[0];
                    _parameter.ParameterName = "m_brand_id";
                    _parameter.DbType = DbType.String;
                    // The row's brand is always the service BrandID, not a value taken from the
                    // entity.
                    _parameter.Value = BrandID;

                    _parameter = _parameters[1];
                    _parameter.ParameterName = "m_catalog_id";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.CatalogID;

                    _parameter = _parameters[2];
                    _parameter.ParameterName = "m_code";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Code;

                    _parameter = _parameters[3];
                    _parameter.ParameterName = "m_name";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Name;

                    _parameter = _parameters[4];
                    _parameter.ParameterName = "m_key";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Key;

                    _parameter = _parameters[5];
                    _parameter.ParameterName = "m_isshortcut";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.IsShortcut;

                    _parameter = _parameters[6];
                    _parameter.ParameterName = "m_catalog_path";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.CatalogPath;

                    _parameter = _parameters[7];
                    _parameter.ParameterName = "m_remark";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Remark;

                    _parameter = _parameters[8];
                    // New rows start with m_rec_state 0; Remove sets it to 1 instead of deleting
                    // the row.
                    _parameter.ParameterName = "m_rec_state";
                    _parameter.DbType = DbType.Int16;
                    _parameter.Value = CBaseEntity.RecStatusNormal;

                    _parameter = _parameters[9];
                    _parameter.ParameterName = "m_index";
                    _parameter.DbType = DbType.Int32;
                    _parameter.Value = AProductCatalog.Index;

                    _parameter = _parameters[10];
                    _parameter.ParameterName = "m_visible";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.Visible;

                    _parameter = _parameters[11];
                    _parameter.ParameterName = "m_shortcut_sort";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.ShorcutSort;

                    _parameter = _parameters[12];
                    _parameter.ParameterName = "m_from_ground";
                    _parameter.DbType = DbType.Double;
                    _parameter.Value = AProductCatalog.FromGround;

                    _parameter = _parameters[13];
                    _parameter.ParameterName = "m_is_top_to_ground";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.IsTopToGround;

                    _parameter = _parameters[14];
                    _parameter.ParameterName = "m_has_desktop";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.HasDesktop;

                    _parameter = _parameters[15];
                    _parameter.ParameterName = "m_has_plinth";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.HasPlinth;

                    // If the transaction cannot be started, the method returns false without
                    // touching the table.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // A count above zero means the row was inserted. Zero or less cancels the
                        // transaction.
                        long _recCount = DataSvc.Insert("T_ProductCatalog", _parameters, ref AErrorObj);
                        if (_recCount > 0)
                        {
                            // A failed commit cancels the transaction and returns false.
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                // True is set only after the commit reports OK, so a true result
                                // means the insert was committed.
                                result = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            // A failed insert is not logged here; in this method only the catch
                            // writes a log entry.
                            DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                        }
                    }
                    else
                    {
                        // A failed BeginTrans leaves AErrorObj as BeginTrans set it, and nothing
                        // is logged on this path.
                        result = false;
                    }
                    #endregion
                }
            }
            catch (Exception _exp)
            {
                // Any exception cancels the open transaction and is recorded as Error_SysException
                // on AErrorObj, then logged. The method returns false instead of throwing.
                DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Soft-deletes one entry of the service brand together with its search-engine rows, both
        /// matched by AProductCatalog.CatalogID. CatalogID is the only member read from the entity.
        /// </summary>
        public virtual bool Remove(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            try
            {
                #region
                using (IDataAccess d = DataSvc)
                {
                    // The same filter text is used for both tables, so
                    // T_ProductCatalog_SearchEngine must have m_brand_id and m_catalog_id columns
                    // as well.
                    string _filter = "(m_brand_id = ?) and (m_catalog_id = ?)";
                    IDataParameter[] _parametersValue = null;
                    IDataParameter[] _parametersFilter = null;
                    // Value parameters get a column name and a type because they form the list of
                    // columns to set. Filter parameters get only values, which are bound to the ?
                    // marks in order.
                    DataSvc.CreateDBParameters(1, out _parametersValue);
                    _parametersValue[0].ParameterName = "m_rec_state";
                    _parametersValue[0].DbType = DbType.Int16;
                    _parametersValue[0].Value = CBaseEntity.RecStatusDelete;
                    DataSvc.CreateDBParameters(2, out _parametersFilter);
                    _parametersFilter[0].Value = m_BrandID;
                    _parametersFilter[1].Value = AProductCatalog.CatalogID;

                    // Both updates run in one transaction, so the entry and its search-engine rows
                    // are marked deleted together or not at all.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // Soft delete, step one: the entry's search-engine rows get m_rec_state 1.
                        // A count of zero is accepted because an entry may have no search engines;
                        // only a negative count aborts.
                        long _recCount = DataSvc.Update("T_ProductCatalog_SearchEngine", _filter, _parametersValue, _parametersFilter, ref AErrorObj);
                        if (_recCount >= 0)
                        {
                            // Fresh parameter arrays with the same values are built for the second
                            // update instead of reusing the arrays from the first one.
                            DataSvc.CreateDBParameters(1, out _parametersValue);
                            _parametersValue[0].ParameterName = "m_rec_state";
                            _parametersValue[0].DbType = DbType.Int16;
                            _parametersValue[0].Value = CBaseEntity.RecStatusDelete;

                            DataSvc.CreateDBParameters(2, out _parametersFilter);
                            _parametersFilter[0].Value = m_BrandID;
                            _parametersFilter[1].Value = AProductCatalog.CatalogID;
                            // Step two marks the catalogue row itself. It must match at least one
                            // row. Otherwise the whole transaction is cancelled, which also undoes
                            // the search-engine marks from step one.
                            _recCount = DataSvc.Update("T_ProductCatalog", _filter, _parametersValue, _parametersFilter, ref AErrorObj);
                            if (_recCount > 0)
                            {
                                DataSvc.CommitAndReserveService(ref AErrorObj);
                                if (AErrorObj.IsOK)
                                {
                                    result = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref AErrorObj);
                                    result = false;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                ;
                #endregion
            }
            catch (Exception _exp)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Overwrites the thirteen editable columns of one entry, found by the service brand and
        /// the entity's CatalogID. It returns true only when a row matched and the commit
        /// succeeded.
        /// </summary>
        public virtual bool Save(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            try
            {
                #region
                using (IDataAccess d = DataSvc)
                {
                    string _filter = "(m_brand_id = ?) and (m_catalog_id = ?)";
                    IDataParameter[] _parametersValue = null;
                    IDataParameter[] _parametersFilter = null;
                    IDataParameter _parameter = null;
                    // Brand, id and m_rec_state are not in the value list, so Save never changes
                    // them and cannot undelete a removed entry. The filter ignores m_rec_state, so
                    // an entry marked deleted can still be edited.
                    DataSvc.CreateDBParameters(13, out _parametersValue);
                    _parameter = _parametersValue[0];
                    _parameter.ParameterName = "m_code";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Code;

                    _parameter = _parametersValue[1];
                    _parameter.ParameterName = "m_name";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Name;

                    _parameter = _parametersValue[2];
                    _parameter.ParameterName = "m_key";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Key;

                    _parameter = _parametersValue[3];
                    _parameter.ParameterName = "m_isshortcut";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.IsShortcut;

                    _parameter = _parametersValue[4];
                    _parameter.ParameterName = "m_catalog_path";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.CatalogPath;

                    _parameter = _parametersValue[5];
                    _parameter.ParameterName = "m_remark";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.Remark;

                    _parameter = _parametersValue[6];
                    _parameter.ParameterName = "m_index";
                    _parameter.DbType = DbType.Int32;
                    _parameter.Value = AProductCatalog.Index;

                    _parameter = _parametersValue[7];
                    _parameter.ParameterName = "m_visible";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.Visible;

                    _parameter = _parametersValue[8];
                    _parameter.ParameterName = "m_shortcut_sort";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = AProductCatalog.ShorcutSort;

                    _parameter = _parametersValue[9];
                    _parameter.ParameterName = "m_from_ground";
                    _parameter.DbType = DbType.Double;
                    _parameter.Value = AProductCatalog.FromGround;

                    _parameter = _parametersValue[10];
                    _parameter.ParameterName = "m_is_top_to_ground";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.IsTopToGround;

                    _parameter = _parametersValue[11];
                    _parameter.ParameterName = "m_has_desktop";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.HasDesktop;

                    _parameter = _parametersValue[12];
                    _parameter.ParameterName = "m_has_plinth";
                    _parameter.DbType = DbType.Boolean;
                    _parameter.Value = AProductCatalog.HasPlinth;

                    DataSvc.CreateDBParameters(2, out _parametersFilter);
                    _parametersFilter[0].Value = m_BrandID;
                    // CatalogID must already be set, for example by Add. An entity carrying an id
                    // from another brand matches nothing, because the brand comes from the
                    // service.
                    _parametersFilter[1].Value = AProductCatalog.CatalogID;

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long _recCount = DataSvc.Update("T_ProductCatalog", _filter, _parametersValue, _parametersFilter, ref AErrorObj);
                        // No matching row means no such entry for this brand. The transaction is
                        // cancelled and false is returned.
                        if (_recCount > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                result = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            // Nothing is logged on this path; in this method only the catch writes
                            // to the log.
                            DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                #endregion
            }
            catch (Exception _exp)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Links a designer to a catalogue entry by inserting one T_ProductCatalog_Designer row
        /// holding the designer's order and m_rec_state 0. ACatalogID is not checked against
        /// T_ProductCatalog; the row is inserted with whatever value it holds.
        /// </summary>
        public virtual bool AddDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            try
            {
                #region
                using (IDataAccess d = DataSvc)
                {
                    IDataParameter[] _parameters = null;
                    IDataParameter _parameter = null;
                    DataSvc.CreateDBParameters(5, out _parameters);
                    _parameter = _parameters[0];
                    _parameter.ParameterName = "m_brand_id";
                    _parameter.DbType = DbType.String;
                    // The link row's brand comes from the designer entity, not from the service's
                    // BrandID.
                    _parameter.Value = AProductDesigner.BrandID;

                    _parameter = _parameters[1];
                    _parameter.ParameterName = "m_catalog_id";
                    _parameter.DbType = DbType.String;
                    _parameter.Value = ACatalogID;

                    _parameter = _parameters[2];
                    _parameter.ParameterName = "m_designer_id";
                    _parameter.DbType = DbType.String;
                    // Apart from BrandID above, only DesignerID and Order are read from the
                    // designer entity.
                    _parameter.Value = AProductDesigner.DesignerID;

                    _parameter = _parameters[3];
                    _parameter.ParameterName = "m_order";
                    _parameter.DbType = DbType.Int32;
                    // m_order is the only column that SaveDesigner later changes on this link.
                    _parameter.Value = AProductDesigner.Order;

                    _parameter = _parameters[4];
                    _parameter.ParameterName = "m_rec_state";
                    _parameter.DbType = DbType.Int16;
                    // New links start as not deleted, like the new catalogue rows written by Add.
                    _parameter.Value = CBaseEntity.RecStatusNormal;
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        #region
                        // Commit and rollback follow the same pattern as Add: no inserted row or a
                        // failed commit cancels the transaction.
                        long _recCount = DataSvc.Insert("T_ProductCatalog_Designer", _parameters, ref AErrorObj);
                        if (_recCount > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                result = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                        }
                        #endregion
                    }
                    else
                    {
                        result = false;
                    }
                }
                #endregion
            }
            catch (Exception _exp)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Updates m_order of an existing designer link. It returns false when no link matches the
        /// brand, catalogue and designer.
        /// </summary>
        public virtual bool SaveDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            try
            {
                #region
                using (IDataAccess d = DataSvc)
                {
                    // Only m_order is changed. The link is found by brand, catalogue and designer,
                    // with the brand taken from the designer entity.
                    string _filter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)", "m_brand_id", "m_catalog_id", "m_designer_id");
                    IDataParameter[] _parametersFilter = null;
                    IDataParameter[] _parametersValue = null;
                    IDataParameter _parameter = null;

                    DataSvc.CreateDBParameters(3, out _parametersFilter);
                    // The filter values follow the placeholder order in _filter: brand, then
                    // catalogue, then designer.
                    _parametersFilter[0].Value = AProductDesigner.BrandID;
                    _parametersFilter[1].Value = ACatalogID;
                    _parametersFilter[2].Value = AProductDesigner.DesignerID;

                    DataSvc.CreateDBParameters(1, out _parametersValue);
                    _parameter = _parametersValue[0];
                    _parameter.ParameterName = "m_order";
                    _parameter.DbType = DbType.Int32;
                    _parameter.Value = AProductDesigner.Order;
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // This Update call is given no error object, so the returned count is the
                        // only failure signal here. A count of zero or less cancels the
                        // transaction.
                        long _recCount = DataSvc.Update("T_ProductCatalog_Designer", _filter, _parametersValue, _parametersFilter);
                        if (_recCount > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                result = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                    #endregion
                }
            }
            catch (Exception _exp)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Soft-deletes the link identified by ACatalogID and the designer's DesignerID. DesignerID
        /// is the only member read from AProductDesigner.
        /// </summary>
        public virtual bool RemoveDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            try
            {
                #region
                using (IDataAccess d = DataSvc)
                {
                    string _filter = "(m_brand_id = ?) and (m_catalog_id = ?) and (m_designer_id = ?)";
                    CCommonOperation.TransactSQLString(ref _filter);
                    IDataParameter[] _parametersValue = null;
                    IDataParameter[] _parametersFilter = null;
                    DataSvc.CreateDBParameters(1, out _parametersValue);
                    // Marks the link as deleted by setting m_rec_state to 1; the row stays in
                    // T_ProductCatalog_Designer.
                    _parametersValue[0].ParameterName = "m_rec_state";
                    _parametersValue[0].DbType = DbType.String;
                    _parametersValue[0].Value = CBaseEntity.RecStatusDelete;
                    DataSvc.CreateDBParameters(3, out _parametersFilter);
                    // The brand here is the service brand, while AddDesigner and SaveDesigner take
                    // it from the designer entity. The two must agree for this filter to hit a
                    // link added there.
                    _parametersFilter[0].Value = BrandID;
                    _parametersFilter[1].Value = ACatalogID;
                    _parametersFilter[2].Value = AProductDesigner.DesignerID;
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long _recCount = DataSvc.Update("T_ProductCatalog_Designer", _filter, _parametersValue, _parametersFilter, ref AErrorObj);
                        // Zero matched rows still commits and returns true, so removing a link
                        // that does not exist counts as success.
                        if (_recCount >= 0)
                        {
                            // Because a commit also happens on zero matches, calling this again
                            // for the same link returns true again.
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                result = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                #endregion
            }
            catch (Exception _exp)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return result;
        }
        /// <summary>
        /// Delegates to the search-engine manager created in InitService.
        /// </summary>
        public virtual bool AddSearchEngine(CSearchEngineDefineEntity ASearchEngineDefine, ref IErrorMsg AErrorObj)
        {
            // Returns whatever the search-engine manager's Add returns. AErrorObj is passed by
            // ref, so any error set there reaches the caller.
            return m_SearchEngineServ.Add(ASearchEngineDefine, ref AErrorObj);
        }
        public virtual bool RemoveSearchEngine(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            // The result and any error come straight from the search-engine manager's Remove; what
            // it marks or deletes is decided there.
            return m_SearchEngineServ.Remove(ASearchEngine, ref AErrorObj);
        }
        public virtual bool SaveSearchEngine(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            // Passes the entity and AErrorObj through unchanged, so the search-engine manager
            // decides which rows are updated.
            return m_SearchEngineServ.Save(ASearchEngine, ref AErrorObj);
        }

        /// <summary>
        /// Checks any brand id passed in, not only the service brand, for at least one catalogue
        /// row. Entries marked deleted still count because the filter ignores m_rec_state.
        /// </summary>
        public bool IsHasBrand(string ABrandID)
        {
            bool _result = false;
            // Uses its own error object rather than one from the caller, so failures are only
            // logged. The caller gets false both for an error and for a brand with no entries.
            IErrorMsg _errorObj = base.GetErrorObj(ref m_ErrorObj);
            try
            {
                using (IDataAccess d = DataSvc)
                {
                    #region
                    //Filter
                    string _filter = "(m_brand_id = ?)";
                    CCommonOperation.TransactSQLString(ref _filter);
                    IDataParameter[] _parameters = null;
                    DataSvc.CreateDBParameters(1, out _parameters);
                    _parameters[0].Value = ABrandID;

                    string _fields = "*";

                    //Table
                    System.Data.DataTable _table = null;

                    // The whole row set for the brand is loaded; only whether it has rows is used.
                    long _recCount = DataSvc.Select("T_ProductCatalog", _fields, _filter, out _table, _parameters, ref _errorObj);
                    if (_recCount > 0)
                    {
                        if (_table != null)
                        {
                            // With a positive count the answer comes from the table's row count,
                            // not from _recCount, so a positive count with an empty table still
                            // gives false.
                            _result = (_table.Rows.Count > 0);
                        }
                    }
                    else
                    {
                        // A brand with no rows is logged through _errorObj here, the same way Load
                        // logs an empty result through AErrorObj.
                        m_ErrorManager.WriteErrorLog(ref _errorObj, m_IsOutputLog);
                    }
                }
                #endregion
            }
            catch (Exception _exp)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", _exp.Message, _exp, ref _errorObj);
                m_ErrorManager.WriteErrorLog(ref _errorObj, m_IsOutputLog);
            }
            return _result;
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base class.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }
    }
    
}
