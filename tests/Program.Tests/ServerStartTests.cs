using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using quaveTia.Common;
using quaveTia.Common.Services;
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
		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>The client side: its settings manager over the shipped client config, the server entry moved to APort.</summary>
		private static CAppSettingManager Client(int APort)
		{
			CAppSettingManager client = new CAppSettingManager(new CServerAppRole("ServerStartClient", EAppType.Client, new CHelperContainer()));
			client.LoadAppConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"));
			client.AppConfigManager.GetServerInfo(0).Port = APort.ToString();
			return client;
		}

		private static T Lookup<T>(CAppSettingManager AClient)
		{
			return (T)AClient.GetServiceObject(AClient.AppConfigManager.GetRemoteObjectConfig(typeof(T).Name), typeof(T));
		}

		[Fact]
		public void Server_PublishesTheServices_TheClientConfigNames()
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
				IOnlineUserService online = Lookup<IOnlineUserService>(Client(port));
				byte[] sys = null;
				byte[] login = null;
				Assert.False(online.IsUserOnline(login, ref sys));
			}
			finally
			{
				host.Stop();
				Directory.Delete(dir, true);
			}
		}
	}
}
