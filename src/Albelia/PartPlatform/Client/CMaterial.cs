/*
 * Wraps a material entity and a color object behind IMaterial. Every data property except the
 * color ones reads and writes straight through to the entity, while Color, MaterialColor and
 * ColorCode all use the separate color object. The constructors decide where the entity comes
 * from: either a fresh one, or one passed in by the caller, which is then shared. GetEntityItem
 * hands the live entity back to code in the same assembly, and the two equality helpers compare
 * codes or IDs while ignoring case.
 */
using System;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class CMaterial : IMaterial
    {
        private CMaterialEntity m_EntityItem;
        /// <summary>
        /// Null until a constructor or the Color setter provides it; ColorCode dereferences it and
        /// throws while it is null.
        /// </summary>
        private CMaterialColor m_Color;

        public CMaterialColor Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
            }
        }

        #region IMaterial 成员
        /// <summary>
        /// Returns the same object as Color, typed as the interface.
        /// </summary>
        public IMaterialColor MaterialColor
        {
            get
            {
                return m_Color;
            }
        }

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

        public string ColorCode
        {
            get
            {
                return m_Color.Code;
            }
        }

        public double Thick
        {
            get
            {
                return m_EntityItem.Thick;
            }
            set
            {
                m_EntityItem.Thick = value;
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

        public double Price
        {
            get
            {
                return m_EntityItem.Price;
            }
            set
            {
                m_EntityItem.Price = value;
            }
        }

        public int PriceLevel
        {
            get
            {
                return m_EntityItem.PriceLevel;
            }
            set
            {
                m_EntityItem.PriceLevel = value;
            }
        }

        public double Weight
        {
            get
            {
                return m_EntityItem.Weight;
            }
            set
            {
                m_EntityItem.Weight = value;
            }
        }
        #endregion

        #region 构造
        //缺省构造
        public CMaterial()
        {
            m_EntityItem = new CMaterialEntity();
        }

        public CMaterial(CMaterialColor AColor, double AThick)
            : this()
        {
            m_Color = AColor;
            // Writes the thickness into the entity that this() just created.
            this.Thick = AThick;
        }

        public CMaterial(CMaterialColor AColor, double AThick,
            CMaterialEntity AEntityItem)
        {
            // This constructor does not chain to this(), so the caller's entity becomes the
            // backing object and changes made through this material are visible in it.
            this.SetEntityItem(AEntityItem);
            this.m_Color = AColor;
            this.Thick = AEntityItem.Thick;
        }
        #endregion

        #region 设置
        #region 设置业务实体对象
        private void SetEntityItem(CMaterialEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }
        #endregion
        #endregion

        #region 获取
        #region 获取业务实体对象
        internal CMaterialEntity GetEntityItem()
        {
            return m_EntityItem;
        }
        #endregion
        #endregion

        #region CodeEquals
        /// <summary>
        /// Lowercases both sides before comparing, so "AB12" matches "ab12"; a null Code or ACode
        /// throws.
        /// </summary>
        public bool CodeEquals(string ACode)
        {
            return this.Code.ToLower().Equals(ACode.ToLower());
        }
        #endregion
        //IDEquals
        public bool IdEquals(string AID)
        {
            // Applies the same case-insensitive rule to IDs; both values must be non-null.
            return AID.ToLower().Equals(this.ID.ToLower());
        }
    }
}
