/*
 * Adapts a designer sector entity to the IDesignerSectorDefine interface, and every property reads
 * or writes straight through to the wrapped entity, so the entity is the only store of sector
 * data. Fact text lives in the entity's Facts string. BrandFactHelper parses that string into a
 * helper on first access. AssignBrandFacts writes a new fact set back to the string and reloads
 * any helper already built, so both views stay in step.
 */
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.ExpertSystem;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    public class CDesignerSectorDefine : IDesignerSectorDefine
    {
        /// <summary>
        /// Starts with a fresh entity so the property accessors have something to read and write.
        /// </summary>
        public CDesignerSectorDefine()
        {
           m_EntityItem = new CDesignerSectorDefineEntity();
        }

        /// <summary>
        /// The entity is stored as given and must be non-null, since every property dereferences
        /// it.
        /// </summary>
        public CDesignerSectorDefine(CDesignerSectorDefineEntity AEntityItem)
        {
            SetEntityItem(AEntityItem);
        }

        private void SetEntityItem(CDesignerSectorDefineEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }

        /// <summary>
        /// Gives code in the same assembly the wrapped entity itself, so changes made through this
        /// wrapper are visible there.
        /// </summary>
        internal CDesignerSectorDefineEntity GetEntityItem()
        {
            return m_EntityItem;
        }

        private CDesignerSectorDefineEntity m_EntityItem;
        /// <summary>
        /// Built lazily by BrandFactHelper and stays null until that property is first read.
        /// </summary>
        private CBrandFactHelper m_BrandFactHelper;


        #region IDesignerSectorDefine 成员

        /// <summary>
        /// Read-only here: the ID comes only from the entity.
        /// </summary>
        public string SectorID
        {
            get { return m_EntityItem.SectorID; }
        }

        public string Description
        {
            get
            {
                return m_EntityItem.Description;
            }
            set
            {
                m_EntityItem.Description=value;
            }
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

        public bool IsCustom
        {
            get
            {
                return m_EntityItem.IsCustom;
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

        public string Remark
        {
            get
            {
                return m_EntityItem.Remark;
            }
            set
            {
                m_EntityItem.Remark = value;
            }
        }

        public string DefaultPartDefineID
        {
            get
            {
                return m_EntityItem.DefaultPartDefineID;
            }
            set
            {
                m_EntityItem.DefaultPartDefineID = value;
            }
        }

        public string DefaultTemplateID
        {
            get
            {
                return m_EntityItem.DefaultTemplateID;
            }
            set
            {
                m_EntityItem.DefaultTemplateID = value;
            }
        }

        public string DefaultParams
        {
            get
            {
                return m_EntityItem.DefaultParams;
            }
            set
            {
                m_EntityItem.DefaultParams = value;
            }
        }

        public bool Remove()
        {
            bool result=false;
          
            return result;
        }

        public bool Save()
        {
            return false;
        }

        public IBrandFactHelper BrandFactHelper
        {
            get
            {
                // Facts is parsed only on first access. Later writes through the Facts setter do
                // not reach a helper that already exists; only AssignBrandFacts reloads it.
                if (m_BrandFactHelper == null)
                {
                    m_BrandFactHelper = new CBrandFactHelper();
                    m_BrandFactHelper.LoadString(Facts);
                }
                return m_BrandFactHelper;
            }
        }

        public void AssignBrandFacts( IBrandFactHelper ASource)
        {
            if (ASource == null)
            { 
                return; 
            }

            // The source's ToString form is what gets stored, so it must produce text that
            // LoadString can read back.
            Facts = ASource.ToString();

            // If no helper exists yet there is nothing to refresh, and the next BrandFactHelper
            // read parses the new Facts.
            if (m_BrandFactHelper != null)
            {
                m_BrandFactHelper.Clear();
                m_BrandFactHelper.LoadString(Facts);
            }
        }

        #endregion
    }
}
