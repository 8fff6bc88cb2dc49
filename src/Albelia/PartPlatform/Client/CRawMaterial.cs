/*
 * A single raw material record whose properties read and write named columns of the Row held by
 * CBaseControllerEx. RowToObject copies each column from a source DataRow through these setters,
 * so the BrandID setter also updates m_BrandID.
 */
using System.Data;
using System.Runtime.InteropServices;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 原材料类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CRawMaterial : CBaseControllerEx, IRawMaterial
    {
        #region 公有属性
        
        /// <summary>
        /// 记录当前号,绝对号
        /// </summary>
        public long RID
        {
            // ExConvert.ToInt64 turns the stored column value into a long.
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        /// <summary>
        /// 品牌ID，用于控制品牌依赖
        /// </summary>
        public string BrandID
        {
            // If the column holds DBNull, ToString gives an empty string, not null; the other
            // string properties behave the same way.
            get { return Row["m_brand_id"].ToString(); }
            set
            {
                // Keeps the m_BrandID field in step with the row column.
                m_BrandID = value;
                Row["m_brand_id"] = value;
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public override string ID
        {
            get { return Row["m_rawmaterial_id"].ToString(); }
            set { Row["m_rawmaterial_id"] = value; }
        }

        /// <summary>
        /// 编码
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
        /// 种类
        /// </summary>
        public ERawMaterialKind Kind
        {
            // The stored number is cast to the enum without a range check, so a number with no
            // named member comes back as an unnamed ERawMaterialKind value.
            get { return (ERawMaterialKind)ExConvert.ToInt32(Row["m_rawmaterial_kind"]); }
            set { Row["m_rawmaterial_kind"] = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return Row["m_remark"].ToString(); }
            set { Row["m_remark"] = value; }
        }


        /// <summary>
        /// Leaves m_BrandID unset.
        /// </summary>
        public CRawMaterial()
        {
        }
        /// <summary>
        /// Sets m_BrandID but not the row's m_brand_id column; that column is filled only by the
        /// BrandID setter or RowToObject.
        /// </summary>
        public CRawMaterial(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole)
        {
            m_BrandID = ABrandID;
        }
        /// <summary>
        /// ARow must contain all seven columns, because the DataRow indexer throws
        /// ArgumentException for a missing column name. The brand ID taken from ARow replaces the
        /// one given to the constructor.
        /// </summary>
        public void RowToObject(DataRow ARow)
        {
            RID = ExConvert.ToInt64(ARow["m_rid"]);
            ID = ARow["m_rawmaterial_id"].ToString();
            BrandID = ARow["m_brand_id"].ToString();
            Code = ARow["m_code"].ToString();
            Name = ARow["m_name"].ToString();
            Kind = (ERawMaterialKind)ExConvert.ToInt32(ARow["m_rawmaterial_kind"]);
            Remark = ARow["m_remark"].ToString();
        }
        #endregion 公有方法
    }
}
