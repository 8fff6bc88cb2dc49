using Albelia.PartPlatform.Common.PartModel;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.ExpertSystem;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 专家系统配置接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface SolreVioSystemConfig
    {
        /// <summary>
        /// 根据品牌及部件类型登记一个指定源与规则的匹配器匹配结果
        /// </summary>
        /// <param name="ARuleID">规则ID</param>
        /// <param name="AName">事实类型名称</param>
        /// <param name="AArgValue">事实类型实参</param>
        /// <returns></returns>
        RuleFactItem RegisteRuleFactItemToDB(long ARuleID, string AName, string AArgValue);

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="ARuleFactItem"></param>
        /// <returns></returns>
        bool SaveRuleFactItemToDB(RuleFactItem ARuleFactItem);

        /// <summary>
        /// 从数据路删除
        /// </summary>
        /// <param name="ARuleFactItem"></param>
        /// <returns></returns>
        bool DeleRuleFactItemInDB(RuleFactItem ARuleFactItem);

        /// <summary>
        /// 删除相关产品事实
        /// </summary>
        /// <param name="APartDfineID"></param>
        /// <returns></returns>
        bool DeleRuleFactsOfPartDefineInDB(string APartDfineID);

        /// <summary>
        /// 查询符合搜过条件的规则事实选项
        /// </summary>
        /// <param name="ASelectExpertFactInfo"></param>
        /// <returns></returns>
        RuleFactItemCollections Select(SolreVioFactBindObjInfo ASelectExpertFactInfo);

    }
}
