namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Gives the one cached fact and rule-fact object for each ID.
    /// </summary>
    public interface IFactInfoChecker
    {
        FactItem CheckFactItem(long AFactID, string AName, string AArg);
        RuleFactItem CheckRuleFactItem(long ARuleFactID, long ARuleId, string ABrandID, FactItem AFactItem, string ALinkPropName, string ALinkPropValue, bool AIsConclusion);
    }
}
