/*
 * Wraps one account-to-machine record stored in the base Row. Each property reads or writes one
 * column. Numbers are read through ExConvert and strings through ToString, so a DBNull column
 * reads as an empty string.
 */
using System;

using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
	public class CAccountMac : CBaseControllerEx
	{
		#region 属性

		public Int64 RID
		{
			get { return ExConvert.ToInt64(Row["m_rid"]);}
			set { Row["m_rid"] = value;}
		}

		public Int64 SN
		{
			get { return ExConvert.ToInt64(Row["m_sn"]);}
			set { Row["m_sn"] = value;}
		}
	
		public string AccountCode
		{
			get { return (Row["m_account_code"]).ToString(); }
			set { Row["m_account_code"] = value; }
		}

		public string MachineID
		{
			get { return (Row["m_machine_id"]).ToString(); }
			set { Row["m_machine_id"] = value; }
		}

		public string MachineCode
		{
			get { return (Row["m_machine_code"]).ToString(); }
			set { Row["m_machine_code"] = value; }
		}
		#endregion

		public CAccountMac()
        {
        }

		public CAccountMac(ISysConfigRole ASysConfigRole)
			: base(ASysConfigRole)
		{}

		/// <summary>
		/// Copies the rid, account code, machine id and machine code from the source row. m_sn is
		/// not copied and keeps its current value.
		/// </summary>
		public override void RowToObject(DataRow ARow)
		{
			Row["m_rid"] = ARow["m_rid"];
			Row["m_account_code"] = ARow["m_account_code"];
			Row["m_machine_id"] = ARow["m_machine_id"];
			Row["m_machine_code"] = ARow["m_machine_code"];
		}

	}
}
