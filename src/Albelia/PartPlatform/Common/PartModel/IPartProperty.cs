namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// One named value of a part (CPartProperty and its kinds).
    /// </summary>
    public interface IPartProperty
    {
        string ID { get; set; }
        string Name { get; set; }
        object Value { get; set; }
        string StringValue { get; set; }
        double NumberValue { get; set; }
        bool BooleanValue { get; set; }
        PartPropertyType ValueType { get; }
        bool IsReadOnlyForUser { get; set; }
        bool IsPersistent { get; set; }
        bool IsModified { get; set; }
    }
}
