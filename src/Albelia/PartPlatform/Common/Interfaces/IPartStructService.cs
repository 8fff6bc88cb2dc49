/*
 * Declares the contract for a part's structure, where each item ties a parent part define to an
 * element part define. Add builds an item from raw bytes, and GetPartStructModel returns the whole
 * model through an out list. Save takes the item by reference, and remove reports only a boolean.
 */
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IPartStructService : IService
    {
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

        CPartStructItemEntity Add(string ABrandID, byte[] AItemData, CPartDefineEntity AParentDefine, CPartDefineEntity AElementDefine);

        void GetPartStructModel(CPartDefineEntity APartDefine, out System.Collections.Generic.List<CPartStructItemEntity> AModel);

        bool SaveStructItem(ref CPartStructItemEntity APartStructItem);
        /// <summary>
        /// 删除一个部件结构。
        /// </summary>
        bool Remove(CPartStructItemEntity APartStructItem);


    }
}
