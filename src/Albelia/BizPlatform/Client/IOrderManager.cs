/*
 * Declares order handling over COM: parameterless document-list queries, and audit, abandon and
 * cancel actions on one part document. It also declares a parameter-driven combined query and an
 * organ list returned as a table.
 */
using System.Runtime.InteropServices;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOrderManager
    {
        IPartDocList QueryDesignerBill();
        IPartDocList QueryAuditOrder();
        IPartDocList QueryUnAuditOrder();
        #region 方法
        bool AbandonToAudit(IPartDocument APartDoc);

        bool ToAuditOrder(IPartDocument APartDoc);

        bool CancelOrder(IPartDocument APartDoc);

        IPartDocList ColligateQuery(IDataParameterList AParams);

        IClientDataTable GetOrganList();
        
        #endregion

    }
}
