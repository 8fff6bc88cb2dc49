/*
 * Declares the contract for product catalogs and the designers and search engines attached to
 * them. InitService supplies the user, brand and data access; the other members take none of these
 * and report failures through an IErrorMsg by reference.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IProductCatalogService : IService
    {
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

        /// <summary>
        /// Add takes the catalog by reference, so the caller's variable may be replaced, while Save
        /// and Remove take it by value.
        /// </summary>
        bool Add(ref CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj);

        bool AddDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj);

        bool AddSearchEngine(CSearchEngineDefineEntity ASearchEngineDefine, ref IErrorMsg AErrorObj);

        CProductCatalogEntity[] Load(ref IErrorMsg AErrorObj);

        /// <summary>
        /// A catalog can be looked up by code, by ID or by key, each returning a single entity.
        /// </summary>
        CProductCatalogEntity QueryCatalogByCode(string ACode, ref IErrorMsg AErrorObj);

        CProductCatalogEntity QueryCatalogByID(string AID, ref IErrorMsg AErrorObj);

        CProductCatalogEntity QueryCatalogByKey(string Akey, ref IErrorMsg AErrorObj);

        bool Remove(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj);

        bool RemoveDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj);

        bool RemoveSearchEngine(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj);

        bool Save(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj);

        bool SaveSearchEngine(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj);

        bool SaveDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj);
    }
}
