/*
 * Exposes partition data publishing and brand download calls that share one pattern. Each takes
 * m_DataSvc into a using block, obtains the shared CPartitionDataPublishManager and forwards the
 * request to it. Exceptions go to ErrorTransact, and a finally block replaces ASysData with
 * EndTransactSystemData(m_ErrorObj), so ASysData returns the call's error state on success too.
 * The calls taking AParamData read the brand from a serialized parameter list under the key
 * BrandID. When it is missing, they return null without calling the manager.
 */
using System;
using System.Data;

using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.DBManager;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Services
{
    public class CPartitionPublishControllerV2 : CBasePublishController,
        IFactoryBrandDataVersionPublishService, IPartitionPublishService, IBrandDownloadService
    {
        /// <summary>
        /// Created on first use by GetPartitionPublishManager and reused by later calls on this
        /// controller.
        /// </summary>
        private CPartitionDataPublishManager m_PartitionPublishManager = null;

        #region Service methods

        protected CPartitionDataPublishManager GetPartitionPublishManager()
        {
            // The manager is created only once, so it gets m_SysConfigRole and m_DataSvc as they
            // are at the first call.
            if (m_PartitionPublishManager == null)
            {
                m_PartitionPublishManager = new CPartitionDataPublishManager();
                m_PartitionPublishManager.InitService(m_SysConfigRole, m_DataSvc);
            }

            return m_PartitionPublishManager;
        }

        #region IPartPublishService(0)
        public byte[] GetBrandList(ref byte[] ASysData)
        {
            byte[] result = null;
            try
            {
                // The using block disposes the object in m_DataSvc when the call ends, whether or
                // not an exception was thrown.
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        using (manager)
                        {
                            // The brand list comes back already serialized as bytes.
                            result = manager.QueryBrandListFormDB();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Exceptions are not rethrown; ErrorTransact records them in m_ErrorObj and the
                // result stays null.
                ErrorTransact(exp, ref m_ErrorObj);
            }
            finally 
            {
                // Runs on every path, so a null result can be told apart from a failure only
                // through ASysData.
                ASysData = EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }
        #endregion

        #region IFactoryBrandDataVersionPublishService(1)
        /// <summary>
        /// IFactoryBrandDataVersionPublishService(1)
        /// </summary>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] RequestData(ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] result = null;

            try
            {
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        using (manager)
                        {
                            // Serves the request without a brand; ARequestData is passed by ref,
                            // so the manager can replace it.
                            result = manager.GetSourceData(ref ARequestData);
                        }

                    }
                }
            }
            catch (Exception exp)
            {
                this.ErrorTransact(exp, ref m_ErrorObj);
            }
            finally 
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        public byte[] RequestData(String ABrandID, ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] result = null;

            try
            {
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        using (manager)
                        {
                            // Same as the overload above, except that ABrandID is also passed to
                            // the manager.
                            result = manager.GetSourceData(ABrandID, ref ARequestData);
                        }

                    }
                }
            }
            catch (Exception exp)
            {
                this.ErrorTransact(exp, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        public bool GetUpdateAmount(String ABrandID, ref byte[] AData, ref byte[] ASysData)
        {
            bool result = false;

            try
            {
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        // ASysData is passed to the manager by ref, but the finally block below
                        // replaces whatever the manager wrote with the serialized m_ErrorObj.
                        result = manager.GetUpdateAmount(ref AData, ref ASysData);
                    }
                }
            }
            catch (Exception exp)
            {
                this.ErrorTransact(exp, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        public bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData)
        {
            bool result = false;

            try
            {
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        using (manager)
                        {
                            // As in the overload above, any ASysData the manager writes is
                            // replaced in the finally block.
                            result = manager.GetUpdateAmount(ref AData, ref ASysData);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                this.ErrorTransact(exp, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }
        #endregion

        #region IPartitionPublishService(0)
        public byte[] GetTableList(ref byte[] ASysData)
        {
            // Only tables marked published in the CGlobalDefine.PartitionFilterTable table are
            // listed; a failed query returns null.
            return base.GetTableList(CGlobalDefine.PartitionFilterTable);
        }

        //获取前N条数据
        private ExDataTable SetRequestData(byte[] AParamData, ref byte[] ARequestData, out string ABrandID)
        {
            // Returns null and leaves ARequestData unchanged when CheckMethodParameters rejects
            // the two arrays or the parameter list cannot be read. Otherwise the brand found in
            // the parameter list is returned through ABrandID.
            ExDataTable result = null;
            ABrandID = string.Empty;

            if (this.CheckMethodParameters(new object[] { AParamData, ARequestData }))
            {
                IDataParameterList paramList = CDataParameterList.SetData(AParamData);

                if (paramList != null)
                {
                    IExDataParameter param = paramList.Find("BrandID");
                    ABrandID = ExConvert.ToString(param.Value);

                    // Uses the caller's request table when ARequestData deserializes, otherwise a
                    // fresh table from GetSyncRequestTable.
                    result = ExDataTable.SetData(ARequestData);

                    DataRow row = null;
                    if (result == null)
                    {
                        result = GetSyncRequestTable();
                    }

                    // Only the first row is edited; an empty table gets one new row so the values
                    // below have a place to go.
                    if (result.Rows.Count > 0)
                    {
                        row = result.Rows[0];
                    }
                    else
                    {
                        row = result.NewRow();
                        result.Rows.Add(row);
                    }

                    // Each request field is copied only when the parameter list has it, so a
                    // missing key keeps the row's existing value. For example, a list with Amount
                    // 50 and no TotalAmount sets Amount to 50 and leaves TotalAmount as it was.
                    param = paramList.Find(TDataRequestTableField.Amount);

                    if (param != null)
                    {
                        row[TDataRequestTableField.Amount] = param.Value;
                    }

                    param = paramList.Find(TDataRequestTableField.TotalAmount);

                    if (param != null)
                    {
                        row[TDataRequestTableField.TotalAmount] = param.Value;
                    }

                    param = paramList.Find(TDataRequestTableField.Name);

                    if (param != null)
                    {
                        row[TDataRequestTableField.Name] = param.Value;
                    }

                    param = paramList.Find(TDataRequestTableField.LastRowVersion);

                    if (param != null)
                    {
                        row[TDataRequestTableField.LastRowVersion] = param.Value;
                    }

                    param = paramList.Find(TDataRequestTableField.ProviderMaxRowVersion);

                    if (param != null)
                    {
                        row[TDataRequestTableField.ProviderMaxRowVersion] = param.Value;
                    }

                    // AcceptChanges marks the edits as committed before the table is serialized
                    // back into ARequestData.
                    result.AcceptChanges();                    

                    ARequestData = result.Vdata;
                }
            }

            return result;
        }

        public byte[] GetAmount(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Runs the same steps as RequestData(AParamData, ...) below: the brand from the
            // parameter list goes to GetSourceData.
            byte[] result = null;

            try
            {
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        using (manager)
                        {
                            // If SetData returns null, the Find call throws and the catch block
                            // records the error. A list without BrandID leaves the result null and
                            // records no error.
                            IDataParameterList paramList = CDataParameterList.SetData(AParamData);
                            IExDataParameter param = paramList.Find("BrandID");

                            if (param != null)
                            {
                                String brandID = ExConvert.ToString(param.Value);
                                result = manager.GetSourceData(brandID, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                this.ErrorTransact(exp, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        public byte[] RequestData(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] result = null;

            try
            {
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        using (manager)
                        {
                            IDataParameterList paramList = CDataParameterList.SetData(AParamData);
                            IExDataParameter param = paramList.Find("BrandID");

                            if (param != null)
                            {
                                String brandID = ExConvert.ToString(param.Value);
                                // The brand string comes through ExConvert.ToString, and
                                // ARequestData is passed by ref so the manager can replace it.
                                result = manager.GetSourceData(brandID, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                this.ErrorTransact(exp, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        public byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] result = null;

            try
            {
                using (IDataAccess v_Svc = this.m_DataSvc)
                {
                    CPartitionDataPublishManager manager = GetPartitionPublishManager();

                    if (manager != null)
                    {
                        using (manager)
                        {
                            IDataParameterList paramList = CDataParameterList.SetData(AParamData);
                            IExDataParameter param = paramList.Find("BrandID");

                            if (param != null)
                            {
                                String brandID = ExConvert.ToString(param.Value);
                                // BrandID only decides whether the call is made; the manager
                                // receives the whole serialized parameter list.
                                result = manager.RequestPrimaryKeyList(AParamData, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                this.ErrorTransact(exp, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }
        #endregion
        #endregion
    }

}
