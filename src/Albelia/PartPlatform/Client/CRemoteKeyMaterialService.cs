/*
 * A price service variant that overrides FindPriceQueryService, resolving the query service
 * through GetServiceObject with the IComponentPriceQueryService type. Everything else comes from
 * CComponentPriceService.
 */
using System;

using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Client;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    public class CRemoteKeyMaterialService : CComponentPriceService
    {
        #region 资源串常量定义
        #endregion

        #region 私有变量
        private IComponentPriceQueryService m_QuerySvc;
        #endregion

        #region 属性
        /// <summary>
        /// 物料SVC类型
        /// </summary>
        private Type QueryObjectType
        {
            get
            {
                return typeof(Albelia.PartPlatform.Common.Interfaces.IComponentPriceQueryService);
            }
        }
        #endregion

        #region 构造

        public CRemoteKeyMaterialService()
            : base()
        {
        }

        public CRemoteKeyMaterialService(ISysConfigRole ASysConfigRole,
            string ABrandID)
            : base(ASysConfigRole, ABrandID)
        {
        }
        #endregion

        #region 方法
        /// <summary>
        /// 检索物料用的Service
        /// </summary>
        /// <returns></returns>
        protected override IComponentPriceQueryService FindPriceQueryService()
        {
            // Cached once found. The as cast gives null if the returned object is not an
            // IComponentPriceQueryService, and the lookup then runs again on the next call.
            if (m_QuerySvc == null)
            {
                m_QuerySvc = GetServiceObject(typeof(IComponentPriceQueryService)) as  IComponentPriceQueryService;
            }

            return m_QuerySvc;
        }


        #endregion
    }
}
