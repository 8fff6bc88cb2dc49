/*
 * Fetches query results from a remote data query service and returns them as client data tables.
 * The service object is looked up through the base class and cached. Select packs the parameter
 * list into bytes and sends it, with the SQL and a system-data byte block read for this manager
 * type, then unpacks the reply into an ExDataTable and wraps it. The system data is passed by
 * reference and may be changed by the call, and it is handed back to the base class after both
 * success and a caught failure.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace quaveTia.Framework.Client
{
    /// <summary>
    /// 数据管理器WEB服务器客户端代理，负责向WEB服务器发送数据请求及相关操作
    /// </summary>
    public class CDataManagerClientService : CBaseClientManager, IDataManager
    {
        /// <summary>
        /// Web 数据服务
        /// </summary>
        private IDataQueryService m_DataQuerySvc = null;    
                
        #region <Instance>
        /// <summary>
        /// 管理器实例类型
        /// </summary>
        protected Type ManagerObjectType
        {
            get
            {
                // Serves as the key for GetSysData and TransactSysData in Select.
                return typeof(IDataQueryService);
            }
        }
        #endregion

        #region <构造函数>
        /// <summary>
        /// 构造函数
        /// </summary>
        private CDataManagerClientService()
        { 
        }

        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统配置信息</param>
        public CDataManagerClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { 
        }
        #endregion

        #region <FindSvc>
        /// <summary>
        /// FindSvc
        /// </summary>
        /// <returns>服务对象</returns>
        private IDataQueryService FindSvc()
        {
            // A null lookup result, or an object that does not implement IDataQueryService, leaves
            // the field null, so the lookup is tried again on the next call.
            if (m_DataQuerySvc == null)
            {
                m_DataQuerySvc = GetServiceObject(typeof(IDataQueryService)) as IDataQueryService;
            }

            return m_DataQuerySvc;
        }
        #endregion

        #region <IDataManager 成员>
        /// <summary>
        /// 获得数据库表
        /// </summary>
        /// <param name="ASQL">SQL语句</param>
        /// <param name="AParams">参数列表</param>
        /// <returns>数据表</returns>
        public IClientDataTable Select(string ASQL, IDataParameterList AParams)
        {
            IClientDataTable AClientDataTable = null;
            IDataQueryService DataQuerySvc = FindSvc();
            // When no service is found, Select returns null without reading or writing system
            // data.
            if (DataQuerySvc != null)
            {
                IErrorMsg AErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] sysData = GetSysData(this.ManagerObjectType);

                try
                {
                    //写CDataParameterList
                    byte[] AData = AParams.GetDataPacker(); 
                    //通过Web远程服务获取  AData
                    byte[] AData2 = DataQuerySvc.Select(ASQL, AData, ref sysData);

                    // A null reply, or one that ExDataTable.SetData cannot turn into a table,
                    // makes Select return null.
                    if (AData2 != null)
                    {
                        ExDataTable ADataTable = ExDataTable.SetData(AData2);
                        if (ADataTable != null)
                        {
                            AClientDataTable = new CClientDataTable(ADataTable);
                        }
                    }
                }
                catch (Exception AException)
                {
                    //得到异常信息
                    ErrorTransact(AException, ref AErrorMsg);
                }
                finally
                {
                    // This runs after both success and a caught exception, so any change the
                    // service made to sysData is passed back.
                    TransactSysData(this.ManagerObjectType, sysData);
                }
            }

            return AClientDataTable;
        }
        #endregion
    }
}
