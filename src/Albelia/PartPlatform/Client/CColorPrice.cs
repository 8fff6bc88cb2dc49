/*
 * Represents one colour price as a view over the item's DataRow, where each property reads or
 * writes one column. ID maps to m_materialcolor_id and RID to m_id, and RowToObject fills the item
 * from another row through those setters.
 */
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CColorPrice : CBaseControllerEx, IColorPrice
    {
        #region IColorPrice 成员

        /// <summary>
        /// RID
        /// </summary>
        public long RID
        {
            // The id is read as a long through ExConvert.ToInt64, and the column here is m_id, not
            // m_rid.
            get { return ExConvert.ToInt64(Row["m_id"]); }
            set { Row["m_id"] = value; }
        }

        /// <summary>
        /// 品牌ID
        /// </summary>
        public string BrandID
        {
            // String getters call ToString on the cell, so a DBNull value reads as an empty
            // string.
            get { return Row["m_brand_id"].ToString(); }
            set { Row["m_brand_id"] = value; }
        }

        /// <summary>
        /// 分类ID
        /// </summary>
        public string SortID
        {
            get { return Row["m_sort_id"].ToString(); }
            set { Row["m_sort_id"] = value; }
        }

        /// <summary>
        /// ID
        /// </summary>
        public override string ID
        {
            get { return Row["m_materialcolor_id"].ToString(); }
            set { Row["m_materialcolor_id"] = value; }
        }

        /// <summary>
        /// 简码
        /// </summary>
        public string Code
        {
            get { return Row["m_code"].ToString(); }
            set { Row["m_code"] = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return Row["m_name"].ToString(); }
            set { Row["m_name"] = value; }
        }

        /// <summary>
        /// 系数级别
        /// </summary>
        public int PriceGrade
        {
            // The value is read through a 16-bit conversion and widened to int.
            get { return ExConvert.ToInt16(Row["m_pricegrade"]); }
            set { Row["m_pricegrade"] = value; }
        }

        /// <summary>
        /// 预览材质
        /// </summary>
        public string PreviewBitmap
        {
            get { return Row["m_previewbitmap"].ToString(); }
            set { Row["m_previewbitmap"] = value; }
        }

        /// <summary>
        /// 3D材质
        /// </summary>
        public string TextureBitmap
        {
            get { return Row["m_texturebitmap"].ToString(); }
            set { Row["m_texturebitmap"] = value; }
        }

        #endregion

        public CColorPrice()
        {
            
        }

        public CColorPrice(ISysConfigRole ASysConfigRole,string ABrandID)
            :base(ASysConfigRole)
        {
            // m_BrandID is the controller's own field and is separate from the m_brand_id column
            // that BrandID reads.
            m_BrandID = ABrandID;
        }

        /// <summary>
        /// 内存复制接口
        /// </summary>
        public void RowToObject(DataRow ARow)
        {
            // Copies the source row field by field through the setters, so the item's Row must
            // already exist; DBNull strings arrive as empty strings and the ids and grade pass
            // through ExConvert.
            RID = ExConvert.ToInt64(ARow["m_id"]);
            BrandID = ARow["m_brand_id"].ToString();
            SortID = ARow["m_sort_id"].ToString();
            ID = ARow["m_materialcolor_id"].ToString();
            Code = ARow["m_code"].ToString();
            Name = ARow["m_name"].ToString();
            PriceGrade = ExConvert.ToInt16(ARow["m_pricegrade"]);
            PreviewBitmap = ARow["m_previewbitmap"].ToString();
            TextureBitmap = ARow["m_texturebitmap"].ToString();
        }
    }
}
