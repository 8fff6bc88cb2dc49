namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Says which part defines and rules a match may return.
    /// </summary>
    public interface SolreVioNavigatorChecker
    {
        bool CheckPartDefineID(string APartDefineID);
        bool CheckRuleID(long ARuleID);
    }
}
