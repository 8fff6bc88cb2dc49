/*
 * Declares adding, removing and saving single quote parts with success flags, plus part lists
 * queried by document ID or by document and area.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartManager
    {
        #region 方法
        bool Add(IBizPart APartWarp);

        bool Remove(IBizPart APartWarp);

        bool Save(IBizPart APartWarp);
        IBizPartList QueryPartByDocID(string APartDocID);

        IBizPartList QueryPartByAreaID(string APartDocID, string AreaID);
        #endregion
    }

}
