/*
 * Declares brand management operations on quaveTia.Common.IService in two call styles.
 * GetBrandInfo, Add and Save take a ref passport and return AErrorData as an out array. The
 * brand-ID methods take a ref ASysData array, and several of them also return version data through
 * an out parameter.
 */
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 品牌管理接口
    /// </summary>
    public interface IBrandManagerService : quaveTia.Common.IService
    {
        // 取品牌信息
        byte[] GetBrandInfo(ref byte[] APassport, out byte[] AErrorData);
        bool Add(ref byte[] APassport, byte[] AData, out byte[] AErrorData);
        bool Save(ref byte[] APassport, byte[] AData, out byte[] AErrorData);
        bool EditBrand(string ABrandID, out byte[] AVersionData, ref byte[] ASysData);
        bool BrandPublish(string ABrandID, out byte[] AVersionData, ref byte[] ASysData);
        bool IsEnableEdit(string ABrandID, out byte[] AVersionData, ref byte[] ASysData);
        byte[] GetVersionData(string ABrandID, ref byte[] ASysData);
        byte[] GetAllVersionData(ref byte[] ASysData);
        bool UpdateLocalBrandVersion(string ABrandID, long AVersion, ref byte[] ASysData);
    }
}
