using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Services;
using quaveTia.Services;
using Microsoft.Win32;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Marker class with attributes only; GetAppRole builds a server role named Part027Server on
	/// the business platform from them. Each marker carries a different name, so registrations made
	/// by one test do not share a role name with another's.
	/// </summary>
	[CApplication(AppName = "Part027Server", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part027Service
	{
	}

	/// <summary>
	/// Marker on the part platform; the user-registration tests assert that both the role name and
	/// the server user's ID come out as Part027User and that the platform is PartPlatform.
	/// </summary>
	[CApplication(AppName = "Part027User", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.PartPlatform)]
	public class Part027UserService
	{
	}

	/// <summary>
	/// Marker used only by the permission test, so admin-rule changes made to its server user touch
	/// no other test's role.
	/// </summary>
	[CApplication(AppName = "Part027Rights", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.PartPlatform)]
	public class Part027RightsService
	{
	}

	/// <summary>
	/// Marker shared by every test that calls RegisterServer for paging, sync, batch commit,
	/// publishing and online users.
	/// </summary>
	[CApplication(AppName = "Part027Policy", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.PartPlatform)]
	public class Part027PolicyService
	{
	}

	/// <summary>
	/// Marker for the test that puts an empty WebServerURL into the config, kept apart from the
	/// role Part027Service reads the unchanged config under.
	/// </summary>
	[CApplication(AppName = "Part027Web", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part027WebService
	{
	}

	/// <summary>
	/// Paging provider over an in-memory table of keys 1..Count, as a server IPagingQueryService
	/// answers: the total, the keys after BeginKey, and the rows after LastRowVersion.
	/// </summary>
	public class Part027PagingProvider : IPagingQueryService
	{
		/// <summary>
		/// Highest key in the table: keys run from 1 to Count, so 25 keys by default and 450 when
		/// Part027SyncServices creates it.
		/// </summary>
		public int Count = 25;
		/// <summary>
		/// Name of the single long column in every table Rows builds; the sync factory sets it to
		/// LastRowVersion so that its subscriber reads the keys from that column.
		/// </summary>
		public string KeyName = "m_id";

		/// <summary>
		/// Builds a table with keys AAfter+1 up to the smaller of Count and AAfter+AAmount. With
		/// Count 25, AAfter 20 and AAmount 10 the loop yields 21 to 25; with AAfter at or above
		/// Count, or AAmount of zero, the table is empty.
		/// </summary>
		private ExDataTable Rows(long AAfter, long AAmount)
		{
			ExDataTable table = new ExDataTable("T_Item");
			table.Columns.Add(KeyName, typeof(long));
			for (long id = AAfter + 1; id <= Count && id <= AAfter + AAmount; id++)
			{
				table.Rows.Add(id);
			}
			return table;
		}

		/// <summary>
		/// Writes Count into TotalAmount of the first request row and hands the reserialised
		/// request back through ARequestData; the return value carries no data. The request table
		/// must hold at least one row.
		/// </summary>
		public byte[] GetAmount(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			ExDataTable request = ExDataTable.SetData(ARequestData);
			request.Rows[0][TDataRequestTableField.TotalAmount] = Count;
			ARequestData = request.Vdata;
			return null;
		}

		/// <summary>
		/// Reads BeginKey and Amount from the parameter list and returns the keys that follow
		/// BeginKey, serialised with Vdata.
		/// </summary>
		public byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			IDataParameterList param = CDataParameterList.SetData(AParamData);
			return Rows(Convert.ToInt64(param.Find("BeginKey").Value), Convert.ToInt64(param.Find("Amount").Value)).Vdata;
		}

		/// <summary>
		/// Takes LastRowVersion as the last key already delivered and Amount as the page size, both
		/// from the first request row, and returns the next page of keys.
		/// </summary>
		public byte[] RequestData(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			DataRow request = ExDataTable.SetData(ARequestData).Rows[0];
			return Rows(Convert.ToInt64(request[TDataRequestTableField.LastRowVersion]), Convert.ToInt64(request[TDataRequestTableField.Amount])).Vdata;
		}
	}

	/// <summary>
	/// A child object of a batch commit as the server's services are: it hands its commit data to
	/// a CBatchCommitChildManager and keeps the rows that reach it in place of a database.
	/// </summary>
	public class Part027BatchChild : IBatchCommitChild
	{
		/// <summary>
		/// Initialised in the constructor with Name and null; the Batch* methods below all pass
		/// this to it, and the batch test shows it calling back into BatchAddToDB and
		/// BatchSaveToDB.
		/// </summary>
		public CBatchCommitChildManager Manager = new CBatchCommitChildManager();
		/// <summary>
		/// Added and Saved keep the tables the manager hands over, for assertions; they stay null
		/// until the matching call arrives.
		/// </summary>
		public DataTable Added;
		public DataTable Saved;

		public Part027BatchChild() { Manager.Init(Name, null); }
		public string Name { get { return "T_Child"; } }
		/// <summary>
		/// Returns null: there are no nested children below this one.
		/// </summary>
		public List<IBatchCommitChild> GetChildBatchCommit() { return null; }
		public void SetCommitData(ExDataTable ATable) { Manager.SetCommitData(this, ATable); }
		public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj) { return Manager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj); }
		public bool BatchSave(ref IErrorMsg AErrorObj) { return Manager.BatchSave(this, ref AErrorObj); }
		public bool BatchRemove(ref IErrorMsg AErrorObj) { return Manager.BatchRemove(this, ref AErrorObj); }
		/// <summary>
		/// Records the modified rows instead of writing them anywhere, and reports success.
		/// </summary>
		public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj) { Saved = ATable; return true; }
		/// <summary>
		/// Deleted rows are accepted and dropped.
		/// </summary>
		public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj) { return true; }

		/// <summary>
		/// For each added row, adds the old m_rid, 100 plus that m_rid, and "N" followed by m_rid
		/// to the new-ID table. A row with m_rid 2 gives 102 and "N2", and the batch test reads 102
		/// back from the m_NewRID column.
		/// </summary>
		public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
		{
			Added = ATable;
			foreach (DataRow row in ATable.Rows)
			{
				ANewIDTable.Rows.Add(row["m_rid"], 100L + (long)row["m_rid"], "N" + row["m_rid"]);
			}
			return true;
		}
	}

	/// <summary>
	/// The data sync services of one table: Part027PagingProvider publishes, this subscriber keeps
	/// the keys it is given.
	/// </summary>
	public class Part027SyncServices : IDataSyncServiceFactory, IDataSubscribeService
	{
		/// <summary>
		/// Keys received by ExecCommit, in arrival order; the lock in ExecCommit guards it against
		/// concurrent commits.
		/// </summary>
		public List<long> Committed = new List<long>();

		/// <summary>
		/// Each call returns a new provider of 450 keys whose key column is LastRowVersion, so a
		/// page's rows carry the values that ExecCommit reads back.
		/// </summary>
		public IPagingQueryService CreatePagingQueryService() { return new Part027PagingProvider { Count = 450, KeyName = TDataRequestTableField.LastRowVersion }; }
		/// <summary>
		/// The factory is its own subscriber, so Committed on the instance a test holds receives
		/// every page.
		/// </summary>
		public IDataSubscribeService CreateDataSubscribeService() { return this; }
		public void GetPublishTableLastTime(byte[] AParamData, ref byte[] ARequestTableData, ref byte[] ASysData) { }

		/// <summary>
		/// Deserialises one page and appends each row's LastRowVersion, which the provider stores
		/// as long, so the cast holds.
		/// </summary>
		public void ExecCommit(byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			lock (Committed)
			{
				Committed.AddRange(ExDataTable.SetData(AData).Rows.Cast<DataRow>().Select(r => (long)r[TDataRequestTableField.LastRowVersion]));
			}
		}

		/// <summary>
		/// The InitService overloads do nothing; none of this class depends on a user, role or data
		/// access.
		/// </summary>
		public void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess) { }
		public void InitService(IUserInfo AUserInfo, string ABrandID) { }
		public void InitService(IUserInfo AUserInfo) { }
		public void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess) { }
		public void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess) { }
		public int Nothing() { return 0; }
	}

	/// <summary>The sync services of Part027SyncServices whose commit service throws for every page.</summary>
	public class Part027FailingSyncServices : Part027SyncServices, IDataSubscribeService
	{
		/// <summary>
		/// Because this class lists IDataSubscribeService again, calls through that interface reach
		/// this explicit ExecCommit instead of the base one. Only the commit fails, so the engine
		/// still pages the provider before it fails.
		/// </summary>
		void IDataSubscribeService.ExecCommit(byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			throw new InvalidOperationException("commit failed");
		}
	}

	[CApplication(AppName = "Part027Middle", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part027MiddleWareSvc : CBaseMiddleWareSvc
	{
		/// <summary>
		/// Reads the app role from the runtime type's attributes, so each subclass registers under
		/// its own AppName, then hands role, type and config path to the base Init.
		/// </summary>
		public void Open(string AConfigFile)
		{
			Init(CServerCommonUnit.GetAppRole(GetType()), GetType(), AConfigFile);
		}

		/// <summary>
		/// Exposes the server user the base class registers in Init, for the test that checks its
		/// UserID.
		/// </summary>
		public IUserInfo User { get { return m_UserInfo; } }

		/// <summary>
		/// Adds the client's login info before writing, so the log row can carry that client's
		/// login name, machine code and server; the log tests read these columns back from the
		/// database.
		/// </summary>
		public bool WriteSystemLog(byte[] ALoginInfo, string AOPKey)
		{
			DataWrapSvc.AddLoginInfo(ALoginInfo);
			return WriteSystemLog(AOPKey);
		}
	}

	/// <summary>A server of its own for the log test: a server application reads its services from its first config.</summary>
	[CApplication(AppName = "Part027Log", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part027LogMiddleWareSvc : Part027MiddleWareSvc
	{
	}

	/// <summary>A server of its own for the log test with a remote log service that cannot be created.</summary>
	[CApplication(AppName = "Part027RemoteLog", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part027RemoteLogMiddleWareSvc : Part027MiddleWareSvc
	{
	}

	/// <summary>A server of its own for the log test without a local log service.</summary>
	[CApplication(AppName = "Part027NoLog", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part027NoLogMiddleWareSvc : Part027MiddleWareSvc
	{
	}

	/// <summary>A batch-commit master as the server's services are, keeping what reaches it.</summary>
	public class Part027BatchMaster : IBatchCommitMaster
	{
		/// <summary>
		/// What the batch manager hands over. Removed holds deleted rows, so their values can be
		/// read only through DataRowVersion.Original.
		/// </summary>
		public DataTable Added, Removed, Saved;

		/// <summary>
		/// Left empty: the test drives the split through CBatchCommitManager.BatchSaveEntry, which
		/// receives this master.
		/// </summary>
		public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj) { }
		public List<IBatchCommitChild> GetChildBatchCommit() { return null; }
		public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj) { Saved = ATable; return true; }
		public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj) { Removed = ATable; return true; }

		/// <summary>
		/// Answers with one ID row for the first added row only, old m_rid to new ID 500, which the
		/// manager test finds in m_NewRID.
		/// </summary>
		public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
		{
			Added = ATable;
			NewIDTable.Rows.Add(ATable.Rows[0]["m_rid"], 500L, "N500");
			return true;
		}
	}

	public class Part027Tests
	{
		/// <summary>
		/// Writes a config under a new temp folder named with a GUID, so parallel or repeated calls
		/// never share a file. AEnableTicket fills EnableTicket and ADataFile fills the file name
		/// of DBInfo 2, which the AppType element selects as the server database. Local
		/// IOnlineUserService and ILocalSystemLogService entries are declared under
		/// RemoteObjectSettings.
		/// </summary>
		private static string WriteServerConfig(string AEnableTicket, string ADataFile = "")
		{
			string dir = Path.Combine(Path.GetTempPath(), "part027_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "Part027Server.config");
			File.WriteAllText(file,
@"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""AlbeliaAppSettings"" type=""System.Configuration.IgnoreSectionHandler"" />
  </configSections>
  <appSettings>
    <add key=""ServerURL"" value=""127.0.0.1"" />
    <add key=""IsCheckOnlineUser"" value=""true"" />
    <add key=""IsWriteLocalSystemLog"" value=""true"" />
    <add key=""EnableTicket"" value=""" + AEnableTicket + @""" />
  </appSettings>
  <AlbeliaAppSettings>
    <DBSettings>
      <AppType Value=""Server"" DBInfoID=""2"" />
      <DBInfo ID=""1"" DBMSID=""MSACCESS"" DBName=""Other"" />
      <DBInfo ID=""2"" DBMSID=""MSACCESS"" DBName=""Part027"" OleProvider=""Microsoft.Jet.OLEDB.4.0"" FileName=""" + ADataFile + @""" />
    </DBSettings>
    <RemoteObjectSettings>
      <Object Name=""IOnlineUserService"" Type=""Local"" ServerType=""Local"" Uri=""Program@quaveTia.Common.Services.COnlineUserDBManager"" />
      <Object Name=""ILocalSystemLogService"" Type=""Local"" ServerType=""Local"" Uri=""Program@quaveTia.Common.CSystemLogDBManager"" />
    </RemoteObjectSettings>
  </AlbeliaAppSettings>
</configuration>");
			return file;
		}

		[Fact]
		public void ServerConfig_IsReadFromTheConfigFile()
		{
			string file = WriteServerConfig("false");
			// The role comes from the attributes of Part027Service.
			IAppRole role = CServerCommonUnit.GetAppRole(typeof(Part027Service));
			ISysConfigRole sysRole;
			// Registers the server user from the config file and returns it with the system role
			// that selects its platform config.
			IUserInfo user = CServerCommonUnit.GetServerUserInfo(role, typeof(Part027Service), file, out sysRole);
			Assert.NotNull(user);
			Assert.NotNull(sysRole);
			// The config is found by role and user together; the asserts check that values from
			// appSettings, DBSettings and RemoteObjectSettings were all read.
			IAppConfigManager config = CServerPlatformConfigManager.GetPlatformConfig(sysRole, user);
			Assert.NotNull(config);
			Assert.Equal("Part027", config.DBInfo.DBName);
			Assert.True(config.IsCheckOnlineUser);
			Assert.Equal("127.0.0.1", config.ServerURL);
			Assert.NotNull(config.GetRemoteObjectConfig("IOnlineUserService"));

			// Every service instance registers its own server user and config; each must still
			// be found after later ones.
			List<IUserInfo> users = new List<IUserInfo> { user };
			// Four more registrations from the same file; afterwards all five users, the first
			// included, must still map to a config under the first role.
			for (int i = 0; i < 4; i++)
			{
				ISysConfigRole later;
				users.Add(CServerCommonUnit.GetServerUserInfo(role, typeof(Part027Service), file, out later));
			}
			Assert.All(users, AUser => Assert.NotNull(CServerPlatformConfigManager.GetPlatformConfig(sysRole, AUser)));
		}

		[Fact]
		public void ServerConfig_WithAnEmptyWebServerURL_StillReadsTheLaterSettings()
		{
			string file = WriteServerConfig("false");
			// Puts an empty WebServerURL ahead of ServerURL; the test expects the empty value to
			// be kept as "" and the following ServerURL still to be read.
			File.WriteAllText(file, File.ReadAllText(file).Replace("<appSettings>", "<appSettings><add key=\"WebServerURL\" value=\"\" />"));
			IAppRole role = CServerCommonUnit.GetAppRole(typeof(Part027WebService));
			ISysConfigRole sysRole;
			IUserInfo user = CServerCommonUnit.GetServerUserInfo(role, typeof(Part027WebService), file, out sysRole);
			IAppConfigManager config = CServerPlatformConfigManager.GetPlatformConfig(sysRole, user);
			Assert.Equal("", config.WebServerURL);
			Assert.Equal("127.0.0.1", config.ServerURL);
		}

		[Fact]
		public void ServerUser_RegisteredBySysUser_IsTheRolesLocalUser()
		{
			// An empty config path is passed below, so the server user comes from the role alone.
			IAppRole role = CServerCommonUnit.GetAppRole(typeof(Part027UserService));
			Assert.IsType<CServerAppRole>(role);
			Assert.Equal("Part027User", role.AppName);
			ISysConfigRole sysRole;
			IUserInfo user = CServerCommonUnit.GetServerUserInfo(role, typeof(Part027UserService), "", out sysRole);
			Assert.NotNull(user);
			Assert.Equal("Part027User", user.UserID);
			Assert.Equal(EPlatformType.PartPlatform, sysRole.PlatformType);
			// The registered server user is the role's local user until it is unregistered, after
			// which FindLocalUser returns null.
			Assert.Same(user, role.FindLocalUser());
			CServerUserManager.UnRegisterUser(user);
			Assert.Null(role.FindLocalUser());
		}

		[Fact]
		public void ServerUser_RegisteredAsAssociator_IsAMemberUser_NotTheLocalOne()
		{
			IAppRole role = CServerCommonUnit.GetAppRole(typeof(Part027UserService));
			// An Associator registration takes the app name as UserID but is not stored as a local
			// user; UnRegisterUser returns true for it.
			IUserInfo member = CServerUserManager.RegisterUser(role, ESysUserType.Associator);
			Assert.Equal(ESysUserType.Associator, member.UserType);
			Assert.Equal("Part027User", member.UserID);
			Assert.Null(role.UserManager.FindLocalUserInfo("Part027User"));
			Assert.True(CServerUserManager.UnRegisterUser(member));
		}

		[Fact]
		public void Passport_IsIssued_VerifiedOnlyWithItsLatestTicket()
		{
			// The login table lists one row per thread, with columns for app, server IP, process,
			// machine, domain and thread.
			ExDataTable login = new ExDataTable("T_Login");
			foreach (string name in new string[] { "m_app_id", "m_server_ip", "m_process_id", "m_machineid" })
			{
				login.Columns.Add(name, typeof(string));
			}
			login.Columns.Add("m_domainid", typeof(int));
			login.Columns.Add("m_threadid", typeof(int));
			login.Rows.Add("app027", "127.0.0.1", "p1", "m1", 1, 7);
			IErrorMsg error = new CErrorMsg();
			// current starts out as the same array as issued; VerifyPassport takes it by ref.
			byte[] issued = CServerPassPortManager.GenericPassport("A027", "U027", login, ref error);
			byte[] current = issued;
			byte[] errorData;
			// The first verification succeeds and passes back a new passport through current; the
			// original bytes then fail and the new ones still pass, so only the latest ticket is
			// accepted.
			Assert.True(CServerPassPortManager.VerifyPassport(ref current, out errorData));
			Assert.False(CServerPassPortManager.VerifyPassport(ref issued, out errorData));
			Assert.True(CServerPassPortManager.VerifyPassport(ref current, out errorData));
			byte[] none = null;
			// The unverifying service accepts even a null passport.
			Assert.True(new CUnVerifyPassprotService().VerifyPassport(ref none, out errorData));
		}

		[Fact]
		public void Passport_FreedOnOneThread_LeavesTheOtherThreadsOfTheMachineValid()
		{
			ExDataTable login = new ExDataTable("T_Login");
			foreach (string name in new string[] { "m_app_id", "m_server_ip", "m_process_id", "m_machineid" })
			{
				login.Columns.Add(name, typeof(string));
			}
			login.Columns.Add("m_domainid", typeof(int));
			login.Columns.Add("m_threadid", typeof(int));
			// Two threads, 7 and 8, of one process on one machine.
			login.Rows.Add("app027f", "127.0.0.1", "p2", "m2", 1, 7);
			login.Rows.Add("app027f", "127.0.0.1", "p2", "m2", 1, 8);
			IErrorMsg error = new CErrorMsg();
			byte[] first = CServerPassPortManager.GenericPassport("A027F", "U027", login, ref error);
			// After removing the row for thread 7, the second passport covers thread 8 alone;
			// freeing the first passport must leave the second valid.
			login.Rows.RemoveAt(0);
			byte[] second = CServerPassPortManager.GenericPassport("A027F", "U027", login, ref error);
			CServerPassPortManager.FreePassport(CUserPassport.GetPassport(first));
			byte[] errorData;
			Assert.True(CServerPassPortManager.VerifyPassport(ref second, out errorData));
		}

		[Fact]
		public void PublishTableList_IsGivenAgainByTheSamePublisher()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			string file;
			// The database is created from the schema file; it is disposed before its file is
			// deleted.
			using (AccessDataAccess data = OpenServerData(out file))
			{
				CDataPublishManager publisher = new CDataPublishManager();
				publisher.InitService(sysRole, data);
				// The same table list is requested twice from one publisher; the second answer
				// must come back with as many rows as the first.
				byte[] first = publisher.GetTableList("T_Price_PublishTable");
				byte[] second = publisher.GetTableList("T_Price_PublishTable");
				Assert.NotNull(second);
				Assert.Equal(ExDataTable.SetData(first).Rows.Count, ExDataTable.SetData(second).Rows.Count);
			}
			File.Delete(file);
		}

		/// <summary>
		/// Registers the server user for AType with an empty config path and returns the role with
		/// the user and system role it produced.
		/// </summary>
		private static IAppRole RegisterServer(Type AType, out IUserInfo AUser, out ISysConfigRole ASysRole)
		{
			IAppRole role = CServerCommonUnit.GetAppRole(AType);
			AUser = CServerCommonUnit.GetServerUserInfo(role, AType, "", out ASysRole);
			return role;
		}

		[Fact]
		public void Permission_IsCheckedAgainstTheRightTables_AndAdminRules()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			IAppRole role = RegisterServer(typeof(Part027RightsService), out user, out sysRole);
			// Right objects map each object key to a code; the rights table maps a code to a
			// right. r_order has code O1 but no right row.
			ExDataTable objects = new ExDataTable(TRightObjectTableV1.TableName);
			objects.Columns.Add(TRightObjectTableV1.Key, typeof(string));
			objects.Columns.Add("m_rightobj_code", typeof(string));
			objects.Rows.Add("r_brand_manager", "B1");
			objects.Rows.Add("r_order", "O1");
			ExDataTable rights = new ExDataTable(TRightListTableV1.TableName);
			rights.Columns.Add("m_rightobj_code", typeof(string));
			rights.Columns.Add(TRightListTableV1.Key, typeof(string));
			rights.Rows.Add("B1", "read");
			ExDataSet set = new ExDataSet();
			set.Tables.Add(objects);
			set.Tables.Add(rights);
			CPermissionController controller = new CPermissionController(role);
			// With these tables, B1 grants only read on r_brand_manager, and r_order has neither
			// rights nor permission data.
			controller.SetRightObject(set);
			Assert.True(controller.CheckPermission("r_brand_manager", "read"));
			Assert.False(controller.CheckPermission("r_brand_manager", "write"));
			Assert.False(controller.CheckPermission("r_order", "read"));
			Assert.NotNull(controller.GetPermissionData("r_brand_manager"));
			Assert.Null(controller.GetPermissionData("r_order"));

			// With login name admin the check of r_order passes; once LocalUserKind is Default,
			// r_order is refused again while write on r_brand_manager is granted, which is what
			// the test expects.
			user.LoginName = "admin";
			Assert.True(controller.CheckPermission("r_order", "read"));
			user.LocalUserKind = ELocalUserKind.Default;
			Assert.False(controller.CheckPermission("r_order", "read"));
			Assert.True(controller.CheckPermission("r_brand_manager", "write"));
		}

		[Fact]
		public void GroupPolicy_RegistersTheLoginPolicyFromPackedFlags()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			IAppRole role = RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			CServerGroupPolicyManager manager = (CServerGroupPolicyManager)role.GroupPolicyManager;
			manager.InitService(sysRole, null);
			// The four login flags are packed into one wrapper whose UserData is handed to the
			// manager.
			CDataWrapHelper flags = new CDataWrapHelper();
			flags.Add(LoginGroupPolicyKey.IsVerifyMachine, true);
			flags.Add(LoginGroupPolicyKey.IsCheckAccountState, false);
			flags.Add(LoginGroupPolicyKey.IsCheckAppDate, true);
			flags.Add(LoginGroupPolicyKey.IsCheckAppState, false);
			// The cast to object picks the RegeditGroupPolicy overload that takes object; the
			// login policy is then found under AppGroupPolicy with each flag as packed.
			manager.RegeditGroupPolicy((object)flags.UserData);
			CLoginPolicy policy = (CLoginPolicy)manager.FindGroupPolicy(GroupPolicyNameDefine.AppGroupPolicy);
			Assert.True(policy.IsVerifyMachine);
			Assert.False(policy.IsCheckAccountState);
			Assert.True(policy.IsCheckAppDate);
			Assert.False(policy.IsCheckAppState);
		}

		[Fact]
		public void ClientDataTable_WrapsRows_TracksChanges_AndSorts()
		{
			DataTable source = new DataTable("T_Item");
			source.Columns.Add("m_id", typeof(int));
			source.Columns.Add("m_price", typeof(decimal));
			source.Rows.Add(1, 12.50m);
			source.Rows.Add(2, 3m);
			// The wrapper is built over an existing table, with no changes until a row is added.
			CClientDataTable table = new CClientDataTable(source);
			table.SetPrimaryKey("m_id");
			Assert.Equal(12.5, table.Find(1).GetValue("m_price"));
			Assert.False(table.IsModified);

			IClientDataRow added = table.NewRow();
			added.SetValue("m_id", 3);
			added.SetValue("m_price", 1.0);
			table.AddRow(added);
			Assert.True(table.IsModified);
			// GetChanges takes the row state as an int; the single added row is counted.
			Assert.Equal(1, table.GetChanges((int)DataRowState.Added).RowCount);
			// Sorting by m_id descending puts the added row, key 3, first.
			table.Sort("m_id DESC");
			Assert.Same(added, table.GetRow(0));

			CClientDataTableList list = new CClientDataTableList();
			list.Add(table);
			// The list finds the table under a name that differs only in case.
			Assert.Same(table, list.GetTable("t_item"));
		}

		[Fact]
		public void PagingQuery_CountsPages_AndOpensALaterPageByKey()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			// The default provider holds 25 keys, so with a page size of 10 there are three pages,
			// the last holding 5 keys.
			CPagingQueryController paging = new CPagingQueryController(sysRole, user, new Part027PagingProvider(), new CDataParameterList());
			SRequestData request = new SRequestData();
			request.TableName = "T_Item";
			request.PageSize = 10;
			paging.SetRequestData(request);
			Assert.Equal(3, paging.GetPageAmount("m_id"));
			// The indexer opens a page by number: page 2 starts after key 20 and stops at Count,
			// giving 21 to 25, while page 0 holds a full 10 rows.
			ExDataTable last = paging[2];
			Assert.Equal(new long[] { 21, 22, 23, 24, 25 }, last.Rows.Cast<DataRow>().Select(r => (long)r["m_id"]).ToArray());
			Assert.Equal(10, paging[0].Rows.Count);
		}

		[Fact]
		public void BatchCommitChild_HandsAddedAndModifiedRowsOn_AndReturnsTheNewIDs()
		{
			ExDataTable rows = new ExDataTable("T_Child");
			rows.Columns.Add("m_rid", typeof(long));
			rows.Columns.Add("m_name", typeof(string));
			// Row 1 is accepted and then modified, and row 2 is added, so Delta carries one
			// modified and one added row.
			rows.Rows.Add(1L, "old");
			rows.AcceptChanges();
			rows.Rows[0]["m_name"] = "changed";
			rows.Rows.Add(2L, "new");
			// The child table holds the delta bytes in m_1; the commit table pairs the name
			// T_Child in m_1 with the child bytes in m_2.
			ExDataTable child = new ExDataTable();
			child.Columns.Add("m_1", typeof(byte[]));
			child.Rows.Add(rows.Delta);
			ExDataTable commit = new ExDataTable();
			commit.Columns.Add("m_1", typeof(string));
			commit.Columns.Add("m_2", typeof(byte[]));
			commit.Rows.Add("T_Child", child.Vdata);

			Part027BatchChild target = new Part027BatchChild();
			target.SetCommitData(commit);
			IErrorMsg error = new CErrorMsg();
			ExDataTable result;
			// BatchAdd passes only the added row on, and its result holds the serialised new-ID
			// table in m_1; 102 is 100 plus m_rid 2.
			Assert.True(target.BatchAdd(null, null, out result, ref error));
			Assert.Equal("new", target.Added.Rows[0]["m_name"]);
			ExDataTable newIDs = ExDataTable.SetData(ExConvert.ToBytes(result.Rows[0]["m_1"]));
			Assert.Equal(102L, newIDs.Rows[0]["m_NewRID"]);
			// BatchSave passes only the modified row on, carrying its new value.
			Assert.True(target.BatchSave(ref error));
			Assert.Equal("changed", target.Saved.Rows[0]["m_name"]);
		}

		[Fact]
		public void DataSync_RunFromTheThreadPool_CommitsEveryPageThenReportsTheTable()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			Part027SyncServices services = new Part027SyncServices();
			CDataSyncEngine engine = new CDataSyncEngine(sysRole, user, new CDataParameterList());
			engine.RegisterDataSyncService(services);
			ManualResetEvent done = new ManualResetEvent(false);
			engine.RegisterSyncCompletedEvent((AIsOk, AError) => done.Set());
			// The request table has one row for T_Item with every row version and amount at zero,
			// so the sync starts from the first key.
			ExDataTable enable = new ExDataTable(TDataRequestTableField.TableName);
			enable.Columns.Add(TDataRequestTableField.Name, typeof(string));
			foreach (string name in new string[] { TDataRequestTableField.LastRowVersion, TDataRequestTableField.ProviderMaxRowVersion, TDataRequestTableField.Amount, TDataRequestTableField.TotalAmount })
			{
				enable.Columns.Add(name, typeof(long));
			}
			enable.Rows.Add("T_Item", 0L, 0L, 0L, 0L);

			// The pool is limited to two threads, and the engine runs on one of them; the
			// completion event releases the wait, allowing up to 20 seconds.
			CExThreadPool.SetMaxThreads(2, 0);
			Assert.True(CExThreadPool.QueueUserWorkItem(AState => engine.Start((ExDataTable)AState, true), enable));
			Assert.True(done.WaitOne(20000));
			engine.EndTask();
			// Committed must hold 1 to 450 in order, so every page arrived once and in key order.
			Assert.Equal(Enumerable.Range(1, 450).Select(i => (long)i), services.Committed);
		}

		[Fact]
		public void DataSync_WhenTheCommitServiceThrows_ReportsTheTableAsFailed()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			CDataSyncEngine engine = new CDataSyncEngine(sysRole, user, new CDataParameterList());
			engine.RegisterDataSyncService(new Part027FailingSyncServices());
			ManualResetEvent done = new ManualResetEvent(false);
			// Starts as true, so the final assert shows that the completion event ran and reported
			// false.
			bool reported = true;
			engine.RegisterSyncCompletedEvent((AIsOk, AError) => { reported = AIsOk; done.Set(); });
			ExDataTable enable = new ExDataTable(TDataRequestTableField.TableName);
			enable.Columns.Add(TDataRequestTableField.Name, typeof(string));
			foreach (string name in new string[] { TDataRequestTableField.LastRowVersion, TDataRequestTableField.ProviderMaxRowVersion, TDataRequestTableField.Amount, TDataRequestTableField.TotalAmount })
			{
				enable.Columns.Add(name, typeof(long));
			}
			enable.Rows.Add("T_Item", 0L, 0L, 0L, 0L);

			// Started directly on the test thread, unlike the thread-pool sync test.
			engine.Start(enable, true);
			Assert.True(done.WaitOne(20000));
			engine.EndTask();
			Assert.False(reported);
		}

		[Fact]
		public void MiddleWare_Init_RegistersTheServer_AndTakesTheTicketServiceOnlyWhenEnabled()
		{
			Part027MiddleWareSvc service = new Part027MiddleWareSvc();
			// Tickets are off here, so the middleware takes the unverifying passport service,
			// which accepts a null passport.
			service.Open(WriteServerConfig("false"));
			Assert.Equal("Part027Middle", service.User.UserID);
			Assert.IsType<CUnVerifyPassprotService>(service.UserPassportService);
			byte[] none = null;
			byte[] errorData;
			Assert.True(service.VerifyPassport(ref none, out errorData));
			// With tickets on, the passport service must come from the config; none is configured.
			Assert.ThrowsAny<Exception>(() => new Part027MiddleWareSvc().Open(WriteServerConfig("true")));
		}

		[Fact]
		public void ServerDataSvcManager_KeepsOneServicePerThread()
		{
			// A new database file is created and closed before the manager opens its own
			// connection to it.
			string file = Path.Combine(Path.GetTempPath(), "part027_" + Guid.NewGuid().ToString("N") + ".mdb");
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = file;
			using (AccessDataAccess creator = new AccessDataAccess(info, new CHelperContainer()))
			{
				Assert.True(creator.CreateDataBase(file));
			}
			CServerDataSvcManager manager = new CServerDataSvcManager();
			IErrorMsg error = new CErrorMsg();
			string connection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file;
			// The service is registered under the names Part027 and Main; looking it up again on
			// the same thread returns the same object.
			IDataAccess service = manager.CreateDataSvc("Part027", "Main", connection, EDatabaseName.Access, false, ref error);
			Assert.True(error.IsOK);
			Assert.Same(service, manager.GetDataSvc("Part027", "Main", ref error));
			// seen starts as the service itself, so a null afterwards shows that the lookup on the
			// other thread found nothing.
			IDataAccess seen = service;
			Thread other = new Thread(() => { IErrorMsg otherError = new CErrorMsg(); seen = manager.GetDataSvc("Part027", "Main", ref otherError); });
			other.Start();
			other.Join();
			Assert.Null(seen);
			// After Remove, the same thread's lookup also returns null.
			manager.Remove(service, ref error);
			Assert.Null(manager.GetDataSvc("Part027", "Main", ref error));
			File.Delete(file);
		}

		[Fact]
		public void BatchCommitManager_SplitsTheMasterChanges_AndReturnsTheNewIDs()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			string file = Path.Combine(Path.GetTempPath(), "part027_" + Guid.NewGuid().ToString("N") + ".mdb");
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = file;
			AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer());
			Assert.True(data.CreateDataBase(file));
			CBatchCommitManager manager = new CBatchCommitManager();
			manager.InitService(sysRole, data);

			ExDataTable rows = new ExDataTable("T_Master");
			rows.Columns.Add("m_rid", typeof(long));
			rows.Columns.Add("m_name", typeof(string));
			// Row 1 is modified, row 2 deleted and row 3 added, so the delta holds one change of
			// each kind.
			rows.Rows.Add(1L, "kept");
			rows.Rows.Add(2L, "gone");
			rows.AcceptChanges();
			rows.Rows[0]["m_name"] = "changed";
			rows.Rows[1].Delete();
			rows.Rows.Add(3L, "new");
			ExDataTable package = new ExDataTable();
			package.Columns.Add("m_1", typeof(byte[]));
			package.Rows.Add(rows.Delta);
			// packed is passed by ref: BatchSaveEntry replaces it with a table whose m_1 holds the
			// new-ID table.
			byte[] packed = package.Vdata;
			IErrorMsg error = new CErrorMsg();
			Part027BatchMaster master = new Part027BatchMaster();
			// The manager splits the delta and hands the master its added, removed and saved rows;
			// 500 comes from Part027BatchMaster.
			manager.BatchSaveEntry(master, null, ref packed, ref error);

			Assert.True(error.IsOK);
			Assert.Equal("new", master.Added.Rows[0]["m_name"]);
			Assert.Equal(2L, master.Removed.Rows[0]["m_rid", DataRowVersion.Original]);
			Assert.Equal("changed", master.Saved.Rows[0]["m_name"]);
			ExDataTable newIDs = ExDataTable.SetData(ExConvert.ToBytes(ExDataTable.SetData(packed).Rows[0]["m_1"]));
			Assert.Equal(500L, newIDs.Rows[0]["m_NewRID"]);
			data.Dispose();
			File.Delete(file);
		}
		/// <summary>A server database: an Access file (SQLite underneath) with the tables of start/Server/schema.sql.</summary>
		private static AccessDataAccess OpenServerData(out string AFile)
		{
			AFile = Path.Combine(Path.GetTempPath(), "part027_" + Guid.NewGuid().ToString("N") + ".mdb");
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = AFile;
			AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer());
			// The schema file is run in a single Execute call; the caller owns the returned data
			// access and deletes the file.
			Assert.True(data.CreateDataBase(AFile));
			long affected;
			data.Execute(File.ReadAllText(DataTests.SchemaFile()), out affected);
			return data;
		}

		/// <summary>The login info a client's system data carries.</summary>
		private static ExDataTable LoginInfo()
		{
			ExDataTable login = new ExDataTable("T_Login");
			string[] names = { "m_app_id", "m_app_name", "m_name_cn", "m_host_name", "m_ip", "m_net_address", "m_machineid", "m_account_code", "m_login_name", "m_server_ip" };
			foreach (string name in names)
			{
				login.Columns.Add(name, typeof(string));
			}
			login.Rows.Add("app027", "Part027", "", "h027", "127.0.0.1", "00-11", "m027", "A027", "u027", "127.0.0.1");
			return login;
		}

		/// <summary>
		/// Runs AAction with HKLM\SoftWare\PridaLin\Server "Path" naming the folder of Program.dll, where the
		/// server loads its local services from. The server joins it and the config's Uri with '\';
		/// Mono reads such a path only when MONO_IOMAP=all is set at its start (Program.Tests.runsettings).
		/// </summary>
		private static void InServerFolder(Action AAction)
		{
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SoftWare\PridaLin\Server");
			// The trailing slash is trimmed from the base directory before it is stored as Path.
			key.SetValue("Path", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
			try
			{
				AAction();
			}
			finally
			{
				// Runs in finally, so the value is removed even when the action throws; the key
				// itself stays.
				key.DeleteValue("Path");
			}
		}

		[Fact]
		public void SystemLog_WrittenByTheMiddleWare_IsReadBackFromTheServerDatabase()
		{
			string file;
			using (AccessDataAccess data = OpenServerData(out file))
			{
				InServerFolder(() =>
				{
					// The subclass gives a separate application name, and the config points DBInfo
					// 2 at the database just created.
					Part027MiddleWareSvc service = new Part027LogMiddleWareSvc();
					service.Open(WriteServerConfig("false", file));
					Assert.True(service.WriteSystemLog(LoginInfo().Vdata, "OP_Login"));
				});
				IDataParameter[] key;
				data.CreateDBParameters(1, out key);
				key[0].Value = "OP_Login";
				DataTable saved;
				// The log row is looked up by its operation key through one positional parameter;
				// exactly one row must match.
				Assert.Equal(1, data.Select("T_System_Log", "*", "m_op_key = ?", out saved, key));
				Assert.Equal("u027", saved.Rows[0]["m_login_name"]);
				Assert.Equal("m027", saved.Rows[0]["m_machine_code"]);
				Assert.Equal("127.0.0.1", saved.Rows[0]["m_login_server"]);
			}
			File.Delete(file);
		}

		[Fact]
		public void SystemLog_WithARemoteLogServiceThatCannotBeCreated_IsStillWrittenLocally()
		{
			string file;
			using (AccessDataAccess data = OpenServerData(out file))
			{
				InServerFolder(() =>
				{
					string config = WriteServerConfig("false", file);
					// Adds a remote log service whose Uri names an assembly that cannot be loaded.
					File.WriteAllText(config, File.ReadAllText(config).Replace("</RemoteObjectSettings>",
						"<Object Name=\"IRemoteSystemLogService\" Type=\"Local\" ServerType=\"Local\" Uri=\"Missing027@quaveTia.Common.CSystemLogDBManager\" /></RemoteObjectSettings>"));
					Part027MiddleWareSvc service = new Part027RemoteLogMiddleWareSvc();
					service.Open(config);
					// Writing still succeeds, and the row still reaches the local database.
					Assert.True(service.WriteSystemLog(LoginInfo().Vdata, "OP_RemoteLog"));
				});
				IDataParameter[] key;
				data.CreateDBParameters(1, out key);
				key[0].Value = "OP_RemoteLog";
				DataTable saved;
				Assert.Equal(1, data.Select("T_System_Log", "*", "m_op_key = ?", out saved, key));
			}
			File.Delete(file);
		}

		[Fact]
		public void SystemLog_WithLocalLoggingOnButNoLocalLogService_ReportsNotWritten()
		{
			string config = WriteServerConfig("false");
			// Renaming the entry leaves no ILocalSystemLogService while IsWriteLocalSystemLog
			// stays true, and the write is expected to report false.
			File.WriteAllText(config, File.ReadAllText(config).Replace("<Object Name=\"ILocalSystemLogService\"", "<Object Name=\"INoLocalSystemLogService\""));
			Part027MiddleWareSvc service = new Part027NoLogMiddleWareSvc();
			service.Open(config);
			Assert.False(service.WriteSystemLog(LoginInfo().Vdata, "OP_NoLog"));
		}

		[Fact]
		public void OnlineUser_IsOnlineFromRegisterUntilUnregister()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			string file;
			using (AccessDataAccess data = OpenServerData(out file))
			{
				IOnlineUserService service = new COnlineUserDBManager();
				service.InitService(user, sysRole, data);
				byte[] login = LoginInfo().Vdata;
				byte[] sysData = null;
				// The user is offline before registering; a second registration still succeeds,
				// and a single unregister takes the user offline again.
				Assert.False(service.IsUserOnline(login, ref sysData));
				Assert.True(service.RegistOnlineUser(login, ref sysData));
				Assert.True(service.RegistOnlineUser(login, ref sysData));
				Assert.True(service.IsUserOnline(login, ref sysData));
				Assert.True(service.UnRegisterOnlineUser(login, ref sysData));
				Assert.False(service.IsUserOnline(login, ref sysData));
			}
			File.Delete(file);
		}

		[Fact]
		public void MiddleWare_GetServiceObject_CreatesTheLocalServiceFromTheServerFolder()
		{
			InServerFolder(() =>
			{
				Part027MiddleWareSvc service = new Part027MiddleWareSvc();
				service.Open(WriteServerConfig("false"));
				// Needs the registry path set by InServerFolder, because the service is created
				// from the server folder named in the config's Uri.
				Assert.IsType<COnlineUserDBManager>(service.GetServiceObject(typeof(IOnlineUserService)));
			});
		}

		[Fact]
		public void Select_WithAParameterWhoseNameBeginsAnother_BindsBoth()
		{
			IUserInfo user;
			ISysConfigRole sysRole;
			RegisterServer(typeof(Part027PolicyService), out user, out sysRole);
			string file;
			using (AccessDataAccess data = OpenServerData(out file))
			{
				long affected;
				// Three rows are inserted; only the first two should match the query below.
				data.Execute("create table T_Prefix027 (m_rid integer, m_name varchar(20)); insert into T_Prefix027 values (1, 'one'); insert into T_Prefix027 values (2, 'two'); insert into T_Prefix027 values (3, 'three')", out affected);
				COnlineUserDBManager service = new COnlineUserDBManager();
				service.InitService(user, sysRole, data);
				IDataParameterList keys = new CDataParameterList();
				// The parameter name rid begins rid2, and both must bind to their own values, so
				// the query returns one and two and not three.
				keys.Add(new CExDataParameter { DbTypeName = typeof(long).Name, ParameterName = "rid", Value = 1L });
				keys.Add(new CExDataParameter { DbTypeName = typeof(long).Name, ParameterName = "rid2", Value = 2L });
				byte[] sysData = null;
				ExDataTable read = ExDataTable.SetData(service.Select("select m_name from T_Prefix027 where (m_rid = :rid) or m_rid = :rid2 order by m_rid", keys, ref sysData));
				Assert.Equal(new[] { "one", "two" }, read.Rows.Cast<DataRow>().Select(r => (string)r["m_name"]).ToArray());
			}
			File.Delete(file);
		}

		[Fact]
		public void BatchCommitChild_SaveWithoutCommitData_Succeeds()
		{
			IErrorMsg error = new CErrorMsg();
			// BatchSave is expected to succeed even when SetCommitData has never been called.
			Assert.True(new Part027BatchChild().BatchSave(ref error));
		}

		[Fact]
		public void ClientDataTable_DeletedRow_IsReturnedByGetChanges()
		{
			DataTable source = new DataTable("T_Item");
			source.Columns.Add("m_id", typeof(int));
			source.Rows.Add(1);
			source.Rows.Add(2);
			CClientDataTable table = new CClientDataTable(source);
			table.SetPrimaryKey("m_id");
			// The deleted row must still appear in the deleted changes, with its m_id readable.
			table.Find(2).Delete();
			Assert.Equal(2, table.GetChanges((int)DataRowState.Deleted).GetRow(0).GetValue("m_id"));
		}

		[Fact]
		public void ThreadPool_OfOneThread_RunsAnotherWorkItemAfterTheFirstEnds()
		{
			// The pool is limited to one thread.
			CExThreadPool.SetMaxThreads(1, 0);
			ManualResetEvent firstRan = new ManualResetEvent(false);
			Thread first = null;
			Assert.True(CExThreadPool.QueueUserWorkItem(AState => { first = Thread.CurrentThread; firstRan.Set(); }));
			Assert.True(firstRan.WaitOne(5000));
			// Join returns once the first item's thread has ended, so the second item can only run
			// if the pool starts work after its only thread is gone.
			first.Join();
			ManualResetEvent secondRan = new ManualResetEvent(false);
			Assert.True(CExThreadPool.QueueUserWorkItem(AState => secondRan.Set()));
			Assert.True(secondRan.WaitOne(5000));
		}
	}
}
