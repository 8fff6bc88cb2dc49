using quaveTia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     这个接口用于在设计器启动的时候，预备好在指定的品牌库没有预备好的数据
    /// 关系：
    ///     1）登录服务一般是第一个服务，但这种处理品牌需要先行预备好的服务不适合在这
    ///     个服务中实现，因为登录是一种独立的服务，登录的目的是获取所有在级联中出
    ///     现的品牌的相关服务的URL地址。但如果现在把这些与登录无关的业务添加进逻辑
    ///     服务将可能造成登录的一次性时间过长，因为这些服务可能不会马上用到。所以不
    ///     应在登录中调用相关接口来实现，所以创建了这个服务。
    /// </summary>
    public interface IUserBrandService : IService
    {
        /// <summary>
        /// 同步材质色彩
        /// </summary>
        bool SyncMaterialColor(ref byte[] APassport, byte[] AColorData, out byte[] AErrorData);

        /// <summary>
        /// 获取材质色彩
        /// </summary>
        byte[] GetMaterialColorList(ref byte[] APassport, out byte[] AErrorData);
    }
}
