/*
 * Looks up a part define by ID and reports errors through a ref IErrorMsg.
 */
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartDefineManager
    {
        IPartDefine GetDefine(string AID, ref IErrorMsg AErrorObj);
    }
}
