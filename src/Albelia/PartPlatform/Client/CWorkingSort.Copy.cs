/*
 * Represents one working-sort record whose properties map directly to columns of the inherited
 * Row. RowToObject copies a DataRow into it through those setters, converting m_rid with ExConvert
 * and reading the other columns with ToString.
 */
using System.Data;

using System.Runtime.InteropServices;

using quaveTia.Common;

using Albelia.Common.Utility;



using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CWorkingSort : CBaseControllerEx, IWorkingSort
	{
		public long RID
		{ 
			get
			{ 
				return ExConvert.ToInt64(Row["m_rid"]);
			}
			set
			{ 
				Row["m_rid"] = value;
			}
		}
		public string BrandID
		{ 
			get
			{ 
				return Row["m_brand_id"].ToString();
			}
			set
			{ 
				Row["m_brand_id"] = value;
			}
		}
		/// <summary>
		/// Overrides the inherited ID and stores it in the m_sort_id column as a string.
		/// </summary>
		public override string ID
		{ 
			get
			{ 
				return Row["m_sort_id"].ToString();
			}
			set
			{ 
				Row["m_sort_id"] = value;
			}
		}
		public string Code
		{ 
			get
			{ 
				return Row["m_code"].ToString();
			}
			set
			{ 
				Row["m_code"] = value;
			}
		}
		public string Name
		{ 
			get
			{ 
				return Row["m_name"].ToString();
			}
			set
			{ 
				Row["m_name"] = value;
			}
		}
		public CWorkingSort() : base()
		{
		}
		public CWorkingSort(ISysConfigRole ASysConfigRole, string ABrandID) : base(ASysConfigRole)
		{
			// Only the inherited field is set; BrandID reads the row column, which stays unset
			// until RowToObject or the setter writes it.
			this.m_BrandID = ABrandID;
		}
		public void RowToObject(DataRow ARow)
		{
			this.RID = ExConvert.ToInt64(ARow["m_rid"]);
			this.ID = ARow["m_sort_id"].ToString();
			this.BrandID = ARow["m_brand_id"].ToString();
			this.Code = ARow["m_code"].ToString();
			this.Name = ARow["m_name"].ToString();
		}
	}

}
