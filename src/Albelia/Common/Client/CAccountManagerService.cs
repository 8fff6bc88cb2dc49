/*
 * Wraps two remote account services for client code: a query proxy for loading accounts, child
 * accounts, attachment info, combined queries and paged queries, and a manager proxy for saving
 * definitions and adding machines and child accounts. Both proxies are fetched once in the
 * constructor by interface type. Each non-paging wrapper takes the system data keyed by that
 * interface type and passes it by reference into the remote call. In a finally block it hands the
 * possibly updated bytes to TransactSysData, so that step runs whether the call succeeds or
 * throws. Most wrappers catch exceptions into ErrorTransact and return null or false;
 * ColligateQuery and the paging methods do not catch.
 */
using System;
using quaveTia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common.Interfaces;
using Albelia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 客户端调用服务端类
    /// 与服务端程序的交互区域，只调用服务器的服务接口
    /// </summary>
    public class CAccountManagerService : CBaseClientManager, IPagingQueryService
    {
        //定义远程服务的引用
        private IAccountsManager m_ManagerSvc = null;
        /// <summary>
        /// Both proxies are assigned only in the constructor, and every wrapper calls them directly
        /// through ManagerSvc or QuerySvc.
        /// </summary>
        private IAccountsQuery m_QuerySvc = null;

        //定义远程服务的类型
        private Type ManagerObjType
        {
            // The Type also serves as the key for GetSysData and TransactSysData, so query calls
            // and manager calls each work with the system data of their own interface.
            get { return typeof(IAccountsManager); }
        }

        private Type QueryObjType
        {
            get { return typeof(IAccountsQuery); }
        }

        private IAccountsManager ManagerSvc { get { return m_ManagerSvc; } }
        private IAccountsQuery QuerySvc { get { return m_QuerySvc; } }

        #region           ------- 构造与析构 -------

        //构造函数
        public CAccountManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {            
            // The casts throw InvalidCastException if GetServiceObject returns an object that does
            // not implement the requested interface.
            m_ManagerSvc = (IAccountsManager)GetServiceObject(ManagerObjType);
            m_QuerySvc = (IAccountsQuery)GetServiceObject(QueryObjType);
        }
        #endregion

        #region           ------- 服务接口封装 -------

        public ExDataTable Load()
        {
            ExDataTable outVal = null;
            // The error object is taken before the remote call so it can be handed to
            // ErrorTransact if the call throws.
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(QueryObjType );
            try
            {
                // sysData goes by reference so the server can send back updated system data, which
                // the finally block then passes on. A null reply leaves outVal null, the same
                // value a caught exception gives, so the return value alone does not separate an
                // empty answer from a failure.
                byte[] results = QuerySvc.Load(ref sysData);
                if (results != null)
                {
                    outVal = new ExDataTable();
                    outVal.Vdata = results;
                }
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref errMsg);
            }
            finally
            {
                TransactSysData(QueryObjType, sysData);
            }
            return outVal;
        }

        public ExDataTable LoadChildAccount(string AParentCode)
        {
            ExDataTable outVal = null;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(QueryObjType);
            try
            {
                // AParentCode is forwarded as given, with no client-side check for null or empty.
                byte[] results = QuerySvc.LoadChildAccount(AParentCode,ref sysData);
                if (results != null)
                {
                    outVal = new ExDataTable();
                    outVal.Vdata = results;
                }
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref errMsg);
            }
            finally
            {
                TransactSysData(QueryObjType, sysData);
            }
            return outVal;
        }

        public byte[] QueryAttachInfo(string AAccountCode)
        {
            byte[] outVal = null;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(QueryObjType);
            try
            {
                outVal = QuerySvc.QueryAttachInfo(AAccountCode, ref sysData);
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref errMsg);
            }
            finally
            {
                TransactSysData(QueryObjType, sysData);
            }
            return outVal;
        }

        public bool Save(ref byte[] AData)
        {
            bool outVal = false;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(ManagerObjType);
            try
            {
                // AData is passed by reference, so after the call the caller's array may hold the
                // server's reply. The method returns false both when the server answers false and
                // when an exception is caught.
                outVal = ManagerSvc.SaveAccountDefine(ref AData, ref sysData);
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref errMsg);
            }
            finally
            {
                TransactSysData(ManagerObjType, sysData);
            }
            return outVal;
        }

        public bool AddAccountMachine(ref byte[] AData)
        {
            bool outVal = false;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(ManagerObjType);
            try
            {
                outVal = ManagerSvc.AddAccountMachine(ref AData, ref sysData);
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref errMsg);
            }
            finally
            {
                TransactSysData(ManagerObjType, sysData);
            }
            return outVal;
        }

        public bool AddChildAccount(ref byte[] AData)
        {
            bool outVal = false;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(ManagerObjType);
            try
            {
                outVal = ManagerSvc.AddChildAccount(ref AData, ref sysData);
            }
            catch (Exception err)
            { 
                ErrorTransact (err , ref errMsg );
            }
            finally
            {
                TransactSysData(ManagerObjType, sysData);
            }
            return outVal;
        }        
        #endregion

        #region ------------ 实现接口IPagingQueryService -------------


        /// <summary>
        /// 综合查询
        /// </summary>
        public ExDataTable ColligateQuery(byte[] AData)
        {
            ExDataTable outVal = null;
            byte[] sysData = GetSysData(QueryObjType);
            try
            {
                // Exceptions are not caught here: they reach the caller after the finally block
                // has passed sysData on. The table is built with ExDataTable.SetData rather than
                // by assigning Vdata as the other loaders do.
                byte[] results = QuerySvc.ColligateQuery(AData,ref sysData);
                if (results != null)
                {
                    outVal = ExDataTable.SetData(results);
                }
            }
            finally
            {
                TransactSysData(QueryObjType, sysData);
            }
            return outVal;
        }

        public byte[] GetAmount(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // The paging calls skip GetSysData, TransactSysData and error handling, so the caller
            // supplies and receives ASysData itself. The cast requires the query proxy to also
            // implement IPagingQueryService, otherwise it throws InvalidCastException.
            return ((IPagingQueryService)m_QuerySvc).GetAmount(AParamData, ref ARequestData, ref ASysData);            
        }

        public byte[] RequestData(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            return ((IPagingQueryService)m_QuerySvc).RequestData(AParamData, ref ARequestData, ref ASysData);
        }

        public byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            return ((IPagingQueryService)m_QuerySvc).RequestPrimaryKeyList(AParamData, ref ARequestData, ref ASysData);
        }


        #endregion
    }
}
