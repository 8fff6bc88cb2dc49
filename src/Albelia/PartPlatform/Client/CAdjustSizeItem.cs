/*
 * Wraps one size-adjust detail row for a brand. Each property reads or writes a named column of
 * the inherited Row, and numeric columns are converted through ExConvert when read. RowToObject
 * fills the wrapper from another DataRow by sending every column through these same setters. The
 * values therefore end up in Row, and the brand also ends up in m_BrandID.
 */
using quaveTia.Common;
using System;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 调号模式明细应用类
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CAdjustSizeItem: quaveTia.Common.CBaseControllerEx, IAdjustSizeItem, quaveTia.Common.IEAI
    {
        /// <summary>
        /// 记录ID 
        /// </summary>
        public Int64 RID
        {
            get
            {
                // The column is converted through ExConvert rather than cast, so the stored value
                // does not have to be boxed as an Int64 already.
                return ExConvert.ToInt64(Row["m_rid"]);
            }
            set
            {
                Row["m_rid"] = value;
            }
        }

        /// <summary>
        /// 厂牌
        /// </summary>
        public String BrandID
        {
            get
            {
                // The raw column value is passed through ToString, so a DBNull value comes back as
                // String.Empty rather than null.
                return Row["m_brand_id"].ToString();
            }
            set
            {
                // The brand is written to the inherited m_BrandID field as well as to the row
                // column, so setting it through this property keeps the two in step.
                this.m_BrandID = value;
                Row["m_brand_id"] = value;
            }
        }

        /// <summary>
        /// 调号模式主表记录ID 
        /// </summary>
        public Int64 AdjustModeID
        {
            get
            {
                return ExConvert.ToInt64(Row["m_adjustmode_id"]);
            }
            set
            {
                Row["m_adjustmode_id"] = value;
            }
        }

        /// <summary>
        /// 尺码说明 
        /// </summary>
        public String SizeSpec
        {
            get
            {
                return Row["m_size_spec"].ToString();
            }
            set
            {
                Row["m_size_spec"] = value;
            }
        }

        /// <summary>
        /// 尺码序号 
        /// </summary>
        public Int32 SizeSn
        {
            get
            {
                return ExConvert.ToInt32(Row["m_size_sn"]);
            }
            set
            {
                Row["m_size_sn"] = value;
            }
        }

        /// <summary>
        /// 尺码值 
        /// </summary>
        public Double SizeValue
        {
            get
            {
                return ExConvert.ToDouble(Row["m_size_value"]);
            }
            set
            {
                Row["m_size_value"] = value;
            }
        }

        /// <summary>
        /// 构建CAdjustSizeItem类的一个新实例。
        /// </summary>
        public CAdjustSizeItem()
        {
        }

        /// <summary>
        /// 构建CAdjustSizeItem类的一个新实例。
        /// </summary>
        /// <param name="ASysConfigRole">系统配置角色对象。</param>
        public CAdjustSizeItem(quaveTia.Common.ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
        }

        /// <summary>
        /// 基行数据记录项转变成类对象
        /// </summary>
        /// <param name="AdrCurr">数据行</param>
        public override void RowToObject(System.Data.DataRow AdrCurr)
        {
            // Each value goes through the matching property setter instead of being copied
            // straight into Row, so the BrandID setter also refreshes m_BrandID. The source row
            // must carry all six columns named here.
            this.RID = ExConvert.ToInt64(AdrCurr["m_rid"]);
            this.BrandID = AdrCurr["m_brand_id"].ToString();
            this.AdjustModeID = ExConvert.ToInt64(AdrCurr["m_adjustmode_id"]);
            this.SizeSpec = AdrCurr["m_size_spec"].ToString();
            this.SizeSn = ExConvert.ToInt32(AdrCurr["m_size_sn"]);
            this.SizeValue = ExConvert.ToDouble(AdrCurr["m_size_value"]);
        }
    }
}
