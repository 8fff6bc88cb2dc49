/*
 * Represents one calculation-mode record; each property reads or writes a named column of the
 * inherited Row, with ExConvert used for numeric and enum values. DisplayExp builds a readable
 * formula from the three calculation fields and Expressions, joins the parts that are present with
 * " x ", and appends a fixed price term. The text is then passed to
 * CCommonOperation.mthCustomConvert with the language type of the system config role. RowToObject
 * fills the object from a DataRow: it sets some columns through the property setters and copies
 * the others straight into Row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Runtime.InteropServices;


using quaveTia.Common;


using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{

	[ClassInterface(ClassInterfaceType.None)]
	public class CCalculateMode : CBaseControllerEx, ICalculateMode
	{

		#region property
		/// <summary>
		/// 获取或设置记录的唯一标识符
		/// </summary>
		public Int64 RID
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

		/// <summary>
		/// 获取或设置计算模式的唯一ID
		/// </summary>
		public Int64 ID
		{
			get
			{
				return ExConvert.ToInt64(Row["m_calculate_mode_id"]);
			}
			set
			{
				Row["m_calculate_mode_id"] = value;
			}
		}

		/// <summary>
		/// 获取或设置品牌ID
		/// </summary>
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
		/// 获取或设置计算模式名称
		/// </summary>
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

		/// <summary>
		/// 获取或设置计算模式显示名称
		/// </summary>
		public string DisplayName
		{
			get
			{
				return Row["m_display_name"].ToString();
			}
			set
			{
				Row["m_display_name"] = value;
			}
		}

		/// <summary>
		/// 获取或设置最小计费额
		/// </summary>
		public double MinAmount
		{
			get
			{
				return ExConvert.ToDouble(Row["m_minamount"]);
			}
			set
			{
				Row["m_minamount"] = value;
			}
		}

		/// <summary>
		/// 获取或设置计价单位
		/// </summary>
		public string PriceUnit
		{
			get
			{
				return Row["m_computunit"].ToString();
			}
			set
			{
				Row["m_computunit"] = value;
			}
		}

		/// <summary>
		/// 获取或设置取价进位方式
		/// </summary>
		public EPriceCarry PriceCarry
		{
			get
			{
				// The enum is read back as an Int32 and then cast, so any integer stored in the
				// column yields an EPriceCarry value, even one the enum does not name.
				return (EPriceCarry)ExConvert.ToInt32(Row["m_pricecarry"]);
			}
			set
			{
				// Stores the enum value itself in the row; the getter turns it back into an
				// EPriceCarry through ToInt32.
				Row["m_pricecarry"] = value;
			}
		}

		/// <summary>
		/// 计算字段1
		/// </summary>
		public string CalculateField_1
		{
			get
			{
				return Row["m_calculate_1"].ToString();
			}
			set
			{
				Row["m_calculate_1"] = value;
			}
		}

		/// <summary>
		/// 计算字段2
		/// </summary>
		public string CalculateField_2
		{
			get
			{
				return Row["m_calculate_2"].ToString();
			}
			set
			{
				Row["m_calculate_2"] = value;
			}
		}

		/// <summary>
		/// 计算字段3
		/// </summary>
		public string CalculateField_3
		{
			get
			{
				return Row["m_calculate_3"].ToString();
			}
			set
			{
				Row["m_calculate_3"] = value;
			}
		}

		/// <summary>
		/// 表达式
		/// </summary>
		public string Expressions
		{
			get
			{
				return Row["m_expressions"].ToString();
			}
			set
			{
				Row["m_expressions"] = value;
			}
		}

		/// <summary>
		/// 显示公式
		/// </summary>
		public string DisplayExp
		{
			get
			{
				// m_DisplayExp is reused by every read, so it must be emptied first or each call
				// would append to the previous result.
				m_DisplayExp.Remove(0, m_DisplayExp.Length);
				if (!string.IsNullOrEmpty(CalculateField_1))
				{
					m_DisplayExp.Append(CalculateField_1);
				}
				// Field 2 gets a leading separator only if field 1 was written before it.
				if (!string.IsNullOrEmpty(CalculateField_2))
				{
					if (!string.IsNullOrEmpty(CalculateField_1))
					{
						m_DisplayExp.Append(" x " + CalculateField_2);
					}
					else
					{
						m_DisplayExp.Append(CalculateField_2);
					}
				}
				// Field 3 gets a separator if field 1 or field 2 was written; both of those
				// branches append the same text. Example: fields "L", "", "H" give "L x H".
				if (!string.IsNullOrEmpty(CalculateField_3))
				{
					if (!string.IsNullOrEmpty(CalculateField_2))
					{
						m_DisplayExp.Append(" x " + CalculateField_3);
					}
					else if (!string.IsNullOrEmpty(CalculateField_1))
					{
						m_DisplayExp.Append(" x " + CalculateField_3);
					}
					else
					{
						m_DisplayExp.Append(CalculateField_3);
					}
				}
				// With Expressions "E" and no fields the result is "E x 细料价格"; with "L x H" before
				// it, the result is "L x H x E x 细料价格".
				if (!string.IsNullOrEmpty(Expressions))
				{
					if (string.IsNullOrEmpty(m_DisplayExp.ToString()))
					{
						m_DisplayExp.Append(Expressions + " x 细料价格");
					}
					else
					{
						m_DisplayExp.Append(" x " + Expressions + " x 细料价格");
					}
				}
				else
				{
					// The price term is added only when some text precedes it, so if all four
					// parts are empty the result is an empty string.
					if (!string.IsNullOrEmpty(m_DisplayExp.ToString()))
					{
						m_DisplayExp.Append(" x 细料价格");
					}
				}
				// The conversion uses the language type of m_SysConfigRole, so the same data can
				// display differently for each role.
				return CCommonOperation.mthCustomConvert(m_DisplayExp.ToString(), m_SysConfigRole.LanguageType);
			}
		}

		/// <summary>
		/// Working buffer used only by DisplayExp.
		/// </summary>
		private StringBuilder m_DisplayExp = new StringBuilder();
		#endregion

		#region 构造函数

		public CCalculateMode()
		{
		}

		public CCalculateMode(ISysConfigRole ASysConfigRole, string ABrandID)
			: base(ASysConfigRole)
		{
			// Only the inherited field is set; the m_brand_id column stays empty until RowToObject
			// or the BrandID setter writes it.
			this.m_BrandID = ABrandID;
		}

		#endregion

		#region 装载现行记录对象

		/// <summary>
		/// 装载现行记录对象
		/// </summary>
		/// <param name="AdrCurr"></param>
		public void RowToObject(DataRow AdrCurr)
		{
			// Properties that have setters are filled through them, with each value converted on
			// the way in.
			this.RID = ExConvert.ToInt64(AdrCurr["m_rid"]);
			this.ID = ExConvert.ToInt64(AdrCurr["m_calculate_mode_id"]);
			this.Name = AdrCurr["m_name"].ToString();
			this.DisplayName = AdrCurr["m_display_name"].ToString();
			this.MinAmount = ExConvert.ToDouble(AdrCurr["m_minamount"]);
			this.PriceUnit = AdrCurr["m_computunit"].ToString();
			this.PriceCarry = (EPriceCarry)ExConvert.ToInt32(AdrCurr["m_pricecarry"]);
			this.CalculateField_1 = AdrCurr["m_calculate_1"].ToString();
			this.CalculateField_2 = AdrCurr["m_calculate_2"].ToString();
			this.CalculateField_3 = AdrCurr["m_calculate_3"].ToString();
			this.Expressions = AdrCurr["m_expressions"].ToString();

			// These columns are copied as raw objects with no ExConvert conversion, so a DBNull in
			// the source stays DBNull in Row.
			this.Row["m_brand_id"] = AdrCurr["m_brand_id"];
			this.Row["m_adjustmode_id"] = AdrCurr["m_adjustmode_id"];
			this.Row["m_pricegrade_1"] = AdrCurr["m_pricegrade_1"];
			this.Row["m_pricegrade_2"] = AdrCurr["m_pricegrade_2"];
			this.Row["m_pricegrade_3"] = AdrCurr["m_pricegrade_3"];
			this.Row["m_pricegrade_4"] = AdrCurr["m_pricegrade_4"];
			this.Row["m_pricegrade_5"] = AdrCurr["m_pricegrade_5"];
			this.Row["m_pricegrade_6"] = AdrCurr["m_pricegrade_6"];
			this.Row["m_pricegrade_7"] = AdrCurr["m_pricegrade_7"];
			this.Row["m_pricegrade_8"] = AdrCurr["m_pricegrade_8"];
			this.Row["m_pricegrade_9"] = AdrCurr["m_pricegrade_9"];
			this.Row["m_pricegrade_10"] = AdrCurr["m_pricegrade_10"];
		}
		#endregion

		#region ICalculateMode 成员

		/// <summary>
		/// Reads the same m_adjustmode_id column that the adjust-size record uses as its ID.
		/// </summary>
		public Int64 AdjustModeID
		{
			get
			{
				return ExConvert.ToInt64(this.Row["m_adjustmode_id"]);
			}
			set
			{
				this.Row["m_adjustmode_id"] = value;
			}
		}

		public double PriceGrade_1
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_1"]);
			}
			set
			{
				this.Row["m_pricegrade_1"] = value;
			}
		}

		public double PriceGrade_2
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_2"]);
			}
			set
			{
				this.Row["m_pricegrade_2"] = value;
			}
		}

		public double PriceGrade_3
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_3"]);
			}
			set
			{
				this.Row["m_pricegrade_3"] = value;
			}
		}

		public double PriceGrade_4
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_4"]);
			}
			set
			{
				this.Row["m_pricegrade_4"] = value;
			}
		}

		public double PriceGrade_5
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_5"]);
			}
			set
			{
				this.Row["m_pricegrade_5"] = value;
			}
		}

		public double PriceGrade_6
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_6"]);
			}
			set
			{
				this.Row["m_pricegrade_6"] = value;
			}
		}

		public double PriceGrade_7
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_7"]);
			}
			set
			{
				this.Row["m_pricegrade_7"] = value;
			}
		}

		public double PriceGrade_8
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_8"]);
			}
			set
			{
				this.Row["m_pricegrade_8"] = value;
			}
		}

		public double PriceGrade_9
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_9"]);
			}
			set
			{
				this.Row["m_pricegrade_9"] = value;
			}
		}

		public double PriceGrade_10
		{
			get
			{
				return ExConvert.ToDouble(this.Row["m_pricegrade_10"]);
			}
			set
			{
				this.Row["m_pricegrade_10"] = value;
			}
		}

		#endregion
	}

}
