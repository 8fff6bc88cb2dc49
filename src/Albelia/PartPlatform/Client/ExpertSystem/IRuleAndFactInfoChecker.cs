using System.Collections;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Gives the one cached rule object for each rule ID.
    /// </summary>
    public interface IRuleAndFactInfoChecker
    {
        Rule CheckRuleItem(long ARuleID, string ARuleName, string ARuleRemark);
        bool IsRuleExistByRuleID(long ARuleID, ArrayList ARuleList);
    }
}
