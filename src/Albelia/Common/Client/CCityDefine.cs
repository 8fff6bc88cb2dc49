/*
 * Holds one city record as a data row, where each property reads or writes a column named in
 * TCityDefine. Numbers are converted with ExConvert and strings with ToString. RowToObject fills
 * the row from another row of the same layout.
 */
using System.Xml.Schema;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;  

namespace Albelia.Common.Client
{
	/// <summary>
	/// 城市
	/// </summary>
	public class CCityDefine : CBaseControllerEx
	{
		#region "属性"

			/// <summary>
			/// 城市主键
			/// </summary>
			public long RID
			{
				get
				{
					// ExConvert turns the column value into a 64-bit key. SN uses the same
					// pattern, and AreaID and CityID use the 32-bit form.
					return ExConvert.ToInt64(this.Row[TCityDefine.RID]);
				}
				set
				{
                    this.Row[TCityDefine.RID] = value;
				}
			}

			/// <summary>
			/// 序号
			/// </summary>
			public long SN
			{
				get
				{
					return ExConvert.ToInt64(this.Row[TCityDefine.SN]);
				}
				set
				{
					this.Row[TCityDefine.SN] = value;
				}
			}

			/// <summary>
			/// 区域编号
			/// </summary>
			public int AreaID
			{
				get
				{
					return ExConvert.ToInt32(this.Row[TCityDefine.AreaID]);
				}
				set
				{
					this.Row[TCityDefine.AreaID] = value;
				}
			}

			 /// <summary>
			/// 城市编号
			/// </summary>
			public int CityID
			{
				get
				{
                    return ExConvert.ToInt32(this.Row[TCityDefine.CityID]);
				}
				set
				{
                    this.Row[TCityDefine.CityID] = value;
				}
			}

			/// <summary>
			/// 名称
			/// </summary>
			public string Name
			{
				get
				{
					// Calling ToString on the stored value means a DBNull column reads as an empty
					// string rather than null.
					return this.Row[TCityDefine.Name].ToString();
				}
				set
				{
					this.Row[TCityDefine.Name] = value;
				}
			}
					
			/// <summary>
			/// 城市区号
			/// </summary>
			public string ZoneCode
			{
				get
				{
					return this.Row[TCityDefine.ZoneCode].ToString();
				}
				set
				{
					this.Row[TCityDefine.ZoneCode] = value;
				}
			}

			/// <summary>
			/// 邮政编码
			/// </summary>
			public string PostalCode
			{
				get
				{
					return this.Row[TCityDefine.PostalCode].ToString();
				}
				set
				{
					this.Row[TCityDefine.PostalCode] = value;
				}
			}
		     	

			/// <summary>
			/// 备注
			/// </summary>
			public string Remark
			{
				get
				{
					return this.Row[TCityDefine.Remark].ToString();
				}
				set
				{
					this.Row[TCityDefine.Remark] = value;
				}
			}

		#endregion
			
		#region "构造函数"

		/// <summary>
		/// 无系统级别角色的初始化
		/// </summary>
		public CCityDefine()
		  
		{

		}

		/// <summary>
		/// 带系统角色组的初始化
		/// </summary>
		public CCityDefine(ISysConfigRole ASysConfigRole)
			: base  (ASysConfigRole)
		{

		}
		#endregion

		/// <summary>
		/// 行数据写到实例中
		/// </summary>
		/// <param name="ARow"></param>
		public override void RowToObject(DataRow ARow)
		{
			// Every column except SN is copied as is, RID included, so the source row must contain
			// all the TCityDefine columns read here.
			this.Row[TCityDefine.RID] = ARow[TCityDefine.RID];
            // SN comes from this row's ExDataTable sequence instead of the source, so a city
            // copied into another table gets a local order number. The cast requires that table to
            // be an ExDataTable.
            this.Row[TCityDefine.SN] = ((ExDataTable)this.Row.Table).GetSn(TCityDefine.SN);
            this.Row[TCityDefine.CityID] = ARow[TCityDefine.CityID];
			this.Row[TCityDefine.AreaID] = ARow[TCityDefine.AreaID];
			this.Row[TCityDefine.Name] = ARow[TCityDefine.Name];
			this.Row[TCityDefine.ZoneCode] = ARow[TCityDefine.ZoneCode];
			this.Row[TCityDefine.PostalCode] = ARow[TCityDefine.PostalCode];
		    this.Row[TCityDefine.Remark] = ARow[TCityDefine.Remark];
		}
	}
}
