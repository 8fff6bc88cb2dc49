/*
 * COM-visible dual interface describing one part property definition, with naming, typing, default
 * value, formula, editor and display settings; NameEquals answers a name comparison as a bool.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropertyDefine
    {
        string Category { get; set; }
        /// <summary>
        /// Typed as object, so this contract does not fix the runtime type of the default.
        /// </summary>
        object DefaultValue { get; set; }
        string DisplayName { get; set; }
        string Name { get; set; }
        bool NameEquals(string AName);
        PartPropertyType PropertyType { get; set; }
        string ReferencePropName { get; set; }
        bool Visible { get; set; }


        string Formula { get; set; }

        string PropEditorID { get; set; }

        bool IsStyleProp { get; set; }

        bool IsReadOnly { get; set; }
    }
}
