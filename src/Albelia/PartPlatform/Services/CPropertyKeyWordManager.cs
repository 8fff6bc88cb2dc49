/*
 * Answers keyword queries against the T_PropertyKeyWord table through the inherited data service:
 * IsKeyWord counts rows matching one keyword, and Load returns the table's rows as a byte array.
 * Both methods follow the same sequence: get the error object, open the system-data context from
 * the caller's ASysData, run a single Select, dispose the data-access object, pass any exception
 * to ErrorTransact, and finally overwrite ASysData with the result of EndTransactSystemData.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    public class CPropertyKeyWordManager : CBaseDBManager, ILocalPropertyKeyWordService, IPropertyKeyWordService, ILocalPropertyKeyWordQueryService, IPropertyKeyWordQueryService
    {
        /// <summary>
        /// Clears the inherited m_IsOutputLog flag for every instance of this manager.
        /// </summary>
        public CPropertyKeyWordManager()
        {
            m_IsOutputLog = false;
        }

        #region IPropertyKeyWordService 成员

        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool Remove(string AkeyWord, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IPropertyKeyWordQueryService 成员

        public bool IsKeyWord(string AKeyWord, ref byte[] ASysData)
        { 
            bool isKeyWord = false;
            // The error object is fetched before the system-data context opens, so errors raised
            // inside the try can be recorded on it.
            IErrorMsg errorMsg = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // The condition uses one positional placeholder, which is bound to parameters[0]
                // below instead of placing the keyword text in the SQL.
                string strWhere = string.Format("{0} = ?", "m_keyword");
                CCommonOperation.TransactSQLString(ref strWhere);

                IDataParameter[] parameters = null;
                // Exactly one parameter is created, matching the single placeholder in the
                // condition.
                DataSvc.CreateDBParameters(1, out parameters);
                parameters[0].Value = AKeyWord;

                string strSql = "count(1) as m_count";
                IDataAccess dataAccess = DataSvc;
                ExDataTable table = null;                
                try
                {
                    // The count is read only if Select returns a positive value and the table
                    // holds at least one row.
                    if (DataSvc.Select("T_PropertyKeyWord", strSql, strWhere, out table, parameters, ref errorMsg) > 0
                        && table != null && table.Rows.Count > 0)
                    {
                        // Only a count of exactly 1 yields true. For example, 0 gives false, 1
                        // gives true, and 2 duplicate rows give false.
                        isKeyWord = ExConvert.ToInt32(table.Rows[0]["m_count"]) == 1;
                    }
                }
                finally
                {
                    // Disposal runs even if Select throws, and the exception still reaches the
                    // outer catch.
                    if (dataAccess != null)
                    {
                        dataAccess.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref errorMsg);
            }
            finally
            {
                // ASysData is reassigned on every path, including after an exception, so the
                // caller always receives the recorded outcome.
                ASysData = EndTransactSystemData(errorMsg);
            }
            // Stays false when no row was returned or an error occurred.
            return isKeyWord;
        }
        #endregion

        #region IPropertyKeyWordQueryService 成员


        public byte[] Load(ref byte[] ASysData)
        {
            byte[] result = null;

            IErrorMsg err = GetErrorObj(ref m_ErrorObj);

            string strSql = string.Empty;
            CCommonOperation.TransactSQLString(ref strSql);

            IDataParameter[] pars = null;
            BeginTransactSystemData(ASysData);

            try
            {

                IDataAccess dataAccess = DataSvc;                
                try
                {
                    ExDataTable dt = null;
                    // Selects all columns with no parameters.
                    if (DataSvc.Select("T_PropertyKeyWord", "*", strSql, out dt, pars, ref err) > 0)
                    {
                        // The result is set only when Select returns a positive value.
                        result = dt.Vdata;
                    }
                }
                finally
                {
                    if (dataAccess != null)
                    {
                        dataAccess.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref err);
            }
            finally
            {
                ASysData = EndTransactSystemData(err);
            }

            // Null when Select returned no positive result or an exception was caught.
            return result;
        }

        #endregion

        #region ILocalPropertyKeyWordQueryService 成员


        public byte[] QueryByGroup(string AGroupID, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
