namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Asked before RuleFactItemIterator.Remove takes an item out: true lets it go.
    /// </summary>
    public delegate bool DeleRuleItem(RuleFactItem AItem);
}
