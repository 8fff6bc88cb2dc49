/*
 * Overrides the part queries of CPartService so they go to an IOrderProductQueryService scoped by
 * the local user's organization code. Every override follows one wrapper. It finds the local user
 * and the cached query service and returns null if either is missing. It then takes an error
 * object and the system data stored for the service type, and calls the service with OrganCode
 * first and sysDatas by ref. Any exception goes to ErrorTransact, and in finally sysDatas is
 * returned to TransactSysData. Results come back as raw bytes, except in FindExportPart, which
 * turns them into an ExDataSet.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// 构件管理服务 - 实现接口 : IPartService
    /// </summary>
    public class COrganPartService : CPartService
    {
        /// <summary>
        /// 订单构件查询服务
        /// </summary>
        private IOrderProductQueryService m_OrderProductQuerySvc;

        /// <summary>
        /// 订单构件查询服务类型
        /// </summary>
        private Type OrderProductQueryType
        {
            // The same Type is the key for GetServiceObject and also the key under which system
            // data is read and written back.
            get { return typeof(IOrderProductQueryService); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统配置角色</param>
        /// <param name="ADataSvc">数据服务对象</param>
        public COrganPartService(ISysConfigRole ASysConfigRole,IDataAccess ADataSvc)
            :base(ASysConfigRole,ADataSvc)
        { 
        }

        /// <summary>
        /// 查询构件信息服务接口
        /// </summary>
        /// <returns>构件信息服务接口</returns>
        protected IOrderProductQueryService FindOrderProductQueryService()
        {
            if (m_OrderProductQuerySvc == null)
            {
                // Looked up on first use and cached. A null result leaves the field empty, so the
                // next call tries again and callers skip the query meanwhile.
                m_OrderProductQuerySvc = (IOrderProductQueryService)GetServiceObject(OrderProductQueryType);
            }

            return m_OrderProductQuerySvc;
        }

        /// <summary>
        /// 根据单据标识查询构件信息
        /// </summary>
        /// <param name="APartDocID">单据标识</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>构件数据</returns>
        public override byte[] QueryPartByDocID(string APartDocID, ref IErrorMsg AErrorObj)
        {
            byte[] result = null;

            // Without a local user there is no organization code to scope the query, so the method
            // returns null without calling the service.
            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    // GetErrorObj receives m_ErrorObj by ref and supplies the error object before
                    // the call; that same object goes to ErrorTransact on failure.
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    // System data for this service type travels with the call by ref, so the
                    // service can replace it.
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // result is assigned only when this call returns normally; if it throws,
                        // result stays null.
                        result = svc.QueryPartByDocID(aUserInfo.OrganCode, APartDocID, ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are handed to ErrorTransact instead of propagating straight
                        // out of this method.
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        // Runs whether or not the call threw, so the sysDatas the service
                        // returned, or the original array when the call failed, is always written
                        // back.
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 根据区标识查询构件信息
        /// </summary>
        /// <param name="AreaID">区标识</param>
        /// <param name="AErrorObj">错误信息</param>
        public override byte[] QueryPartByAreaID(string APartDocID, string AreaID, ref IErrorMsg AErrorObj)
        {
            // Same wrapper as QueryPartByDocID; a missing user or service returns null.
            byte[] result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // Unlike QueryPartByDocID, the area ID is sent along with the document ID,
                        // in the order OrganCode, APartDocID, AreaID.
                        result = svc.QueryPartByAreaID(aUserInfo.OrganCode, APartDocID,AreaID,ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 查询构件的所有构件信息(包括构件型号、构件零件、构件组称等)
        /// </summary>
        /// <param name="ABizPartID">构件标识</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>构件数据</returns>
        public override byte[] QueryPartComponent(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            byte[] result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // The service's bytes are returned unchanged; decoding is left to the
                        // caller.
                        result = svc.QueryPartComponent(aUserInfo.OrganCode, ABizPartID, ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 查询构件的叶子构件
        /// </summary>
        /// <param name="ABizPartID">构件标识</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>构件数据</returns>
        public override byte[] QueryPartComponentByLeaf(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            byte[] result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // Same wrapper as QueryPartComponent; only the service method called
                        // differs.
                        result = svc.QueryPartComponentByLeaf(aUserInfo.OrganCode, ABizPartID, ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 查询构件定义(PartPropDefine、PartImageDefine、PartRelationDefine)
        /// </summary>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>构件定义结果集</returns>
        public override byte[] QueryPartDefines(ref CErrorMsg AErrorObj)
        {
            byte[] result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // No part or document key is sent, only the organization code, so the
                        // result depends only on the user's organization.
                        result = svc.QueryPartDefines(aUserInfo.OrganCode, ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 重新加载构件信息
        /// </summary>
        /// <param name="APartID">构件标识</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>构件数据</returns>
        public override byte[] ReLoadBizPart(string APartID, ref CErrorMsg AErrorObj)
        {
            // Same wrapper again; the part is requested from the server by APartID, and no local
            // copy is consulted first.
            byte[] result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // Each call goes to the server; nothing is cached in this class.
                        result = svc.ReLoadBizPart(aUserInfo.OrganCode, APartID, ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 查询产品
        /// </summary>
        /// <param name="AProductID">产品标识</param>
        /// <returns>产品列表数据</returns>
        public override byte[] QueryProduct(string AProductID)
        {
            byte[] result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // AProductID is passed as given; this method does no check for null or
                        // empty values.
                        result = svc.QueryProduct(aUserInfo.OrganCode,AProductID,ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 根据构件图形标识查询构件图形
        /// </summary>
        /// <param name="AVdata">构件图形数据</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>构件图形数据</returns>
        public override byte[] QueryBizPartImage(byte[] AVdata, ref CErrorMsg AErrorObj)
        {
            byte[] result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                        // AVdata is forwarded untouched as the request payload, and the reply
                        // bytes are returned as they are.
                        result = svc.QueryBizPartImage(aUserInfo.OrganCode, AVdata, ref sysDatas);
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 查询输出构件
        /// </summary>
        /// <param name="ADocID">单据标识</param>
        /// <returns>输出构件数据集</returns>
        public override ExDataSet FindExportPart(string ADocID)
        {
            // Returns an ExDataSet rather than bytes. It is null when there is no user, no service
            // or no reply, or when the call or decoding throws and ErrorTransact does not rethrow.
            ExDataSet result = null;

            IUserInfo aUserInfo = FindLocalUserInfo();

            if (aUserInfo != null)
            {
                IOrderProductQueryService svc = FindOrderProductQueryService();
                if (svc != null)
                {
                    IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                    byte[] sysDatas = GetSysData(OrderProductQueryType);
                    try
                    {
                      // A null reply leaves result null; otherwise ExDataSet.SetData rebuilds the
                      // data set from the bytes.
                      byte[] resultVData= svc.FindExportPart(aUserInfo.OrganCode,ADocID,
                            ref sysDatas);
                      if (resultVData != null)
                      {
                          // A failure while decoding is caught by the same handler as a failed
                          // call, and TransactSysData still runs.
                          result = ExDataSet.SetData(resultVData);
                      }
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref aErrorObj);
                    }
                    finally
                    {
                        TransactSysData(OrderProductQueryType, sysDatas);
                    }
                }
            }

            return result;
        }
    }
}
