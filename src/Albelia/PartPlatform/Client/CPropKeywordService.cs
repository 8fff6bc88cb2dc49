/*
 * Gives client-side access to the property keyword services for one brand. Both service handles
 * are looked up lazily through the factory from GetServiceFactory and cached in fields. Load reads
 * the locally held system data for the query interface type and passes it by reference to the
 * query service's Load. The resulting data always goes back to TransactSysData, even when Load
 * throws.
 */
using quaveTia.Common;
using Albelia.BizPlatform.Client;
using Albelia.PartPlatform.Common.Interfaces;
using System;

namespace Albelia.PartPlatform.Client
{
    public class CPropKeywordService : CBasePriceManager
    {
        #region 资源串常量定义
        #endregion

        #region 私有变量
        //物料SVC
        private Albelia.PartPlatform.Common.Interfaces.IPropertyKeyWordService m_ManagerSvc;
        private IPropertyKeyWordQueryService m_QuerySvc;
        #endregion

        #region 属性
        /// <summary>
        /// 定价服务器接口类型
        /// </summary>
        private Type ManagerObjectType
        {
            get
            {
                return typeof(Albelia.PartPlatform.Common.Interfaces.IPropertyKeyWordService);
            }
        }

        /// <summary>
        /// 物料SVC类型
        /// </summary>
        private Type QueryObjectType
        {
            get
            {
                return typeof(Albelia.PartPlatform.Common.Interfaces.IPropertyKeyWordQueryService);
            }
        }
        #endregion

        #region 构造
        /// <summary>
        /// Private, so instances come only from the brand constructor, which passes null as the
        /// third base argument.
        /// </summary>
        private CPropKeywordService()
            : base()
        {
        }

        public CPropKeywordService(ISysConfigRole ASysConfigRole,
            string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
        }
        #endregion

        #region 方法
        /// <summary>
        /// 检索定价服务
        /// </summary>
        /// <returns></returns>
        private IPropertyKeyWordService FindKeywordService()
        {
            // When no factory is available, the field stays null and the lookup is tried again on
            // the next call.
            if (m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory iFact = GetServiceFactory();
                if (iFact != null)
                {
                    m_ManagerSvc = iFact.FindPropertyKeyWordService();
                }
            }
            return m_ManagerSvc;
        }

        /// <summary>
        /// 检索物料用的Service
        /// </summary>
        /// <returns></returns>
        private IPropertyKeyWordQueryService FindKeywordQueryService()
        {
            if (m_QuerySvc == null)
            {
                CComponentPriceServiceFactory iFact = GetServiceFactory();
                if (iFact != null)
                {
                    m_QuerySvc = iFact.FindPropertyKeyWordQueryService();
                }
            }
            return m_QuerySvc;
        }

        public byte[] Load()
        {
            // Stays null when no query service can be found.
            byte[] rtn_V = null;

            IPropertyKeyWordQueryService iSvc = FindKeywordQueryService();
            if (iSvc != null)
            {
                //从本地A取数据
                byte[] D_S = GetSysData(QueryObjectType);

                // The finally block hands D_S to TransactSysData whether or not Load succeeds;
                // since D_S is passed by ref, the service may have replaced it.
                try
                {
                    //本地没有 从服务器取
                    rtn_V = iSvc.Load(ref D_S);
                }
                finally
                {
                    //合并本地数据
                    TransactSysData(QueryObjectType, D_S);
                }
            }
            return rtn_V;
        }
        #endregion
    }
}
