namespace Albelia.PartPlatform.Common.ExpertSystem
{
    /// <summary>
    /// A named fact query of a brand: its attributes and fact items (CBrandFact).
    /// </summary>
    public interface IBrandFact
    {
        string Name { get; set; }
        string BrandID { get; set; }
        IStringAttributeList Atributes { get; }
        int FactCount { get; }
        IFactItem this[int AIndex] { get; }
    }
}
