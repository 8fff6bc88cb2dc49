/*
 * Keeps a client-side cache of designer definitions in the inherited m_List and backs it with a
 * CDesignerDefineService that reads and writes the stored entities. Load fills the cache once,
 * until Refresh clears it, and Count, the indexer and QueryDesignerByID call it on demand.
 * QueryDesignerByID serves cached objects first and falls back to one service lookup whose result
 * is also cached. Add, Remove and Save write through the service first and adjust the cache
 * afterwards. Each service call reports into the shared m_ErrorObj by reference, and most failures
 * go to m_ErrorManager.RaiseException.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Client.PartService;

namespace Albelia.PartPlatform.Client
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CDesignerDefineManager : CBaseClientBrand, IDesignerDefineManager
    {
        /// <summary>
        /// Leaves the service and the editor manager null, so members that reach DesignerSvc or
        /// build designers need the other constructor.
        /// </summary>
        public CDesignerDefineManager ( )
        {
        }

        public CDesignerDefineManager(ISysConfigRole ASysConfigRole, IPropEditorManager APropEditorManager, string ABrandID, IDataAccess ADataSvc )
            : base(ASysConfigRole, ABrandID,ADataSvc)
        {
            // The cast throws InvalidCastException when the editor manager is not a
            // CPropEditorManager.
            m_PropEditorManager = (CPropEditorManager)APropEditorManager;
            m_DesignerDefineServ = new CDesignerDefineService(ASysConfigRole,this.BrandID, m_DataSvc );
        }

        private CDesignerDefineService m_DesignerDefineServ;
        private CDesignerDefineService DesignerSvc
        {
            get { return m_DesignerDefineServ; }
        }

        private CPropEditorManager m_PropEditorManager;

        /// <summary>
        /// Set by Load and cleared only by Refresh.
        /// </summary>
        private bool m_IsLoad = false;

        #region IDesignerDefineManager 成员
        public void Refresh()
        {
            // Clearing the cache and the flag makes the next Load, Count or QueryDesignerByID
            // fetch the list from the service again.
            if (m_List != null)
                m_List.Clear();
            m_IsLoad = false;
        }

        public bool Load()
        {
            bool Result = false;
            if (m_IsLoad)
                return true;
            // The flag is set before the service call, so after a failed load, later calls return
            // true at once until Refresh.
            m_IsLoad = true;

            CDesignerDefineEntity[] DesignerList = DesignerSvc.Load(ref m_ErrorObj);
            if (DesignerList != null)
            {
                CDesignerDefine aDesigner = null;
                foreach ( CDesignerDefineEntity aEntity in DesignerList)
                {
                    // Each designer shares this manager's service and editor manager, and entities
                    // are appended without a duplicate check.
                    aDesigner = new CDesignerDefine(m_SysConfigRole, m_DesignerDefineServ,this.m_PropEditorManager,this.BrandID, this.DataSvc, aEntity);
                    m_List.Add(aDesigner);
                }
            }
            if (m_ErrorObj.IsOK)
                Result = true;
            else
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            return Result;
        }

        public List<CDesignerDefine> QyeryDesignerList ( string ACatalogID )
        {
            List<CDesignerDefine> Result = null;

            // The service result supplies only IDs and order, and each designer is resolved
            // through QueryDesignerByID. The cached instance is therefore returned, and its Order
            // is overwritten by whichever catalog was queried last.
            CDesignerDefineEntity[] DesignerList = DesignerSvc.QyeryDesignerList(ACatalogID, ref m_ErrorObj);
            CheckError(m_ErrorObj);
            if (DesignerList != null)
            {
                CDesignerDefine aDesigner = null;
                Result = new List<CDesignerDefine>();
                foreach (CDesignerDefineEntity aEntity in DesignerList)
                {
                    aDesigner = (CDesignerDefine)QueryDesignerByID(aEntity.DesignerID);
                    aDesigner.Order = aEntity.Order;
                    Result.Add(aDesigner);
                }
            }
            else
            {
                // A null service result gives null rather than an empty list.
                Result = null;
            }
            return Result;
        }

        public IDesignerDefine CloneFrom ( IDesignerDefine ADesignerDefine )
        {
            CDesignerDefine Result = null;
            CDesignerDefineEntity entity = null;


            // The copy starts from the stored entity with the source's ID, not from the source
            // object, and the new designer is not put into the cache.
            entity = DesignerSvc.QueryDesignerByID(ADesignerDefine.ID, ref m_ErrorObj);
            if (m_ErrorObj.IsOK)
            {
                if (entity != null)
                {
                    Result = new CDesignerDefine(m_SysConfigRole, m_DesignerDefineServ,this.m_PropEditorManager,this.BrandID, this.DataSvc, entity);

                    for (int i = 0; i < Result.SectorCount; i++)
                    {
                        IDesignerSectorDefine sectordef = Result.GetSector(i);
                        // Sector defaults are copied by matching name, and sectors the source
                        // lacks keep their stored defaults.
                        IDesignerSectorDefine sectorCopyDef = ADesignerDefine.FindSeoctor(sectordef.Name);
                        if (sectorCopyDef != null)
                        {
                            sectordef.DefaultParams = sectorCopyDef.DefaultParams;
                            sectordef.DefaultPartDefineID = sectorCopyDef.DefaultPartDefineID;
                            sectordef.DefaultTemplateID = sectorCopyDef.DefaultTemplateID;
                        }
                    }

                    for (int i = 0; i < ADesignerDefine.ParamCount; i++)
                    {
                        IDesignerParamDefine paramCopyDef = ADesignerDefine.GetParam(i);
                        IDesignerParamDefine paramDef = Result.FindParam(paramCopyDef.Name);
                        if ( paramDef != null )
                        {
                            // An existing parameter takes the source's editor and default only
                            // when the source names an editor; e.g. a source parameter with an
                            // empty EditorID leaves the stored values. Parameters missing from the
                            // copy are added.
                            if (!string.IsNullOrEmpty(paramCopyDef.EditorID))
                            {
                                paramDef.EditorID = paramCopyDef.EditorID;
                                paramDef.DefaultValue = paramCopyDef.DefaultValue;
                            }
                        }
                        else
                        {
                            Result.AddParamDefine(paramCopyDef);
                        }
                    }
                }
            }
            else
            {
                Result = null;
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }
            return Result;
        }

        public string SerialDesignerDefine ( IDesignerDefine ADesignerDefine )
        {
            string Result = string.Empty;
            // Null input gives an empty string; otherwise the argument must be a CDesignerDefine
            // or the cast throws.
            if (ADesignerDefine != null)
            {
                Result = ((CDesignerDefine)ADesignerDefine).SerialDesignerDefine();
            }

            return Result;
        }

        public IDesignerDefine UnserialDesignerDefine ( string ASerialDesignerDefineString )
        {
            CDesignerDefine Result = null;
            // Null, empty or unparsable input gives null, and a parsed designer is not added to
            // the cache.
            if (!string.IsNullOrEmpty(ASerialDesignerDefineString))
            {
                Result = new CDesignerDefine(m_SysConfigRole, m_DesignerDefineServ,this.m_PropEditorManager,this.m_BrandID, this.m_DataSvc);
                if (!Result.UnserialDesignerDefine(ASerialDesignerDefineString))
                    Result = null;
            }

            return Result;
        }

        #endregion

        #region IEntityListBase 成员
 

        public int Count
        {
            get 
            {
                // An empty cache triggers Load, but once loaded, Load returns at once, so an empty
                // stored list is not fetched again.
                if (m_List.Count == 0)
                {
                    this.Load();
                }
                return m_List.Count; 
            }
        }

        public IDesignerDefine this[int AIndex]
        {
            get 
            {
                // Out-of-range indexes return null instead of throwing; the upper bound comes from
                // Count, which may load.
                if (( AIndex >= 0) && ( AIndex < this.Count))
                {
                    return (IDesignerDefine)m_List[AIndex];
                }
                return null;
            }
        }

        public IDesignerDefine Add(IDesignerMetaInfo AMetaInfo ) 
        {
            CDesignerDefineEntity designerDef = new CDesignerDefineEntity();
            CDesignerDefine designerDefine = new CDesignerDefine(m_SysConfigRole, m_DesignerDefineServ, this.m_PropEditorManager, BrandID, DataSvc,designerDef);
            // The metadata fills only the designer's name and program fields here; sectors and
            // parameters follow once the designer is stored.
            designerDefine.Name = AMetaInfo.ProgramInfo.Name;
            designerDefine.PluginID = AMetaInfo.ProgramInfo.PluginID;
            designerDefine.ProgramName = AMetaInfo.ProgramInfo.ProgramName;
            designerDefine.ProgramDescription = AMetaInfo.ProgramInfo.Description;

            // The designer entity is stored first because its ID keys every sector and parameter
            // entity. The first failed sector or parameter add stops adding further parts; the designer
            // stays stored and is cached with the parts added so far before the error is raised.
            if (m_DesignerDefineServ.Add(designerDef, ref m_ErrorObj))
            {


                for (int i = 0; i < AMetaInfo.SectorCount; i++)
                {
                    IDesignerSectorMetaInfo sectorInfo = AMetaInfo.GetSectorInfo(i);
                    CDesignerSectorDefineEntity sectorEntity = new CDesignerSectorDefineEntity(this.BrandID, designerDefine.ID, sectorInfo.Name);
                    CDesignerSectorDefine sector = new CDesignerSectorDefine(sectorEntity);
                    // DisplayName and Description both take the sector's description.
                    sector.DisplayName = sectorInfo.Description;
                    sector.Description = sectorInfo.Description;
                    if (m_DesignerDefineServ.Add(sectorEntity, ref m_ErrorObj))
                    {
                        designerDefine.DesignerSectorList.Add(sector);
                    }
                    else
                        break;
                }
                int n = designerDefine.ParamCount;
                for (int i = 0; m_ErrorObj.IsOK && i < AMetaInfo.ParamCount; i++ )
                {
                    IDesignerParamMetaInfo paramInfo = AMetaInfo.GetParamInfo(i);
                    CDesignerParamDefineEntity paramEntity = new CDesignerParamDefineEntity(this.BrandID, designerDefine.ID, paramInfo.Name);
                    CDesignerParamDefine param = new CDesignerParamDefine(m_DesignerDefineServ,paramEntity);
                    param.Description = paramInfo.Description;
                    param.ValueType = paramInfo.ValueType;
                    if (m_DesignerDefineServ.Add(designerDefine.ID, ref paramEntity, ref m_ErrorObj))
                    {
                        designerDefine.DesignerParamList.Add(param);
                    }
                    else
                        break;
                }

                m_List.Add(designerDefine);
                if (!m_ErrorObj.IsOK)
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }
            else
            {
                // Nothing is cached when the designer itself can't be stored, and null is returned
                // if RaiseException returns.
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                designerDefine = null;
            }
            return designerDefine;
        }

        public bool Remove(IDesignerDefine AProductDesigner)
        {
            bool Result = false;
            // Storage is removed first and the cache is touched only on success; a designer that
            // is absent from the cache is still removed from storage.
            CDesignerDefineEntity Entity = ((CDesignerDefine)AProductDesigner).GetEntityItem();
            Result = DesignerSvc.Remove(Entity, ref m_ErrorObj);
            if (Result)
            {
                if (m_List.Contains(AProductDesigner))
                    m_List.Remove(AProductDesigner);
                Result = true;
            }
            else
            {
                Result = false;
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }
            return Result;
        }

        public bool Save(IDesignerDefine AProductDesigner)
        {
            // Only storage is written; m_List is left as it is.
            CDesignerDefineEntity Entity = ((CDesignerDefine)AProductDesigner).GetEntityItem();
            bool Result = DesignerSvc.Save(Entity, ref m_ErrorObj);
            if (!Result)
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            return Result;
        }

        #endregion

        #region Query

        public IDesignerDefine QueryDesignerByID(string ADesignerID)
        {
            // Load runs first so that the lookup sees the full list, and the first designer whose
            // ID passes CCommonOperation.SameText wins.
            Load();
            CDesignerDefine Result = null;
            foreach (CDesignerDefine aDesigner in m_List)
            {
                if (CCommonOperation.SameText(aDesigner.ID, ADesignerID))
                {
                    Result = aDesigner;
                    break;
                }
            }
            if (Result == null)
            {
                // On a cache miss the service is asked once. A found entity is wrapped and cached,
                // while an OK answer with no entity returns null.
                CDesignerDefineEntity entity = DesignerSvc.QueryDesignerByID(ADesignerID, ref m_ErrorObj);
                if (m_ErrorObj.IsOK)
                {
                    if (entity != null)
                    {
                        Result = new CDesignerDefine(m_SysConfigRole, m_DesignerDefineServ,this.m_PropEditorManager,this.BrandID, this.DataSvc, entity);
                        m_List.Add(Result);
                    }
                }
                else
                {
                    Result = null;
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                }
            }

            return Result;
        }
        #endregion
    }

}
