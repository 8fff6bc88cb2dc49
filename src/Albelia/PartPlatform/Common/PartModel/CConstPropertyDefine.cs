using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// Implementation class of the constant property defined interface
    /// </summary>
    public class CConstPropertyDefine : CPropertyDefine
    {
        #region Private variables
        /// <summary>
        /// Stays 0 until assigned. Neither constructor sets it, including the one taking a property
        /// entity.
        /// </summary>
        long m_RID = 0;
        #endregion 

        #region Property
        /// <summary>
        /// Get or set the row number in the database whose property value is constant
        /// </summary>
        public long RID
        {
            get { return m_RID; }
            set { m_RID = value; }
        }
        #endregion Property
      
        public CConstPropertyDefine()
            : base()
        {
        }

        public CConstPropertyDefine(CPropDefineEntity AEntityItem)
            : base(AEntityItem)
        {
        }
    }
}
