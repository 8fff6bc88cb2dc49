namespace TalbeRex
{
    using quaveTia.Common;
    using Albelia.PartPlatform.Common.Interfaces;

    public class COnlinePublishManager : CBaseClientDataManager
    {
        private IConfigPublishService m_BrandConfigPublishSvc;
        private IPartitionPublishService m_PartitionPublishSvc;
        private IPricePublishService m_PricePublishSvc;

        public COnlinePublishManager(ISysConfigRole ASysConfigRole) : base(ASysConfigRole)
        {
        }

        internal IConfigPublishService GetBrandConfigPublishSvc(CRemoteServerInfo AServerInfo)
        {
            IConfigPublishService remoteService = null;
            string url = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            // The cast throws InvalidCastException if the returned object does not implement the
            // interface. A null result passes through as null.
            remoteService = (IConfigPublishService) this.GetRemoteService(typeof(IConfigPublishService), url);
            return remoteService;
        }

        internal IPartitionPublishService GetPartitionPublishService(CRemoteServerInfo AServerInfo)
        {
            IPartitionPublishService remoteService = null;
            string url = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            remoteService = (IPartitionPublishService) this.GetRemoteService(typeof(IPartitionPublishService), url);
            return remoteService;
        }

        internal IRemotePartitionPublishService GetRemotePartitionPublishService(CRemoteServerInfo AServerInfo)
        {
            IRemotePartitionPublishService remoteService = null;
            string url = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            remoteService = (IRemotePartitionPublishService) this.GetRemoteService(typeof(IRemotePartitionPublishService), url);
            return remoteService;
        }

        internal IPricePublishService GetPricePublishService(CRemoteServerInfo AServerInfo)
        {
            IPricePublishService remoteService = null;
            string url = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            remoteService = (IPricePublishService) this.GetRemoteService(typeof(IPricePublishService), url);
            return remoteService;
        }
    }
}
