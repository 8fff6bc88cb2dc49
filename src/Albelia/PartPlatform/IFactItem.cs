/*
 * A fact item exposes only two read-only strings, its name and argument.
 */
namespace Albelia.PartPlatform
{
    public interface IFactItem
    {
        string Name { get; }
        string Arg { get; }
    }
}
