using System;
using quaveTia.Common;
using TalbeRex;

namespace Client
{
	/// <summary>
	/// The host's part for 018's report client, which an outside program hosts:
	/// Client.exe &lt;Application&gt; report &lt;ReportType&gt; &lt;ReportID&gt; [&lt;name&gt;=&lt;value&gt; ...].
	/// Past the application's login it creates CClientBizReportService over the application's role,
	/// registers the report type, prints the reports listed (id, caption) and reads the one asked for
	/// with the parameters given (partdoc_id: its design bill), printing each table and its row count.
	/// Exit code 0 read, 4 not listed, 5 no data.
	/// </summary>
	public static class CReportExample
	{
		public static int Run(IAppRole AAppRole, string[] AArgs)
		{
			CClientBizReportService vReports = new CClientBizReportService(AAppRole);
			vReports.RegisterReportType(AArgs[0]);
			for (int i = 0; i < vReports.Count; i++)
			{
				Console.WriteLine("{0} {1}", vReports[i].ReportID, vReports[i].Caption);
			}
			int vReportID = Convert.ToInt32(AArgs[1]);
			IReportInfo vReport = vReports.FindReport(vReportID);
			if (vReport == null)
			{
				Console.WriteLine("No report {0} is listed.", vReportID);
				return 4;
			}
			IDataParameterList vParams = new CDataParameterList();
			for (int i = 2; i < AArgs.Length; i++)
			{
				IExDataParameter vParam = new CExDataParameter();
				vParam.ParameterName = AArgs[i].Substring(0, AArgs[i].IndexOf('='));
				vParam.DbTypeName = "string";
				vParam.Value = AArgs[i].Substring(AArgs[i].IndexOf('=') + 1);
				vParams.Add(vParam);
			}
			IClientDataTableList vTables = vReports.AskTable(vReportID, vReport.RightObjectID, vParams);
			if (vTables == null || vTables.Count == 0)
			{
				Console.WriteLine("Report {0} gave no data.", vReportID);
				return 5;
			}
			for (int i = 0; i < vTables.Count; i++)
			{
				Console.WriteLine("{0}: {1} rows", vTables[i].TableName, vTables[i].RowCount);
			}
			return 0;
		}
	}
}
