/*
 * Describes a kind of shape: parameter definitions by index, a path flag and a factory for new
 * shapes.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartShapeDefine
    {
        int ParamDefineCount { get; }
        IPluginParamDefine ParamDefines(int AIndex);
        IPartShape CreateShape();
        bool IsPath { get; }
    }
}
