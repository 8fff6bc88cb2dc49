namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// Makes the part for a define while a part stream is read.
    /// </summary>
    public interface IPartCreator
    {
        IPart CreatePart(IPartDefine APartDefine);
    }
}
