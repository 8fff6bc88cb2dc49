using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Services;
using Server;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The server start (start/Server CServerHost) with its shipped Server.config, reached through the
	/// client's own lookup with the shipped client config (Client/Config/common/CommonConfig.ycf).
	/// </summary>
	public class ServerStartTests
	{
		internal static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// The client side: the settings manager over the shipped client config, its server entry
		/// moved to APort. An error it handles reaches ShowErrorMessage, where a client window shows it.
		/// </summary>
		private class Client : CAppSettingManager
		{
			public string Shown;

			public Client(int APort) : base(new CServerAppRole("ServerStartClient", EAppType.Client, new CHelperContainer()))
			{
				LoadAppConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"));
				AppConfigManager.GetServerInfo(0).Port = APort.ToString();
			}

			public T Lookup<T>()
			{
				return (T)GetServiceObject(AppConfigManager.GetRemoteObjectConfig(typeof(T).Name), typeof(T));
			}

			protected override void ShowErrorMessage(IErrorMsg AErrorObj)
			{
				Shown = ErrorManager.GetErrorInfo(AErrorObj);
			}
		}

		[Fact]
		public void Server_PublishesTheOrganServices_AClientWritesAndReadsAnOrgan()
		{
			string dir = Path.Combine(Path.GetTempPath(), "serverstart_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "Server.config");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			int port = FreePort();
			CServerHost host = new CServerHost();
			host.Start(config, port);
			try
			{
				Client client = new Client(port);
				ExDataTable organ = new ExDataTable("T_Organ");
				foreach (string name in new string[] { "m_organ_code", "m_parent_code", "m_name" })
				{
					organ.Columns.Add(name, typeof(string));
				}
				organ.Columns.Add("m_rid", typeof(long));
				organ.Rows.Add(null, "", "Head", -1L);
				byte[] data = organ.Vdata;
				byte[] sys = null;
				Assert.True(client.Lookup<IOrganManagerService>().Add(ref data, ref sys));
				string code = ExDataTable.SetData(data).Rows[0]["m_ID"].ToString();
				DataTable read = ExDataTable.SetData(client.Lookup<IOrganQueryService>().QueryOrgan(code, ref sys));
				Assert.Equal("Head", read.Rows[0]["m_name"]);
				Assert.True(File.Exists(Path.Combine(dir, "Server.db")));
			}
			finally
			{
				host.Stop();
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Service_AskedForBeforeTheServerRuns_IsReportedThroughIErrorMsg()
		{
			Client client = new Client(FreePort());
			IOrganQueryService query = client.Lookup<IOrganQueryService>();
			Assert.NotNull(query);
			// As the client services do (004 COrganManagerCS): the call's exception goes to ErrorTransact.
			IErrorMsg error = new CErrorMsg();
			byte[] sys = null;
			try
			{
				query.QueryOrgan("001", ref sys);
			}
			catch (Exception e)
			{
				client.ErrorTransact(e, ref error);
			}
			Assert.False(string.IsNullOrEmpty(client.Shown));
		}
	}
}
