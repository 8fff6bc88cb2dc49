/*
 * Contract for a named plugin parameter whose display name and formula can be edited.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPluginParamDefine
    {
        string Name { get; }
        string DisplayName { get; set; }
        string Formula { get; set; }
        string Description { get; }
    }
}
