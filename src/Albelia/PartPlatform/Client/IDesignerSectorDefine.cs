using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Common.ExpertSystem;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 设计引擎段定义
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerSectorDefine
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        string DisplayName{ get; set; }

        /// <summary>
        /// 段名称
        /// </summary>
        string Name { get; set; }


        /// <summary>
        /// 注释
        /// </summary>
        string Remark { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        string Description{ get; set; }


        /// <summary>
        /// 是否是自定义的段
        /// </summary>
        bool IsCustom { get; }


        /// <summary>
        /// 段默认部件ID
        /// </summary>
        string DefaultPartDefineID { get; set; }


        /// <summary>
        /// 段默认部件模板
        /// </summary>
        string DefaultTemplateID { get; set; }


        /// <summary>
        /// 段默认参数
        /// </summary>
        string DefaultParams { get; set; }


        /// <summary>
        /// 次段默认的串页
        /// </summary>
        string Facts { get; set; }

        /// <summary>
        /// 次段默认的串页
        /// </summary>
        IBrandFactHelper BrandFactHelper { get; }

        /// <summary>
        /// 删除此节点
        /// </summary>
        /// <returns></returns>
        bool Remove();


        /// <summary>
        /// 保存次节点
        /// </summary>
        /// <returns></returns>
        bool Save();


        /// <summary>
        /// 根段配置继承段
        /// </summary>
        /// <param name="ASource"></param>
        void AssignBrandFacts(IBrandFactHelper ASource);
       
    }
}
