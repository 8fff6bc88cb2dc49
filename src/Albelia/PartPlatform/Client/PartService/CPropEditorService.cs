/*
 * Forwards every property editor operation to an inner IPropEditorService. FindService obtains
 * that service through GetServiceObject the first time it is needed and keeps it for the object's
 * lifetime. Each wrapper passes its arguments and AErrorObj straight through, so any error
 * reporting comes from the inner service, and exceptions are not caught here. When no inner
 * service can be found, methods returning entities give null and those returning bool give false,
 * with AErrorObj left as passed.
 */
#region Using

using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using System.Data.Common;
using Albelia.PartPlatform.Common.Entity;

#endregion

namespace Albelia.PartPlatform.Client.PartService
{
    public class CPropEditorService : CBasePartServer
        , IPropEditorService, IService
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CPropEditorService()
        {
        }

        public CPropEditorService(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }
        #region IPropEditorService Members

        /// <summary>
        /// 寻找服务
        /// </summary>
        /// <returns></returns>
        private IPropEditorService FindService()
        {
            if (m_Svc == null)
            {
                // The lookup repeats on each call until it returns a service.
                m_Svc = (IPropEditorService)GetServiceObject(
                 typeof(IPropEditorService));
                if (m_Svc != null)
                    m_Svc.InitService((IUserInfo)null, m_BrandID, m_DataSvc);
            }
            return m_Svc;
        }

        private IPropEditorService m_Svc = null;

        public CPropEditorValueItemEntity AddValueItemToEditor(string AEditorID, string AValue, string ADisplayName, ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.AddValueItemToEditor(AEditorID, AValue,
                    ADisplayName, ref AErrorObj);
            }
            return null; ;
        }

        public CPropEditorEntity[] LoadPropEditorToList(ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.LoadPropEditorToList(ref AErrorObj);
            }
            return null;
        }

        public CPropEditorValueItemEntity[] LoadPropEditorValueItemsToList(string AEditorID, ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.LoadPropEditorValueItemsToList(AEditorID,
                    ref AErrorObj);
            }
            return null;
        }

        public CPropEditorEntity NewPropEditor(string AEditorCode, ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.NewPropEditor(AEditorCode,
                    ref AErrorObj);
            }
            return null;
        }

        public bool RemovePropEditotr(CPropEditorEntity AEditor, ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.RemovePropEditotr(AEditor, ref AErrorObj);
            }
            return false;
        }

        public bool RemovePropEditotrsAllValueItem(string AEditor_id, ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.RemovePropEditotrsAllValueItem(AEditor_id,
                    ref AErrorObj);
            }
            return false;
        }

        public bool RemovePropEditotrsValueItem(CPropEditorValueItemEntity AValueItem, ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.RemovePropEditotrsValueItem(AValueItem,
                    ref AErrorObj);
            }
            return false;
        }

        public bool SavePropEditValueItem(CPropEditorValueItemEntity AValueItem, ref IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.SavePropEditValueItem(AValueItem,
                    ref AErrorObj);
            }
            return false;
        }
        
        public bool SavePropEditor(CPropEditorEntity ACPropEditor,
            ref  IErrorMsg AErrorObj)
        {
            IPropEditorService lWebSvc = this.FindService();
            if (lWebSvc != null)
            {
                return lWebSvc.SavePropEditor(ACPropEditor,
                    ref AErrorObj);
            }
            return false;
        }

        #endregion

        #region IService 成员

        /// <summary>
        /// Explicit implementation, reachable only through an IService reference, which forwards to
        /// the base's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
