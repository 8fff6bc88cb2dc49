/*
 * Reads and writes part-type shape definitions and their parameter definitions in two tables,
 * T_PartDefine_ShapeDefine and T_PartDefine_ShapeDefine_ParamDefine, and every statement either
 * filters on or stores a brand id. Each public write builds its parameters, opens a transaction,
 * runs its insert or update, commits only when at least one row was affected, and otherwise
 * cancels. Results come back as a Boolean or an entity array, and errors are reported through the
 * ref IErrorMsg passed in. Deletes are soft: they set m_rec_state to the delete status. The two
 * DataTable sync methods share m_DataSvc and m_ErrorObj, use one transaction per row, and call a
 * private existence check to choose between insert and update.
 */
using System;
using System.Data;
using System.Linq;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 零件类型的形像类型配置业务数据库访问类
    /// </summary>
    public class CPartShapeDBManager : CBaseDBManager,
                                Albelia.PartPlatform.Common.Interfaces.IPartShapeDefineService, IService
    {
        #region 形象类型

        #region 形象类型新增修改

        /// <summary>
        /// 增加零件类型的形像类型配置信息
        /// </summary>
        /// <param name="AShapeEntity">形像类型实体</param>
        /// <param name="AErrorObj">错误接口对象</param>
        /// <returns>操作结果返回（成功/失败）</returns>
        public Boolean AddShapeDefine(
            ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj)
        {
            // Starts false, so any path that does not reach a successful commit returns false,
            // including a BeginTrans that reports an error.
            Boolean _IsOk = false;
            try
            {
                // The data access object taken from DataSvc is disposed when this block ends,
                // whether the insert succeeds, fails or throws.
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams = null;
                    // Eleven parameters are created, one per column written below, so the indexes
                    // used run from 0 to 10 and must stay within that count.
                    _DataSvc.CreateDBParameters(11, out _DataParams);
                    IDataParameter _DBParam = null;
                    // The new id is drawn from the shape-define sequence and stored into the
                    // caller's entity through the ref parameter before the transaction opens, so
                    // the caller holds the id even when the insert later affects no rows or is
                    // cancelled.
                    AShapeEntity.ID = _DataSvc.MakeSequence((Int32)DBSequenceEnum.SH.T_PARTDEFINE_SHAPEDEFINE, "",
                                                            CBaseEntity.DefaultLenght, DBFieldDataType.Character);

                    // Insert parameters carry column names, so each value is matched to its column
                    // by ParameterName and the array order does not have to follow the table
                    // layout; the brand comes from this manager's BrandID, not from the entity.
                    _DBParam = _DataParams[0];
                    _DBParam.ParameterName = "m_brand_id";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = BrandID;

                    _DBParam = _DataParams[1];
                    _DBParam.ParameterName = "m_partdefine_id";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AShapeEntity.PartDefineID;

                    _DBParam = _DataParams[2];
                    _DBParam.ParameterName = "m_shape_id";
                    _DBParam.DbType = System.Data.DbType.String;
                    // The id generated above becomes m_shape_id, the key that the remove and save
                    // methods later match on together with the brand.
                    _DBParam.Value = AShapeEntity.ID;

                    _DBParam = _DataParams[3];
                    _DBParam.ParameterName = "m_name";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AShapeEntity.Name;

                    _DBParam = _DataParams[4];
                    _DBParam.ParameterName = "m_program_name";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AShapeEntity.ProgramName;

                    _DBParam = _DataParams[5];
                    _DBParam.ParameterName = "m_plugin_id";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AShapeEntity.PluginID;

                    _DBParam = _DataParams[6];
                    _DBParam.ParameterName = "m_description";
                    _DBParam.DbType = System.Data.DbType.String;
                    // The entity's ProgramDescription fills the m_description column.
                    _DBParam.Value = AShapeEntity.ProgramDescription;

                    _DBParam = _DataParams[7];
                    _DBParam.ParameterName = "m_remark";
                    _DBParam.DbType = System.Data.DbType.String;
                    // ShapeRemark fills m_remark, which SaveShapeDefine also rewrites.
                    _DBParam.Value = AShapeEntity.ShapeRemark;

                    _DBParam = _DataParams[8];
                    _DBParam.ParameterName = "m_displayname";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AShapeEntity.DisplayName;

                    _DBParam = _DataParams[9];
                    _DBParam.ParameterName = "m_ispath";
                    _DBParam.DbType = System.Data.DbType.Boolean;
                    // Stored as a Boolean column, the only non-string, non-state value in this
                    // insert.
                    _DBParam.Value = AShapeEntity.IsPath;

                    _DBParam = _DataParams[10];
                    _DBParam.ParameterName = "m_rec_state";
                    _DBParam.DbType = System.Data.DbType.Int16;
                    // Every new row starts in the normal record state; the remove methods later
                    // change only this column, to the delete state.
                    _DBParam.Value = (Int16)CBaseEntity.RecStatusNormal;


                    // The transaction opens only after all eleven parameters are filled; when
                    // BeginTrans reports an error the method returns false without calling
                    // CancelTrans.
                    _DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // Insert returns the affected row count, and zero is treated as a failure
                        // that cancels the transaction.
                        Int64 _OperatedRecordCount = _DataSvc.Insert("T_PartDefine_ShapeDefine", _DataParams, ref AErrorObj);
                        if (_OperatedRecordCount > 0)
                        {
                            // CommitAndReserveService reports its outcome in AErrorObj; an error
                            // there leads to CancelTrans and a false result instead of success.
                            _DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                _IsOk = true;
                            }
                            else
                            {
                                _DataSvc.CancelTrans(ref AErrorObj);
                                _IsOk = false;
                            }
                        }
                        else
                        {
                            _DataSvc.CancelTrans(ref AErrorObj);
                            _IsOk = false;
                        }
                    }
                    else
                    {
                        _IsOk = false;
                    }
                }
            }
            catch (Exception e)
            {
                // On any exception the transaction is cancelled through DataSvc, the exception
                // message is recorded in AErrorObj under the Error_SysException key, and the log
                // is written according to IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                _IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            // The caller reads true only after a committed insert; for every other outcome it
            // reads AErrorObj for the reason.
            return _IsOk;

        }

        /// <summary>
        /// 加载零件类型的形像类型配置信息
        /// </summary>
        /// <param name="APartDefineID">零件类型标识号</param>
        /// <param name="AErrorObj">输入的错误信息对象</param>
        /// <returns>零件类型的形像类型配置信息列表</returns> 
        public CPartShapeDefineEntity[] LoadShapeDefines(string APartDefineID, ref IErrorMsg AErrorObj)
        {
            // Stays null when no rows match or an exception occurs, so callers receive null rather
            // than an empty array for an empty result.
            CPartShapeDefineEntity[] _ShapeEntityList = null;

            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams = null;
                    // The two ? placeholders are filled by position from _DataParams, so the
                    // values below must follow the same order: brand first, then the part-define
                    // id.
                    string _CondStr = "(m_brand_id = ?) and (m_partdefine_id = ?)";
                    // The condition passes through TransactSQLString before use, and each
                    // condition string in this class goes through the same call.
                    CCommonOperation.TransactSQLString(ref _CondStr);
                    // The condition parameters get only values and no names, since they are bound
                    // to the placeholders by position.
                    _DataSvc.CreateDBParameters(2, out _DataParams);
                    _DataParams[0].Value = m_BrandID;
                    _DataParams[1].Value = APartDefineID;

                    String _FieldStr = "*";
                    DataTable _PartShapeTable = null;
                    // All columns are read, and Select returns the record count used below as well
                    // as the filled table through the out parameter.
                    Int64 _RecordsAffected = _DataSvc.Select("T_PartDefine_ShapeDefine", _FieldStr,
                                                  _CondStr, out _PartShapeTable, _DataParams, ref AErrorObj);
                    // Only a positive count builds an array; for example, three matching rows give
                    // an array of three entities in table order.
                    if (_RecordsAffected > 0)
                    {
                        DataRow _PartShapeDataRow = null;
                        _ShapeEntityList = new CPartShapeDefineEntity[_PartShapeTable.Rows.Count];
                        CPartShapeDefineEntity _PartShapeEntity = null;
                        for (Int32 i = 0; i < _PartShapeTable.Rows.Count; i++)
                        {
                            _PartShapeDataRow = _PartShapeTable.Rows[i];
                            // Each row is turned into an entity by the entity's DataRow
                            // constructor, so column-to-property mapping lives there, not here.
                            _PartShapeEntity = new CPartShapeDefineEntity(_PartShapeDataRow);
                            _ShapeEntityList[i] = _PartShapeEntity;
                        }
                    }
                    else
                    {
                        _ShapeEntityList = null;
                        // An empty result is logged with whatever AErrorObj currently holds, even
                        // though no exception occurred.
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception also yields null, with the message recorded in AErrorObj and
                // logged.
                _ShapeEntityList = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            return _ShapeEntityList;
        }

        /// <summary>
        /// 删除零件类型的形像类型配置信息
        /// </summary>
        /// <param name="AShapeEntity">形像类型实体</param>
        /// <param name="AErrorObj">错误接口对象</param>
        /// <returns>操作结果返回（成功/失败）</returns>
        public Boolean RemoveShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj)
        {
            Boolean _IsOk = false;
            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    // Two arrays are needed because Update takes the columns to write and the
                    // condition values separately.
                    IDataParameter[] _DataParams = null;
                    IDataParameter[] _DataParams2 = null;
                    IDataParameter _DBParam = null;

                    // The transaction opens before any parameter is built, and both updates below
                    // run inside it, so they are committed or cancelled together.
                    _DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // The same brand-and-shape condition is applied to both tables, since the
                        // parameter table also carries m_shape_id.
                        String _CondStr = "(m_brand_id = ?) and (m_shape_id = ?)";
                        CCommonOperation.TransactSQLString(ref _CondStr);

                        // The single named parameter is the only column written: m_rec_state set
                        // to the delete status, which makes this a soft delete.
                        _DataSvc.CreateDBParameters(1, out _DataParams);
                        _DBParam = _DataParams[0];
                        _DBParam.ParameterName = "m_rec_state";
                        _DBParam.DbType = System.Data.DbType.Int16;
                        _DBParam.Value = (Int16)CBaseEntity.RecStatusDelete;

                        // Condition values are brand then shape id, in placeholder order.
                        _DataSvc.CreateDBParameters(2, out _DataParams2);
                        _DataParams2[0].Value = m_BrandID;
                        _DataParams2[1].Value = AShapeEntity.ID;

                        // Parameter definitions of the shape are marked deleted first; only when
                        // this update touches at least one row is the shape row marked too. For
                        // example, a shape with two parameter rows updates two rows here, then one
                        // shape row, then commits. When this update touches no rows, the shape row
                        // is left unchanged and the method returns false.
                        Int64 _OperatedRecordCount = _DataSvc.Update("T_PartDefine_ShapeDefine_ParamDefine", _CondStr,
                                                                     _DataParams, _DataParams2, ref AErrorObj);
                        if (_OperatedRecordCount > 0)
                        {
                            _OperatedRecordCount = _DataSvc.Update("T_PartDefine_ShapeDefine", _CondStr,
                                _DataParams, _DataParams2, ref AErrorObj);
                            if (_OperatedRecordCount > 0)
                            {
                                // Commits both updates at once.
                                _DataSvc.CommitAndReserveService(ref AErrorObj);
                                // The result follows the commit's reported status directly.
                                _IsOk = AErrorObj.IsOK;
                            }
                        }
                        // One cancel covers every failure inside the transaction: either update
                        // affecting no rows or the commit reporting an error.
                        if (!_IsOk)
                        {
                            _DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception cancels through DataSvc, records the message in AErrorObj and
                // writes the log according to IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                _IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            // True only after both tables were updated and committed.
            return _IsOk;
        }

        /// <summary>
        /// 保存零件类型的形像类型配置信息
        /// </summary>
        /// <param name="AShapeEntity">形像类型实体</param>
        /// <param name="AErrorObj">错误接口对象</param>
        /// <returns>操作结果返回（成功/失败）</returns>
        public Boolean SaveShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj)
        {
            Boolean _IsOk = false;
            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams1 = null;
                    IDataParameter[] _DataParams2 = null;
                    IDataParameter _DBParam = null;

                    // As in RemoveShapeDefine, the transaction is opened before the parameters are
                    // built.
                    _DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        String _CondStr = "(m_brand_id = ?) and (m_shape_id = ?)";
                        CCommonOperation.TransactSQLString(ref _CondStr);

                        // Only m_name and m_remark are written; other columns of the shape row,
                        // such as the part-define id, program name and record state, keep their
                        // stored values.
                        _DataSvc.CreateDBParameters(2, out _DataParams1);
                        _DBParam = _DataParams1[0];
                        _DBParam.ParameterName = "m_name";
                        _DBParam.DbType = System.Data.DbType.String;
                        _DBParam.Value = AShapeEntity.Name;
                        _DBParam = _DataParams1[1];
                        _DBParam.ParameterName = "m_remark";
                        _DBParam.DbType = System.Data.DbType.String;
                        _DBParam.Value = AShapeEntity.ShapeRemark;

                        _DataSvc.CreateDBParameters(2, out _DataParams2);
                        _DataParams2[0].Value = m_BrandID;
                        // The row is found by the manager's brand and the entity's ID, so the
                        // entity must already carry the id it received when it was added.
                        _DataParams2[1].Value = AShapeEntity.ID;

                        Int64 _OperatedRecordCount = _DataSvc.Update("T_PartDefine_ShapeDefine", _CondStr,
                                                                     _DataParams1, _DataParams2, ref AErrorObj);

                        // A positive count means a row matched; zero, for example for an id that
                        // was never added for this brand, cancels and returns false.
                        if (_OperatedRecordCount > 0)
                        {
                            _DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                _IsOk = true;
                            }
                            else
                            {
                                // A commit that reports an error is followed by a cancel, and the
                                // method returns false.
                                _DataSvc.CancelTrans(ref AErrorObj);
                                _IsOk = false;
                            }
                        }
                        else
                        {
                            _DataSvc.CancelTrans(ref AErrorObj);
                            _IsOk = false;
                        }
                    }
                    else
                    {
                        _IsOk = false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception cancels, records Error_SysException with the message in AErrorObj
                // and writes the log according to IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                _IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            return _IsOk;
        }

        #endregion

        #region 形象类型参数类型的定义丛代码

        /// <summary>
        /// 加载形像类型的参数类型定义信息
        /// </summary>
        /// <param name="AShapeDefineID">形象ID</param>
        /// <param name="AErrorObj">输入的错误信息对象</param>
        /// <returns>形像类型的参数类型定义信息</returns> 
        public CPluginParamDefineEntity[] LoadShapeParamDefines(string AShapeDefineID, ref IErrorMsg AErrorObj)
        {
            // Stays null for no matching rows or an exception, matching LoadShapeDefines.
            CPluginParamDefineEntity[] _DefineEntityList = null;

            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams = null;
                    // Matches by the manager's brand and the shape id, so all parameter
                    // definitions of one shape are returned.
                    string _CondStr = "(m_brand_id = ?) and (m_shape_id = ?)";
                    CCommonOperation.TransactSQLString(ref _CondStr);
                    // The sort clause is appended after the condition has been processed, so the
                    // returned parameter definitions are ordered by m_displayname ascending.
                    _CondStr += " order by m_displayname asc";
                    _DataSvc.CreateDBParameters(2, out _DataParams);

                    // Values are brand then shape id, in the same order as the two placeholders.
                    _DataParams[0].Value = m_BrandID;
                    _DataParams[1].Value = AShapeDefineID;

                    String _FieldStr = "*";
                    DataTable _PartShapeParamTable = null;
                    // Select fills the table through the out parameter and returns the record
                    // count used below.
                    Int64 _RecordsAffected = _DataSvc.Select("T_PartDefine_ShapeDefine_ParamDefine", _FieldStr,
                                 _CondStr, out _PartShapeParamTable, _DataParams, ref AErrorObj);
                    if (_RecordsAffected > 0)
                    {
                        DataRow _PartShapeParamDataRow = null;
                        // The array is sized from the table's row count, and each row becomes one
                        // CPluginParamDefineEntity by its DataRow constructor.
                        _DefineEntityList = new CPluginParamDefineEntity[_PartShapeParamTable.Rows.Count];
                        CPluginParamDefineEntity _PartShapeParamDefine = null;
                        for (Int32 i = 0; i < _PartShapeParamTable.Rows.Count; i++)
                        {
                            _PartShapeParamDataRow = _PartShapeParamTable.Rows[i];
                            _PartShapeParamDefine = new CPluginParamDefineEntity(_PartShapeParamDataRow);
                            _DefineEntityList[i] = _PartShapeParamDefine;
                        }
                    }
                    else
                    {
                        _DefineEntityList = null;
                        // An empty result is logged with the current contents of AErrorObj.
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
                    }
                }
            }
            catch (Exception e)
            {
                _DefineEntityList = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            // Callers must handle null both for an empty result and for a failure; the two are
            // told apart only through AErrorObj.
            return _DefineEntityList;
        }

        /// <summary>
        /// 增加形像类型的参数类型定义信息
        /// </summary>
        /// <param name="AParamDefineEntity">参数定义实体</param>
        /// <param name="AErrorObj">错误接口对象</param>
        /// <returns>操作结果返回（成功/失败）</returns>
        public Boolean AddShapeParamDefine(ref CPluginParamDefineEntity AParamDefineEntity, ref IErrorMsg AErrorObj)
        {
            Boolean _IsOk = false;
            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams = null;
                    // Eight parameters for eight columns, indexes 0 to 7.
                    _DataSvc.CreateDBParameters(8, out _DataParams);
                    IDataParameter _DBParam = null;

                    // The parameter id comes from its own sequence and is stored into the caller's
                    // entity before the insert, as the shape id is in AddShapeDefine.
                    AParamDefineEntity.ID = _DataSvc.MakeSequence((Int32)DBSequenceEnum.SH.T_PARTDEFINE_SHAPEDEFINE_PARAMDEFINE,
                        "", CBaseEntity.DefaultLenght, DBFieldDataType.Character);

                    _DBParam = _DataParams[0];
                    _DBParam.ParameterName = "m_brand_id";
                    _DBParam.DbType = System.Data.DbType.String;
                    // The brand comes from the manager's BrandID, not from the entity.
                    _DBParam.Value = BrandID;

                    _DBParam = _DataParams[1];
                    _DBParam.ParameterName = "m_shape_id";
                    _DBParam.DbType = System.Data.DbType.String;
                    // ParentID of the parameter entity is the owning shape's id; stored as
                    // m_shape_id it ties this row to LoadShapeParamDefines, RemoveShapeDefine and
                    // RemoveShapePathPointDefine.
                    _DBParam.Value = AParamDefineEntity.ParentID;

                    _DBParam = _DataParams[2];
                    _DBParam.ParameterName = "m_paramdefine_id";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AParamDefineEntity.ID;

                    _DBParam = _DataParams[3];
                    _DBParam.ParameterName = "m_name";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AParamDefineEntity.Name;

                    _DBParam = _DataParams[4];
                    _DBParam.ParameterName = "m_value";
                    _DBParam.DbType = System.Data.DbType.String;
                    // The entity's Formula is stored in the m_value column, and
                    // SaveShapeParamDefine writes it back to the same column.
                    _DBParam.Value = AParamDefineEntity.Formula;

                    _DBParam = _DataParams[5];
                    _DBParam.ParameterName = "m_displayname";
                    _DBParam.DbType = System.Data.DbType.String;
                    // m_displayname is the column that LoadShapeParamDefines sorts on and
                    // RemoveShapePathPointDefine matches against.
                    _DBParam.Value = AParamDefineEntity.DisplayName;

                    _DBParam = _DataParams[6];
                    _DBParam.ParameterName = "m_description";
                    _DBParam.DbType = System.Data.DbType.String;
                    _DBParam.Value = AParamDefineEntity.Description;

                    _DBParam = _DataParams[7];
                    _DBParam.ParameterName = "m_rec_state";
                    _DBParam.DbType = System.Data.DbType.Int16;
                    // New parameter rows start in the normal record state, like new shape rows.
                    _DBParam.Value = (Int16)CBaseEntity.RecStatusNormal;

                    // The transaction opens after all parameters are built; a BeginTrans error
                    // returns false with no cancel.
                    _DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // Zero affected rows cancels the transaction and returns false.
                        Int64 _OperatedRecordCount = _DataSvc.Insert("T_PartDefine_ShapeDefine_ParamDefine",
                                                                     _DataParams, ref AErrorObj);
                        if (_OperatedRecordCount > 0)
                        {
                            // A commit error leads to CancelTrans and a false result.
                            _DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                _IsOk = true;
                            }
                            else
                            {
                                _DataSvc.CancelTrans(ref AErrorObj);
                                _IsOk = false;
                            }
                        }
                        else
                        {
                            _DataSvc.CancelTrans(ref AErrorObj);
                            _IsOk = false;
                        }
                    }
                    else
                    {
                        _IsOk = false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception cancels, records the message under Error_SysException in AErrorObj
                // and writes the log according to IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                _IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            return _IsOk;
        }

        /// <summary>
        /// 删除形像类型的参数类型定义信息
        /// </summary>
        /// <param name="AShapeParamDefineID">形像类型的参数类型定义标识号</param>
        /// <param name="AErrorObj">错误接口对象</param>
        /// <returns>操作结果返回（成功/失败）</returns>
        public Boolean RemoveShapeParamDefine(string AShapeParamDefineID, ref IErrorMsg AErrorObj)
        {
            Boolean _IsOk = false;
            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams1 = null;
                    IDataParameter[] _DataParams2 = null;
                    IDataParameter _DBParam = null;

                    // Opens the transaction first, then builds the parameters inside it.
                    _DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // A single parameter definition is matched by its own id together with the
                        // brand; the shape is not part of the condition.
                        String _CondStr = "(m_brand_id = ?) and (m_paramdefine_id = ?)";
                        CCommonOperation.TransactSQLString(ref _CondStr);

                        // Only m_rec_state is written, set to the delete status, so the row stays
                        // in the table.
                        _DataSvc.CreateDBParameters(1, out _DataParams1);
                        _DBParam = _DataParams1[0];
                        _DBParam.ParameterName = "m_rec_state";
                        _DBParam.DbType = System.Data.DbType.Int16;
                        _DBParam.Value = (Int16)CBaseEntity.RecStatusDelete;

                        // Condition values are brand then parameter id, in placeholder order.
                        _DataSvc.CreateDBParameters(2, out _DataParams2);
                        _DataParams2[0].Value = m_BrandID;
                        _DataParams2[1].Value = AShapeParamDefineID;

                        // Zero affected rows, for example for an id unknown under this brand,
                        // cancels the transaction and returns false.
                        Int64 _OperatedRecordCount = _DataSvc.Update("T_PartDefine_ShapeDefine_ParamDefine", _CondStr,
                                                                     _DataParams1, _DataParams2, ref AErrorObj);
                        if (_OperatedRecordCount > 0)
                        {
                            // The soft delete is kept only when the commit reports no error.
                            _DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                _IsOk = true;
                            }
                            else
                            {
                                _DataSvc.CancelTrans(ref AErrorObj);
                                _IsOk = false;
                            }
                        }
                        else
                        {
                            _DataSvc.CancelTrans(ref AErrorObj);
                            _IsOk = false;
                        }
                    }
                    else
                    {
                        _IsOk = false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception cancels, records Error_SysException in AErrorObj and writes the log
                // according to IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                _IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            return _IsOk;
        }

        /// <summary>
        /// 删除路径形像类型中指定名称的点定义信息
        /// </summary>
        /// <param name="AShapePathDefineID">路径形像类型标识号</param>
        /// <param name="APointName">点名称</param>
        /// <param name="AErrorObj">错误接口对象</param>
        /// <returns>操作结果返回（成功/失败）</returns>
        public Boolean RemoveShapePathPointDefine(string AShapePathDefineID, String APointName, ref IErrorMsg AErrorObj)
        {
            Boolean _IsOk = false;
            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams1 = null;
                    IDataParameter[] _DataParams2 = null;
                    IDataParameter _DBParam = null;

                    // Same transaction pattern as the other removes: open first, then build
                    // parameters and update.
                    _DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // Matches by shape id and display name, so every parameter row of that
                        // shape whose m_displayname equals APointName is marked deleted; if two
                        // rows share that name, both are marked and the count is two.
                        String _CondStr = "(m_brand_id = ?) and (m_shape_id = ?) and (m_displayname = ?)";
                        CCommonOperation.TransactSQLString(ref _CondStr);

                        // Only m_rec_state is written, set to the delete status.
                        _DataSvc.CreateDBParameters(1, out _DataParams1);
                        _DBParam = _DataParams1[0];
                        _DBParam.ParameterName = "m_rec_state";
                        _DBParam.DbType = System.Data.DbType.Int16;
                        _DBParam.Value = (Int16)CBaseEntity.RecStatusDelete;

                        // Three condition values are needed here, brand, shape id and point name,
                        // in the same order as the three placeholders.
                        _DataSvc.CreateDBParameters(3, out _DataParams2);
                        _DataParams2[0].Value = m_BrandID;
                        _DataParams2[1].Value = AShapePathDefineID;
                        _DataParams2[2].Value = APointName;

                        // At least one matching row is needed to commit; a name with no match
                        // cancels and returns false.
                        Int64 _OperatedRecordCount = _DataSvc.Update("T_PartDefine_ShapeDefine_ParamDefine", _CondStr,
                                                                     _DataParams1, _DataParams2, ref AErrorObj);
                        if (_OperatedRecordCount > 0)
                        {
                            _DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                _IsOk = true;
                            }
                            else
                            {
                                _DataSvc.CancelTrans(ref AErrorObj);
                                _IsOk = false;
                            }
                        }
                        else
                        {
                            _DataSvc.CancelTrans(ref AErrorObj);
                            _IsOk = false;
                        }
                    }
                    else
                    {
                        _IsOk = false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception cancels, records the message in AErrorObj and writes the log
                // according to IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                _IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            return _IsOk;
        }

        /// <summary>
        /// 保存形像类型的参数类型定义信息
        /// </summary>
        /// <param name="AParamDefineEntity">形像类型的参数类型定义实体</param>
        /// <param name="AErrorObj">错误接口对象</param>
        /// <returns>操作结果返回（成功/失败）</returns>
        public Boolean SaveShapeParamDefine(
            ref CPluginParamDefineEntity AParamDefineEntity, ref IErrorMsg AErrorObj)
        {
            Boolean _IsOk = false;
            try
            {
                using (IDataAccess _DataSvc = DataSvc)
                {
                    IDataParameter[] _DataParams1 = null;
                    IDataParameter[] _DataParams2 = null;
                    IDataParameter _DBParam = null;
                    // The transaction opens before the update parameters are built.
                    _DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // The row is found by brand and the parameter definition's own id.
                        String _CondStr = "(m_brand_id = ?) and (m_paramdefine_id = ?)";
                        CCommonOperation.TransactSQLString(ref _CondStr);
                        // Four columns are rewritten: value, display name, description and name;
                        // m_shape_id and the record state are not written and keep their values.
                        _DataSvc.CreateDBParameters(4, out _DataParams1);
                        _DBParam = _DataParams1[0];
                        _DBParam.ParameterName = "m_value";
                        _DBParam.DbType = System.Data.DbType.String;
                        _DBParam.Value = AParamDefineEntity.Formula;

                        _DBParam = _DataParams1[1];
                        _DBParam.ParameterName = "m_displayname";
                        _DBParam.DbType = System.Data.DbType.String;
                        _DBParam.Value = AParamDefineEntity.DisplayName;

                        _DBParam = _DataParams1[2];
                        _DBParam.ParameterName = "m_description";
                        _DBParam.DbType = System.Data.DbType.String;
                        _DBParam.Value = AParamDefineEntity.Description;

                        _DBParam = _DataParams1[3];
                        _DBParam.ParameterName = "m_name";
                        _DBParam.DbType = System.Data.DbType.String;
                        _DBParam.Value = AParamDefineEntity.Name;


                        _DataSvc.CreateDBParameters(2, out _DataParams2);
                        _DataParams2[0].Value = m_BrandID;
                        // The entity's ID identifies the row, so ParentID plays no part in this
                        // update.
                        _DataParams2[1].Value = AParamDefineEntity.ID;

                        Int64 _OperatedRecordCount = _DataSvc.Update("T_PartDefine_ShapeDefine_ParamDefine", _CondStr,
                                                                     _DataParams1, _DataParams2, ref AErrorObj);
                        // A positive count is needed to commit; zero cancels and returns false.
                        if (_OperatedRecordCount > 0)
                        {
                            // A commit error leads to CancelTrans and a false result.
                            _DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                _IsOk = true;
                            }
                            else
                            {
                                _DataSvc.CancelTrans(ref AErrorObj);
                                _IsOk = false;
                            }
                        }
                        else
                        {
                            _DataSvc.CancelTrans(ref AErrorObj);
                            _IsOk = false;
                        }
                    }
                    else
                    {
                        _IsOk = false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception cancels, records Error_SysException in AErrorObj and writes the log
                // according to IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                _IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, IsOutputLog);
            }
            return _IsOk;
        }

        #endregion

        #region

        /// <summary>
        /// 查询是否存在
        /// </summary>
        /// <param name="AShapeID">零件形像id</param>
        /// <param name="ABrandID">品牌</param>
        /// <returns></returns>
        private Boolean CheckIsShapeDefineExist(String AShapeID, String ABrandID)
        {
            // Starts false, so any error or exception reports that the shape does not exist.
            Boolean _Result = false;
            try
            {
                using (IDataAccess _DataSvc = m_DataSvc)
                {
                    IDataParameter[] _DataParams = null;
                    // Placeholder order here is shape id then brand, reversed from the other
                    // conditions, and the two values below follow that order.
                    String _CondStr = "(m_shape_id = ?) and (m_brand_id = ?)";
                    CCommonOperation.TransactSQLString(ref _CondStr);
                    m_DataSvc.CreateDBParameters(2, out _DataParams);
                    _DataParams[0].Value = AShapeID;
                    _DataParams[1].Value = ABrandID;

                    String _FieldStr = "*";
                    DataTable _RelDt = null;
                    // Errors are written into the shared m_ErrorObj, the same object the sync
                    // methods check after each step.
                    Int64 _RecordsAffected = m_DataSvc.Select("T_PartDefine_ShapeDefine", _FieldStr,
                                                              _CondStr, out _RelDt, _DataParams, ref m_ErrorObj);
                    // Both the returned count and the table's row count must be positive; a failed
                    // or throwing query counts as not existing, which leads the caller to try an
                    // insert.
                    _Result = (_RecordsAffected > 0 && _RelDt.Rows.Count > 0);
                }
            }
            catch (Exception e)
            {
                // The exception is recorded in m_ErrorObj but not logged here.
                _Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref m_ErrorObj);
            }

            return _Result;
        }

        /// <summary>
        /// 根据DataTable,更新客户端本地的形像定义数据
        /// </summary>
        /// <param name="AShapeDefineDataTable"></param>
        /// <returns></returns>
        public Boolean UpdateClientShapeDefineByDataTable(ExDataTable AShapeDefineDataTable)
        {
            Boolean _Result = false;
            try
            {
                // Any failing row clears this flag, but the loop carries on with the rows that
                // follow.
                bool AllRowsStored = true;
                foreach (DataRow _TempDataRow in AShapeDefineDataTable.Rows)
                {
                    IDataParameter[] _DataParams = null;
                    IDataParameter _DBParam = null;
                    // Ten parameters are filled by SetValue from columns of the incoming row;
                    // there is no m_rec_state parameter, so the sync leaves the record state to
                    // the table's own value on insert and unchanged on update.
                    m_DataSvc.CreateDBParameters(10, out _DataParams);
                    _DBParam = _DataParams[0];
                    SetValue("m_brand_id", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[1];
                    SetValue("m_description", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[2];
                    SetValue("m_displayname", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[3];
                    SetValue("m_ispath", System.Data.DbType.Boolean, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[4];
                    SetValue("m_Name", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[5];
                    SetValue("m_partdefine_id", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[6];
                    SetValue("m_plugin_id", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[7];
                    SetValue("m_program_name", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[8];
                    SetValue("m_remark", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[9];
                    SetValue("m_shape_id", System.Data.DbType.String, _TempDataRow, ref _DBParam);

                    // Each row gets its own transaction, so rows committed before a failure stay
                    // committed. For example, with three rows where the second insert affects no
                    // rows, rows one and three are stored, row two is cancelled and the method
                    // returns false.
                    m_DataSvc.BeginTrans(ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        // The existence check runs after BeginTrans and uses the shape id and
                        // brand taken from the row, not the manager's brand.
                        if (!CheckIsShapeDefineExist(_TempDataRow["m_shape_id"].ToString(), _TempDataRow["m_brand_id"].ToString()))
                        {
                            // A new shape is inserted with all ten values taken from the row,
                            // including its existing m_shape_id, so no sequence number is drawn
                            // here.
                            Int64 _RowsAffected = m_DataSvc.Insert("T_PartDefine_ShapeDefine", _DataParams, ref m_ErrorObj);
                            if (_RowsAffected > 0)
                            {
                                // A commit that reports an error is followed by a cancel and marks
                                // the run as not fully stored.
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
                            // An existing row is overwritten with all ten values, including
                            // m_brand_id and m_shape_id themselves, and is found by the brand and
                            // shape id from the incoming row.
                            String _CondStr = "(m_brand_id = ?) and (m_shape_id = ?)";
                            CCommonOperation.TransactSQLString(ref _CondStr);
                            IDataParameter[] _TempParams = null;
                            // The condition values come from the row in placeholder order, brand
                            // then shape id.
                            m_DataSvc.CreateDBParameters(2, out _TempParams);

                            _TempParams[0].Value = _TempDataRow["m_brand_id"].ToString();
                            _TempParams[1].Value = _TempDataRow["m_shape_id"].ToString();
                            // Zero affected rows cancels this row's transaction and clears the
                            // flag.
                            Int64 _NumberOfRowAffected = m_DataSvc.Update("T_PartDefine_ShapeDefine",
                                _CondStr, _DataParams, _TempParams, ref m_ErrorObj);
                            if (_NumberOfRowAffected > 0)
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
                // True here means that every row was stored. A row whose insert, update or commit
                // failed makes the result false.
                _Result = AllRowsStored;
            }
            catch (Exception e)
            {
                // An exception ends the whole loop: rows already committed stay, the current
                // transaction is cancelled and the message is recorded in m_ErrorObj without a log
                // write.
                _Result = false;
                m_DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref m_ErrorObj);
            }
            // The caller gets no per-row detail; m_ErrorObj holds only the state left by the last
            // step that wrote to it.
            return _Result;
        }

        /// <summary>
        /// 查询是否已经存在
        /// </summary>
        /// <param name="AParamDefineID"></param>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private Boolean CheckIsShapeDefine_ParamDefineExist(String AParamDefineID, String ABrandID)
        {
            // Starts false, so errors and exceptions read as not existing.
            Boolean _Result = false;
            try
            {
                using (IDataAccess _DataSvc = m_DataSvc)
                {

                    IDataParameter[] _DataParams = null;
                    // Parameter definitions are looked up by their own id and the brand, not by
                    // shape.
                    String _CondStr = "(m_paramdefine_id = ?) and (m_brand_id = ?)";
                    CCommonOperation.TransactSQLString(ref _CondStr);
                    m_DataSvc.CreateDBParameters(2, out _DataParams);
                    _DataParams[0].Value = AParamDefineID;
                    _DataParams[1].Value = ABrandID;

                    String _FieldStr = "*";
                    DataTable _RelDt = null;
                    // Errors from the query go into the shared m_ErrorObj.
                    Int64 _RecordsAffected = m_DataSvc.Select("T_PartDefine_ShapeDefine_ParamDefine",
                        _FieldStr, _CondStr, out _RelDt, _DataParams, ref m_ErrorObj);
                    // Both the returned count and the row count must be positive for the row to
                    // count as existing.
                    _Result = (_RecordsAffected > 0 && _RelDt.Rows.Count > 0);
                }
            }
            catch (Exception e)
            {
                // The exception is recorded in m_ErrorObj but not logged.
                _Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref m_ErrorObj);
            }

            return _Result;
        }

        /// <summary>
        /// 批量更新客户端数据库中形像参数定义
        /// </summary>
        /// <param name="AShapeDefineParamTable"></param>
        /// <returns></returns>
        public Boolean UpdateClientShapeDefineParamDefineByDataTable(ExDataTable AShapeDefineParamTable)
        {
            Boolean _Result = false;
            try
            {
                // Cleared by any row whose insert, update or commit fails; the loop still
                // continues.
                bool AllRowsStored = true;
                foreach (DataRow _TempDataRow in AShapeDefineParamTable.Rows)
                {
                    IDataParameter[] _DataParams = null;
                    IDataParameter _DBParam = null;
                    // Seven columns are copied from the incoming row, again without m_rec_state.
                    m_DataSvc.CreateDBParameters(7, out _DataParams);
                    _DBParam = _DataParams[0];
                    SetValue("m_brand_id", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[1];
                    SetValue("m_description", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[2];
                    SetValue("m_displayname", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[3];
                    SetValue("m_name", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[4];
                    SetValue("m_paramdefine_id", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[5];
                    SetValue("m_shape_id", System.Data.DbType.String, _TempDataRow, ref _DBParam);
                    _DBParam = _DataParams[6];
                    SetValue("m_value", System.Data.DbType.String, _TempDataRow, ref _DBParam);

                    // Same per-row transaction as the shape sync, so earlier rows stay committed
                    // when a later one fails.
                    m_DataSvc.BeginTrans(ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        // Chooses insert or update by the row's own parameter id and brand.
                        if (!CheckIsShapeDefine_ParamDefineExist(_TempDataRow["m_paramdefine_id"].ToString(), _TempDataRow["m_brand_id"].ToString()))
                        {
                            // Inserts with the parameter id already present in the row, so no
                            // sequence is drawn.
                            Int64 _RowsAffected = m_DataSvc.Insert("T_PartDefine_ShapeDefine_ParamDefine", _DataParams, ref m_ErrorObj);
                            if (_RowsAffected > 0)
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
                            // Existing rows are found by the row's brand and parameter id, with
                            // the values below set in the same order.
                            String _CondStr = " (m_brand_id = ?) and (m_paramdefine_id = ?)";
                            CCommonOperation.TransactSQLString(ref _CondStr);
                            IDataParameter[] _TempParams = null;
                            m_DataSvc.CreateDBParameters(2, out _TempParams);

                            _TempParams[0].Value = _TempDataRow["m_brand_id"].ToString();
                            _TempParams[1].Value = _TempDataRow["m_paramdefine_id"].ToString();
                            // All seven columns, including m_shape_id, are overwritten from the
                            // row.
                            Int64 _NumberOfRowAffected = m_DataSvc.Update("T_PartDefine_ShapeDefine_ParamDefine",
                                _CondStr, _DataParams, _TempParams, ref m_ErrorObj);
                            if (_NumberOfRowAffected > 0)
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
                // As with shapes, true means that every row was stored.
                _Result = AllRowsStored;
            }
            catch (Exception e)
            {
                // An exception ends the loop, cancels the open transaction and records the message
                // in m_ErrorObj without a log write.
                _Result = false;
                m_DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref m_ErrorObj);
            }
            return _Result;
        }

        #endregion
        #endregion

        /// <summary>
        /// Explicit IService implementation that forwards to the base class's Nothing; it can be
        /// called only through an IService reference.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
