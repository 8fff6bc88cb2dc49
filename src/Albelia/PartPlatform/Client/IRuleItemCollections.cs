using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.ExpertSystem;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The rules of one fact binding and the fact items of each rule, as the expert system editor keeps them.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRuleItemCollections
    {
        Rule RegisteRule(string ARuleName);
        bool SaveRule(Rule ARule);
        bool DeleRule(Rule ARule);
        bool CheckRuleValid(string ARuleName);
        RuleFactItem RegisteRuleFactItem(Rule ARule, string AName, string AArgValue);
        bool IsRuleFactItemExist(Rule ARule, string AName, string AArgValue);
        bool SaveRuleFactItem(RuleFactItem ARuleFactItem, string AChangedFactName, string AChangedFactArg);
        bool DeleRuleFactItem(RuleFactItem ARuleFactItem);
        RuleFactItemIterator LoadRuleFactItem(Rule ARule);
    }
}
