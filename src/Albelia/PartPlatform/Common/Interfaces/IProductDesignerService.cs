/*
 * Declares the contract for product designers: InitService supplies the user, brand and data
 * access. Designers are then loaded all at once, by ID or per catalog ID, and added, saved or
 * removed with errors in an IErrorMsg by reference.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common.Data;


namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IProductDesignerService : IService
    {
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

        CDesignerDefineEntity[] Load(ref IErrorMsg AErrorObj);

        CDesignerDefineEntity QueryDesignerByID(string AProductDesignerID, ref IErrorMsg AErrorObj);

        CDesignerDefineEntity[] QyeryDesignerList(string ACatalogID, ref IErrorMsg AErrorObj);

        bool Add(CDesignerDefineEntity ADesignerEntity, ref IErrorMsg AErrorObj);

        bool Remove(CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj);

        bool Save(CDesignerDefineEntity AProductDesinger, ref IErrorMsg AErrorObj);
    }
}
