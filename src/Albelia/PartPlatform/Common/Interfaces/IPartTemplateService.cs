using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    /// 部件模板服务
    /// </summary>
    public interface IPartTemplateService : IService
    {
        /// <summary>
        /// 增加
        /// </summary>
        bool Add(ref byte[] APassport, string ABrandID, ref byte[] AData, out byte[] AErrorData);

        /// <summary>
        /// 保存
        /// </summary>
        bool Save(ref byte[] APassport, string ABrandID, byte[] AData, out byte[] AErrorData);

        /// <summary>
        /// 批量保存
        /// </summary>
        bool BatchSave(string ABrandID, byte[] AData, ref byte[] ASysData);

        /// <summary>
        /// 删除
        /// </summary>
        bool Delete(ref byte[] APassport, string ABrandID, string APartDefineID, string APartTemplateID, out byte[] AErrorData);

        /// <summary>
        /// 删除部件的所有模板
        /// </summary>
        bool DeleteAll(ref byte[] APassport, string ABrandID, string APartDefineID, out byte[] AErrorData);

        /// <summary>
        /// 通过部件定义ID查询部件模板
        /// </summary>
        byte[] QueryPartTemplate(ref byte[] APassport, string ABrandID, string APartDefineID, out byte[] AErrorData);


        /// <summary>
        /// 查询部件模板
        /// </summary>
        byte[] QueryPartTemplateBySort(ref byte[] APassport, string ABrandID, string ASortID, out byte[] AErrorData);

        /// <summary>
        /// 获取指定部件模板
        /// </summary>
        byte[] GetSpecifityPartTemlate(ref byte[] APassport, string ABrandID, string APartTemplateID, out byte[] AErrorData);

        /// <summary>
        /// 以部件编码获取部件模板
        /// </summary>
        byte[] GetSpecifityPartTemlateByCode(ref byte[] APassport, string ABrandID, string ACode, out byte[] AErrorData);

        /// <summary>
        /// 根据所有的部件模板ID
        /// </summary>
        byte[] QueryTemplateInfos(string ABrandID, byte[] ASourceIDData, ref byte[] ASysData);
    }
}
