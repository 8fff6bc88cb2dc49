/*
 * Holds one board colour record: IDs, code and name, texture and preview image names, colour file,
 * an RGB integer, and a standard parameter name with three numbered parameter slots. RowToObject
 * fills every field from a data row by column name. SetMatParam and GetMatParam give index-based
 * access to the three slots, so the same values are reachable either as MatParams1 to MatParams3
 * or as indices 0 to 2.
 */
namespace Albelia.PartPlatform.Common.Entity
{
	using System;
    using quaveTia.Common;
    using System.Data;

    /// <summary>
    /// 板材颜色实体类，存放板材颜色信息
    /// </summary>
    public class CMaterialColorEntity
	{
        private string m_ID = string.Empty;
        private string m_BrandID = string.Empty;
        private string m_SortID = string.Empty;
        private string m_Code = string.Empty;
        private string m_Name = string.Empty;
        private string m_TextureBitmap = string.Empty;
        private string m_PreviewBitmap = string.Empty;
        private string m_ColorFile = string.Empty;
        /// <summary>
        /// Stored as one int, read through ExConvert.ToInt32 on load, and 0 until set.
        /// </summary>
        private int m_ColorRGB = 0;
        private string m_StdMatParamsName = string.Empty;
        private string m_MatParams1 = string.Empty;
        private string m_MatParams2 = string.Empty;
        private string m_MatParams3 = string.Empty;
        [NonSerialized]
        private quaveTia.Common.ErrorManagerHelper m_ErrorManager = new quaveTia.Common.ErrorManagerHelper(false);

        #region public 属性

        /// <summary>
        /// 获取或者设置颜色对应的ID.
        /// </summary>
        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// 获取或者设置颜色ID所属的品牌ID
        /// </summary>
        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }

        /// <summary>
        /// 获取或者设置材料颜色ID所属的排序ID
        /// </summary>
        public string SortID
        {
            get { return m_SortID; }
            set { m_SortID = value; }
        }

        /// <summary>
        /// 获取或者设置材料颜色的编码
        /// </summary>
        public string Code
        {
            get 
            {
                // Replaces a stored null with an empty string on read, so callers never get null
                // here even after Code was set to null. The field itself is updated, not just the
                // returned value.
                if (m_Code == null)
                    m_Code = string.Empty;
                return m_Code; 
            }
            set { m_Code = value; }
        }

        /// <summary>
        /// 获取或者设置材料颜色的名字
        /// </summary>
        public string Name
        {
            get 
            {
                // Same null-to-empty rule as Code; the other string properties here do return null
                // if they were set to null.
                if (m_Name == null)
                    m_Name = string.Empty;
                return m_Name; 
            }
            set { m_Name = value; }
        }

        /// <summary>
        /// 获取或者设置材料颜色的贴图图片的名称
        /// </summary>
        public string TextureBitmap
        {
            get { return m_TextureBitmap; }
            set { m_TextureBitmap = value;}
        }

        /// <summary>
        /// 获取或者设置贴图的路径
        /// </summary>
        public string PreviewBitmap
        {
            get { return m_PreviewBitmap;}
            set { m_PreviewBitmap = value;}
        }

        /// <summary>
        /// 获取或者设置颜色定义文件
        /// </summary>
        public string ColorFile
        {
            get { return m_ColorFile; }
            set { m_ColorFile = value; }
        }

        /// <summary>
        /// 获取或者设置材料颜色的RGB值
        /// </summary>
        public int ColorRGB
        {
            get { return m_ColorRGB; }
            set { m_ColorRGB = value; }
        }

        /// <summary>
        /// 获取或者设置材料的参数描述
        /// </summary>
        public string StdMatParamsName
        {
            get { return m_StdMatParamsName; }
            set { m_StdMatParamsName = value;}
        }

        /// <summary>
        /// 获取或者设置材料的参数1
        /// </summary>
        public string MatParams1
        {
            get { return m_MatParams1; }
            set { m_MatParams1 = value; }
        }

        /// <summary>
        /// 获取或者设置材料的参数2
        /// </summary>
        public string MatParams2
        {
            get { return m_MatParams2; }
            set { m_MatParams2 = value; }
        }

        /// <summary>
        /// 获取或者设置材料的参数3
        /// </summary>
        public string MatParams3
        {
            get { return m_MatParams3; }
            set { m_MatParams3 = value; }
        }
        #endregion

        #region public 方法

        /// <summary>
        /// 用于设置材料的参数
        /// </summary>
        /// <param name="AIndex">材料颜色的参数代码</param>
        /// <param name="AValue">设置的参数值</param>
        public void SetMatParam(int AIndex, string AValue)
        {
            // Indices 0, 1 and 2 map to MatParams1, MatParams2 and MatParams3; e.g. SetMatParam(1,
            // "x") changes MatParams2 only.
            if (AIndex==0)
            {
                m_MatParams1 = AValue;
            }
            else if (AIndex==1)
            {
                m_MatParams2 = AValue;
            }
            else if (AIndex==2)
            {
                m_MatParams3 = AValue;
            }
            else
            {
                // Any other index, negatives included, throws a plain Exception whose message goes
                // through CCommonOperation.LanguageConvert, and nothing is assigned.
                throw new Exception(CCommonOperation.LanguageConvert("参数索引错误！"));
            }
        }

        /// <summary>
        /// 用于获取材料的参数
        /// </summary>
        /// <param name="AIndex">材料颜色的参数代码</param>
        /// <returns>返回材料的参数</returns>
        public string GetMatParam(int AIndex)
        {
            // Uses the same 0 to 2 mapping as SetMatParam, so a value set at an index reads back
            // at that index. An out-of-range index throws instead of returning this empty initial
            // value.
            string rValue = string.Empty;
            if (AIndex == 0)
            {
                rValue = m_MatParams1;
            }
            else if (AIndex == 1)
            {
                rValue = m_MatParams2;
            }
            else if (AIndex == 2)
            {
                rValue = m_MatParams3;
            }
            else
            {
                throw new Exception(CCommonOperation.LanguageConvert("参数索引错误！"));
            }
            return rValue;
        }

        /// <summary>
        /// 将数据集中指定的一行的数据取出并且转换为当前类的实例
        /// </summary>
        /// <param name="ARow">指定的数据集</param>
        /// <returns>成功返回true，否则返回false</returns>

        public bool RowToObject(DataRow ARow)
        {
            // Returns false on any exception from a missing column or a failed conversion. Fields
            // read before the failing column keep their new values.
            bool rResult = false;
            try
            {
                m_BrandID = ARow["m_brand_id"].ToString();
                // The ID comes from the m_materialcolor_id column, not from a column named after
                // the property.
                m_ID = ARow["m_materialcolor_id"].ToString();
                m_SortID = ARow["m_sort_id"].ToString();
                // ToString on a DBNull column yields an empty string, so Code and Name load as
                // empty, not null, when their columns are null.
                m_Code = ARow["m_code"].ToString();
                m_Name = ARow["m_name"].ToString();
                m_TextureBitmap = ARow["m_texturebitmap"].ToString();
                m_PreviewBitmap = ARow["m_previewbitmap"].ToString();
                m_ColorFile = ARow["m_colorfile"].ToString();
                m_ColorRGB = ExConvert.ToInt32(ARow["m_color_rgb"]);
                m_StdMatParamsName = ARow["m_stdmatparamsname"].ToString();
                m_MatParams1 = ARow["m_matparams1"].ToString();
                m_MatParams2 = ARow["m_matparams2"].ToString();
                m_MatParams3 = ARow["m_matparams3"].ToString();
                rResult = true;
            }
            catch (Exception ex)
            {
                rResult = false;
                // Only the message text reaches the error manager.
                m_ErrorManager.RaiseException(ex.Message);
            }
            return rResult;
        }
        #endregion
    }
}
