/*
 * Looks up the adjust-size detail rows that match one brand ID and one mode ID, and returns them
 * as a serialized table buffer. QueryList wraps the query between BeginTransactSystemData and
 * EndTransactSystemData, so the caller's ASysData goes in and comes back rebuilt from the error
 * object, even when the query throws.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;

using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 对应表 T_AdjustSize_Detail
    /// </summary>
    public class CAdjustSizeDetailManager : CBaseDBManager, ILocalAdjustSizeDetailQueryService, ILocalAdjustSizeDetailService
    {
        public CAdjustSizeDetailManager()
        {
            m_IsOutputLog = false;
        }

        /// <summary>
        /// 根据品牌ID和扩展模式ID查询
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AModeID"></param>
        /// <returns></returns>
        public byte[] QueryList(string ABrandID, Int64 AModeID, ref byte[] ASysData)
        {
            // Stays null when no row matches or the query fails; the returned ASysData is what
            // tells those two cases apart.
            byte[] result = null;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg anErrorObj = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                // The two positional placeholders bind in array order, so the brand ID must sit in
                // slot 0 and the mode ID in slot 1.
                string lTranSqlStr = string.Format("({0} = ?) and ({1} = ?)",
                       CDefineWapper.PartModel_BrandID,     
                       CDefineWapper.AdjustSize_ModeID);

                lTranSqlStr = CCommonOperation.TransactSQLString(lTranSqlStr);

                IDataParameter[] lDataParameters = null;
                this.DataSvc.CreateDBParameters(2, out lDataParameters);
                
                lDataParameters[0].Value = ABrandID;
                lDataParameters[1].Value = AModeID;

                String lFields = "*"; 

                // The using block disposes DataSvc once the select ends.
                using (IDataAccess lDataAccess = this.DataSvc)
                {
                    ExDataTable lTable = null;

                    // Only a positive row count copies the table's Vdata into the result.
                    if (this.DataSvc.Select(CDefineWapper.CrossTable_AdjustSize_Detail, lFields, lTranSqlStr, out lTable, lDataParameters, ref anErrorObj) > 0)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                base.ErrorTransact(E, ref anErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(anErrorObj);
            }
            return result;
        }  

    }
}
