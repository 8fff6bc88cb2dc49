/*
 * Declares the read side of a part type, which is get-only apart from DesignerID, and two factory
 * methods: CreatePart with no argument or with an IPartTemplate. FindPropertyDefine returns bool
 * and hands the define back in an out parameter.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// A part type: its properties, shapes, prototype and the parts made from it (CPartDefine).
    /// </summary>
    public interface IPartDefine
    {
        string ID { get; }
        string Code { get; }
        string Name { get; }
        string BrandID { get; }
        string DesignerID { get; set; }
        int Order { get; }
        EProductKind ProductKind { get; }
        IPropertyDefineList PropertyDefines { get; }
        IPartShapeDefineManager ShapeDefines { get; }
        IPartDefine Prototype { get; }
        bool Visible { get; }
        bool IsVirtual { get; }
        bool IsGraphics { get; }
        bool IsBizDetail { get; }
        bool IdEquals(string AID);
        bool FindPropertyDefine(string AName, out IPropertyDefine APropertyDefine);
        IPart CreatePart();
        IPart CreatePart(IPartTemplate APartTemplate);
    }
}
