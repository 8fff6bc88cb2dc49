/*
 * Serves factory price publishing requests by forwarding each one to a
 * CFactoryPriceDataPublishManager that is created on first use and cached in a field. Most public
 * methods share one envelope: open m_DataSvc and the manager in nested using blocks, forward the
 * call, hand any exception to ErrorTransact with the shared m_ErrorObj, and fill ASysData from
 * EndTransactSystemData in finally. Results are byte arrays or a bool, and they keep their null or
 * false defaults when an exception is caught. Overloads that take AParamData parse it as a
 * parameter list and call the manager only when it holds a "BrandID" entry.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

using Albelia.PartPlatform;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Services;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// One set of methods implements both publish service interfaces, and every call relies on the
    /// inherited m_DataSvc, m_SysConfigRole and m_ErrorObj.
    /// </summary>
    public class CFactoryPriceDataPublishController : CBasePublishController, IRemoteFactoryPriceVersionPublishService, IFactoryPriceVersionPublishService
    {
        /// <summary>
        /// Null until the first call to GetPricePublishManager, which then reuses this instance.
        /// </summary>
        private CFactoryPriceDataPublishManager m_PricePublishManager;

        /// <summary>
        /// The first call builds the manager and runs InitService with the inherited
        /// m_SysConfigRole and m_DataSvc, so both must be set before any public method runs. Later
        /// calls return the cached instance without running InitService again.
        /// </summary>
        protected CFactoryPriceDataPublishManager GetPricePublishManager()
        {
            if (m_PricePublishManager == null)
            {
                m_PricePublishManager = new CFactoryPriceDataPublishManager();
                m_PricePublishManager.InitService(m_SysConfigRole, m_DataSvc);
            }
            return m_PricePublishManager;
        }



        /// <summary>
        /// Returns the manager's table list for the given brand, or null if an exception is caught.
        /// </summary>
        public byte[] GetTableList(string ABrandID, ref byte[] ASysData)
        {
            byte[] ResultData = null;
            try
            {
                // The using blocks dispose in reverse order: the manager at the end of the inner
                // block, then m_DataSvc at the end of the outer one.
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            ResultData = LPriceManager.GetTableList(ABrandID);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // The exception is not rethrown. It is recorded through m_ErrorObj, and ResultData
                // stays null.
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                // Runs after both success and failure, so the caller always gets ASysData built
                // from the current m_ErrorObj.
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return ResultData;
        }

        /// <summary>
        /// Same envelope as the branded overload, but it passes an empty string to the manager
        /// where a brand ID would go.
        /// </summary>
        public byte[] GetTableList(ref byte[] ASysData)
        {
            byte[] ResultData = null;
            try
            {
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            ResultData = LPriceManager.GetTableList("");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return ResultData;
        }

        /// <summary>
        /// Returns the manager's bool result, and the manager may replace AData through the ref
        /// parameter. The method returns false if an exception is caught.
        /// </summary>
        public bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData)
        {
            bool Rlt = false;
            try
            {
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            // ASysData is passed to the manager by ref, but the finally block
                            // below then overwrites it, so anything the manager writes there does
                            // not reach the caller.
                            Rlt = LPriceManager.GetUpdateAmount(ref AData, ref ASysData);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return Rlt;
        }


        public bool GetUpdateAmount(string ABrandID, ref byte[] AData, ref byte[] ASysData)
        {
            bool Rlt = false;
            try
            {

            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return Rlt;
        }



        /// <summary>
        /// Forwards the brand ID and request buffer to GetSourceData. Because ARequestData is
        /// passed by ref, the manager can replace the caller's buffer.
        /// </summary>
        public byte[] RequestData(string ABrandID, ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] ResultData = null;
            try
            {
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            ResultData = LPriceManager.GetSourceData(ABrandID, ref ARequestData);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return ResultData;
        }



        /// <summary>
        /// Brandless form that calls the GetSourceData overload without a brand argument.
        /// </summary>
        public byte[] RequestData(ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] ResultData = null;
            try
            {
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            ResultData = LPriceManager.GetSourceData(ref ARequestData);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return ResultData;
        }

        /// <summary>
        /// Does the same as RequestData(byte[], ...): it reads BrandID from the serialized
        /// parameter list and returns the matching source data.
        /// </summary>
        public byte[] GetAmount(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] ResultData = null;
            try
            {
                // 要用 using(),方法结束时释放 manager
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            // AParamData is deserialized into a parameter list, and only its
                            // "BrandID" entry is used here.
                            IDataParameterList LParameterList = CDataParameterList.SetData(AParamData);
                            IExDataParameter LBrandID = LParameterList.Find("BrandID");
                            // If no BrandID parameter is present, the manager is never called and
                            // the method returns null. No exception is raised, so ASysData is
                            // still filled in finally.
                            if (LBrandID != null)
                            {
                                // The parameter value is converted to a string by ExConvert before
                                // it is used as the brand.
                                string LBrand = ExConvert.ToString(LBrandID.Value);
                                ResultData = LPriceManager.GetSourceData(LBrand, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }

            return ResultData;
        }

        /// <summary>
        /// Same body as GetAmount: it parses AParamData, extracts BrandID and forwards it with
        /// ARequestData to GetSourceData.
        /// </summary>
        public byte[] RequestData(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] ResultData = null;
            try
            {
                // 要用 using(),方法结束时释放 manager
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            IDataParameterList LParameterList = CDataParameterList.SetData(AParamData);
                            IExDataParameter LBrandID = LParameterList.Find("BrandID");
                            if (LBrandID != null)
                            {
                                string LBrand = ExConvert.ToString(LBrandID.Value);
                                ResultData = LPriceManager.GetSourceData(LBrand, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return ResultData;
        }


        /// <summary>
        /// Returns the manager's primary key list for the request. The BrandID check only decides
        /// whether the manager is called at all.
        /// </summary>
        public byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            byte[] ResultData = null;
            try
            {
                // 要用 using(),方法结束时释放 manager
                using (IDataAccess LDataAccess = m_DataSvc)
                {
                    // 要用 using(),方法结束时释放 manager
                    using (CFactoryPriceDataPublishManager LPriceManager = GetPricePublishManager())
                    {
                        if (LPriceManager != null)
                        {
                            IDataParameterList LParameterList = CDataParameterList.SetData(AParamData);
                            IExDataParameter LBrandID = LParameterList.Find("BrandID");
                            // Without a BrandID entry the result stays null. With one, the whole
                            // AParamData buffer is forwarded instead of the extracted brand
                            // string.
                            if (LBrandID != null)
                            {
                                string LBrand = ExConvert.ToString(LBrandID.Value);
                                // The manager receives the original serialized parameters, so it
                                // parses them itself, and ARequestData may be replaced through the
                                // ref parameter.
                                ResultData = LPriceManager.RequestPrimaryKeyList(AParamData, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return ResultData;
        }

    }
}
