using System.Collections.Generic;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 专家系统的查询服务接口
    /// </summary>
    public interface SolreVioSystemNavigatorService : quaveTia.Common.IService
    {
        /// <summary>查找匹配的规则信息
        /// </summary>
        /// <param name="APassport">操作者身份卡</param>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="AFacts">查询条件</param>
        /// <param name="AIgnoreUnknowFact">是否忽略未知的原子条件</param>
        /// <param name="AErrorData">错误对象</param>
        /// <returns>匹配的规则信息的流</returns>
        byte[] MatchRuleV1(ref byte[] APassport, string ABrandID, string AFacts, bool AIgnoreUnknowFact, out byte[] AErrorData);

        /// <summary>查找针对某些零件的匹配的规则信息
        /// </summary>
        /// <param name="APassport">操作者身份卡</param>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ARestrictPartDefineIDList">需要查询的零件的标识</param>
        /// <param name="AFacts">查询条件</param>
        /// <param name="AIgnoreUnknowFact">是否忽略未知的原子条件</param>
        /// <param name="AErrorData">错误对象</param>
        /// <returns>匹配的规则信息的流</returns>
        byte[] MatchRuleRangeV1(ref byte[] APassport, string ABrandID, System.Collections.Generic.List<string> ARestrictPartDefineIDList, string AFacts, bool AIgnoreUnknowFact, out byte[] AErrorData);
    }
}
