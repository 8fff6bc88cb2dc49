/*
 * Adds organization-level part data handling to CPartDataManager by handing the configuration role
 * and both callbacks to the base class. It then sets the part service field to a COrganPartService
 * built from the same role.
 */
namespace Albelia.BizPlatform.Client.Services
{
    using Albelia.BizPlatform.Common;
    using quaveTia.Common;
    /// <summary>
    /// <c>COrganPartDataManager</c> 机构构件数据管理中心。
    /// </summary>
    /// <remarks>
    /// COrganPartDataManager 负责与服务器上的构件服务接口进行交互，获取构件的数据包，
    /// 并进行缓存管理。
    /// </remarks>
    public class COrganPartDataManager : CPartDataManager
    {
        #region 构造函数和析构函数
        /// <summary>
        /// 构建构件数据管理中心实例。
        /// </summary>
        /// <param name="ASysConfigRole">系统环境角色，通过其访问系统环境变量，以决定如何存取数据以及获取系统身份。</param>
        public COrganPartDataManager( ISysConfigRole ASysConfigRole, GetProductListEvent AGetProductListEvent, QueryPartDefineByIDEvent AQueryPartDefineByIDEvent )
            :base( ASysConfigRole, AGetProductListEvent, AQueryPartDefineByIDEvent )
        {
            // Set after the base constructor has run, so any part service the base class sets up
            // is replaced by this one; null is passed as its second argument.
            m_PartServ = new COrganPartService( ASysConfigRole, null );
        }
        #endregion
    }
}
