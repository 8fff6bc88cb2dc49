using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Microsoft.Win32;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;
using quaveTia.Services;

namespace Server
{
	/// <summary>
	/// The application server start: a middleware service of its own that reads Server.config,
	/// creates the database from schema.sql when its file is missing, and publishes over .NET
	/// Remoting (TCP on the ServerURL setting, port ServerPort) each service its RemoteObjectSettings
	/// name, created and initialised by the middleware's GetServiceObject, at the address a client
	/// builds from the same Uri (CBaseDomainController.CreatorRemoteObject). With an HttpPort
	/// setting it publishes them over http on that port too, where the database manager's online
	/// views (010) reach their servers.
	/// </summary>
	[CApplication(AppName = "Server", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class CServerHost : CBaseMiddleWareSvc
	{
		private string m_ConfigFile;
		private TcpChannel m_Channel;
		private HttpChannel m_HttpChannel;
		private readonly ClientSponsor m_Sponsor = new ClientSponsor();
		private readonly Dictionary<string, MarshalByRefObject> m_Services = new Dictionary<string, MarshalByRefObject>();

		public static void Main(string[] AArgs)
		{
			// Server.config, or the config named (Subscriber.config: the publishes' subscriber, a server of its own)
			string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AArgs.Length > 0 ? AArgs[0] : "Server.config");
			CServerHost host = new CServerHost();
			string httpPort = ConfigurationManagerHelper.GetAppSettingsValue(config, "HttpPort");
			host.Start(config, Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(config, "ServerPort")),
				string.IsNullOrEmpty(httpPort) ? 0 : Convert.ToInt32(httpPort));
			foreach (string uri in host.m_Services.Keys)
			{
				Console.WriteLine("{0}/{1}", host.m_Channel.GetUrlsForUri("")[0].TrimEnd('/'), uri);
				if (host.m_HttpChannel != null)
				{
					Console.WriteLine("{0}/{1}", host.m_HttpChannel.GetUrlsForUri("")[0].TrimEnd('/'), uri);
				}
			}
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start(string AConfigFile, int APort, int AHttpPort = 0)
		{
			m_ConfigFile = AConfigFile;
			// The server loads its services from <HKLM\SoftWare\PridaLin\Server Path>\<asm>.dll.
			Registry.LocalMachine.CreateSubKey(@"SoftWare\PridaLin\Server").SetValue("Path", Path.GetDirectoryName(typeof(CBaseMiddleWareSvc).Assembly.Location));
			Init(CServerCommonUnit.GetAppRole(GetType()), GetType(), AConfigFile);
			CServerAppConfigManager config = (CServerAppConfigManager)m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo);

			Hashtable properties = new Hashtable();
			properties["name"] = string.Empty;
			properties["port"] = APort;
			properties["bindTo"] = config.ServerURL;
			m_Channel = new TcpChannel(properties, null, new BinaryServerFormatterSinkProvider { Next = new CallSinkProvider() });
			ChannelServices.RegisterChannel(m_Channel, false);
			if (AHttpPort > 0)
			{
				properties["port"] = AHttpPort;
				// Mono's http client sink leaves each answer's connection open until it is collected,
				// so calls to one server would wait on the default two connections.
				properties["clientConnectionLimit"] = 100;
				m_HttpChannel = new HttpChannel(properties, new BinaryClientFormatterSinkProvider(),
					new SoapServerFormatterSinkProvider { Next = new BinaryServerFormatterSinkProvider { Next = new CallSinkProvider() } });
				ChannelServices.RegisterChannel(m_HttpChannel, false);
			}
			Type[] types = typeof(IService).Assembly.GetExportedTypes();
			foreach (CRemoteObjectConfig item in config.RemoteObjectManager)
			{
				string[] uri = CCommonOperation.CustomSplit(item.Uri, "@");
				string objectUri = Path.GetFileName(uri[0].Replace('\\', '/')) + "/" + uri[1];
				// a Remote object is served by the server its ServerID names
				if (!m_Services.ContainsKey(objectUri) && item.ObjectType != ServiceComponentType.Remote)
				{
					Type type = Array.Find(types, t => t.IsInterface && t.Name == item.Name);
					MarshalByRefObject service = (MarshalByRefObject)GetServiceObject(type);
					RemotingServices.Marshal(service, objectUri);
					m_Sponsor.Register(service);
					m_Services.Add(objectUri, service);
				}
			}
		}

		public void Stop()
		{
			foreach (MarshalByRefObject service in m_Services.Values)
			{
				m_Sponsor.Unregister(service);
				RemotingServices.Disconnect(service);
			}
			m_Services.Clear();
			ChannelServices.UnregisterChannel(m_Channel);
			if (m_HttpChannel != null)
			{
				ChannelServices.UnregisterChannel(m_HttpChannel);
			}
		}

		/// <summary>
		/// Hands each service's calls on one at a time: a service of the code keeps one data connection,
		/// which each call closes as it ends ("using (DataSvc)"), and a call's schema answer, errors and
		/// system data in fields of its own, while its callers call it from several threads at once (010
		/// CPartitionDataSync up to 10, 013 CBrandPriceCommitService one a table), where the calls met
		/// lost rows and tables.
		/// </summary>
		private sealed class CallSinkProvider : IServerChannelSinkProvider
		{
			public IServerChannelSinkProvider Next { get; set; }

			public void GetChannelData(IChannelDataStore AChannelData)
			{
			}

			public IServerChannelSink CreateSink(IChannelReceiver AChannel)
			{
				return new CallSink(Next.CreateSink(AChannel));
			}
		}

		private sealed class CallSink : IServerChannelSink
		{
			private static readonly Dictionary<string, object> s_Calls = new Dictionary<string, object>();
			private readonly IServerChannelSink m_Next;

			public CallSink(IServerChannelSink ANext)
			{
				m_Next = ANext;
			}

			public IServerChannelSink NextChannelSink
			{
				get { return m_Next; }
			}

			public IDictionary Properties
			{
				get { return null; }
			}

			public ServerProcessing ProcessMessage(IServerChannelSinkStack ASinkStack, IMessage ARequestMsg, ITransportHeaders ARequestHeaders, Stream ARequestStream,
				out IMessage AResponseMsg, out ITransportHeaders AResponseHeaders, out Stream AResponseStream)
			{
				// the service's own name (Program/<class>), however the address was written
				string uri = ARequestMsg is IMethodMessage ? ((IMethodMessage)ARequestMsg).Uri : string.Empty;
				uri = uri.Substring(uri.LastIndexOf('/') + 1);
				object call;
				lock (s_Calls)
				{
					if (!s_Calls.TryGetValue(uri, out call))
					{
						s_Calls.Add(uri, call = new object());
					}
				}
				lock (call)
				{
					return m_Next.ProcessMessage(ASinkStack, ARequestMsg, ARequestHeaders, ARequestStream, out AResponseMsg, out AResponseHeaders, out AResponseStream);
				}
			}

			public void AsyncProcessResponse(IServerResponseChannelSinkStack ASinkStack, object AState, IMessage AMsg, ITransportHeaders AHeaders, Stream AStream)
			{
			}

			public Stream GetResponseStream(IServerResponseChannelSinkStack ASinkStack, object AState, IMessage AMsg, ITransportHeaders AHeaders)
			{
				return null;
			}
		}

		/// <summary>
		/// The data access of the config's DBInfo, its file taken beside the config when the path is
		/// relative, and created with the tables of schema.sql when it is missing.
		/// </summary>
		protected override IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, ref IErrorMsg AErrorObj)
		{
			CDBInfo info = CServerPlatformConfigManager.GetPlatformConfig(ASysConfigRole, AUserInfo).DBInfo;
			info.FileName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_ConfigFile)), info.FileName);
			bool isNew = !File.Exists(info.FileName);
			AccessDataAccess data = (AccessDataAccess)CServerCommonUnit.GetDataSvc(ASysConfigRole, AUserInfo, null, ref AErrorObj);
			if (isNew && data.CreateDataBase(info.FileName, ref AErrorObj))
			{
				long affected;
				data.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), out affected);
			}
			return data;
		}
	}
}
