/*
 * Prices a data row for a brand by handing it to a CCalculateLocalBrandPrice calculator, which it
 * creates at most once and then reuses. Exceptions from that calculation go to the base class's
 * ErrorTransact, together with the caller's error object. The file also defines
 * CMaterialPriceEntity, a serializable record of material price fields that Init resets to empty
 * strings, zeros and false.
 */
using System;
using System.Data;
using quaveTia.Common;
namespace Albelia.PartPlatform.Services
{
    public class CLocalBrandPriceManager : CBaseDBManager, ICalculatePriceByRow
    {

        /// <summary>
        /// Leaves the calculator null, so GetCurrSvc builds it on first use from whatever
        /// configuration, brand and data service the base class holds.
        /// </summary>
        public CLocalBrandPriceManager()
        {
        }
        public CLocalBrandPriceManager(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            m_BrandPriceCalculate = new CCalculateLocalBrandPrice(ASysConfigRole, ABrandID, ADataSvc);
        }
        private CCalculateLocalBrandPrice m_BrandPriceCalculate;
        /// <summary>
        /// ABrandID is not consulted. The single calculator built from the manager's own brand is
        /// returned for every row.
        /// </summary>
        private ICalculatePriceByRow GetCurrSvc(string ABrandID)
        {
            if (m_BrandPriceCalculate == null)
            {
                m_BrandPriceCalculate = new CCalculateLocalBrandPrice(m_SysConfigRole, m_BrandID, m_DataSvc);
            }
            return m_BrandPriceCalculate;
        }
        #region ICalculatePriceByRow

        public void CalculatePartPrice(string AccountCode, ref DataRow ARow, ref CErrorMsg AErrorObj)
        {
            // Captures the caller's error object before the call. If the calculator replaces
            // AErrorObj through ref, the error handler still receives the original object.
            IErrorMsg LClientError = AErrorObj;
            // This column read sits outside the try block, so a row without "m_brand_id" throws to
            // the caller instead of reaching ErrorTransact.
            String LStyleID = ARow["m_brand_id"].ToString();
            ICalculatePriceByRow LPriceSvc = GetCurrSvc(LStyleID);
            try
            {
                LPriceSvc.CalculatePartPrice(AccountCode, ref ARow, ref AErrorObj);
            }
            catch (Exception Ex)
            {
                this.ErrorTransact(Ex, ref LClientError);
            }
        }
        #endregion
    }

    [Serializable]
    public class CMaterialPriceEntity
    {
        string m_BrandID = String.Empty; //2006-7-14 EVA3 Modify,改为存储品牌ID，表示原来风格参考品牌的值 
        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }
        string m_ColorID = String.Empty; //EVA3 MODOFY,改为存储颜色ID，表示原来布样组参考颜色的值 
        public string ColorID
        {
            get { return m_ColorID; }
            set { m_ColorID = value; }
        }
        string m_ID = String.Empty;
        internal string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        internal bool m_IsHasMaterial = false; //新增加，用于快速获取是否材料,True：代表当前项的材料 False:无材料
        internal bool IsHasMaterial
        {
            get { return m_IsHasMaterial; }
            set { m_IsHasMaterial = value; }
        }
        string m_Code = String.Empty;
        internal string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }
        string m_Name = String.Empty;
        internal string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        double m_SingleWeight = 0;
        internal double Weight
        {
            get { return m_SingleWeight; }
            set { m_SingleWeight = value; }
        }
        byte m_PriceGrade = 0;
        internal byte PriceGrade
        {
            get { return m_PriceGrade; }
            set { m_PriceGrade = value; }
        }
        public CMaterialPriceEntity()
        { }
        /// <summary>
        /// Returns every field to its initial state so one instance can be reused for another
        /// material.
        /// </summary>
        internal void Init()
        {
            m_BrandID = String.Empty;
            m_ColorID = String.Empty;
            m_ID = String.Empty;
            m_Code = String.Empty;
            m_Name = String.Empty;
            m_SingleWeight = 0;
            m_PriceGrade = 0;
            m_IsHasMaterial = false;
        }
    }
}
