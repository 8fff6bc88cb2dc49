/*
 * Order-area variant of CDocAreaManager that hands the part manager, role and data access to the
 * base and routes area operations through a COrderAreaCS.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Client.Services;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 订单区管理类 - 实现接口:IDocAreaManager
    /// </summary>
    public class COrderAreaManager : CDocAreaManager
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="APartManager">构件管理对象</param>
        /// <param name="ASysConfigRole">系统配置角色</param>
        /// <param name="ADataSvc">数据操作实例</param>
        public COrderAreaManager(CPartManager APartManager,
            ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(APartManager,ASysConfigRole, ADataSvc)
        {
            // This runs after the base constructor, so whatever the base placed in m_DocAreaServ
            // is replaced.
            m_DocAreaServ = new COrderAreaCS(ASysConfigRole, ADataSvc);
        }        
    }
}
