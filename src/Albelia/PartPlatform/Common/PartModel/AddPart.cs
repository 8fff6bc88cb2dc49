/*
 * Declares AddPart, a callback type that takes one IPart and returns nothing.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public delegate void AddPart(IPart APart);
}
