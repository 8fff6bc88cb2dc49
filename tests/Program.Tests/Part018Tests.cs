using System;
using System.IO;
using Client;
using Microsoft.Win32;
using quaveTia.Client.Common;
using quaveTia.Common;
using TalbeRex;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// 018's report client as its host holds it past a passed login: a client role over the shipped
	/// client config and the part platform's shipped config (sp\PartPlatform_Price.spf, where the
	/// report service of platform CS is looked up), their server the server start's port; the local
	/// user logged in with its organisation.
	/// </summary>
	public class Part018Host
	{
		public readonly IAppRole App;

		public Part018Host(int APort)
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "part018_" + Guid.NewGuid().ToString("N"))).FullName;
			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			string common = Path.Combine(dir, "CommonConfig.ycf");
			string part = Path.Combine(dir, "PartPlatform_Price.spf");
			File.WriteAllText(common, File.ReadAllText(Path.Combine(baseDir, "Client/Config/common/CommonConfig.ycf")).Replace("Port=\"8085\"", "Port=\"" + APort + "\""));
			File.WriteAllText(part, File.ReadAllText(Path.Combine(baseDir, "Client/Config/PartPlatform/sp/PartPlatform_Price.spf")).Replace("Port=\"8085\"", "Port=\"" + APort + "\""));
			// the process keeps one config path manager, made for its first client role
			Assert.NotNull(Part017Tests.App);
			App = new CClientAppRole("Part018", EAppType.Client, new CHelperContainer());
			CPublicConfingManager.RegisterPlatformConfig(App, EPlatformType.Application, common);
			CPublicConfingManager.RegisterPlatformConfig(App, EPlatformType.PartPlatform, part);
			IUserInfo user = ((IClientUserManager)App.UserManager).RegisterUser(string.Empty, string.Empty, App, ESysUserType.Executive, EPlatformType.Application, string.Empty);
			user.OrganDisplayName = "Shop 18";
			user.IsLogined = true;
		}
	}

	/// <summary>
	/// 018's reports (CClientBizReportService over CReportList and CReportCS) from the server start's
	/// report service (014 CReportSP, its Report.Config and ReportList.dat), and the client start's
	/// report example.
	/// </summary>
	[Collection("WinForms")]
	public class Part018Tests : IClassFixture<Part029Server>
	{
		private readonly Part029Server m_Server;

		public Part018Tests(Part029Server AServer)
		{
			m_Server = AServer;
		}

		private static IDataParameterList Params(params string[] ANameValues)
		{
			IDataParameterList list = new CDataParameterList();
			for (int i = 0; i < ANameValues.Length; i += 2)
			{
				IExDataParameter param = new CExDataParameter();
				param.ParameterName = ANameValues[i];
				param.DbTypeName = "string";
				param.Value = ANameValues[i + 1];
				list.Add(param);
			}
			return list;
		}

		[Fact]
		public void Reports_AreListedByType_AndReadWithTheirTablesPageSettingAndTemplate()
		{
			string doc = new Part029Tests(m_Server).AddPricedDocument("R18");
			CClientBizReportService reports = new CClientBizReportService(new Part018Host(m_Server.Port).App);
			reports.RegisterReportType("QuoteBill");
			Assert.Equal(1, reports.Count);
			Assert.Equal("Quote bill", reports[0].Caption);
			Assert.Equal("r_quotebill", reports[0].RightObjectID);
			// no organ_code given: the user's organisation is asked for
			IClientDataTableList tables = reports.AskTable(1, "r_quotebill", Params("partdoc_id", doc));
			// the page setting and template tables are taken out of the data
			Assert.Equal(2, tables.Count);
			IClientDataRow master = tables.GetTable("master_data").GetRow(0);
			Assert.Equal(doc, master.GetValue("m_design_bill_id"));
			Assert.Equal("Shop 18", master.GetValue("m_organ_name"));
			Assert.Equal("Cabinet", tables.GetTable("detail_data").GetRow(0).GetValue("m_name"));
			Assert.Equal(210, reports.ReportGlobalSetting.ReportSizeSettiing.Width);
			Assert.Equal(10, reports.ReportGlobalSetting.ReportSizeSettiing.Bottom);
			Assert.EndsWith("QuoteBill.xls@0", reports.FindReport(1).TemplatePath);
		}

		[Fact]
		public void Reports_OfAnotherType_AreNotListed_AndOneAskedWithoutItsDesignBillGivesNoData()
		{
			CClientBizReportService reports = new CClientBizReportService(new Part018Host(m_Server.Port).App);
			reports.RegisterReportType("Order");
			Assert.Equal(0, reports.Count);
			Assert.Null(reports.FindReport(1));
			reports.RegisterReportType("QuoteBill");
			Assert.Equal(1, reports.Count);
			Assert.Null(reports.AskTable(1, "r_quotebill", Params("organ_code", "")));
		}

		/// <summary>
		/// Client.exe AlbeliaDBManager report ... (the database manager's login passes), the part
		/// platform's folder a copy of the shipped one pointed at the server start's port
		/// </summary>
		private string Example(out int ACode, params string[] AReport)
		{
			string key = @"HKEY_LOCAL_MACHINE\SoftWare\PridaLin\PartPlatform";
			object path = Registry.GetValue(key, "Path", null);
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "part018_" + Guid.NewGuid().ToString("N"), "PartPlatform", "sp")).Parent.FullName;
			File.WriteAllText(Path.Combine(dir, "sp", "PartPlatform_Price.spf"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/PartPlatform/sp/PartPlatform_Price.spf"))
				.Replace("Port=\"8085\"", "Port=\"" + m_Server.Port + "\""));
			Registry.SetValue(key, "Path", dir);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Assert.NotNull(Part017Tests.App);
				ACode = CClientStart.Run(typeof(CClientBizReportService).Assembly, "AlbeliaDBManager", AReport);
			}
			finally
			{
				Console.SetOut(console);
				if (path != null)
				{
					Registry.SetValue(key, "Path", path);
				}
				else
				{
					Registry.LocalMachine.OpenSubKey(@"SoftWare\PridaLin\PartPlatform", true).DeleteValue("Path");
				}
				Directory.Delete(Path.GetDirectoryName(dir), true);
			}
			return output.ToString().Trim().Replace(Environment.NewLine, "|");
		}

		[Fact]
		public void Example_ListsTheReportsOfItsType_AndReadsTheOneAskedFor()
		{
			string doc = new Part029Tests(m_Server).AddPricedDocument("E18");
			int code;
			Assert.Equal("1 Quote bill|master_data: 1 rows|detail_data: 2 rows", Example(out code, "QuoteBill", "1", "partdoc_id=" + doc));
			Assert.Equal(0, code);
			Assert.Equal("No report 1 is listed.", Example(out code, "Order", "1", "partdoc_id=" + doc));
			Assert.Equal(4, code);
		}
	}
}
