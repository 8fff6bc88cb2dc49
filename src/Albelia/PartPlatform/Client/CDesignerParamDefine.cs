/*
 * Wraps a designer parameter definition entity so that callers read and edit it through properties
 * and persist it through a designer define service. Each property reads or writes the held entity
 * directly, so a change is visible to anything that later gets the entity through GetEntityItem.
 * BrandID and Name are read-only here. Save sends that same entity to the service and reports a
 * failure through the error manager.
 */
namespace Albelia.PartPlatform.Client
{
    using System;
    using Albelia.PartPlatform.Client.PartService;
    using Albelia.PartPlatform.Common;
    using Albelia.PartPlatform.Common.Entity;

    public class CDesignerParamDefine : CBaseClientBrand, IDesignerParamDefine
    {
        /// <summary>
        /// The entity that every property forwards to. The constructors fill it with either a new
        /// empty entity or the caller's instance, and they keep that reference rather than a copy.
        /// </summary>
        private CDesignerParamDefineEntity m_EntityItem;

        private CDesignerDefineService m_DesignerDefineServ;

        /// <summary>
        /// Leaves the service unset, so Save can only work on instances built by one of the other
        /// two constructors.
        /// </summary>
        public CDesignerParamDefine()
        {
            m_EntityItem = new CDesignerParamDefineEntity();
        }

        public CDesignerParamDefine(CDesignerDefineService ADesignerDefineServ)
        {
            m_EntityItem = new CDesignerParamDefineEntity();
            m_DesignerDefineServ = ADesignerDefineServ;
        }

        public CDesignerParamDefine(CDesignerDefineService ADesignerDefineServ, CDesignerParamDefineEntity AEntityItem)
        {
            m_DesignerDefineServ = ADesignerDefineServ;
            this.SetEntityItem(AEntityItem);
        }

        private void SetEntityItem(CDesignerParamDefineEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }

        internal CDesignerParamDefineEntity GetEntityItem()
        {
            return m_EntityItem;
        }

        public string BrandID
        {
            get { return m_EntityItem.BrandID; }
        }

        public string Name
        {
            get { return m_EntityItem.Name; }
        }

        public string DisplayName
        {
            get
            {
                return m_EntityItem.DisplayName;
            }

            set
            {
                m_EntityItem.DisplayName = value;
            }
        }

        public Object DefaultValue
        {
            get
            {
                return m_EntityItem.DefaultValue;
            }

            set
            {
                m_EntityItem.DefaultValue = value;
            }
        }

        public string EditorID
        {
            get
            {
                return m_EntityItem.EditorID;
            }

            set
            {
                m_EntityItem.EditorID = value;
            }
        }

        public ParamValueType ValueType
        {
            get
            {
                return m_EntityItem.ValueType;
            }

            set
            {
                m_EntityItem.ValueType = value;
            }
        }

        public string Description
        {
            get
            {
                return m_EntityItem.Description;
            }

            set
            {
                m_EntityItem.Description = value;
            }
        }

        public bool IsShow
        {
            get
            {
                return m_EntityItem.IsShow;
            }

            set
            {
                m_EntityItem.IsShow = value;
            }
        }

        /// <summary>
        /// The service writes any error into m_ErrorObj. On a false result, that error is looked up
        /// and passed to RaiseException before the result is returned.
        /// </summary>
        public bool Save()
        {
            bool vResult = m_DesignerDefineServ.Save(m_EntityItem, ref m_ErrorObj);
            if (!vResult)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }

            return vResult;
        }
    }
}
