namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// The object an expert-system fact is bound to: its ID and the kind (table) of that ID.
    /// </summary>
    public interface SolreVioFactBindObjInfo
    {
        string BindObjID { get; }
        string BindObjIDType { get; }
    }
}
