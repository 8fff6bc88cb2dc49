namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// Finds part defines, templates and brand constants by ID.
    /// </summary>
    public interface IPartDefineQuery
    {
        IPartDefine GetPartDefineByID(string AID, string ABrandID);
        IPartTemplate GetPartTemplateByID(string AID, string ABrandID);
        IPropertyAccess GetBrandConstByID(string ABrandID);
    }
}
