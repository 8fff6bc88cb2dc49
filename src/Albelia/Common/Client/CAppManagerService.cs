/*
 * Client-side wrapper over two remote app-definition services. The query proxy handles connection
 * testing, loading definitions and listing a definition's modules, and the manager proxy handles
 * saving. Both proxies are obtained in the constructor by interface type. Load, Save and
 * GetModuleDefineList share one sequence: read the system data keyed by the service's interface
 * type, pass it by reference into the remote call, and hand any exception to ErrorTransact with
 * the error object. In finally they pass the system data back to TransactSysData. TestServer
 * touches neither system data nor the error object.
 */
using System;
using quaveTia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 客户端调用服务端类
    /// 与服务端程序的交互区域，只调用服务器的服务接口
    /// </summary>
    public class CAppManagerService : CBaseClientManager
    {
        //定义远程服务的引用
        private IAppDefineManagerService m_ManagerSvc = null;
        private IAppDefineQueryService m_QuerySvc = null;

        //定义远程服务的类型
        private Type ManagerObjType
        {
            get { return typeof(IAppDefineManagerService); }
        }

        private Type QueryObjType
        {
            get { return typeof(IAppDefineQueryService); }
        }

        private IAppDefineManagerService ManagerSvc { get { return m_ManagerSvc; } }
        private IAppDefineQueryService QuerySvc { get { return m_QuerySvc; } }

        #region           ------- 构造与析构 -------

        //构造函数
        public CAppManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            // Each proxy is looked up by its own interface type, the same Type that later keys the
            // system data for its calls.
            m_ManagerSvc = (IAppDefineManagerService)GetServiceObject(ManagerObjType);
            m_QuerySvc = (IAppDefineQueryService)GetServiceObject(QueryObjType);
        }

        #endregion

        #region           ------- 服务接口封装 -------

        /// <summary>
        /// 测试远程服务器的连接
        /// </summary>
        internal int TestServer()
        {
            // -1 is the failure value and stays in place if Nothing() throws, because the catch
            // only reports the error; otherwise the server's reply is returned unchanged.
            int outVal = -1;
            try
            {
                outVal = QuerySvc.Nothing();
            }
            catch (Exception err)
            {
                ErrorTransact(err);
            }
            return outVal;
        }

        public ExDataTable Load()
        {
            ExDataTable outVal = null;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(QueryObjType);
            try
            {
                // A null reply and a caught exception both lead to a null return.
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

        public bool Save(ref byte[] AData)
        {
            bool outVal = false;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(ManagerObjType);
            try
            {
                // AData goes by reference, so the caller's array may be replaced by the server's
                // reply; false comes back both for a false reply and for a caught exception.
                outVal = ManagerSvc.SaveAppDefine(ref AData, ref sysData);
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

        public ExDataTable GetModuleDefineList(string AAppDefineID)
        {
            ExDataTable outVal = null;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] sysData = GetSysData(QueryObjType);
            try
            {
                // AAppDefineID is forwarded as given, and a null reply gives a null table.
                byte[] results = QuerySvc.QueryModuleList(AAppDefineID, ref sysData);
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
        #endregion

    }
}
