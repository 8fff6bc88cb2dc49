/*
 * Declares the contract for search engine defines: InitService supplies the user, brand and data
 * access, and engines are loaded for a given product catalog. Add, remove and save report errors
 * through an IErrorMsg by reference.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface ISearchEngineService : IService
    {
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

        CSearchEngineDefineEntity[] LoadSearchEngine(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj);

        bool Add(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj);

        bool Remove(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj);

        bool Save(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj);
 

    }
}
