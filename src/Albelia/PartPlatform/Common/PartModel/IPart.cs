/*
 * Describes a part as a tree node. Its parent is set through SetParent, its child elements and
 * accessories are reached by index with their own counts, and named elements have a separate index
 * and count. Beyond the tree, a part carries its define, brand, properties, shapes and design
 * data, and it inherits the stream members of IPartPersistent.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// A part: its define, properties, shapes and the parts it holds (CPart; 029 CExPart).
    /// </summary>
    public interface IPart : IPartPersistent
    {
        /// <summary>
        /// Hides IPartPersistent's read-only ID with a settable one; through an IPartPersistent
        /// reference, only the getter is seen.
        /// </summary>
        new string ID { get; set; }
        bool IdEquals(string AID);
        IPartPropertyList Properties { get; }
        IPartDefine PartDefine { get; set; }
        string BrandID { get; set; }
        string PartDefineID { get; }
        IPart Parent { get; }
        void SetParent(IPart AParent);
        bool IsShow { get; set; }
        bool IsDetail { get; set; }
        int ElementCount { get; }
        IPart Elements(int index);
        void AddElement(IPart AElement);
        IPart NamedElements(int index);
        bool FindElementByID(string APartID, out IPart AElement);
        int AccessoryCount { get; }
        IPart Accessories(int index);
        void AddAccessory(IPart accessory);
        IPartShapeList Shapes { get; }
        IRootSpace RootSpace { get; set; }
        // as 028 CPartPlatform and CProductStyle load, persist and store parts
        string DesignerID { get; set; }
        string DesignData { get; set; }
        byte[] PartBitmap { get; set; }
        bool IsCreatedByEditor { get; set; }
        bool IsVirtual { get; set; }
        EProductKind ProductKind { get; }
        int NamedElementCount { get; }
        void RemoveAllElement();
    }
}
