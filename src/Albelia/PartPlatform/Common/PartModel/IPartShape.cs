/*
 * A shape collects named numeric parameters one at a time through AddParam.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartShape
    {
        void AddParam(string AName, double AValue);
    }
}
