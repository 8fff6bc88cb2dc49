/*
 * A tree base class that exposes a read-only ID backed by the protected m_ID field, and gives each
 * subclass its own error object and error helper to share.
 */
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    public class BaseSort : BaseTree
    {
        public string ID
        {
            get
            {
                return m_ID;
            }
        }
        protected IErrorMsg m_ErrorObj = new CErrorMsg();
        protected ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        protected string m_ID = string.Empty;
    }
}
