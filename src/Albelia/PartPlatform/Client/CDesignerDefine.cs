/*
 * Wraps one brand's designer entity and exposes its properties. Sectors and parameters are fetched
 * from the designer service on first use and cached in lists. Adding or removing a sector, or
 * adding a parameter, calls the service first and changes the cached list only on success;
 * otherwise the error object goes to CheckError. CreateParamObject builds the object handed to a
 * plugin, filling each item's choices from the property editor manager. Serialization writes the
 * entity with both lists as XML; restoring replaces the entity and rebuilds both lists without
 * calling the service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Client.PartService;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A designer of a brand (002 CDesignerDefineEntity) with its sectors and parameters, which are
    /// read from the designer service when first asked for. The parameter object a plugin gets
    /// holds each parameter with the values of its property editor.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDesignerDefine : CBaseClientBrand, IDesignerDefine
    {
        /// <summary>
        /// Every property reads and writes this entity; UnserialDesignerDefine replaces it
        /// wholesale, so a reference taken earlier no longer tracks this designer.
        /// </summary>
        private CDesignerDefineEntity m_EntityItem;
        private CDesignerDefineService m_DesignerDefineServ;
        private CPropEditorManager m_PropEditorManager;
        /// <summary>
        /// Null means not yet loaded; only the lazy loaders and UnserialDesignerDefine set these
        /// lists.
        /// </summary>
        private List<CDesignerSectorDefine> m_SectorList;
        private List<CDesignerParamDefine> m_ParamList;

        /// <summary>
        /// Starts from a new entity; the next constructor fills in the brand when that entity has
        /// none.
        /// </summary>
        public CDesignerDefine(ISysConfigRole ASysConfigRole, CDesignerDefineService ADesignerDefineServ,
            CPropEditorManager APropEditorManager, string ABrandID, IDataAccess ADataSvc)
            : this(ASysConfigRole, ADesignerDefineServ, APropEditorManager, ABrandID, ADataSvc, new CDesignerDefineEntity())
        {
        }

        public CDesignerDefine(ISysConfigRole ASysConfigRole, CDesignerDefineService ADesignerDefineServ,
            CPropEditorManager APropEditorManager, string ABrandID, IDataAccess ADataSvc, CDesignerDefineEntity AEntityItem)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            m_DesignerDefineServ = ADesignerDefineServ;
            m_PropEditorManager = APropEditorManager;
            m_EntityItem = AEntityItem;
            // An entity that already carries a brand keeps it, even if it differs from ABrandID.
            if (string.IsNullOrEmpty(m_EntityItem.BrandID))
            {
                m_EntityItem.BrandID = ABrandID;
            }
        }

        internal CDesignerDefineEntity GetEntityItem()
        {
            return m_EntityItem;
        }

        public string BrandID
        {
            get { return m_EntityItem.BrandID; }
        }

        public string ID
        {
            get { return m_EntityItem.DesignerID; }
        }

        public string Code
        {
            get { return m_EntityItem.Code; }
            set { m_EntityItem.Code = value; }
        }

        public string Name
        {
            get { return m_EntityItem.Name; }
            set { m_EntityItem.Name = value; }
        }

        public string PicturePath
        {
            get { return m_EntityItem.PicturePath; }
            set { m_EntityItem.PicturePath = value; }
        }

        public string PluginID
        {
            get { return m_EntityItem.PluginID; }
            set { m_EntityItem.PluginID = value; }
        }

        public string ProgramName
        {
            get { return m_EntityItem.ProgramName; }
            set { m_EntityItem.ProgramName = value; }
        }

        public string ProgramDescription
        {
            get { return m_EntityItem.ProgramDescription; }
            set { m_EntityItem.ProgramDescription = value; }
        }

        /// <summary>
        /// Remark maps onto the entity's Description field.
        /// </summary>
        public string Remark
        {
            get { return m_EntityItem.Description; }
            set { m_EntityItem.Description = value; }
        }

        /// <summary>A designer not made from a designer plugin's description.</summary>
        public bool IsCustom
        {
            // A null or empty PluginID counts as custom.
            get { return string.IsNullOrEmpty(m_EntityItem.PluginID); }
        }

        public string PartDefineID
        {
            get { return m_EntityItem.PartDefineID; }
            set { m_EntityItem.PartDefineID = value; }
        }

        public string PartTemplateID
        {
            get { return m_EntityItem.PartTemplateID; }
            set { m_EntityItem.PartTemplateID = value; }
        }

        public int Order
        {
            get { return m_EntityItem.Order; }
            set { m_EntityItem.Order = value; }
        }

        public string BelreviaDimensionProgramID
        {
            get { return m_EntityItem.BelreviaDimensionProgramID; }
            set { m_EntityItem.BelreviaDimensionProgramID = value; }
        }

        #region Sectors
        internal List<CDesignerSectorDefine> DesignerSectorList
        {
            get
            {
                // Each read runs the load check, so the first access after construction calls the
                // service.
                LoadDesignerSectors();
                return m_SectorList;
            }
        }

        /// <summary>Reads the sectors from the service once.</summary>
        internal void LoadDesignerSectors()
        {
            if (m_SectorList != null)
                return;
            // Set before the ID check and the service call. A designer without an ID, or one whose
            // read fails, is left with an empty list, and the service is not asked again.
            m_SectorList = new List<CDesignerSectorDefine>();
            if (string.IsNullOrEmpty(ID))
                return;
            CDesignerSectorDefineEntity[] sectors = m_DesignerDefineServ.Load(m_EntityItem, ref m_ErrorObj);
            // Called whether or not sectors came back; a null array adds nothing.
            CheckError(m_ErrorObj);
            if (sectors != null)
            {
                foreach (CDesignerSectorDefineEntity sector in sectors)
                {
                    m_SectorList.Add(new CDesignerSectorDefine(sector));
                }
            }
        }

        public int SectorCount
        {
            get { return DesignerSectorList.Count; }
        }

        public IDesignerSectorDefine GetSector(int AIndex)
        {
            // SectorCount is read first, so the list is loaded before m_SectorList is indexed; an
            // out-of-range index returns null instead of throwing.
            return (AIndex >= 0 && AIndex < SectorCount) ? m_SectorList[AIndex] : null;
        }

        public IDesignerSectorDefine FindSeoctor(string ASectorName)
        {
            // Names are compared with CCommonOperation.SameText, and List.Find returns the first
            // match when names repeat.
            return DesignerSectorList.Find(s => CCommonOperation.SameText(s.Name, ASectorName));
        }

        public IDesignerSectorDefine AddCustomSector(string AName)
        {
            // The new sector takes this designer's brand and ID, and is marked custom before the
            // service sees it.
            CDesignerSectorDefineEntity entity = new CDesignerSectorDefineEntity(BrandID, ID, AName);
            entity.IsCustom = true;
            if (!m_DesignerDefineServ.Add(entity, ref m_ErrorObj))
            {
                CheckError(m_ErrorObj);
                return null;
            }
            CDesignerSectorDefine sector = new CDesignerSectorDefine(entity);
            // Goes through the property so the list is loaded before the sector is appended.
            DesignerSectorList.Add(sector);
            return sector;
        }

        public bool Remove(IDesignerSectorDefine ADesignerSector)
        {
            // The cast requires a CDesignerSectorDefine; any other implementation throws
            // InvalidCastException.
            CDesignerSectorDefine sector = (CDesignerSectorDefine)ADesignerSector;
            bool result = m_DesignerDefineServ.Remove(sector.GetEntityItem(), ref m_ErrorObj);
            // The cached list changes only after the service reports success.
            if (result)
                DesignerSectorList.Remove(sector);
            else
                CheckError(m_ErrorObj);
            return result;
        }

        public bool Save(IDesignerSectorDefine ADesignerSector)
        {
            // Saves the sector's entity as it stands; the cached list needs no change.
            bool result = m_DesignerDefineServ.Save(((CDesignerSectorDefine)ADesignerSector).GetEntityItem(), ref m_ErrorObj);
            if (!result)
                CheckError(m_ErrorObj);
            return result;
        }
        #endregion

        #region Parameters
        internal List<CDesignerParamDefine> DesignerParamList
        {
            get
            {
                // Same lazy pattern as the sectors: the list is created before the ID check, so an
                // empty ID or a failed read is not retried.
                if (m_ParamList == null)
                {
                    m_ParamList = new List<CDesignerParamDefine>();
                    if (!string.IsNullOrEmpty(ID))
                    {
                        CDesignerParamDefineEntity[] items = m_DesignerDefineServ.Load(ID, ref m_ErrorObj);
                        CheckError(m_ErrorObj);
                        if (items != null)
                        {
                            foreach (CDesignerParamDefineEntity item in items)
                            {
                                // Each parameter is built with the service, since SaveParam leaves
                                // saving to the parameter itself.
                                m_ParamList.Add(new CDesignerParamDefine(m_DesignerDefineServ, item));
                            }
                        }
                    }
                }
                return m_ParamList;
            }
        }

        public int ParamCount
        {
            get { return DesignerParamList.Count; }
        }

        public IDesignerParamDefine GetParam(int AIndex)
        {
            // Reading ParamCount first loads the list before m_ParamList is indexed; an
            // out-of-range index gives null.
            return (AIndex >= 0 && AIndex < ParamCount) ? m_ParamList[AIndex] : null;
        }

        public IDesignerParamDefine FindParam(string AParamName)
        {
            return DesignerParamList.Find(p => CCommonOperation.SameText(p.Name, AParamName));
        }

        /// <summary>Adds a copy of AParamDefine to this designer.</summary>
        public bool AddParamDefine(IDesignerParamDefine AParamDefine)
        {
            // Only the name goes into the entity here; the other fields are copied through the
            // wrapper below.
            CDesignerParamDefineEntity entity = new CDesignerParamDefineEntity(BrandID, ID, AParamDefine.Name);
            // A temporary wrapper over the new entity, used to set the copied values. The list
            // later gets a fresh wrapper built on the entity the service returns.
            CDesignerParamDefine param = new CDesignerParamDefine(m_DesignerDefineServ, entity);
            param.DisplayName = AParamDefine.DisplayName;
            param.DefaultValue = AParamDefine.DefaultValue;
            param.EditorID = AParamDefine.EditorID;
            param.ValueType = AParamDefine.ValueType;
            param.Description = AParamDefine.Description;
            param.IsShow = AParamDefine.IsShow;
            // The entity is passed by reference, so the service may hand back a changed or
            // replaced entity, and that is the one the list receives.
            bool result = m_DesignerDefineServ.Add(ID, ref entity, ref m_ErrorObj);
            if (result)
                DesignerParamList.Add(new CDesignerParamDefine(m_DesignerDefineServ, entity));
            else
                CheckError(m_ErrorObj);
            return result;
        }

        public bool SaveParam(IDesignerParamDefine ADesignerParam)
        {
            // Saving is left to the parameter, which holds the designer service itself.
            return ADesignerParam.Save();
        }

        /// <summary>
        /// The parameters a designer plugin is set up with: each with its default value and the
        /// values its property editor offers.
        /// </summary>
        public IDesignerParamObject CreateParamObject()
        {
            CDesignerParamObject result = new CDesignerParamObject();
            result.DesignerDefine = this;
            // Walking DesignerParamList loads the parameters if they have not been read yet.
            foreach (CDesignerParamDefine param in DesignerParamList)
            {
                CDesignerParamItem item = new CDesignerParamItem();
                item.Name = param.Name;
                item.DisplayName = param.DisplayName;
                item.ValueType = param.ValueType;
                item.Defvalue = param.DefaultValue;
                item.Description = param.Description;
                item.IsShow = param.IsShow;
                // Editor values are added only when the parameter names an editor and a property
                // editor manager was supplied; otherwise the item carries just its default value.
                if (!string.IsNullOrEmpty(param.EditorID) && m_PropEditorManager != null)
                {
                    ArrayList values = new ArrayList();
                    m_PropEditorManager.LoadValueItems(param.EditorID, values);
                    // Each loaded value is cast to CPropEditorValueItem as the foreach runs, so
                    // LoadValueItems must fill the list with that type.
                    foreach (CPropEditorValueItem value in values)
                    {
                        item.Add(value);
                    }
                }
                result.Add(item);
            }
            return result;
        }
        #endregion

        #region Serial
        /// <summary>The designer with its sectors and parameters, as XML.</summary>
        internal string SerialDesignerDefine()
        {
            // Both lists are read through their properties, which loads them from the service if
            // needed, and copied into the entity so the serializer writes them.
            m_EntityItem.DesignerSectorList = DesignerSectorList.ConvertAll(s => s.GetEntityItem());
            m_EntityItem.DesignerParamList = DesignerParamList.ConvertAll(p => p.GetEntityItem());
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(CDesignerDefineEntity)).Serialize(writer, m_EntityItem);
                return writer.ToString();
            }
        }

        internal bool UnserialDesignerDefine(string ASerialString)
        {
            try
            {
                using (StringReader reader = new StringReader(ASerialString))
                {
                    // Only the entity assignment sits in the try; if the string fails to
                    // deserialize, the error goes to ErrorTransact and the old entity and lists
                    // stay as they were.
                    m_EntityItem = (CDesignerDefineEntity)new XmlSerializer(typeof(CDesignerDefineEntity)).Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e);
                return false;
            }
            // The lists are rebuilt from the deserialized entity rather than the service. A
            // missing list becomes empty, which also marks it as loaded, so the service is not
            // called for it.
            m_SectorList = (m_EntityItem.DesignerSectorList ?? new List<CDesignerSectorDefineEntity>()).ConvertAll(s => new CDesignerSectorDefine(s));
            m_ParamList = (m_EntityItem.DesignerParamList ?? new List<CDesignerParamDefineEntity>()).ConvertAll(p => new CDesignerParamDefine(m_DesignerDefineServ, p));
            return true;
        }
        #endregion
    }
}
