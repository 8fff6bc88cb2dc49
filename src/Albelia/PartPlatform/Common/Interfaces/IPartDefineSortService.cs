/*
 * Declares the contract for a tree of part-define sorts, each read by its parent sort ID, and for
 * the part defines filed under a sort. InitService receives the user, brand and data access. The
 * other members take no brand or connection of their own, and they report failure through their
 * result plus an IErrorMsg passed by reference.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IPartDefineSortService : IService
    {
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

        bool Add(CPartDefineSortEntity APartDefineSortItem, ref IErrorMsg AErrorObj);

        bool Save(CPartDefineSortEntity ASortItem, ref IErrorMsg AErrorObj);

        bool Remove(CPartDefineSortEntity ASortItem, ref IErrorMsg AErrorObj);

        /// <summary>
        /// Takes a parent sort ID rather than a sort, so a whole tree is read level by level with
        /// repeated calls.
        /// </summary>
        CPartDefineSortEntity[] GetList(string AParentSortID, ref IErrorMsg AErrorObj);

        CPartDefineSortEntity GetPartDefineSortItem(string ASortID, ref IErrorMsg AErrorObj);

        CPartDefineEntity[] GetPartDefineList(string ASortID, ref IErrorMsg AErrorObj);

        /// <summary>
        /// Adding needs the sort ID to file the new part define under, while update and remove take
        /// only the entity.
        /// </summary>
        bool AddPartDefine(string ASortID, CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj);
        
        bool UpdatePartDefine(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj);

        bool RemovePartDefine(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj);

    }
}
