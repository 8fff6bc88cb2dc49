/*
 * Copies material colours into a user's per-brand colour table and lists the model colour table
 * for clients. The public GetMaterialColorList reads every T_Model_MaterialColor row and returns
 * the rows as serialized table bytes. SyncMaterialColor takes serialized colour rows and, for each
 * one, updates or inserts a T_User_MaterialColor row keyed by brand and colour id. CheckColor
 * makes that update-or-insert choice. Both public methods catch exceptions and send the error
 * object back serialized in AErrorData. The private helpers work through the instance's m_DataSvc
 * and m_ErrorObj.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 用户品牌材质颜色管理类
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class CUserBrandDBManager : CBaseDBManager, IUserBrandService, IService
    {
        public CUserBrandDBManager()
            : base()
        {
        }
        #region 私有方法
        /// <summary>
        /// 获取材质颜色列表
        /// </summary>
        private byte[] GetMaterialColorList(ref IErrorMsg AErrorObj)
        {
            byte[] vResult = null;
            ExDataTable vTable = null;

            IDataAccess vDataSvc = m_DataSvc;
            try
            {
                // An empty filter and null parameters select every row of the model colour table,
                // whatever its brand.
                vDataSvc.Select("T_Model_MaterialColor", "*", "", out vTable, null, ref AErrorObj);
                this.ErrorTransact(AErrorObj);
                if (vTable != null)
                {
                    vResult = vTable.Vdata;
                }
            }
            finally
            {
                // vDataSvc refers to the instance's own m_DataSvc rather than a separate
                // connection, so this finally block disposes that shared object.
                if (vDataSvc != null) vDataSvc.Dispose();
            }
            return vResult;

        }
        /// <summary>
        /// Returns false when AColorData is null, true when the table it holds has no rows, and
        /// otherwise true once any row's update or insert reports a positive count. A later row
        /// that affects nothing does not reset the result to false.
        /// </summary>
        private bool SyncMaterialColor(byte[] AColorData, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            long iResult = 0;
            IDataParameter[] vColorInsFieldParams = null;
            IDataParameter[] vColorFieldParams = null;
            IDataParameter[] vParams = null;
            IDataParameter vField = null;
            // Both parameter arrays are created once and refilled for each row. The six insert
            // parameters and the two update fields are all reassigned each time, so no value
            // carries over from one row to the next.
            m_DataSvc.CreateDBParameters(6, out vColorInsFieldParams);
            m_DataSvc.CreateDBParameters(2, out vColorFieldParams);
            string vBrandColorFilter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_color_id");
            ExDataTable vColorTable = new ExDataTable();
            if (AColorData != null)
            {
                vColorTable.Vdata = AColorData;
                if (vColorTable.Rows.Count == 0)
                {
                    vResult = true;//没有数据视为成功
                }
                else
                {
                    foreach (DataRow vRow in vColorTable.Rows)
                    {
                        string vColorID = vRow["m_color_id"].ToString();
                        // A row already stored for the same brand and colour id is updated in
                        // place. Any other row is inserted.
                        if (CheckColor(this.m_DataSvc, vRow["m_brand_id"].ToString(), vColorID))
                        {
                            vField = vColorFieldParams[0];
                            this.SetValue("m_color_code", DbType.Int16, vRow, ref vField);
                            vField = vColorFieldParams[1];
                            vField.ParameterName = "m_row_version";
                            vField.DbType = DbType.Int64;
                            // The stored row version comes from the incoming row's m_time, read as
                            // bytes and converted by GetRowVersion. The insert branch sets it the
                            // same way.
                            vField.Value = CCommonOperation.GetRowVersion(ExConvert.ToBytes(vRow["m_time"]));
                            // The filter values are set on a fresh array for each row. They must
                            // follow the order of vBrandColorFilter: brand first, then colour id.
                            this.m_DataSvc.CreateDBParameters(2, out vParams);
                            vParams[0].Value = vRow["m_brand_id"];
                            vParams[1].Value = vColorID;
                            iResult = this.m_DataSvc.Update("T_User_MaterialColor", vBrandColorFilter, vColorFieldParams, vParams, ref m_ErrorObj);
                        }
                        else
                        {
                            vField = vColorInsFieldParams[0];
                            this.SetValue("m_account_code", DbType.String, vRow, ref vField);

                            vField = vColorInsFieldParams[1];
                            this.SetValue("m_brand_id", DbType.String, vRow, ref vField);

                            vField = vColorInsFieldParams[2];
                            this.SetValue("m_color_id", DbType.String, vRow, ref vField);

                            vField = vColorInsFieldParams[3];
                            this.SetValue("m_color_code", DbType.String, vRow, ref vField);

                            vField = vColorInsFieldParams[4];
                            vField.ParameterName = "m_rec_state";
                            vField.DbType = DbType.Byte;
                            // Newly inserted rows start in the normal record state.
                            vField.Value = CBaseEntity.RecStatusNormal;

                            vField = vColorInsFieldParams[5];
                            vField.ParameterName = "m_row_version";
                            vField.DbType = DbType.Int64;
                            vField.Value = CCommonOperation.GetRowVersion(ExConvert.ToBytes(vRow["m_time"]));


                            iResult = this.m_DataSvc.Insert("T_User_MaterialColor", vColorInsFieldParams, ref m_ErrorObj);
                        }

                        // iResult is not reset between rows, so a positive count from an earlier
                        // row is still present when a later row is checked.
                        if (iResult > 0)
                        {
                            vResult = true;
                        }
                    }
                }
                this.ErrorTransact(m_ErrorObj);
            }
            return vResult;
        }
        /// <summary>
        /// Selects only the m_color_id column for the brand and colour pair. It reports true only
        /// when the select returns a positive count and the table holds at least one row.
        /// </summary>
        private bool CheckColor(IDataAccess ADataSvc, string ABrandID, string AColorID)
        {
            bool vResult = false;
            string vCheckFilter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_color_id");
            IDataParameter[] vParams = null;
            ADataSvc.CreateDBParameters(2, out vParams);
            vParams[0].Value = ABrandID;
            vParams[1].Value = AColorID;
            DataTable vDataTable = null;
            string vFieldName = string.Format("{0}", "m_color_id");
            long vRowCount = ADataSvc.Select("T_User_MaterialColor", vFieldName, vCheckFilter, out vDataTable, vParams, ref this.m_ErrorObj);
            if ((vRowCount > 0) && (vDataTable.Rows.Count > 0))
            {
                vResult = true;
            }
            this.ErrorTransact(this.m_ErrorObj);
            return vResult;
        }
        #endregion
        #region 接口方法
        public byte[] GetMaterialColorList(ref byte[] APassport, out byte[] AErrorData)
        {
            byte[] vResult = null;
            AErrorData = null;
            // vErrorObj collects any exception. Whatever it holds is serialized into AErrorData,
            // so the caller gets a result and its error data side by side.
            IErrorMsg vErrorObj = this.GetErrorObj(ref this.m_ErrorObj);
            try
            {
                vResult = GetMaterialColorList(ref vErrorObj);
            }
            catch (Exception errInfo)
            {
                ErrorTransact(errInfo, ref vErrorObj);

            }
            finally
            {
                // The error object is serialized in finally, so AErrorData is set whether the read
                // succeeded or threw. The cast to CErrorMsg expects GetErrorObj to return that
                // concrete type.
                AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)vErrorObj);
                this.ErrorTransact(m_ErrorObj);
            }
            return vResult;
        }
        public bool SyncMaterialColor(ref byte[] APassport, byte[] AColorData, out byte[] AErrorData)
        {
            bool vResult = false;
            AErrorData = null;
            IErrorMsg vErrorObj = this.GetErrorObj(ref this.m_ErrorObj);
            try
            {
                // Errors from the row updates and inserts are recorded in m_ErrorObj, which the
                // finally block passes to ErrorTransact after the error data has been serialized.
                vResult = SyncMaterialColor(AColorData, ref vErrorObj);
            }
            catch (Exception errInfo)
            {
                ErrorTransact(errInfo, ref vErrorObj);

            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)vErrorObj);
                this.ErrorTransact(m_ErrorObj);
            }
            return vResult;
        }
        /// <summary>
        /// Explicit IService implementation that only returns the base class's Nothing result.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }
        #endregion
    }
}
