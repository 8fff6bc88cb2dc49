/*
 * Holds one designer's sector definition: string identifiers, names and default settings, plus a
 * custom flag. It is filled through the property setters, through the three-argument constructor,
 * or from a database row by RowToObject. Every string field starts as string.Empty, so getters
 * return empty rather than null until a setter stores null. RowToObject passes any error message
 * to the instance's error helper and returns false.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    #region CDesignerSectorDefine
    /// <summary>
    /// 设计者的行业定义类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDesignerSectorDefineEntity
    {
        private string m_BrandID = string.Empty;
        private string m_DesignerID = string.Empty;
        private string m_SectorID = string.Empty;
        private string m_SectorCode = string.Empty;
        private string m_Name = string.Empty;
        private string m_DisplayName = string.Empty;
        private string m_SearcherIDBySector = string.Empty;
        private string m_DesignerIDBySector = string.Empty;
        private string m_Facts = string.Empty;
        private string m_Remark = string.Empty;
        private string m_Description = string.Empty;
        private string m_DefaultParams = string.Empty;
        private string m_DefaultPartDefineID = string.Empty;
        private string m_DefaultTemplateID = string.Empty;
        private bool m_IsCustom;

        /// <summary>
        /// Created per instance and used only by the catch block in RowToObject. NonSerialized
        /// marks it to be skipped by serializers that honor that attribute.
        /// </summary>
        [NonSerialized]
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        public CDesignerSectorDefineEntity()
        {
        }

        /// <summary>
        /// Sets only brand, designer and name. Chaining to this() runs nothing extra, and all other
        /// fields keep their initial empty values.
        /// </summary>
        public CDesignerSectorDefineEntity(string ABrandID, string ADesignerID, string AName)
            : this()
        {
            m_BrandID = ABrandID;
            m_DesignerID = ADesignerID;
            m_Name = AName;
        }

        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }

        public string DesignerID
        {
            get { return m_DesignerID; }
            set { m_DesignerID = value; }

        }

        public string SectorID
        {
            get { return m_SectorID; }
            set { m_SectorID = value; }
        }

        public string SectorCode
        {
            get { return m_SectorCode; }
            set { m_SectorCode = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        public string SearcherIDBySector
        {
            get { return m_SearcherIDBySector; }
            set { m_SearcherIDBySector = value; }
        }

        public string DesignerIDBySector
        {
            get { return m_DesignerIDBySector; }
            set { m_DesignerIDBySector = value; }
        }

       

        public string Facts
        {
            get { return m_Facts; }
            set { m_Facts = value; }
        }

        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public bool IsCustom
        {
            get { return m_IsCustom; }
            set { m_IsCustom = value; }
        }

        public string DefaultPartDefineID
        {
            get { return m_DefaultPartDefineID; }
            set { m_DefaultPartDefineID = value; }
        }
        public string DefaultTemplateID
        {
            get { return m_DefaultTemplateID; }
            set { m_DefaultTemplateID = value; }
        }
        public string DefaultParams
        {
            get { return m_DefaultParams; }
            set { m_DefaultParams = value; }
        }
        /// <summary>
        /// Reads eleven columns into fields. SectorCode, SearcherIDBySector, DesignerIDBySector and
        /// Description are not read, so they keep whatever values they already had.
        /// </summary>
        public bool RowToObject(DataRow AdrCurr)
        {
            bool retVal = false;
            try
            {
                DataRow drSectorInfo = AdrCurr;

                // A DBNull column becomes an empty string. A column name missing from the row
                // throws ArgumentException, which the catch turns into false.
                m_BrandID = Convert.IsDBNull(drSectorInfo["m_brand_id"]) ? string.Empty : drSectorInfo["m_brand_id"].ToString();
                m_DesignerID = Convert.IsDBNull(drSectorInfo["m_designer_id"]) ? string.Empty : drSectorInfo["m_designer_id"].ToString();
                m_SectorID = Convert.IsDBNull(drSectorInfo["m_sector_id"]) ? string.Empty : drSectorInfo["m_sector_id"].ToString();
                m_Name = Convert.IsDBNull(drSectorInfo["m_name"]) ? string.Empty : drSectorInfo["m_name"].ToString();
                m_DisplayName = Convert.IsDBNull(drSectorInfo["m_display_name"]) ? string.Empty : drSectorInfo["m_display_name"].ToString();
                m_Facts = Convert.IsDBNull(drSectorInfo["m_facts"]) ? string.Empty : drSectorInfo["m_facts"].ToString();
                m_Remark = Convert.IsDBNull(drSectorInfo["m_remark"]) ? string.Empty : drSectorInfo["m_remark"].ToString();
                // DBNull gives false. Otherwise the text must be "True" or "False" in any case. A
                // value such as "1" throws FormatException, and the method returns false with the
                // fields assigned above already overwritten.
                m_IsCustom = !Convert.IsDBNull(drSectorInfo["m_iscustom"]) && bool.Parse(drSectorInfo["m_iscustom"].ToString());

                // These three columns skip the DBNull check. DBNull's ToString is an empty string,
                // though, so the result matches the checked columns.
                m_DefaultPartDefineID = AdrCurr["m_default_partdefine_id"].ToString();
                m_DefaultTemplateID = AdrCurr["m_default_template_id"].ToString();
                m_DefaultParams = AdrCurr["m_default_params"].ToString();

                retVal = true;
            }
            catch (System.Exception ex)
            {
                retVal = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return retVal;
        }
    }
    #endregion
}
