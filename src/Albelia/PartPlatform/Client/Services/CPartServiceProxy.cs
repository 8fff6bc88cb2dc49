using System;
using quaveTia.Common;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.Services
{
    /// <summary>
    /// Stands for the part service of one interface (AServiceType) where the config's Priority
    /// says the service is served locally or by the cloud server: each call goes to the service
    /// object that the role's config names for that interface.
    /// </summary>
    public class CPartServiceProxy : CBasePartServer, IPartitionServices
    {
        private readonly Type m_ServiceType;

        public CPartServiceProxy(ISysConfigRole ASysConfigRole, Type AServiceType)
            : base(ASysConfigRole, null)
        {
            m_ServiceType = AServiceType;
        }

        private IPartitionServices Partition
        {
            get { return (IPartitionServices)GetServiceObject(m_ServiceType); }
        }

        public byte[] PartPartitionV2(byte[] AVdata, ref byte[] APassport, out byte[] AErrorObj)
        {
            return Partition.PartPartitionV2(AVdata, ref APassport, out AErrorObj);
        }

        public byte[] PartPartitionV3(byte[] AVdata, ref byte[] ASysData)
        {
            return Partition.PartPartitionV3(AVdata, ref ASysData);
        }
    }
}
