/*
 * Declares an internal class that has no members, fields or behavior.
 */
namespace Albelia.BizPlatform.Client.BizClientServices.OrderManager
{
    class COrderColligateQueryCS
    {
    }
}
