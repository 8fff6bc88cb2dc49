/*
 * Declares callback shapes for online publishing (an operation parameter, the next subscribing
 * server, completion with a success flag) and the publish operation names.
 */
using quaveTia.Common;

namespace TalbeRex
{
    internal delegate void OnlinePublishDataEvent(object AParam);
    internal delegate void OnNextPublishEvent(CRemoteServerInfo ASubscribeServer);
    internal delegate void OnPublishCompletedEvent(bool IsOk);

    public static class OnlinePublishOPName
    {
        public const string OP_PartitionData = "Online_PublishPartitionData";
        public const string OP_BrandConfig = "Online_PublishBrandConfig";
    }
}
