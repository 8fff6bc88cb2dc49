/*
 * Keeps a client-side cache of material colours in the inherited m_List in front of a
 * CMaterialColorService. Add and Remove call the service first and change the cache only when the
 * service reports success. Save only forwards to the service. GetMaterialColor and GetList look in
 * the cache first and call the service only on a miss, adding every colour they build to the
 * cache. Refresh empties the cache, so later lookups go back to the service. Each service call
 * writes into m_ErrorObj, which CheckError then handles.
 */
#region Using

using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.Entity;
using System.Runtime.InteropServices;

#endregion

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// With no class interface exposed to COM, COM callers reach this object only through
    /// IMaterialColorManager.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CMaterialColorManager
        : CBaseClientBrand, IMaterialColorManager
    {
        private CMaterialManager m_MaterialManager = null;

        private CMaterialColorService m_MaterialColorService = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CMaterialColorManager()
        {
        }

        /// <summary>
        /// Only this constructor creates the service; after the parameterless one, Svc is null and
        /// every method that reaches the service throws NullReferenceException.
        /// </summary>
        public CMaterialColorManager(ISysConfigRole ASysConfigRole, string ABrandID,
            CMaterialManager p_MaterialManager, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            // This material manager is handed to every CMaterialColor that this manager creates.
            m_MaterialManager = p_MaterialManager;

            m_MaterialColorService = new CMaterialColorService(ASysConfigRole, ABrandID, ADataSvc);
        }

        private CMaterialColorService Svc
        {
            get
            {               
                return m_MaterialColorService;
            }
        }

        #region IMaterialColorManager 成员

        public void Refresh()
        {
            if (m_List != null)
            {
                m_List.Clear();
            }
        }

        public IMaterialColor CreateMaterialColor(ref IErrorMsg AErrorObj)
        {
            // The new colour is neither stored nor cached; it enters the cache only through a
            // successful Add.
            return new CMaterialColor(m_MaterialManager);
        }

        public bool Add(string ASortID, IMaterialColor AMaterialColor,
            ref IErrorMsg AErrorObj)
        {
            // AMaterialColor must be a CMaterialColor, because the entity is taken from that
            // class; any other IMaterialColor throws InvalidCastException here.
            CMaterialColorEntity lCMaterialColorEntity =
                ((CMaterialColor)AMaterialColor).GetEntityItem();
            bool lResult = Svc.Add(ASortID,
                lCMaterialColorEntity, ref m_ErrorObj);
            if (lResult)
            {
                m_List.Add(AMaterialColor);
            }
            CheckError(m_ErrorObj);
            return lResult;
        }

        public bool Remove(IMaterialColor AMaterialColor,
             ref IErrorMsg AErrorObj)
        {
            CMaterialColorEntity lCMaterialColorEntity =
                ((CMaterialColor)AMaterialColor).GetEntityItem();
            // A failed service removal leaves the cached object in place; it leaves the cache only
            // after the service succeeds.
            bool lResult = Svc.Remove(lCMaterialColorEntity, ref m_ErrorObj);
            if (lResult && m_List.Contains(AMaterialColor))
            {
                m_List.Remove(AMaterialColor);
            }
            CheckError(m_ErrorObj);
            return lResult;
        }

        public bool Save(IMaterialColor AMaterialColor, ref IErrorMsg AErrorObj)
        {
            CMaterialColorEntity lCMaterialColorEntity=
                                 ((CMaterialColor)AMaterialColor).GetEntityItem();
            // Save leaves the cache untouched and only passes the entity to the service.
            bool lResult = Svc.Save(lCMaterialColorEntity, ref m_ErrorObj);
            CheckError(m_ErrorObj);
            return lResult;
        }

        public IMaterialColor GetMaterialColor(string ACode, ref IErrorMsg AErrorObj)
        {
            bool lHav = false;
            CMaterialColor lResultObj = null;
            foreach (CMaterialColor lColorItem in m_List)
            {
                // Codes match ignoring case, so "AB12" finds a cached "ab12"; ACode and each
                // cached Code must be non-null.
                if (lColorItem.Code.ToLower().Equals(ACode.ToLower()))
                {
                    lResultObj = lColorItem;
                    lHav = true;
                    break;
                }
            }
            if (!lHav)
            {
                // On a cache miss, a null entity from the service gives a null result and nothing
                // is cached.
                CMaterialColorEntity  lColorItem =  Svc.GetMaterialColor(ACode, ref m_ErrorObj);
                if (lColorItem != null)
                {
                    lResultObj = new CMaterialColor(m_MaterialManager, ACode, lColorItem);
                    m_List.Add(lResultObj);
                }
            }
            return lResultObj;
        }

        public IMaterialColor[] GetList(string ASortID, ref IErrorMsg AErrorObj)
        {
            CMaterialColor[] lCMaterialColors =null;
            
            List<CMaterialColor> lList = new List<CMaterialColor>();
            foreach (CMaterialColor lColorItem in m_List)
            {
                // The sort ID is compared case-insensitively with each cached colour's ID.
                if (lColorItem.ID.ToLower().Equals(ASortID.ToLower()))
                {
                    lList.Add(lColorItem);
                }
            }
           
            // Any cached match skips the service, so the result holds only the colours already
            // cached for that ID.
            if (lList.Count > 0)
            {
                lCMaterialColors = lList.ToArray();
            }
            else
            {
                // A null from the service gives a null result; otherwise every entity becomes a
                // new CMaterialColor that is cached and returned in service order.
                CMaterialColorEntity[] lEntites = Svc.GetColorList(ASortID, ref m_ErrorObj);
                if (lEntites != null)
                {
                    lCMaterialColors = new CMaterialColor[lEntites.Length];
                    CMaterialColor lColorItem = null;
                    for (int i = 0; i < lEntites.Length; i++)
                    {
                        lColorItem = new CMaterialColor(m_MaterialManager, lEntites[i]);
                        m_List.Add(lColorItem);
                        lCMaterialColors[i] = lColorItem;
                    }
                }
            }
            return lCMaterialColors;
        }
         
        #endregion

    }
}
