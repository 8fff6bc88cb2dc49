/*
 * Declares the contract for packing a brand's resources by part define ID or by material color
 * code with a timestamp. The pack comes back through an out byte array, while the method itself
 * returns a string.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IResourceDownLoadServices : IService
    {
        /// <summary>
        /// 通过部件获取打包资料
        /// </summary>
        string PackByPartDefineInfoV1(ref byte[] APassport, String APartDefineID, string ABrandID, long ATimestamp, out byte[] APackData);

        /// <summary>
        /// 通过材质编码打包资料
        /// </summary>
        string PackByMaterialColorInfoV1(ref byte[] APassport, String AMaterialColorCode, string ABrandID, long ATimestamp, out byte[] APackData);

        int Nothing();
    }
}
