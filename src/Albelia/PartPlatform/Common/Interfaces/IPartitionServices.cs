using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述: 零件拆分服务接口
    /// </summary>
    public interface IPartitionServices : IService
    {
        /// <summary>
        /// AErrorObj is out and must be assigned on every normal return. V3 drops it and the
        /// passport in favour of one ASysData array.
        /// </summary>
        byte[] PartPartitionV2(byte[] AVdata, ref byte[] APassport, out byte[] AErrorObj);
        /// <summary>
        /// 拆分
        /// </summary>
        /// <param name="AVdata">3D编辑器传过来的数据</param>
        byte[] PartPartitionV3(byte[] AVdata, ref byte[] ASysData);
    }
}
