/*
 * One-method contract for loading shape parameter definitions for a concrete CPartShapeDefine.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartShapeParamDefineChecker
    {
        bool LoadShapeParamDefines(CPartShapeDefine APartShapeDefine);
    }
}
