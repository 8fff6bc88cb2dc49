/*
 * Represents one material colour on the client. Colour fields such as code, name, bitmaps, RGB
 * value and material parameters are read and written through a wrapped entity. The materials
 * belonging to the colour are cached in m_List. Calls that change or fetch materials go to the
 * attached CMaterialManager first and touch the local list only on success, and failures are
 * recorded in m_ErrorObj. LoadMaterialList fills the cache once, and GetMaterial falls back to the
 * manager for IDs not yet cached, so the cache grows as materials are looked up.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;

using quaveTia.Common;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Client
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CMaterialColor : CBaseClientBrand, IMaterialColor
    {
        private CMaterialColorEntity m_EntityItem;
        private CMaterialManager m_MaterialManager;

        public CMaterialColor()
        {
            m_EntityItem = new CMaterialColorEntity();
        }

        /// <summary>
        /// Chains to this() so a fresh entity exists before the manager is attached.
        /// </summary>
        public CMaterialColor(CMaterialManager p_MaterialManager):this()
        {
            m_MaterialManager = p_MaterialManager;
        }

        /// <summary>
        /// Does not chain to this(), so the given entity is used directly and must be non-null.
        /// </summary>
        public CMaterialColor(CMaterialManager p_MaterialManager, CMaterialColorEntity AEntityItem)
        {
            SetEntityItem(AEntityItem);
            m_MaterialManager=p_MaterialManager;
        }

        public CMaterialColor(string ACode)
            : this()
        {
            this.Code = ACode;
        }

        public CMaterialColor(CMaterialManager p_MaterialManager,string ACode)
            : this()
        {
            m_MaterialManager = p_MaterialManager;
            this.Code = ACode;
        }

        /// <summary>
        /// Setting Code here overwrites the code already held in the given entity.
        /// </summary>
        public CMaterialColor(CMaterialManager p_MaterialManager,string ACode, CMaterialColorEntity AEntityItem)
        {
            SetEntityItem(AEntityItem);
            m_MaterialManager = p_MaterialManager;
            this.Code = ACode;
        }

        public CMaterialManager MaterialManager
        {
            get { return m_MaterialManager; }
            set { m_MaterialManager = value; }
        }

        private void SetEntityItem(CMaterialColorEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }
        internal CMaterialColorEntity GetEntityItem()
        {
            return m_EntityItem;
        }

        #region IMaterialColor 成员

        public string ID
        {
            get
            {
                return m_EntityItem.ID;
            }
            set
            {
                m_EntityItem.ID = value;
            }
        }

        public string Code
        {
            get
            {
                return m_EntityItem.Code;
            }
            set
            {
                m_EntityItem.Code = value;
            }
        }

        public string Name
        {
            get
            {
                return m_EntityItem.Name;
            }
            set
            {
                m_EntityItem.Name = value;
            }
        }

        public string TextureBitmap
        {
            get
            {
                return m_EntityItem.TextureBitmap;
            }
            set
            {
                m_EntityItem.TextureBitmap = value;
            }
        }

        public string PreviewBitmap
        {
            get
            {
                return m_EntityItem.PreviewBitmap;
            }
            set
            {
                m_EntityItem.PreviewBitmap = value;
            }
        }

        public int ColorRGB
        {
            get
            {
                return m_EntityItem.ColorRGB;
            }
            set
            {
                m_EntityItem.ColorRGB = value;
            }
        }

        public string ColorFile
        {
            get
            {
                return m_EntityItem.ColorFile;
            }
            set
            {
                m_EntityItem.ColorFile = value;
            }
        }

        public string StdMatParamsName
        {
            get
            {
                return m_EntityItem.StdMatParamsName;
            }
            set
            {
                m_EntityItem.StdMatParamsName = value;
            }
        }

        public void SetMatParam(int AIndex, string AValue)
        {
            m_EntityItem.SetMatParam(AIndex, AValue);
        }

        public string GetMatParam(int AIndex)
        {
            return m_EntityItem.GetMatParam(AIndex);
        }
        /// <summary>
        /// Counts only materials cached locally, so it can be zero before LoadMaterialList or a
        /// lookup even when the manager holds materials.
        /// </summary>
        public int MaterialCount
        {
            get
            {
                return m_List.Count;
            }
        }

        /// <summary>
        /// The cached item is cast to CMaterial, and an index outside 0..MaterialCount-1 fails in
        /// the list.
        /// </summary>
        public IMaterial Materials(int AIndex)
        {
            return (CMaterial)m_List[AIndex];
        }

        /// <summary>
        /// Builds a material bound to this colour with the given thickness and registers it with
        /// the manager under this colour's ID. If the manager refuses it, the method returns null
        /// and the reason stays in m_ErrorObj.
        /// </summary>
        public IMaterial AddMaterial(string ACode, double AThick)
        {
            CMaterial result = new CMaterial(this,AThick);
            result.Code = ACode;
            if(m_MaterialManager.Add(this.ID, result,ref m_ErrorObj))
            {
                if (!m_List.Contains(result))
                {
                    m_List.Add(result);
                }
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the manager accepts the material and it was not cached yet. A
        /// material that is already cached yields false even after a successful manager call.
        /// </summary>
        public bool AddMaterial(CMaterial AMaterial)
        {
            bool result = false;
            if (m_MaterialManager.Add(this.ID, AMaterial, ref m_ErrorObj))
            {
                if (!m_List.Contains(AMaterial))
                {
                    m_List.Add(AMaterial);
                    result = true;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Without a manager nothing is saved and false is returned. The cast requires AMaterial to
        /// be a CMaterial.
        /// </summary>
        public bool SaveMaterial(IMaterial AMaterial)
        {
            bool result = false;
            if (m_MaterialManager != null)
            {
               result=m_MaterialManager.Save((CMaterial)AMaterial, ref m_ErrorObj);
            }
            return result;
        }

        public bool RemoveMaterial(IMaterial AMaterial)
        {
            bool result = false;
            if (m_MaterialManager != null)
            {
                result = m_MaterialManager.Remove((CMaterial)AMaterial, ref m_ErrorObj);
                // The cache entry is dropped only after the manager reports a successful removal,
                // so a failed removal leaves the cache intact.
                if (result)
                {
                    m_List.Remove(AMaterial);
                }
            }
            return result;
        }

        public bool LoadMaterialList()
        {
            bool result = false;
            // A non-empty cache counts as already loaded, so the manager is not queried again
            // while any material is cached.
            if (m_List.Count > 0)
                return true;
            CMaterial[] materialList = 
                (CMaterial[])m_MaterialManager.GetMaterialList(this, ref m_ErrorObj);
            // Needs both a clean error object and a non-null array. Otherwise false is returned
            // and the cache stays as it was.
            if (m_ErrorObj.IsOK&&materialList!=null)
            {
                result = true;
                foreach (CMaterial material in materialList)
                {
                    // Each loaded material is pointed back at this colour object before it is
                    // cached.
                    material.Color = this;
                    if (!m_List.Contains(material))
                    {
                        m_List.Add(material);
                    }
                }
            }
            return result;
        }

        public IMaterial GetMaterial(string  AID)
        {
            CMaterial result = null;
            // Scans the whole cache with a case-insensitive ID match, and if several materials
            // match, the last one wins.
            foreach (CMaterial mat in m_List)
            {
                if (mat.ID.Equals(AID,StringComparison.OrdinalIgnoreCase))
                {
                    result = mat;
                }
            }
            if (result == null)
            {
                // The manager is asked only on a cache miss. A found material is appended, so
                // later lookups by the same ID hit the cache.
                result = (CMaterial)m_MaterialManager.GetMaterial(this,AID,ref m_ErrorObj);
                if (result != null)
                    m_List.Add(result);
            }
            return result;
        }

        public bool FindMatatrial(string ACode, out IMaterial AMaterial)
        {
            bool result = false;
            AMaterial = null;
            // Matching uses the material's own CodeEquals. The loop does not stop at the first
            // hit, so with duplicate codes the last match is returned.
            for (int i = 0; i < m_List.Count;i++ )
            {
                if (((CMaterial)m_List[i]).CodeEquals(ACode))
                {
                    AMaterial = (CMaterial)m_List[i];
                    result = true;
                }
            }
            return result;
        }
        #endregion

        public bool HasCode(string ACode)
        {
            // Case-sensitive ordinal comparison, and ACode must not be null because Equals is
            // called on it.
            return ACode.Equals(this.Code);
        }

        /// <summary>
        /// Adds an already built material to the cache without calling the manager, skipping one
        /// that is already present.
        /// </summary>
        public void Load(CMaterial  AMaterial)
        { 
            if(!m_List.Contains(AMaterial))
            {
                m_List.Add(AMaterial);

            }
        }
    }
}
