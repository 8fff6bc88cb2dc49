/*
 * Declares the contract for the shape defines of a part define and the parameter defines of each
 * shape. Both are loaded by their owner's ID and changed one entity at a time, with errors in an
 * IErrorMsg by reference. Add, save and remove take the entity by reference, which lets an
 * implementation hand back an updated instance.
 */
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IPartShapeDefineService : IService
    {
        CPartShapeDefineEntity[] LoadShapeDefines(string APartDefineID,ref IErrorMsg AErrorObj);

        bool AddShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj);

        bool RemoveShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj);

        CPluginParamDefineEntity[] LoadShapeParamDefines(string AShapeDefineID,ref IErrorMsg AErrorObj);

        bool AddShapeParamDefine(ref CPluginParamDefineEntity AParamDefineEntity, ref IErrorMsg AErrorObj);

        bool RemoveShapeParamDefine(string AShapeParamDefineID, ref IErrorMsg AErrorObj);

        bool RemoveShapePathPointDefine(string AShapePathDefineID, string APointName, ref IErrorMsg AErrorObj);

        bool SaveShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj);

        bool SaveShapeParamDefine(ref CPluginParamDefineEntity AParamDefineEntity, ref IErrorMsg AErrorObj);

        /// <summary>
        /// The two ExDataTable methods take only the table and return only a boolean, with no error
        /// object.
        /// </summary>
        bool UpdateClientShapeDefineByDataTable(ExDataTable AShapeDefineDataTable);

        bool UpdateClientShapeDefineParamDefineByDataTable(ExDataTable AShapeDefineDataTable);
    }
}
