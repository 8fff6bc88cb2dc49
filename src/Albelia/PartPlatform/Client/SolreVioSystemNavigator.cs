/*
 * Declares the expert system navigator: it resets, matches a brand's rules to a fact string, and
 * answers the matched rule table and the facts still open for a rule.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.ExpertSystem;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 专家系统导航器: matches rules to facts (ExpertSystemNavigator).
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface SolreVioSystemNavigator
    {
        /// <summary>
        /// CExpertSystemNavigatorDBManager calls Reset, MatchRule and GetSpareFacts in that order
        /// on ExpertSystemNavigator.
        /// </summary>
        void Reset();
        CRuleTag MatchRule(CRuleTag AInRuleTag, string ABrandID, string AFacts, bool AIgnoreUnknowFact);
        /// <summary>
        /// A bare null fits both overloads, so callers cast it to pick one.
        /// </summary>
        CRuleTag MatchRule(List<string> ARestrictPartDefineIDList, string ABrandID, string AFacts, bool AIgnoreUnknowFact);
        ExDataTable GetMatRuleTable();
        /// <summary>
        /// Takes the tag that MatchRule returned and the brand.
        /// </summary>
        ExDataTable GetSpareFacts(CRuleTag ARuleTag, string ABrandID);
    }
}
