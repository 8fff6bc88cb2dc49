/*
 * A price service subclass whose constructors only forward to CComponentPriceService. The
 * component price manager keeps one as its second service and uses it for SearchComponent's page
 * index query. QueryObjectType returns the IComponentPriceQueryService type.
 */
using System;

using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Client;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    public class CKeyMaterialService : CComponentPriceService
    {
        #region 字段变量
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

        public CKeyMaterialService()
            : base()
        {
        }

        public CKeyMaterialService(ISysConfigRole ASysConfigRole,string ABrandID)
            : base(ASysConfigRole,ABrandID)
        {
        }
    }
}
