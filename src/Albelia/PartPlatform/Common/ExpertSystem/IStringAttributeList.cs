namespace Albelia.PartPlatform.Common.ExpertSystem
{
    /// <summary>
    /// Text attributes by name (CStringAttributeList).
    /// </summary>
    public interface IStringAttributeList
    {
        string this[string AAttributeName] { get; set; }
    }
}
