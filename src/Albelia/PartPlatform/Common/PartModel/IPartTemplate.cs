/*
 * COM-visible dual interface for a part template with editable identity, code, name, preview path
 * and order, and read-only properties and part define. It can build a new part, be applied to an
 * existing part, and report IsInDB.
 */
using System.Runtime.InteropServices;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartTemplate
    {
        string BrandID { get; set; }
        string ID { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        IPartPropertyList Properties { get; }
        string PartDefineID { get; }
        IPartDefine PartDefine { get; }

        string PreviewPath { get; set; }
        int Order { get; set; }

        bool IdEquals(string AID);
        IPart CreatePart();
        void AssignToPart(IPart APart);
        bool IsInDB();
    }

}
