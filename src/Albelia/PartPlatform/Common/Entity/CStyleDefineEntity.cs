/*
 * Holds one style definition: brand, catalog, style and designer IDs, code and name, preview and
 * flash file paths, width and height limits, a data payload, a rule ID and a display order.
 * RowToObject fills everything except the rule ID from a database row. String columns map DBNull
 * to an empty string and size columns map it to 0. The binary m_data column is turned into text
 * through StringHelper. Unlike most of the other entity classes, this one is not marked
 * serializable.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    public class CStyleDefineEntity
    {

        public string BrandID
        {
            get { return this.m_BrandID; }
            set { this.m_BrandID = value; }
        }
        public string CatalogID
        {
            get { return this.m_CatalogID; }
            set { this.m_CatalogID = value; }
        }
        public string StyleID
        {
            get { return this.m_StyleID; }
            set { this.m_StyleID = value; }
        }
        public string DesignerID
        {
            get { return this.m_DesignerID; }
            set { this.m_DesignerID = value; }
        }
        public string Code
        {
            get { return this.m_Code; }
            set { this.m_Code = value; }
        }
        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
        public string PreviewFilePath
        {
            get { return this.m_PreviewFilePath; }
            set { this.m_PreviewFilePath = value; }
        }
        public string FlashFilePath
        {
            get { return this.m_FlashFilePath; }
            set { this.m_FlashFilePath = value; }
        }
        /// <summary>
        /// The width and height limits default to 0, which is also what a DBNull column yields in
        /// RowToObject.
        /// </summary>
        public int MinWidth
        {
            get { return this.m_MinWidth; }
            set { this.m_MinWidth = value; }
        }
        public int MaxWidth
        {
            get { return this.m_MaxWidth; }
            set { this.m_MaxWidth = value; }
        }
        public int MinHeight
        {
            get { return this.m_MinHeight; }
            set { this.m_MinHeight = value; }
        }
        public int MaxHeight
        {
            get { return this.m_MaxHeight; }
            set { this.m_MaxHeight = value; }
        }
        public string Data
        {
            get { return this.m_Data; }
            set { this.m_Data = value; }
        }
        /// <summary>
        /// RuleID is never read from a row; it keeps 0 until it is set.
        /// </summary>
        public long RuleID
        {
            get { return m_RuleID; }
            set { m_RuleID = value; }
        }
        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        #region private 字段

        private string m_BrandID = string.Empty;
        private string m_CatalogID = string.Empty;
        private string m_DesignerID = string.Empty;
        private string m_StyleID = string.Empty;
        private string m_Code = string.Empty;
        private string m_Name = string.Empty;
        private string m_PreviewFilePath = string.Empty;
        private string m_FlashFilePath = string.Empty;
        private int m_MinWidth = 0;
        private int m_MaxWidth = 0;
        private int m_MinHeight = 0;
        private int m_MaxHeight = 0;
        private string m_Data = string.Empty;
        private long m_RuleID = 0;
        private int m_Order = 0;

        /// <summary>
        /// Receives the message of any exception raised while a row is copied in RowToObject.
        /// </summary>
        [NonSerialized]
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        #endregion


        #region 构造、初始化
        public CStyleDefineEntity()
        {

        }

        /// <summary>
        /// Presets only the brand; a later RowToObject call replaces it with the row's m_brand_id
        /// value.
        /// </summary>
        public CStyleDefineEntity(string ABrandID)
        {
            this.m_BrandID = ABrandID;
        }


        #endregion


        /// <summary>
        /// Columns are read in a fixed order. The first failing column ends the copy with false,
        /// leaving earlier fields updated and later ones unchanged.
        /// </summary>
        public bool RowToObject(System.Data.DataRow p_drCurr)
        {
            bool result = false;
            try
            {
                this.m_Code = Convert.IsDBNull(p_drCurr["m_code"]) ? string.Empty : p_drCurr["m_code"].ToString();
                // A DBNull value in m_data fails this cast with InvalidCastException, which ends
                // the copy after only the code has been updated.
                byte[] byteData = (byte[])p_drCurr["m_data"];
                this.m_Data = quaveTia.Common.StringHelper.ToString(byteData);
                this.m_BrandID = Convert.IsDBNull(p_drCurr["m_brand_id"]) ? string.Empty : p_drCurr["m_brand_id"].ToString();
                this.m_CatalogID = Convert.IsDBNull(p_drCurr["m_catalog_id"]) ? string.Empty : p_drCurr["m_catalog_id"].ToString();
                this.m_DesignerID = Convert.IsDBNull(p_drCurr["m_designer_id"]) ? string.Empty : p_drCurr["m_designer_id"].ToString();
                this.m_FlashFilePath = Convert.IsDBNull(p_drCurr["m_flashfile"]) ? string.Empty : p_drCurr["m_flashfile"].ToString();
                // Sizes are parsed from their text form: an integer value 1200 gives 1200, while
                // text that is not an integer, such as "12.5", throws FormatException.
                this.m_MinHeight = Convert.IsDBNull(p_drCurr["m_minheight"]) ? 0 : int.Parse(p_drCurr["m_minheight"].ToString());
                this.m_MaxHeight = Convert.IsDBNull(p_drCurr["m_maxheight"]) ? 0 : int.Parse(p_drCurr["m_maxheight"].ToString());
                this.m_MinWidth = Convert.IsDBNull(p_drCurr["m_minwidth"]) ? 0 : int.Parse(p_drCurr["m_minwidth"].ToString());
                this.m_MaxWidth = Convert.IsDBNull(p_drCurr["m_maxwidth"]) ? 0 : int.Parse(p_drCurr["m_maxwidth"].ToString());
                this.m_Name = Convert.IsDBNull(p_drCurr["m_name"]) ? string.Empty : p_drCurr["m_name"].ToString();
                this.m_PreviewFilePath = Convert.IsDBNull(p_drCurr["m_previewfile"]) ? string.Empty : p_drCurr["m_previewfile"].ToString();
                this.m_StyleID = Convert.IsDBNull(p_drCurr["m_style_id"]) ? string.Empty : p_drCurr["m_style_id"].ToString();
                // Unlike the size columns, Order is converted by ExConvert.ToInt32 with no DBNull
                // test here, and it is assigned through the property.
                this.Order = ExConvert.ToInt32(p_drCurr["m_order"]);
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                this.m_ErrorManager.RaiseException(ex.Message);
            }

            return result;
        }



    }
}
