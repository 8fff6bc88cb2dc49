/*
 * Declares the hooks a part stream calls. WriteStream returns an int, and plain properties arrive
 * as a name and text value. Sub-objects come through ReadSubObject. IsReferenceProperty reports
 * whether a property is a reference and of which type, and ReadReferenceProperty takes that
 * property's referenced object.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// An object that CPartPersistentStream writes and reads back.
    /// </summary>
    public interface IPartPersistent
    {
        string ClassName { get; }
        string Name { get; set; }
        int WriteStream(IPartStreamWriter AWriter);
        int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader);
        string ID { get; }
        IPartPersistent ReadSubObject(string AClassName, string AName, IPartStreamReader AReader);
        bool IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType);
        void ReadReferenceProperty(string strPropertyName, object AReference, IPartStreamReader AReader);
    }
}
