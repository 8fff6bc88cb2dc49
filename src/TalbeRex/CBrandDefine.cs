/*
 * Exposes one brand record as typed properties over the row held by the base controller, so every
 * getter reads that row and every setter writes to it directly, with nothing cached here. Numeric
 * and flag columns go through ExConvert when read, while the string properties call ToString on
 * the cell value.
 */
using quaveTia.Common;

namespace TalbeRex
{
    public class CBrandDefine : CBaseControllerEx
    {
        public long RID
        {
            get { return ExConvert.ToInt64(base.Row["m_rid"]); }
            set { base.Row["m_rid"] = value; }
        }

        public long SN
        {
            get { return ExConvert.ToInt64(base.Row["m_sn"]); }
            set { base.Row["m_sn"] = value; }
        }

        public string BrandID
        {
            get { return base.Row["m_brand_id"].ToString(); }
            set { base.Row["m_brand_id"] = value; }
        }

        public virtual int Order
        {
            get { return ExConvert.ToInt32(base.Row["m_order"]); }
            set { base.Row["m_order"] = value; }
        }

        /// <summary>
        /// Name_CN maps to the m_brand_name column, while Nname_EN maps to m_name_en.
        /// </summary>
        public virtual string Name_CN
        {
            get { return base.Row["m_brand_name"].ToString(); }
            set { base.Row["m_brand_name"] = value; }
        }

        public virtual string Nname_EN
        {
            get { return base.Row["m_name_en"].ToString(); }
            set { base.Row["m_name_en"] = value; }
        }

        public virtual string BrandProductType
        {
            get { return base.Row["m_brand_product_type"].ToString(); }
            set { base.Row["m_brand_product_type"] = value; }
        }

        public virtual bool IsBeforehandLoad
        {
            get { return ExConvert.ToBoolean(base.Row["m_is_beforehandload"]); }
            set { base.Row["m_is_beforehandload"] = value; }
        }

        public virtual bool IsDisplay
        {
            get { return ExConvert.ToBoolean(base.Row["m_is_display"]); }
            set { base.Row["m_is_display"] = value; }
        }

        public CBrandDefine()
            : base()
        {
        }

        /// <summary>
        /// Passes the system configuration role on to the base controller; the parameterless
        /// constructor leaves it to the base default.
        /// </summary>
        public CBrandDefine(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
        }
    }
}
