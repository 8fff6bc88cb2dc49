/*
 * Builds an empty table schema for partition records: brand, part definition, parent part, part
 * id, name, design data, an editor-created flag, an integer product kind and a binary properties
 * column. No rows, keys or constraints are added, so callers fill and validate the rows
 * themselves.
 */
using quaveTia.Common;
using quaveTia.Common.Data;


namespace Albelia.PartPlatform.Common
{
	public class CPartPlatformCommonOp
	{
		/// <summary>
        /// 创建分区临时表结构
		/// </summary>
        public static ExDataTable CreatePartitionDataSchema()
		{
			ExDataTable vResultTable = new ExDataTable();
			vResultTable.Columns.Add("m_brand_id", typeof(string));
			vResultTable.Columns.Add("m_partdefine_id", typeof(string));
            vResultTable.Columns.Add("m_parent_part_id", typeof(string));
            vResultTable.Columns.Add("m_part_id", typeof(string));
			vResultTable.Columns.Add("m_name", typeof(string));
            vResultTable.Columns.Add("m_design_data", typeof(string));
            vResultTable.Columns.Add("m_IsCreatedByEditor", typeof(bool));
            vResultTable.Columns.Add("m_productkind", typeof(int));
            vResultTable.Columns.Add("m_properties", typeof(byte[]));
            

			return vResultTable;
		}
	}
}
