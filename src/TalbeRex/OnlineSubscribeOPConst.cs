/*
 * Declares the online subscribe callback shape and the price-data operation name.
 */
namespace TalbeRex
{
    internal delegate void OnlineSubscribeDataEvent(object AParam);

    public static class OnlineSubscribeOPName
    {
        public const string OS_PriceData = "Online_SubscribePriceData";
    }
}
