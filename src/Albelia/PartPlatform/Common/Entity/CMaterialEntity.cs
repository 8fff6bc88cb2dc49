/*
 * A plain data holder for one material: identity and naming strings, plus numeric thickness,
 * pricing and weight values, each behind a get/set property.
 */
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    public class CMaterialEntity
    {
        /// <summary>
        /// Numbers start at zero and strings start empty. Setters store what they get without
        /// checks, so negative or null values are kept as given.
        /// </summary>
        private double m_Price = 0;
        private int m_PriceLevel = 0;
        private string m_Code = string.Empty;
        private string m_ID = string.Empty;
        private double m_Thick = 0;
     
        private string m_ColorID = string.Empty;
        private string m_Name = string.Empty;
        private double m_Weight = 0;

        public string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

        public string Code
        {
            get
            {
                return m_Code;
            }
            set
            {
                m_Code = value;
            }
        }

        public string ColorID
        {
            get
            {
                return m_ColorID;
            }
            set
            {
                m_ColorID = value;
            }
        }

        public double Thick
        {
            get
            {
                return m_Thick;
            }
            set
            {
                m_Thick = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// 独立材料的单价
        /// </summary>
        public double Price
        {
            get
            {
                return m_Price;
            }
            set
            {
                m_Price = value;
            }
        }

        /// <summary>
        /// 材料等级
        /// </summary>
        public int PriceLevel
        {
            // PriceLevel is independent of Price; setting one never changes the other.
            get
            {
                return m_PriceLevel;
            }
            set
            {
                m_PriceLevel = value;
            }
        }
        /// <summary>
        /// 材料的比重
        /// </summary>
        public double Weight
        {
            // Weight is not derived from Thick or any other field; it is only the value last set.
            get
            {
                return m_Weight;
            }
            set
            {
                m_Weight = value;
            }
        }
    }
}
