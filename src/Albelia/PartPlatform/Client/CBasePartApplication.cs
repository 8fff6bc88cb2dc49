/*
 * Application base that adds a part-platform accessor to CBaseApplication; the getter only returns
 * the protected field, which the constructor leaves unset, so it is null until a subclass assigns
 * it.
 */
using quaveTia.Client.Common;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    public class CBasePartApplication : CBaseApplication, IPartApplication
    {
        protected IPartPlatform m_PartPlatform;

        //构造

        public CBasePartApplication()
        {
        }


        public virtual IPartPlatform PartPlatform
        {
            get
            {
                return this.m_PartPlatform;
            }
        }

    }
}
