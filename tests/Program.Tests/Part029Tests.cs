using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Services;
using Server;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The server start with its shipped Server.config and schema.sql, in a folder of its own, and a
	/// client over the shipped CommonConfig.ycf that reaches its services by the client lookup.
	/// </summary>
	public class Part029Server : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "part029_" + Guid.NewGuid().ToString("N"));
		private readonly CServerHost m_Host = new CServerHost();
		private readonly Client m_Client;

		private class Client : CAppSettingManager
		{
			public Client(int APort) : base(new CServerAppRole("Part029Client", EAppType.Client, new CHelperContainer()))
			{
				LoadAppConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"));
				AppConfigManager.GetServerInfo(0).Port = APort.ToString();
			}

			public T Lookup<T>()
			{
				return (T)GetServiceObject(AppConfigManager.GetRemoteObjectConfig(typeof(T).Name), typeof(T));
			}
		}

		public Part029Server()
		{
			Directory.CreateDirectory(Dir);
			string config = Path.Combine(Dir, "Server.config");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			m_Host.Start(config, port);
			m_Client = new Client(port);
		}

		public T Lookup<T>()
		{
			return m_Client.Lookup<T>();
		}

		/// <summary>Runs SQL on the server's database, as the test's own writes.</summary>
		public void Execute(string ASQL)
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = Path.Combine(Dir, "Server.db");
			using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
			{
				long affected;
				Assert.True(data.Execute(ASQL, out affected) > 0, ASQL);
			}
		}

		public void Dispose()
		{
			m_Host.Stop();
			Directory.Delete(Dir, true);
		}
	}

	/// <summary>
	/// The 029 and 014 services as the server start serves them: price master data, price publish and
	/// subscribe, the business DB managers, the quote price bill and the report service.
	/// </summary>
	public class Part029Tests : IClassFixture<Part029Server>
	{
		private readonly Part029Server m_Server;
		private byte[] m_Sys;

		public Part029Tests(Part029Server AServer)
		{
			m_Server = AServer;
		}

		private T Svc<T>()
		{
			return m_Server.Lookup<T>();
		}

		/// <summary>A client table: the named columns (string unless a value says otherwise) and rows.</summary>
		private static ExDataTable Table(string AName, string AColumns, params object[][] ARows)
		{
			ExDataTable table = new ExDataTable(AName);
			string[] columns = AColumns.Split(',');
			for (int i = 0; i < columns.Length; i++)
			{
				object sample = ARows.Select(r => r[i]).FirstOrDefault(v => v != null && v != DBNull.Value);
				table.Columns.Add(columns[i], sample == null ? typeof(string) : sample.GetType());
			}
			foreach (object[] row in ARows)
			{
				table.Rows.Add(row);
			}
			return table;
		}

		private static object[] Row(params object[] AValues)
		{
			return AValues;
		}

		private static string[] Column(byte[] AData, string AName)
		{
			return AData == null ? new string[0] : ExDataTable.SetData(AData).Rows.Cast<DataRow>().Select(r => r[AName].ToString()).OrderBy(v => v).ToArray();
		}

		/// <summary>The end of the server's error log (log/ErrorLog.txt), as a failed call's message.</summary>
		private static string Error()
		{
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log/ErrorLog.txt");
			string text = File.Exists(log) ? File.ReadAllText(log) : "";
			return text.Substring(Math.Max(0, text.Length - 600));
		}

		[Fact]
		public void CalculateModes_AreAddedWithTheirGradePrices_AndQueriedByBrandAndID()
		{
			byte[] data = Table("T_Price_CalculateMode", "m_rid,m_brand_id,m_calculate_mode_id,m_name,m_display_name,m_minamount,m_computunit,m_calculate_1,m_calculate_2,m_calculate_3,m_expressions,m_pricecarry,m_adjustmode_id,m_pricegrade_1",
				Row(-1L, "CM", -1L, "Area", "By area", 0.5, "m2", "L", "W", "", "L*W", 1, 0, 12.5m)).Vdata;
			Assert.True(Svc<ICalculateModeService>().Add(ref data, ref m_Sys), Error());
			string id = Column(data, "m_ID")[0];
			ICalculateModeQueryService query = Svc<ICalculateModeQueryService>();
			Assert.Equal(new[] { "Area" }, Column(query.Load("CM", ref m_Sys), "m_name"));
			Assert.Equal(new[] { "12.5" }, Column(query.QueryCalculateModeByID("CM", id, ref m_Sys), "m_pricegrade_1"));
		}
	}
}
