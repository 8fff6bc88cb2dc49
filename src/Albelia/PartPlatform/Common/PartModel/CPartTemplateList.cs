/*
 * A typed list of part templates that adds an indexer returning each item as IPartTemplate;
 * storage and the other list members come from CBaseListEx.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    using System.Runtime.InteropServices;
    using Albelia.PartPlatform.Common.Entity;

    [ClassInterface(ClassInterfaceType.None)]
    public class CPartTemplateList : quaveTia.Common.CBaseListEx<CPartTemplate>, IPartTemplateList
    {
        public IPartTemplate this[int AIndex]
        {
            get { return (IPartTemplate)m_List[AIndex]; }
        }
    }
}
