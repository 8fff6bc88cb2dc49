/*
 * Writes system log records to T_System_Log and fills in log rows with operation and application
 * details looked up in T_OP_Define and T_Base_AppDefine. Both public entry points take the row
 * data and a system-data blob as byte arrays and open the context with BeginTransactSystemData.
 * They do the work in a try block, send exceptions to ErrorTransact, and in finally hand the
 * updated system data back through EndTransactSystemData. SetLogInfo deserializes the table, sets
 * the operation fields and then the application fields, and returns the reserialized table.
 * WriteSystemLog inserts only when the platform configuration enables local logging.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using quaveTia.Common.Data;


namespace quaveTia.Common
{
    /// <summary>
    /// Summary description for CSystemLogDBManager.
    /// </summary>
    public class CSystemLogDBManager : CBaseManager, ILocalSystemLogService, IRemoteSystemLogService,
    ISystemLogService, IService
    {
        public CSystemLogDBManager()
        {
        }
        #region
        /// <summary>
        /// 用户操作状态日志写入函数实现
        /// </summary>
        /// <param name="AData">客户端提交的用户操作状态数据</param>
        /// <returns>日志写入是否成功</returns>
        private bool WriteSystemLog(byte[] AData)
        {
            bool Result = false;
            ExDataTable dataTable = ExDataTable.SetData(AData);

            // When the platform configuration has local system logging switched off, the method
            // returns false without touching the database, even for a valid table.
            if (m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo).IsWriteLocalSystemLog ==false)
            {
                return Result;
            }

            // Only the first row is inserted, and any further rows are ignored. A null or empty
            // table leaves the result false.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                DataRow row = dataTable.Rows[0];
                // The insert parameters come from the row for T_System_Log. The result is true
                // only when Insert reports at least one affected row.
                IDataParameter[] dataParameter = DataSvc.GetInsertFields("T_System_Log", row);
                //插入到日志表中
                Result = (DataSvc.Insert("T_System_Log", dataParameter) > 0);
            }
            return Result;
        }

        /// <summary>
        /// Gives every field a defined empty value, so a lookup that finds nothing returns empty
        /// strings and OP_ID 0.
        /// </summary>
        private void InitOPDefineObject(ref SOPDefine AObject)
        {
            AObject.AppID = string.Empty;
            AObject.OP_Key = string.Empty;
            AObject.OP_ID = 0;
            AObject.OP_DisplayName = string.Empty;
            AObject.OP_Desc = string.Empty;
        }

        public SOPDefine GetOPDefine(string AppName, string AKey)
        {
            SOPDefine AOPObj = new SOPDefine();
            InitOPDefineObject(ref AOPObj);
            
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?)",
                "m_app_name",
                "m_op_key");
            IDataParameter[] parameters = null;
            m_DataSvc.CreateDBParameters(2, out  parameters);
            // Login and logout operations are looked up under the app name "Public" instead of the
            // caller's app. For example, AKey "OP_Login" with AppName "Sales" queries m_app_name =
            // "Public".
            if (CCommonOperation.StringEquals(AKey, "OP_Login") ||
                CCommonOperation.StringEquals(AKey, "OP_Logout"))
            {
                parameters[0].Value = "Public";
            }
            else
            {
                parameters[0].Value = AppName;
            }
            // The parameter order matches the two ? placeholders in the filter: the app name
            // first, then the operation key.
            parameters[1].Value = AKey;
            DataTable AValue = null;
            if (m_DataSvc.Select("T_OP_Define",
                "*", SQLFilter, out AValue, parameters) > 0)
            {
                if (AValue != null && AValue.Rows.Count > 0)
                {

                    DataRow row = AValue.Rows[0];
                    // AppID receives the caller's app name, even when the query ran under
                    // "Public".
                    AOPObj.AppID = AppName;
                    AOPObj.OP_Key = AKey;
                    AOPObj.OP_ID = ExConvert.ToInt32(row["m_op_id"]);
                    AOPObj.OP_DisplayName = row["m_op_display_name"].ToString();
                    AOPObj.OP_Desc = row["m_op_desc"].ToString();
                }
            }
            return AOPObj;
        }

        public void SetAppInfo(ExDataTable ATable)
        {

            if (ATable != null && ATable.Rows.Count > 0)
            {
                DataRow SLogRow = ATable.Rows[0];
                // The application is found by its English name in m_name_en, and only its id and
                // Chinese name are selected.
                string AppNameEn = SLogRow["m_app_name_en"].ToString();
                IDataParameter[] parameters = null;
                m_DataSvc.CreateDBParameters(1, out parameters);
                parameters[0].Value = AppNameEn;
                string SQL = string.Format("select  {0},{1}  from {2} where ({3} = ?)  ",
                    "m_app_id",
                    "m_name_cn",
                    "T_Base_AppDefine",
                    "m_name_en");
                DataTable AValue = null;
                bool Result = ( m_DataSvc.GetDataTable(SQL, ref AValue, parameters) > 0);
            
                // Both the positive return count and a non-empty table are required; otherwise the
                // log row is left unchanged.
                if (Result && AValue.Rows.Count > 0)
                {
                    DataRow row = AValue.Rows[0];
                    // Copies the app id and Chinese name into the log row. AcceptChanges then
                    // marks the row Unchanged, so these values count as original values.
                    SLogRow["m_app_id"] = row["m_app_id"];
                    SLogRow["m_app_name_cn"] = row["m_name_cn"];
                    SLogRow.AcceptChanges();
                }

            }
        }

         private void SetOPInfo(ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                DataRow SLogRow = ATable.Rows[0];
                string AppNameEn = SLogRow["m_app_name_en"].ToString();
                string OPKey = SLogRow["m_op_key"].ToString();
                // When no definition matches, the row gets OP_ID 0 and an empty display name and
                // description from the initialized struct.
                SOPDefine AOPObj = GetOPDefine(AppNameEn, OPKey);
                SLogRow["m_op_id"] = AOPObj.OP_ID;
                SLogRow["m_op_display_name"] = AOPObj.OP_DisplayName;
                SLogRow["m_op_desc"] = AOPObj.OP_Desc;
                SLogRow.AcceptChanges();
            }
        }
        #endregion
        /// <summary>
        /// 用户操作状态日志写入实现
        /// </summary>
        /// <param name="AData">提交到日志保存表的用户操作状态数据（DataTable）</param>
        /// <returns>日志写入是否成功</returns>
        public bool WriteSystemLog(ref byte[] AData, ref byte[] ASysData)
        {
            bool Result = false;
            IErrorMsg AErrObj = GetErrorObj(ref m_ErrorObj);
            //打开需要同步数据内部的服务
            BeginTransactSystemData(ASysData);
            try
            {
                Result = WriteSystemLog(AData);
                // AData is cleared only after the inner write returns. If that write throws, this
                // line is skipped and AData keeps the submitted bytes.
                AData = null;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrObj);
            }
            finally
            {
                //设置进程事务完成
                ASysData = EndTransactSystemData(AErrObj);
            }
            return Result;
        }

         public void SetLogInfo(ref byte[] AData, ref byte[] ASysData)
         {
             IErrorMsg AErrObj = GetErrorObj(ref m_ErrorObj);
             //打开需要同步数据内部的服务
             BeginTransactSystemData(ASysData);
             try
             {
                 ExDataTable ALogTable = ExDataTable.SetData(AData);
                 // Operation details are filled before application details. Both read
                 // m_app_name_en from the same first row and write to separate columns.
                 SetOPInfo(ALogTable);
                 SetAppInfo(ALogTable);
                 // AData is replaced with the reserialized table only when both lookups finish. On
                 // an exception it keeps the input bytes.
                 AData = ALogTable.Vdata;
             }
             catch (Exception e)
             {
                 ErrorTransact(e, ref AErrObj);
             }
             finally
             {
                 //设置进程事务完成
                 ASysData = EndTransactSystemData(AErrObj);
             }
         }
         /// <summary>
         /// This explicit IService implementation forwards to the base class Nothing.
         /// </summary>
         int IService.Nothing()
         {
             return base.Nothing();
         }
    }
}
