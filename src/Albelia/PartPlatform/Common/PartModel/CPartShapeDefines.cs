/*
 * Manages the shape definitions of one part definition, keeping a local list in step with an
 * IPartShapeDefineService. CheckIsLoad loads the list lazily and is called by Count and by the add
 * and remove-all methods. One entry flagged IsPath is kept apart as the shape path, and
 * CheckShapePath creates it on demand. The add and remove methods call the service with the entity
 * behind each wrapper and change the local list only when the service succeeds; failures go to
 * CheckError or become an exception. A path point is stored as three parameter definitions named
 * X, Y and Z that share the display name "P" plus a running number tracked in m_PathPointIndex.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    using System;
    using System.Runtime.InteropServices;
    using quaveTia.Common;
    using Albelia.PartPlatform.Common.Entity;
    using Albelia.PartPlatform.Common.Interfaces;

    [ClassInterface(ClassInterfaceType.None)]
    public class CPartShapeDefines : CBaseManager, IPartShapeDefineManager, IPartShapeParamDefineChecker
    {
        /// <summary>
        /// Set once the service returns a list; it stays false after a failed load, so the next
        /// call retries.
        /// </summary>
        private bool m_IsLoad;
        /// <summary>
        /// The path entry is also in m_List, so loops over the list must skip it or include it on
        /// purpose.
        /// </summary>
        private CPartShapeDefine m_ShapePath;
        /// <summary>
        /// Highest point number seen so far; the next point gets this value plus one.
        /// </summary>
        private int m_PathPointIndex;
        private string m_PartDefineID;
        private IPartShapeDefineService m_Svc;

        public IPartShapeDefineService PartShapeDefineService
        {
            get { return this.m_Svc; }
            set { this.m_Svc = value; }
        }

        public CPartShapeDefines(IPartShapeDefineService ASvc, string APartDefineID)
        {
            this.m_PartDefineID = APartDefineID;
            this.m_Svc = ASvc;
        }

        public int Count
        {
            get
            {
                this.CheckIsLoad();
                return this.m_List.Count;
            }
        }

        public IPartShapeDefine this[int AIndex]
        {
            get { return this.Items(AIndex); }
        }

        /// <summary>
        /// Reads the list directly without loading, so Count or another loading call must run
        /// first.
        /// </summary>
        public IPartShapeDefine Items(int AIndex)
        {
            return (IPartShapeDefine)this.m_List[AIndex];
        }

        /// <summary>
        /// When shapes exist but no path does, reading this property creates a path on the service.
        /// </summary>
        public IPartShapeDefine ShapePath
        {
            get
            {
                this.CheckShapePath(false);
                return this.m_ShapePath;
            }
        }

        public IPartShapeDefine AddShapeDefine(IPartShapeMetaInfo AMetaInfo)
        {
            this.CheckIsLoad();

            CPartShapeDefine item = null;
            IProgramMetaInfo progMeta = AMetaInfo.ProgramInfo;
            // shapeEntity is passed by ref, and its ID after the call becomes the parent ID of
            // each parameter entity.
            CPartShapeDefineEntity shapeEntity = new CPartShapeDefineEntity(this.m_PartDefineID, progMeta.Name, progMeta.ProgramName, progMeta.PluginID, progMeta.Description);
            if (this.m_Svc.AddShapeDefine(ref shapeEntity, ref this.m_ErrorObj))
            {
                item = new CPartShapeDefine(this, shapeEntity, true);
                this.m_List.Add(item);

                for (int i = 0; i < AMetaInfo.ParamCount; i++)
                {
                    IShapeParamMetaInfo param = AMetaInfo[i];
                    CPluginParamDefineEntity paramEntity = new CPluginParamDefineEntity(shapeEntity.ID, param.Name, param.Description);
                    paramEntity.DisplayName = param.DisplayName;
                    // Stops at the first parameter the service rejects; the shape and the
                    // parameters added before it stay, and the shape is still returned.
                    if (!m_Svc.AddShapeParamDefine(ref paramEntity, ref this.m_ErrorObj))
                    {
                        break;
                    }

                    CPluginParamDefine paramDef = new CPluginParamDefine(paramEntity);
                    item.AddParamDefine(paramDef);
                }
            }
            else
            {
                item = null;
                // A rejected shape is not added locally; the error text from m_ErrorManager
                // becomes the exception message.
                throw new Exception(this.m_ErrorManager.GetErrorInfo(this.m_ErrorObj));
            }
            return item;
        }

        public bool SaveShapeDefine(IPartShapeDefine AShapeDefine)
        {
            bool flag = false;
            // Null input returns false without calling the service.
            if (AShapeDefine != null)
            {
                CPartShapeDefineEntity entityItem = this.GetShapeDefineEntity(AShapeDefine);
                flag = this.m_Svc.SaveShapeDefine(ref entityItem, ref this.m_ErrorObj);
                if (!flag)
                {
                    this.CheckError(this.m_ErrorObj);
                }
            }
            return flag;
        }

        public bool RemoveShapeDefines()
        {
            bool flag = true;
            this.CheckIsLoad();
            IPartShapeDefine shapeDef;
            // Walks backward because RemoveShapeDefine removes each entry from m_List, and stops
            // at the first failure, leaving lower-indexed entries in place; the path entry is
            // removed along with the others.
            for (int i = this.m_List.Count - 1; i >= 0; i--)
            {
                shapeDef = (IPartShapeDefine)this.m_List[i];
                if (!this.RemoveShapeDefine(shapeDef))
                {
                    flag = false;
                    break;
                }
            }
            return flag;
        }

        public bool RemoveShapeDefine(IPartShapeDefine AShapeDefine)
        {
            CPartShapeDefineEntity entityItem = this.GetShapeDefineEntity(AShapeDefine);
            bool flag = this.m_Svc.RemoveShapeDefine(ref entityItem, ref this.m_ErrorObj);
            if (flag)
            {
                // The local entry is dropped only after the service confirms; the Contains check
                // lets a definition outside this list be removed from the service alone.
                if (this.m_List.Contains(AShapeDefine))
                {
                    this.m_List.Remove(AShapeDefine);
                }
            }
            else
            {
                this.CheckError(this.m_ErrorObj);
            }
            return flag;
        }

        public bool SaveShapeParamDefine(IPluginParamDefine AShapeParamDefine)
        {
            CPluginParamDefineEntity entityitem = this.GetParamDefineEntity(AShapeParamDefine);
            bool flag = this.m_Svc.SaveShapeParamDefine(ref entityitem, ref this.m_ErrorObj);
            if (!flag)
            {
                // Unlike the other save and remove methods, a failure here throws with the error
                // text instead of going through CheckError.
                throw new Exception(this.m_ErrorManager.GetErrorInfo(this.m_ErrorObj));
            }
            return flag;
        }

        private bool CheckIsLoad()
        {
            // Always returns true; a failed load is reported only through CheckError.
            bool flag = true;
            if (!this.m_IsLoad)
            {
                CPartShapeDefineEntity[] entityArray = this.m_Svc.LoadShapeDefines(this.m_PartDefineID, ref this.m_ErrorObj);
                if (entityArray != null)
                {
                    this.m_IsLoad = true;
                    CPartShapeDefine item = null;
                    foreach (CPartShapeDefineEntity entity in entityArray)
                    {
                        item = new CPartShapeDefine(this, entity);
                        this.m_List.Add(item);
                        // Only the first entity flagged IsPath becomes the path; later ones stay
                        // ordinary list entries.
                        if (entity.IsPath && (this.m_ShapePath == null))
                        {
                            this.m_ShapePath = item;
                        }
                    }
                }
                else
                {
                    this.CheckError(this.m_ErrorObj);
                }
            }
            return flag;
        }

        /// <summary>
        /// Creates an empty path on the service only when there is none and the list is not empty,
        /// or a path point is being added; Count loads the list first. With no shapes and no point
        /// added, ShapePath stays null.
        /// </summary>
        private void CheckShapePath(bool AForPathPoint)
        {
            if ((this.m_ShapePath == null) && ((this.Count > 0) || AForPathPoint))
            {
                // The path entity has no name, program name, plugin or description; IsPath is set
                // before the service call so it is stored as a path.
                CPartShapeDefineEntity entity = new CPartShapeDefineEntity(this.m_PartDefineID, null, null, null, null);
                entity.IsPath = true;
                if (this.m_Svc.AddShapeDefine(ref entity, ref this.m_ErrorObj))
                {
                    this.m_ShapePath = new CPartShapeDefine(this, entity, true);
                    this.m_List.Add(this.m_ShapePath);
                }
            }
        }

        public bool LoadShapeParamDefines(CPartShapeDefine APartShapeDefine)
        {
            bool flag = true;
            CPluginParamDefineEntity[] entityArray = this.m_Svc.LoadShapeParamDefines(APartShapeDefine.GetEntityItem().ID, ref this.m_ErrorObj);
            if (entityArray != null)
            {
                IPluginParamDefine item = null;
                foreach (CPluginParamDefineEntity entity in entityArray)
                {
                    item = new CPluginParamDefine(entity);
                    APartShapeDefine.AddParamDefine(item);
                }
            }
            else
            {
                // A null array with an OK error object means there is nothing to load, not a
                // failure.
                flag = this.m_ErrorObj.IsOK;
                if (!flag)
                {
                    this.CheckError(this.m_ErrorObj);
                }
            }
            if (flag && (entityArray != null) && (APartShapeDefine == this.m_ShapePath))
            {
                foreach (CPluginParamDefineEntity entity2 in entityArray)
                {
                    // Path display names are "P" followed by a number, and Remove(0,1) drops the
                    // first character, so "P12" yields 12. With P1, P2 and P5 the index ends at 5.
                    // A name without a number after its first character makes int.Parse throw.
                    int num = int.Parse(entity2.DisplayName.Remove(0, 1));
                    if (m_PathPointIndex < num)
                    {
                        m_PathPointIndex = num;
                    }
                }
            }
            return flag;
        }

        public bool AddShapePathPoint(string AXFormula, string AYFormula, string AZFormula)
        {
            bool flag = false;
            // Makes sure a path exists even when there are no shapes, since each point needs a
            // parent.
            this.CheckShapePath(true);
            CPluginParamDefine[] defineArray = new CPluginParamDefine[3];
            // The counter is increased before use and keeps its new value even if adding fails, so
            // index 5 gives "P6" and the point after it gets "P7".
            string APointName = "P" + (this.m_PathPointIndex += 1);
            // && stops at the first axis that fails, so the later slots in defineArray stay null.
            if (this.AddPointFormula(ref defineArray[0], AXFormula, APointName, "X") && this.AddPointFormula(ref defineArray[1], AYFormula, APointName, "Y") && this.AddPointFormula(ref defineArray[2], AZFormula, APointName, "Z"))
            {
                flag = true;
            }
            else
            {
                // Rolls back whichever axes were added; null slots are turned away by
                // RemoveShapeParamDefine's null check.
                foreach (CPluginParamDefine define in defineArray)
                {
                    this.RemoveShapeParamDefine(this.m_ShapePath, define);
                }
            }
            return flag;
        }

        /// <summary>
        /// Creates one axis entry under the path: ADisplayName ("X", "Y" or "Z") is passed as the
        /// entity's name argument, and the point name becomes its DisplayName.
        /// </summary>
        private bool AddPointFormula(ref CPluginParamDefine ANewParamDefine, string AFormula, string APointName, string ADisplayName)
        {
            bool flag = false;
            // Relies on m_ShapePath being set, which AddShapePathPoint arranges by calling
            // CheckShapePath first.
            string parentID = this.m_ShapePath.GetEntityItem().ID;
            CPluginParamDefineEntity entity = new CPluginParamDefineEntity(parentID, ADisplayName, "");
            entity.Formula = AFormula;
            entity.DisplayName = APointName;
            if (this.m_Svc.AddShapeParamDefine(ref entity, ref this.m_ErrorObj))
            {
                ANewParamDefine = new CPluginParamDefine(entity);
                this.m_ShapePath.AddParamDefine(ANewParamDefine);
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        public bool RemoveShapeParamDefine(IPartShapeDefine AShapeDefine, IPluginParamDefine AShapeParamDefine)
        {
            // A null shape or parameter returns false without touching the service.
            if ((AShapeDefine == null) || (AShapeParamDefine == null))
            {
                return false;
            }
            CPluginParamDefineEntity entityitem = this.GetParamDefineEntity(AShapeParamDefine);
            bool flag = this.m_Svc.RemoveShapeParamDefine(entityitem.ID, ref this.m_ErrorObj);
            if (flag)
            {
                // After the service succeeds, the result reflects the local removal as well.
                flag = ((CPartShapeDefine)AShapeDefine).RemoveParamDefine(AShapeParamDefine);
            }
            else
            {
                this.CheckError(this.m_ErrorObj);
            }
            return flag;
        }

        public bool RemoveShapePathPoint(IPluginParamDefine APointParamDefine)
        {
            bool flag = false;
            if (APointParamDefine == null)
            {
                return flag;
            }
            CPluginParamDefineEntity entity = this.GetParamDefineEntity(APointParamDefine);
            // The service removes the point by path ID and the point's display name.
            flag = this.m_Svc.RemoveShapePathPointDefine(entity.ParentID, entity.DisplayName, ref this.m_ErrorObj);
            if (flag)
            {
                CPartShapeDefine define = this.m_ShapePath;
                string strA = entity.Name;
                // Walks backward so a removal does not shift entries not yet visited; entries are
                // matched by Name.
                for (int i = define.ParamDefineCount - 1; i >= 0; i--)
                {
                    IPluginParamDefine param = define.ParamDefines(i);
                    if (param.Name == strA)
                    {
                        define.RemoveParamDefine(param);
                    }
                }
            }
            else
            {
                this.CheckError(this.m_ErrorObj);
            }
            return flag;
        }

        public IPartShapeList CreatePartShapes()
        {
            CPartShapeList list = new CPartShapeList();
            // The path is kept out of the shape list and assigned to Path instead.
            foreach (CPartShapeDefine define in this.m_List)
            {
                if (this.m_ShapePath != define)
                {
                    list.Add(define.CreateShape());
                }
            }
            if (this.m_ShapePath != null)
            {
                list.Path = this.m_ShapePath.CreateShape();
            }
            return list;
        }

        private CPartShapeDefineEntity GetShapeDefineEntity(IPartShapeDefine AShapeDefine)
        {
            // Only CPartShapeDefine instances are accepted; any other implementation makes the
            // cast throw.
            return ((CPartShapeDefine)AShapeDefine).GetEntityItem();
        }

        private CPluginParamDefineEntity GetParamDefineEntity(IPluginParamDefine AParamDefine)
        {
            // Only CPluginParamDefine instances are accepted; any other implementation makes the
            // cast throw.
            return ((CPluginParamDefine)AParamDefine).GetEntityItem();
        }
    }
}
