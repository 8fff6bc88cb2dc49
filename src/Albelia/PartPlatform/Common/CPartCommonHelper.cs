/*
 * Turns a part's property list into a three-column data table of name, type code and value text,
 * with one row per property. ConvertPartPropToDataRow builds the empty table through
 * CreatePatrPropertySchemaV1 and then fills it, so both methods must agree on the column names.
 */
using System;
using System.Data;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common.Data;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common
{
    public class CPartCommonHelper
    {
        public static void CreatePatrPropertySchemaV1(out ExDataTable AdtbPartProperty)
        {
            AdtbPartProperty = new ExDataTable();
            AdtbPartProperty.Columns.Add("m_name", typeof(string));
            AdtbPartProperty.Columns.Add("m_type", typeof(int));
            AdtbPartProperty.Columns.Add("m_string_value", typeof(string));
        }

        public static void ConvertPartPropToDataRow(IPartPropertyList AProperties, out ExDataTable AdtbPartProp)
        {
            CreatePatrPropertySchemaV1(out AdtbPartProp);
            for (int i = 0; i < AProperties.Count; i++)
            {
                try
                {
                    IPartProperty LPartProp = AProperties.Items(i);
                    string LName = LPartProp.Name;
                    string LValue = string.Empty;
                    DataRow LDataRow = AdtbPartProp.NewRow();
                    // The row joins the table before its fields are set. If reading a property
                    // throws, the empty catch keeps a row holding only the fields set so far, and
                    // the loop moves on to the next property.
                    AdtbPartProp.Rows.Add(LDataRow);
                    // DataTable column lookup falls back to a case-insensitive match when only one
                    // column fits, so this writes the m_name column.
                    LDataRow["m_Name"] = LName;
                    // A reference property stores the name of the property it points to as its
                    // value text, not a value of its own.
                    if (LPartProp is CReferenceProperty)
                    {
                        LDataRow["m_type"] = (int)PartPropertyType.Reference;//应该填写　Reference 了
                        LValue = ((CReferenceProperty)LPartProp).ReferenceName;
                    }
                    else
                    {
                        LDataRow["m_type"] = LPartProp.ValueType;
                        LValue = LPartProp.StringValue;
                    }
                    LDataRow["m_string_value"] = LValue;
                }
                catch
                { 
                }
            }
            // Marks every row as unchanged, so the finished table reports no pending additions to
            // a later change check.
            AdtbPartProp.AcceptChanges();
        }
    }
}
