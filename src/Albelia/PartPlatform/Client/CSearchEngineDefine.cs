/*
 * Gives a search engine definition's catalog, code, name, facts, program name and plugin ID
 * through ISeachEngineDefine, all held in one entity. The entity either starts empty from the
 * default constructor or is taken as passed in, and RowToObject can then fill it from a data row.
 * Properties read from and write to that entity, so the entity passed to RowToObject is the one
 * they read.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Wraps CSearchEngineDefineEntity. Every property reads and writes the entity directly, and
    /// GetEntityItem hands out that same entity.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class CSearchEngineDefine : CBaseClientBrand, ISeachEngineDefine
    {
        /// <summary>
        /// Set by each constructor. If null is passed to the entity constructor, this stays null
        /// and any property access then throws.
        /// </summary>
        private CSearchEngineDefineEntity m_EntityItem;

        #region ISeachEngineDefine 成员
        public string CatalogID
        {
            get
            {
                return m_EntityItem.CatalogID;
            }
            set
            {
                m_EntityItem.CatalogID = value;
            }
        }

        /// <summary>
        /// ID maps to the entity's EngineID.
        /// </summary>
        public string ID
        {
            get
            {
                return m_EntityItem.EngineID;
            }
            set
            {
                // Setting ID writes EngineID only. CatalogID and PluginID are separate fields that
                // this setter does not touch.
                m_EntityItem.EngineID = value;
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

        public string Facts
        {
            get
            {
                return m_EntityItem.Facts;
            }
            set
            {
                m_EntityItem.Facts = value;
            }
        }

        public string ProgramName
        {
            get
            {
                return m_EntityItem.ProgramName;
            }
            set
            {
                m_EntityItem.ProgramName = value;
            }
        }

        public string PluginID
        {
            get
            {
                return m_EntityItem.PluginID;
            }
            set
            {
                m_EntityItem.PluginID = value;
            }
        }
        #endregion

        #region 构造
        public CSearchEngineDefine()
        {
            // A fresh entity lets callers set properties before any row is loaded, without a null
            // entity.
            m_EntityItem = new CSearchEngineDefineEntity();
        }

        /// <summary>
        /// The given entity is kept as passed in, not rebuilt.
        /// </summary>
        public CSearchEngineDefine(CSearchEngineDefineEntity AEntityItem)
        {
            SetEntityItem(AEntityItem);
        }
        #endregion

        #region 设置业务实体对象
        /// <summary>
        /// Only the entity constructor calls this. No member replaces the entity after
        /// construction.
        /// </summary>
        private void SetEntityItem(CSearchEngineDefineEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }
        #endregion

        #region 获取业务实体对象
        internal CSearchEngineDefineEntity GetEntityItem()
        {
            return m_EntityItem;
        }
        #endregion

        #region RowToObject
        /// <summary>
        /// Fills the wrapped entity from the row and returns the entity's result.
        /// </summary>
        public bool RowToObject(DataRow AdrCurr)
        {
            // The entity decides how columns map to fields and what false means. This wrapper only
            // passes the row on and returns the entity's result.
            return m_EntityItem.RowToObject(AdrCurr);
        }
        #endregion
    }
}
