/*
 * Wraps one part-property record stored in a DataRow as typed properties. Each property reads or
 * writes a named m_ column of the inherited Row and parses the stored text on read. RowToObject
 * copies a source row into that Row field by field. When the source row is new, it asks the owning
 * CBizPartPropManager for a fresh SN, and it substitutes defaults for null type, bool and number
 * columns.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;

namespace Albelia.BizPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CBizPartProperty : BaseBizController, IBizPartProperty
    {
        #region Owner
        /// <summary>
        /// Owner must be a CBizPartPropManager, or this cast throws InvalidCastException;
        /// RowToObject reaches it whenever it needs a new SN.
        /// </summary>
        private CBizPartPropManager BizPartPropManager
        {
            get { return (CBizPartPropManager)this.Owner; }
        }
        #endregion

        #region IBizPartProperty 成员

        public long RID
        {
            // Getters convert the column with ToString and then Parse, so a DBNull value becomes
            // an empty string and makes Int64.Parse throw FormatException; SN, BoolValue and
            // NumValue behave the same way.
            get { return Int64.Parse(this.Row["m_rid"].ToString()); }
            set { this.Row["m_rid"] = value; }
        }

        public long SN
        {
            get { return Int64.Parse(this.Row["m_sn"].ToString()); }
            set { this.Row["m_sn"] = value; }
        }

        public string BrandID
        {
            get { return this.Row["m_brand_id"].ToString(); }
            set { this.Row["m_brand_id"] = value; }
        }

        public string PartID
        {
            get { return this.Row["m_part_id"].ToString(); }
            set { this.Row["m_part_id"] = value; }
        }

        public string PartPropID
        {
            get { return this.Row["m_partprop_id"].ToString(); }
            set { this.Row["m_partprop_id"] = value; }
        }

        public string Name
        {
            get { return this.Row["m_name"].ToString(); }
            set { this.Row["m_name"] = value; }
        }

        public PartPropertyType ValueType
        {
            // The stored value is read back as a byte and cast, so m_type must hold a number from
            // 0 to 255; a null column is mapped to Unknow only in RowToObject, not here.
            get { return (PartPropertyType)Byte.Parse(this.Row["m_type"].ToString()); }
            set { this.Row["m_type"] = value; }
        }

        public string StringValue
        {
            get { return this.Row["m_string_value"].ToString(); }
            set { this.Row["m_string_value"] = value; }
        }

        public bool BoolValue
        {
            get { return Boolean.Parse(this.Row["m_bool_value"].ToString()); }
            set { this.Row["m_bool_value"] = value; }
        }

        public double NumValue
        {
            get { return Double.Parse(this.Row["m_number_value"].ToString()); }
            set { this.Row["m_number_value"] = value; }
        }

        public string RefValue
        {
            get { return this.Row["m_reference_value"].ToString(); }
            set { this.Row["m_reference_value"] = value; }
        }

        public bool IsReadOnlyForUser
        {
            get
            {
                return Boolean.Parse(this.Row["m_IsReadOnlyForUser"].ToString());
            }
            set { this.Row["m_IsReadOnlyForUser"] = value; }
        }

        #endregion

        #region Construction
        public CBizPartProperty()
            :base()
        {

        }

        public CBizPartProperty(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {

        }

        #endregion

        /// <summary>
        /// SN is set first. For an Added or Detached source row, any m_sn it carries is ignored and
        /// a new value comes from the manager's GetNewID; otherwise it is copied. RID and SN are
        /// parsed without a null check, so a DBNull there throws FormatException.
        /// </summary>
        public override void RowToObject(DataRow AdrCurr)
        {
            //新增加的，需要产生新的SN.
            if (AdrCurr.RowState == DataRowState.Added || AdrCurr.RowState == DataRowState.Detached)
                this.SN = BizPartPropManager.GetNewID("m_sn");
            else
                this.SN = Int64.Parse(AdrCurr["m_sn"].ToString());

            this.RID = Int64.Parse(AdrCurr["m_rid"].ToString());
            this.BrandID = AdrCurr["m_brand_id"].ToString();
            this.PartID = AdrCurr["m_part_id"].ToString();
            this.PartPropID = AdrCurr["m_partprop_id"].ToString();
            this.Name = AdrCurr["m_name"].ToString();
            // A null m_type becomes PartPropertyType.Unknow; a stored "3" is parsed to byte 3 and
            // then cast to the enum.
            this.ValueType = (Convert.IsDBNull(AdrCurr["m_type"])) ? PartPropertyType.Unknow : (PartPropertyType)Byte.Parse(AdrCurr["m_type"].ToString());
            this.StringValue = AdrCurr["m_string_value"].ToString();

            // Null bool and number columns default to false and 0, while null string columns
            // arrive as empty strings through ToString.
            this.BoolValue = (Convert.IsDBNull(AdrCurr["m_bool_value"])) ? false : Boolean.Parse(AdrCurr["m_bool_value"].ToString());
            this.NumValue = (Convert.IsDBNull(AdrCurr["m_number_value"])) ? 0 : Double.Parse(AdrCurr["m_number_value"].ToString());
            this.RefValue = AdrCurr["m_reference_value"].ToString();

        }
    }
}
