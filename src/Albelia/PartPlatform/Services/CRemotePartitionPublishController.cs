/*
 * Serves remote partition publishing. Subscribers ask for the brand list, table list, incremental
 * data sets and primary key lists, and each call forwards to a lazily created
 * CRemotePartitionDataPublishManager. Most public methods follow one pattern: wrap the data
 * service and the manager in using blocks, catch any exception into m_ErrorObj through
 * ErrorTransact, and in finally pack that error state into ASysData. Calls taking AParamData first
 * unpack it as a parameter list and proceed only when it holds a BrandID entry. The brand-scoped
 * GetUpdateAmount always answers false, and GetTableList delegates straight to the base class.
 */
using System;
using System.Data;


namespace Albelia.PartPlatform.Services
{
    using quaveTia.Common;
    using quaveTia.Common.Data;

    using Albelia.PartPlatform.Common;
    using Albelia.PartPlatform.Common.Interfaces;


    /// <summary>
    /// 远程分区数据发布服务控制器类
    /// </summary>
    public class CRemotePartitionPublishController : CBasePublishController, IRemotePartitionPublishService, IFactoryBrandDataVersionPublishService
    {
        /// <summary>
        /// 远程分区数据发布管理器
        /// </summary>
        private CRemotePartitionDataPublishManager m_PartitionPublishManager;

        #region 构造函数

        /// <summary>
        /// 初始化类的实例
        /// </summary>
        public CRemotePartitionPublishController()
            : base()
        {
        }

        #endregion

        #region 获取分区数据发布管理器

        /// <summary>
        /// 获取分区数据发布管理器
        /// </summary>
        /// <returns>返回分区数据发布管理器</returns>
        protected CRemotePartitionDataPublishManager GetPartitionPublishManager()
        {
            // Created only while the field is null, then reused by later calls. It is initialised
            // with the same configuration role and data service the controller holds.
            if (this.m_PartitionPublishManager == null)
            {
                this.m_PartitionPublishManager = new CRemotePartitionDataPublishManager();
                this.m_PartitionPublishManager.InitService(this.m_SysConfigRole, this.m_DataSvc);
            }
            return this.m_PartitionPublishManager;
        }
        #endregion

        #region 获取品牌列表

        /// <summary>
        /// 获取品牌列表(IPartitionPublishService)
        /// </summary>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>品牌列表Byte[]类型的数据结果集</returns>
        public Byte[] GetBrandList(ref Byte[] ASysData)
        {
            Byte[] RetVal = null;

            try
            {
                // The object in m_DataSvc is disposed when this block ends, on success or
                // exception.
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CRemotePartitionDataPublishManager PartitionPublishManager = this.GetPartitionPublishManager();
                    if (PartitionPublishManager != null)
                    {
                        using (PartitionPublishManager)
                        {
                            // The brand list comes back as serialized bytes. If the manager
                            // throws, the result is null and the error goes to ASysData.
                            RetVal = PartitionPublishManager.QueryBrandListFormDB();
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // ErrorTransact records the exception in m_ErrorObj, and the result keeps its
                // initial null.
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                // Always runs, replacing the caller's ASysData with the packed error state whether
                // or not an error occurred.
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }

            return RetVal;
        }

        #endregion

        #region 请求数据

        /// <summary>
        /// 请求数据集(IBaseBrandPublishService)
        /// </summary>
        /// <param name="ARequestData">请求信息</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] RequestData(
            ref Byte[] ARequestData,
            ref Byte[] ASysData
            )
        {
            Byte[] Result = null;
            try
            {
                // Same wrapper as GetBrandList; the request bytes are handed to the manager as
                // received.
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CRemotePartitionDataPublishManager PartitionPublishManager = this.GetPartitionPublishManager();
                    if (PartitionPublishManager != null)
                    {
                        using (PartitionPublishManager)
                        {
                            // ARequestData is passed by ref, so any change the manager makes to
                            // the request bytes reaches the caller.
                            Result = PartitionPublishManager.GetSourceData(ref ARequestData);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // A failed request returns null; the error shows only in ASysData.
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// 请求数据集
        /// </summary>
        /// <param name="ARequestData">请求信息</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] RequestData(
            String ABrandID,
            ref Byte[] ARequestData,
            ref Byte[] ASysData
            )
        {
            Byte[] Result = null;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CRemotePartitionDataPublishManager PartitionPublishManager = this.GetPartitionPublishManager();
                    if (PartitionPublishManager != null)
                    {
                        using (PartitionPublishManager)
                        {
                            // Brand-scoped form, with the brand id passed to the manager
                            // unchecked. GetAmount and the AParamData overload of RequestData end
                            // up in this same manager call.
                            Result = PartitionPublishManager.GetSourceData(ABrandID, ref ARequestData);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }
            return Result;
        }

        #endregion

        #region  获取订阅端需要更新数据的结果集

        /// <summary>
        /// 获取订阅端需要更新的数据结果集(IBasePublishService)
        /// </summary>
        /// <param name="AData">返回的结果集</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>True:存在需要更新到订阅端的数据，False:不存在需要更新到订阅端的数据</returns>
        public Boolean GetUpdateAmount(String ABrandID, ref Byte[] AData, ref Byte[] ASysData)
        {
            // Returns false for every brand without touching AData or ASysData, so callers of this
            // overload never receive update data.
            return false;
        }

        /// <summary>
        /// 获取订阅端需要更新的数据结果集(IBasePublishService)
        /// </summary>
        /// <param name="AData">返回的结果集</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>True:存在需要更新到订阅端的数据，False:不存在需要更新到订阅端的数据</returns>
        public Boolean GetUpdateAmount(ref Byte[] AData, ref Byte[] ASysData)
        {
            // RetVal stays false when the manager is missing or throws.
            Boolean RetVal = false;
            try
            {
                // Turns m_IsOutputLog on for this controller. It stays on after the call returns,
                // because nothing here resets it.
                this.m_IsOutputLog = true;
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CRemotePartitionDataPublishManager PartitionPublishManager = this.GetPartitionPublishManager();
                    if (PartitionPublishManager != null)
                    {
                        using (PartitionPublishManager)
                        {
                            // The manager also receives ASysData, but the finally block overwrites
                            // it, so only the EndTransactSystemData result is returned to the
                            // caller.
                            RetVal = PartitionPublishManager.GetUpdateAmount(ref AData, ref ASysData);
                        }
                        // The markers trace the path: 100 after the manager returns, 101 on
                        // exception, and 102 always from finally. A successful call logs 100 then
                        // 102; a failure inside the manager logs 101 then 102.
                        this.WriteErrorLog("GetUpdateAmount: 100");
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
                this.WriteErrorLog("GetUpdateAmount: 101");
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
                this.WriteErrorLog("GetUpdateAmount: 102");
            }
            return RetVal;
        }

        #endregion

        #region 获取表列表

        /// <summary>
        /// 获取本地数据库中存在的所有数据表清单(IBasePublishService)
        /// </summary>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回本地数据库中所有可复制的表(现在：指有数据复制标识的表)</returns>
        public Byte[] GetTableList(ref Byte[] ASysData)
        {
            // Lists the tables selected by CGlobalDefine.PartitionFilterTable through the base
            // implementation. There is no try/finally here, so ASysData is not updated.
            return base.GetTableList(CGlobalDefine.PartitionFilterTable);
        }

        #endregion

        #region 带参数的请求数据

        /// <summary>
        /// 设置请求数据集
        /// </summary>
        /// <param name="AParamData">请求参数</param>
        /// <param name="ARequestData">请求数据集</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>返回请求数据集</returns>
        private ExDataTable SetRequestData(Byte[] AParamData, ref Byte[] ARequestData, out String ABrandID)
        {
            ExDataTable RetVal = null;
            ABrandID = String.Empty;
            // Nothing is built unless the base check accepts both byte arrays. Otherwise the
            // method returns null, ABrandID stays empty and ARequestData is left untouched.
            if (base.CheckMethodParameters(AParamData, ARequestData))
            {
                // Turns the bytes back into a searchable list; a null result skips all filling and
                // leaves ARequestData as given.
                IDataParameterList ParamList = CDataParameterList.SetData(AParamData);

                if (ParamList != null)
                {
                    IExDataParameter Parameter = ParamList.Find("BrandID");
                    ABrandID = ExConvert.ToString(Parameter.Value);

                    // An existing request row from the caller is kept, and its fields are
                    // overwritten only where parameters are supplied.
                    RetVal = ExDataTable.SetData(ARequestData);

                    DataRow RequestRow = null;

                    // With no incoming request bytes, a table from GetSyncRequestTable serves as
                    // the template.
                    if (RetVal == null)
                    {
                        RetVal = this.GetSyncRequestTable();
                    }
                    // Only the first row is used. An empty table gets one new row appended, so
                    // later steps always have a row to fill.
                    if (RetVal.Rows.Count > 0)
                    {
                        RequestRow = RetVal.Rows[0];
                    }
                    else
                    {
                        RequestRow = RetVal.NewRow();
                        RetVal.Rows.Add(RequestRow);
                    }

                    // Each of the five request fields is copied only when present in the parameter
                    // list; missing ones keep the row's existing value.
                    Parameter = ParamList.Find(TDataRequestTableField.Amount);
                    if (Parameter != null)
                    {
                        RequestRow[TDataRequestTableField.Amount] = Parameter.Value;
                    }

                    Parameter = ParamList.Find(TDataRequestTableField.TotalAmount);
                    if (Parameter != null)
                    {
                        RequestRow[TDataRequestTableField.TotalAmount] = Parameter.Value;
                    }

                    Parameter = ParamList.Find(TDataRequestTableField.Name);
                    if (Parameter != null)
                    {
                        RequestRow[TDataRequestTableField.Name] = Parameter.Value;
                    }

                    // For example, parameters holding only LastRowVersion = 40 set that column to
                    // 40 in the first row. Amount, TotalAmount, Name and ProviderMaxRowVersion
                    // keep their previous values.
                    Parameter = ParamList.Find(TDataRequestTableField.LastRowVersion);
                    if (Parameter != null)
                    {
                        RequestRow[TDataRequestTableField.LastRowVersion] = Parameter.Value;
                    }

                    Parameter = ParamList.Find(TDataRequestTableField.ProviderMaxRowVersion);
                    if (Parameter != null)
                    {
                        RequestRow[TDataRequestTableField.ProviderMaxRowVersion] = Parameter.Value;
                    }

                    // AcceptChanges marks the filled row as unchanged, so the serialized table
                    // carries no pending added or modified state.
                    RetVal.AcceptChanges();

                    // Writes the merged request back into the caller's ARequestData, in addition
                    // to returning the table.
                    ARequestData = RetVal.Vdata;
                }
            }
            return RetVal;
        }


        /// <summary>
        /// 请求参数增量数据集
        /// </summary>
        /// <param name="AParamData">请求参数</param>
        /// <param name="ARequestData">请求数据集</param>
        /// <param name="ASysData">System data.</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] GetAmount(Byte[] AParamData, ref Byte[] ARequestData, ref Byte[] ASysData)
        {
            Byte[] RetVal = null;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CRemotePartitionDataPublishManager PartitionPublishManager = this.GetPartitionPublishManager();
                    if (PartitionPublishManager != null)
                    {
                        using (PartitionPublishManager)
                        {
                            // AParamData is unpacked into a parameter list. If it holds no BrandID
                            // entry, RetVal stays null and no error is recorded.
                            IDataParameterList ParamList = CDataParameterList.SetData(AParamData);
                            // If SetData returns null, this Find call throws, and the catch block
                            // records the error for ASysData.
                            IExDataParameter Parameter = ParamList.Find("BrandID");
                            if (Parameter != null)
                            {
                                String BrandID = ExConvert.ToString(Parameter.Value);
                                // Same manager call as the brand overload of RequestData, with the
                                // brand taken from the parameters.
                                RetVal = PartitionPublishManager.GetSourceData(BrandID, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }

            return RetVal;
        }

        /// <summary>
        /// 带请求参数数据集
        /// </summary>
        /// <param name="AParamData">请求参数</param>
        /// <param name="ARequestData">请求数据集</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] RequestData(Byte[] AParamData, ref Byte[] ARequestData, ref Byte[] ASysData)
        {
            Byte[] RetVal = null;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CRemotePartitionDataPublishManager PartitionPublishManager = this.GetPartitionPublishManager();
                    if (PartitionPublishManager != null)
                    {
                        using (PartitionPublishManager)
                        {
                            // Same effect as GetAmount: the brand comes from the BrandID
                            // parameter, and a missing entry yields null without error.
                            IDataParameterList ParamList = CDataParameterList.SetData(AParamData);
                            IExDataParameter Parameter = ParamList.Find("BrandID");
                            if (Parameter != null)
                            {
                                String BrandID = ExConvert.ToString(Parameter.Value);
                                RetVal = PartitionPublishManager.GetSourceData(BrandID, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // As elsewhere, a failure leaves RetVal null and reports only through ASysData.
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }

            return RetVal;
        }
        #endregion

        #region 请求主键列表


        /// <summary>
        /// 请求主键集
        /// </summary>
        /// <param name="AParamData">请求参数</param>
        /// <param name="ARequestData">请求数据集</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] RequestPrimaryKeyList(Byte[] AParamData, ref Byte[] ARequestData, ref Byte[] ASysData)
        {
            Byte[] RetVal = null;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CRemotePartitionDataPublishManager PartitionPublishManager = this.GetPartitionPublishManager();
                    if (PartitionPublishManager != null)
                    {
                        using (PartitionPublishManager)
                        {
                            // The presence of BrandID gates the call.
                            IDataParameterList ParamList = CDataParameterList.SetData(AParamData);
                            IExDataParameter Parameter = ParamList.Find("BrandID");
                            if (Parameter != null)
                            {
                                String BrandID = ExConvert.ToString(Parameter.Value);
                                // The manager receives the whole AParamData, not the extracted
                                // brand string. ARequestData is passed by ref, so the manager can
                                // change it for the caller.
                                RetVal = PartitionPublishManager.RequestPrimaryKeyList(AParamData, ref ARequestData);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }

            return RetVal;
        }
        #endregion


    }
}
