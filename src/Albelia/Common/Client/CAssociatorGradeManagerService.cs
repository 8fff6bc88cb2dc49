/*
 * Client proxy for grade definitions. It holds a manager service for saving and a query service
 * for loading, both looked up by interface type in the constructor. Each call follows one pattern:
 * take the error object and get the system context bytes for that service type. It then calls the
 * service with the context by ref and routes any exception to ErrorTransact. In finally it passes
 * the context back through TransactSysData for the same type. Results default to false or null
 * when the call fails.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Client.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 商用级别管理服务类
    /// </summary>
    public class CAssociatorGradeManagerService : CBaseClientManager
    {
        private Albelia.Common.Interfaces.IAssociatorGradeService m_ManagerSvc;
        private Albelia.Common.Interfaces.IAssociatorGradeQueryService m_QuerySvc;
        /// <summary>
        /// 管理对象类型
        /// </summary>
        protected Type ManagerObjectType
        {
            get { return typeof(Albelia.Common.Interfaces.IAssociatorGradeService); }
        }

        /// <summary>
        /// 查询对象类型
        /// </summary>
        protected Type QueryObjectType
        {
            get { return typeof(Albelia.Common.Interfaces.IAssociatorGradeQueryService); }
        }

        /// <summary>
        /// 管理服务对象
        /// </summary>
        protected Albelia.Common.Interfaces.IAssociatorGradeService ManagerSvc
        {
            get { return m_ManagerSvc; }
        }

        /// <summary>
        /// 查询服务对象
        /// </summary>
        protected Albelia.Common.Interfaces.IAssociatorGradeQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统服务配置对象</param>
        public CAssociatorGradeManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            m_ManagerSvc = (Albelia.Common.Interfaces.IAssociatorGradeService)GetServiceObject(ManagerObjectType);
            m_QuerySvc = (Albelia.Common.Interfaces.IAssociatorGradeQueryService)GetServiceObject(QueryObjectType);
        }

        /// <summary>
        /// 保存商用级别定义数据
        /// </summary>
        /// <returns>成功标识</returns>
        public bool SaveGradeDefine(ref byte[] AVdata)
        {
            // Result stays false when the service throws. AVdata is passed by ref so the service
            // can hand changed data back to the caller.
            bool Result = false;
            IErrorMsg ErrMsg = GetErrorObj(ref m_ErrorObj);
            //获取系统上下文，在远程交易中使用
            byte[] SysData = GetSysData(ManagerObjectType);
            try
            {
                Result = m_ManagerSvc.SaveGradeDefine(ref AVdata, ref SysData);
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref ErrMsg);
            }
            finally
            {
                // This runs on both the success and the failure path, so the context taken for
                // ManagerObjectType goes back under the same type.
                TransactSysData(ManagerObjectType, SysData);
            }
            return Result;
        }

        /// <summary>
        /// 获取商用级别定义数据集
        /// </summary>
        /// <returns>商用级别定义数据集</returns>
        public ExDataTable Load()
        {
            ExDataTable dDataTable = null;
            IErrorMsg ErrMsg = GetErrorObj(ref m_ErrorObj);
            byte[] SysData = GetSysData(QueryObjectType);
            try
            {
                // No filter argument is sent, only the context. Null bytes or an exception leave
                // the result null.
                byte[] dVdata = m_QuerySvc.Load(ref SysData);
                if (dVdata != null)
                {
                    dDataTable = new ExDataTable();
                    dDataTable.Vdata = dVdata;
                }
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref ErrMsg);
            }
            finally
            {
                // The query context is returned under QueryObjectType on both the success and the
                // failure path.
                TransactSysData(QueryObjectType, SysData);
            }
            return dDataTable;
        }

    }
}
