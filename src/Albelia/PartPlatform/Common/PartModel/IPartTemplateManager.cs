/*
 * COM-visible dual interface for creating, adding, saving, batch-saving and deleting part
 * templates, and for looking them up by part define, sort, template or code.
 */
using System.Runtime.InteropServices;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartTemplateManager
    {
        IPartTemplate CreatePartTemlate(IPartDefine APartDefine);

        IPartTemplate Add(IPartDefine APartDefine);

        bool Save(IPartTemplate APartTemplate);

        bool BatchSave();

        bool Delete(IPartTemplate APartTemplate);

        IPartTemplateList GetList(string APartDefineID);

        IPartTemplateList GetListBySort(string ASortID);

        IPartTemplate GetTemplate(string ATemplateID);

        IPartTemplate GetTemplateByCode(string ACode);

        /// <summary>
        /// Takes a brand and an ExDataTable of source ids and returns a raw byte array rather than
        /// a template list.
        /// </summary>
        byte[] QueryTemplateInfos(string ABrandID, ExDataTable ASourceIDTable);
    }
}
