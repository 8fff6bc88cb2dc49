/*
 * Holds one part definition and the list of its property definitions. The definition covers brand,
 * sort, code, ID, name, order, visibility and kind flags, designer and catalog links, picture and
 * remark, the implementing class name, two usage counters and an optional structure table.
 * RowToObject fills the scalar fields from a data row, rebuilds the structure table from a byte
 * column, and seeds the current usage count from the stored one. It leaves the property definition
 * list as it is, which starts empty.
 */
namespace Albelia.PartPlatform.Common.Entity
{
	using System;
	using System.Collections.Generic;
    using quaveTia.Common;
    using System.Data;
    using quaveTia.Common.Data;

    /// <summary>
    /// 提供零件定义实体
    /// </summary>
    public class CPartDefineEntity
    {
        #region 变量定义

        private string m_BrandID = string.Empty;
        private string m_SortID = string.Empty;
        private string m_Code = string.Empty;
        private string m_ID = string.Empty;
        private string m_Name = string.Empty;
        private int m_Order = 0;
        /// <summary>
        /// 排序号
        /// </summary>
        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }
        private bool m_Visible = false;
        private bool m_IsVirtual = false;
        private bool m_IsGraphics = false;
        /// <summary>
        /// Starts as an empty list so callers can add to it at once; the setter accepts any list,
        /// including null, as a replacement.
        /// </summary>
        private List<CPropDefineEntity> m_PropertyDefines = new List<CPropDefineEntity>();
        private string m_PrototypeID = string.Empty;
        /// <summary>
        /// 获取或者设置本零件定义的原型ID
        /// </summary>
        public string PrototypeID
        {
            get { return m_PrototypeID; }
            set { m_PrototypeID = value; }
        }
        private string m_DesignerID = string.Empty;
        private string m_ProductCatalogID = string.Empty;
        private string m_PicPath = string.Empty;
        private string m_Remark = string.Empty;
        /// <summary>
        /// Defaults to Part; RowToObject overwrites it with the row's m_productkind value.
        /// </summary>
        private EProductKind m_ProductKind = EProductKind.Part;
        private bool m_IsBizDetail = false;
        /// <summary>
        /// Null until set, or until RowToObject finds a non-null byte buffer in m_part_struct.
        /// </summary>
        private ExDataTable m_PartStruct = null;
        /// <summary>
        /// 获取或设置构成结构
        /// </summary>
        public ExDataTable PartStruct
        {
            get { return m_PartStruct; }
            set { m_PartStruct = value; }
        }
        /// <summary>
        /// 零件定义对应的产品类型
        /// </summary>
        public EProductKind ProductKind
        {
            get { return m_ProductKind; }
            set { m_ProductKind = value; }
        }
        /// <summary>
        /// 获取或者设置零件定义对应的设计组件ID
        /// </summary>
        public string DesignerID
        {
            get { return m_DesignerID; }
            set { m_DesignerID = value; }
        }
        /// <summary>
        /// 获取或者设置零件定义对应的产品分类
        /// </summary>
        public string ProductCatalogID
        {
            get { return m_ProductCatalogID; }
            set { m_ProductCatalogID = value; }
        }

        /// <summary>
        /// 获取或者设置零件定义所属的品牌
        /// </summary>
        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value;}
        }

        /// <summary>
        /// 获取或者设置零件定义所属分类ID
        /// </summary>
        public string SortID
        {
            get { return m_SortID;}
            set { m_SortID = value;}
        }

        /// <summary>
        /// 获取零件定义的属性定以
        /// </summary>
        public List<CPropDefineEntity> PropertyDefines
        {
            get { return m_PropertyDefines;}
            set { m_PropertyDefines = value;}
        }

        /// <summary>
        /// 获取或者设置零件定义的ID
        /// </summary>
        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// 获取或者设置零件编码
        /// </summary>
        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }

        /// <summary>
        /// 获取或者设置零件名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// 获取或者设置零件是否显示
        /// </summary>
        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }

        /// <summary>
        /// 获取或者设置该零件是否为虚拟零件
        /// </summary>
        public bool IsVirtual
        {
            get { return m_IsVirtual; }
            set { m_IsVirtual = value; }
        }

        /// <summary>
        /// 获取或者设置零件定义是否是图片，默认是非图片
        /// </summary>
        public bool IsGraphics
        {
            get { return m_IsGraphics; }
            set { m_IsGraphics = value; }
        }

        /// <summary>
        /// 获取或者设置零件图片路径
        /// </summary>
        public string PicPath
        {
            get { return m_PicPath;}
            set { m_PicPath = value;}
        }

        /// <summary>
        /// 获取或者设置零件备注标识
        /// </summary>
        public string Remark
        {
            get { return m_Remark;}
            set {m_Remark = value; }
        }

        /// <summary>
        /// 获取或者设置零件为业务细节类零件
        /// </summary>
        public bool IsBizDetail
        {
            get { return m_IsBizDetail; }
            set { m_IsBizDetail = value; }
        }

        /// <summary>
        /// 获取或者设置零件定义类的实现类名称
        /// </summary>
        public string PartClassName
        {
            get { return m_PartClassName; }
            set { m_PartClassName = value; }
        }

        /// <summary>
        /// 设置（获取：当前实体在设计器中使用次数
        /// </summary>
        public long UseFrequency
        {
            get
            {
                return m_UseFrequency;
            }
            set
            {
                m_UseFrequency = value;
            }
        }

        /// <summary>
        /// 获取或者设置当前零件定义在设计中的使用次数
        /// </summary>
        public long CurrUseFrequency
        {
            get
            {
                return m_CurrFrequency;
            }
            set
            {
                m_CurrFrequency = value;
            }
        }
        #endregion

        #region 函数定义

        /// <summary>
        /// 将数据集中指定的一行的数据取出并且转换为当前类的实例
        /// </summary>
        /// <param name="AdrCurr">指定的数据集</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool RowToObject(DataRow AdrCurr)
        {
            bool rResult = false;
            try
            {
                DataRow dr = AdrCurr;
                // Fields are read in this order. If a column is missing or a conversion throws,
                // later fields stay unchanged while earlier ones already hold the row's values,
                // and the method returns false.
                m_Order = ExConvert.ToInt32(dr["m_order"]);
                m_BrandID = dr["m_brand_id"].ToString();
                m_SortID = dr["m_sort_id"].ToString();
                m_Code = dr["m_code"].ToString();
                m_ID = dr["m_partdefine_id"].ToString();
                m_Name = dr["m_name"].ToString();

                m_Visible = ExConvert.ToBoolean(dr["m_visible"]);
                m_PicPath = dr["m_pic_path"].ToString();
                m_Remark = dr["m_remark"].ToString();
                m_DesignerID = dr["m_designer_id"].ToString();
                m_ProductCatalogID = dr["m_catalog_id"].ToString();

                // The short is cast to EProductKind without a range check, so a stored 10 becomes
                // Room and an unknown number is kept as a bare numeric value.
                m_ProductKind = (EProductKind)ExConvert.ToInt16(dr["m_productkind"]);
                m_IsBizDetail = ExConvert.ToBoolean(dr["m_isbizdetail"]);
                // m_is_graphics is optional. When the table lacks that column, IsGraphics keeps
                // whatever value it had (false on a new instance) instead of failing the load.
                if (dr.Table.Columns.Contains("m_is_graphics"))
                    m_IsGraphics = ExConvert.ToBoolean(dr["m_is_graphics"]);
                // By contrast, m_part_classname, m_use_frequency and m_part_struct are required; a
                // table without them makes the load fail.
                m_PartClassName = dr["m_part_classname"].ToString();
                UseFrequency = ExConvert.ToInt64(dr["m_use_frequency"]);
                // Both counters start equal after a load, e.g. a stored 5 gives UseFrequency 5 and
                // CurrUseFrequency 5. Later changes to one do not move the other.
                this.CurrUseFrequency = this.UseFrequency;
                // A null buffer leaves PartStruct as it was. Otherwise ExDataTable.SetData
                // rebuilds the table from the bytes and replaces any earlier one.
                byte[] buffer = ExConvert.ToBytes(dr["m_part_struct"]);
                if (buffer != null)
                {
                    this.m_PartStruct = ExDataTable.SetData(buffer);
                }
                rResult = true;
            }
            catch (Exception ex)
            {
                rResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return rResult;
        }
        /// <summary>
        /// Field position has no effect: initializers run at construction, before RowToObject can
        /// be called, so the helper exists when the catch uses it.
        /// </summary>
        [NonSerialized]
        private quaveTia.Common.ErrorManagerHelper m_ErrorManager = new quaveTia.Common.ErrorManagerHelper(false);
        /// <summary>
        /// Backing store for UseFrequency; RowToObject loads it from m_use_frequency.
        /// </summary>
        private long m_UseFrequency;
        /// <summary>
        /// Backing store for CurrUseFrequency, kept apart from m_UseFrequency so the two can
        /// diverge after a load.
        /// </summary>
        private long m_CurrFrequency;
        private string m_PartClassName = string.Empty;

        #endregion
    }
}
