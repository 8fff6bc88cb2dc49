/*
 * Nested static classes group the column names that local pricing reads and writes, one class for
 * each table or packed table. PartField, MaterialColortableField and AdjustSizeField alias the
 * shared field-definition classes, so a rename there carries through after a rebuild.
 * PartPropertyField and PartSizePriceField hold their own literals instead. Callers qualify each
 * name by its nested class, so the same member name, such as brand_id or price, can appear in
 * several classes.
 */
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 本地计价所读写的表字段名（列名同 002 的字段定义）
    /// </summary>
    public static class CSchema
    {
        /// <summary>
        /// 部件行（T_Part）
        /// </summary>
        public static class PartField
        {
            /// <summary>
            /// Each value comes from PartFieldDefine, so this class and that definition cannot
            /// drift apart.
            /// </summary>
            public const string brand_id = PartFieldDefine.BrandID;
            public const string price = PartFieldDefine.Price;
            public const string money = PartFieldDefine.Money;
            public const string properties = PartFieldDefine.Properties;
            public const string process_mode = PartFieldDefine.ProcessMode;
            public const string hasownprice = PartFieldDefine.HasOwnPrice;
            public const string cai_price = PartFieldDefine.CaiPrice;
            public const string acreage = PartFieldDefine.Acreage;
            public const string priceunit = PartFieldDefine.PriceUnit;
        }

        /// <summary>
        /// 部件属性表（m_properties 中打包的属性表，见 CPartCommonHelper.CreatePatrPropertySchemaV1）
        /// </summary>
        public static class PartPropertyField
        {
            /// <summary>
            /// These are literals rather than aliases, so they must be kept equal by hand to the
            /// packed property table's schema.
            /// </summary>
            public const string Name = "m_name";
            public const string Type = "m_type";
            public const string StringValue = "m_string_value";
        }

        /// <summary>
        /// 材质颜色价格档别
        /// </summary>
        public static class MaterialColortableField
        {
            /// <summary>
            /// Reached as MaterialColortableField.brand_id, which keeps it apart from
            /// PartField.brand_id even though the two members share a name.
            /// </summary>
            public const string brand_id = MaterialColorFieldDefine.BrandID;
            public const string Code = MaterialColorFieldDefine.Code;
            public const string pricegrade = MaterialColorFieldDefine.PriceGrade;
        }

        /// <summary>
        /// 尺寸调整明细
        /// </summary>
        public static class AdjustSizeField
        {
            /// <summary>
            /// Both constants alias PartAdjustSizeFieldDefine.
            /// </summary>
            public const string size_spec = PartAdjustSizeFieldDefine.SizeSpec;
            public const string size_value = PartAdjustSizeFieldDefine.SizeValue;
        }

        /// <summary>
        /// 标准尺寸价格与颜色价格清单（CPriceParamsEntity.SizePriceList / ColorPriceList）
        /// </summary>
        public static class PartSizePriceField
        {
            /// <summary>
            /// These are literals, so a rename in the shared field definitions does not reach them.
            /// </summary>
            public const string d1 = "m_d1";
            public const string d2 = "m_d2";
            public const string d3 = "m_d3";
            public const string color_code = "m_color_code";
            public const string price = "m_price";
        }
    }
}
