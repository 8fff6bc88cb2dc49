/*
 * Runs end-to-end tests of the price, business and quote services against a server host that
 * starts on a free loopback port, using its own copy of the server config in a temporary folder.
 * The fixture owns three things: the host, a client built from the shipped client config that
 * finds services by interface name, and a direct connection for seeding rows. xUnit shares one
 * fixture across every test in the class, so tests keep apart by using their own brand, project,
 * organ or document codes. A test builds client tables with Table and Row, sends their packed
 * bytes to a looked-up service, and reads answers back with Column, or with Rows for the private
 * databases that Local makes. When a service call fails, the tail of the server's error log
 * becomes the assertion message.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.BizPlatform.Services;
using Albelia.PartPlatform.Services;
using quaveTia.Common;
using quaveTia.Common.Attribute;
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
		/// <summary>
		/// The folder name is a GUID in "N" format (32 hex digits, no hyphens) under the temp path,
		/// so two fixtures never share config or database files. Dispose deletes the folder
		/// recursively.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "part029_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Started in the constructor only after the config copy exists. Stopped in Dispose before
		/// the folder is removed.
		/// </summary>
		private readonly CServerHost m_Host = new CServerHost();
		/// <summary>
		/// Built after the host has started, and given the same port.
		/// </summary>
		private readonly Client m_Client;
		/// <summary>
		/// The loopback port picked in the constructor. Both the host and the client's first server
		/// entry use it.
		/// </summary>
		public readonly int Port;

		/// <summary>
		/// A settings manager registered under a client app role. It reads the shipped client
		/// config and changes only the port of server entry 0.
		/// </summary>
		private class Client : CAppSettingManager
		{
			public Client(int APort) : base(new CServerAppRole("Part029Client", EAppType.Client, new CHelperContainer()))
			{
				// The path is relative to the test binaries' base directory, so the shipped client
				// config must sit in the build output under Client/Config/common.
				LoadAppConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"));
				// Server entry 0 takes the fixture's port as a string. Without this line the
				// client would use whatever port the shipped config names.
				AppConfigManager.GetServerInfo(0).Port = APort.ToString();
			}

			public T Lookup<T>()
			{
				// The remote object config is found by the interface's short type name, e.g.
				// "ICalculateModeService". Every interface the tests look up therefore needs an
				// entry of that name in the client config. The returned object is cast to T.
				return (T)GetServiceObject(AppConfigManager.GetRemoteObjectConfig(typeof(T).Name), typeof(T));
			}
		}

		/// <summary>
		/// The steps run in a fixed order: copy the config into the private folder, find a free
		/// port, start the host on that config and port, and only then build the client pointing at
		/// that port.
		/// </summary>
		public Part029Server()
		{
			Directory.CreateDirectory(Dir);
			string config = Path.Combine(Dir, "Server.config");
			// Copying keeps the host's files inside Dir rather than in the build output. Execute
			// opens Server.db in this same folder.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			// Binding to port 0 lets the operating system assign a free port. The listener is
			// stopped at once so the host can bind that port itself.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			m_Host.Start(config, Port);
			m_Client = new Client(Port);
		}

		public T Lookup<T>()
		{
			// The one way tests reach a served interface. Each call asks the client for the object
			// again.
			return m_Client.Lookup<T>();
		}

		/// <summary>Runs SQL on the server's database, as the test's own writes.</summary>
		public void Execute(string ASQL)
		{
			// Opens a separate connection to Server.db in the fixture folder, so seeded rows skip
			// the services entirely. The connection is disposed after its one statement.
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = Path.Combine(Dir, "Server.db");
			using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
			{
				long affected;
				// The test fails unless Execute returns a positive value, and the failure message
				// shows the SQL. The affected-row count is read but never checked.
				Assert.True(data.Execute(ASQL, out affected) > 0, ASQL);
			}
		}

		public void Dispose()
		{
			// The host is stopped before the recursive delete so its files are no longer held open
			// when Dir is removed.
			m_Host.Stop();
			Directory.Delete(Dir, true);
		}
	}

	/// <summary>
	/// The 029 and 014 services as the server start serves them: price master data, price publish and
	/// subscribe, the business DB managers, the quote price bill and the report service.
	/// </summary>
	[CApplication(AppName = "Part029Local", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part029Local
	{
	}

	/// <summary>
	/// xUnit makes a new instance of this class for every test, and all instances share the one
	/// fixture. Rows written by one test stay in the shared database, so each test uses codes no
	/// other test touches.
	/// </summary>
	public class Part029Tests : IClassFixture<Part029Server>
	{
		private readonly Part029Server m_Server;
		/// <summary>
		/// Session bytes passed by ref to every served call. They start null in each new test
		/// instance, and whatever a call writes there reaches the next call in the same test.
		/// </summary>
		private byte[] m_Sys;

		public Part029Tests(Part029Server AServer)
		{
			// The fixture is injected by xUnit. It is created once for the class and disposed
			// after its last test.
			m_Server = AServer;
		}

		private T Svc<T>()
		{
			// Shorthand so test bodies read Svc<IX>() rather than going through the fixture.
			return m_Server.Lookup<T>();
		}

		/// <summary>A client table: the named columns (string unless a value says otherwise) and rows.</summary>
		private static ExDataTable Table(string AName, string AColumns, params object[][] ARows)
		{
			ExDataTable table = new ExDataTable(AName);
			string[] columns = AColumns.Split(',');
			for (int i = 0; i < columns.Length; i++)
			{
				// A column's type comes from its first value that is neither null nor DBNull,
				// searched over all rows. With no such value the column is a string. For example,
				// 12.5m makes a decimal column, while the null in Row(-1L, null, ...) leaves that
				// column a string. Suffixes and casts such as 1L, (short)3 or 9.0 therefore decide
				// the column types the server receives.
				object sample = ARows.Select(r => r[i]).FirstOrDefault(v => v != null && v != DBNull.Value);
				table.Columns.Add(columns[i], sample == null ? typeof(string) : sample.GetType());
			}
			foreach (object[] row in ARows)
			{
				// Rows.Add puts each row in the Added state. The removal test calls AcceptChanges
				// so that a later Delete is sent as a deletion.
				table.Rows.Add(row);
			}
			return table;
		}

		private static object[] Row(params object[] AValues)
		{
			// Returns its arguments as one array, so each Row(...) stays one element of Table's
			// params array of rows.
			return AValues;
		}

		private static string[] Column(byte[] AData, string AName)
		{
			// Null data gives an empty array. Otherwise the named column's values are unpacked,
			// turned into strings and sorted, so assertions don't depend on row order: two sorts
			// stored in either order come back as { "Doors", "Panels" }. A decimal 12.5 reads as
			// "12.5".
			return AData == null ? new string[0] : ExDataTable.SetData(AData).Rows.Cast<DataRow>().Select(r => r[AName].ToString()).OrderBy(v => v).ToArray();
		}

		/// <summary>The end of the server's error log (log/ErrorLog.txt), as a failed call's message.</summary>
		private static string Error()
		{
			// Looks for the log under the test base directory and falls back to an empty string
			// when the file is absent.
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log/ErrorLog.txt");
			string text = File.Exists(log) ? File.ReadAllText(log) : "";
			// Keeps the last 600 characters, or the whole text if shorter. Each test passes
			// Error() after the service call in the same Assert, so the log is read after that
			// call has run.
			return text.Substring(Math.Max(0, text.Length - 600));
		}

		[Fact]
		public void CalculateModes_AreAddedWithTheirGradePrices_AndQueriedByBrandAndID()
		{
			// The negative m_rid marks the row as new. The service writes the saved row back into
			// data, and the new key is then read from its m_ID column.
			byte[] data = Table("T_Price_CalculateMode", "m_rid,m_brand_id,m_calculate_mode_id,m_name,m_display_name,m_minamount,m_computunit,m_calculate_1,m_calculate_2,m_calculate_3,m_expressions,m_pricecarry,m_adjustmode_id,m_pricegrade_1",
				Row(-1L, "CM", -1L, "Area", "By area", 0.5, "m2", "L", "W", "", "L*W", 1, 0, 12.5m)).Vdata;
			Assert.True(Svc<ICalculateModeService>().Add(ref data, ref m_Sys), Error());
			string id = Column(data, "m_ID")[0];
			ICalculateModeQueryService query = Svc<ICalculateModeQueryService>();
			Assert.Equal(new[] { "Area" }, Column(query.Load("CM", ref m_Sys), "m_name"));
			// The grade was sent as decimal 12.5m and reads back as "12.5" in the row found by
			// brand and the handed-back ID.
			Assert.Equal(new[] { "12.5" }, Column(query.QueryCalculateModeByID("CM", id, ref m_Sys), "m_pricegrade_1"));
		}

		[Fact]
		public void ComponentSorts_GetCodesUnderTheirParent_AndAreListedByParent()
		{
			// A top-level sort: its parent is empty and its sort ID is null, so the ID comes from
			// the service.
			byte[] data = Table("T_ComponentSort", "m_rid,m_sort_id,m_brand_id,m_parentsort_id,m_code,m_caption", Row(-1L, null, "CS", "", "01", "Doors")).Vdata;
			Assert.True(Svc<IComponentSortManagerService>().Add(ref data, ref m_Sys), Error());
			string parent = Column(data, "m_ID")[0];
			// The child names the parent's handed-back ID as its m_parentsort_id.
			data = Table("T_ComponentSort", "m_rid,m_sort_id,m_brand_id,m_parentsort_id,m_code,m_caption", Row(-1L, null, "CS", parent, "0101", "Panels")).Vdata;
			Assert.True(Svc<IComponentSortManagerService>().Add(ref data, ref m_Sys), Error());
			// The child's ID is the parent's ID followed by a three-digit sequence. Here the first
			// child gets "001".
			Assert.Equal(new[] { parent + "001" }, Column(data, "m_ID"));
			IComponentSortQueryService query = Svc<IComponentSortQueryService>();
			Assert.Equal(new[] { "Panels" }, Column(query.GetChildList("CS", parent, ref m_Sys), "m_caption"));
			// GetChildList returns only the direct child, while Load returns the brand's sorts at
			// every level.
			Assert.Equal(new[] { "Doors", "Panels" }, Column(query.Load("CS", ref m_Sys), "m_caption"));
		}

		[Fact]
		public void WorkingSorts_AreAdded_AndQueriedByBrandAndID()
		{
			byte[] data = Table("T_WorkingSort", "m_rid,m_brand_id,m_sort_id,m_code,m_name", Row(-1L, "WS", null, "W1", "Edging")).Vdata;
			Assert.True(Svc<IWorkingSortService>().Add(ref data, ref m_Sys), Error());
			// The ID handed back by Add is the key that QuerySortByID takes.
			string id = Column(data, "m_ID")[0];
			IWorkingSortQueryService query = Svc<IWorkingSortQueryService>();
			Assert.Equal(new[] { "Edging" }, Column(query.Load("WS", ref m_Sys), "m_name"));
			Assert.Equal(new[] { "W1" }, Column(query.QuerySortByID("WS", id, ref m_Sys), "m_code"));
		}

		[Fact]
		public void RawMaterials_AreAdded_AndQueriedByBrandAndCode()
		{
			byte[] data = Table("T_RawMaterial", "m_rid,m_brand_id,m_rawmaterial_id,m_code,m_name,m_rawmaterial_kind,m_remark", Row(-1L, "RM", null, "R1", "Oak board", 1, "")).Vdata;
			Assert.True(Svc<IRawMaterialService>().Add(ref data, ref m_Sys), Error());
			// Raw materials are found by code (R1) rather than by the handed-back ID.
			IRawMaterialQueryServer query = Svc<IRawMaterialQueryServer>();
			Assert.Equal(new[] { "Oak board" }, Column(query.Load("RM", ref m_Sys), "m_name"));
			Assert.Equal(new[] { "Oak board" }, Column(query.QueryRawMaterialByCode("RM", "R1", ref m_Sys), "m_name"));
		}

		[Fact]
		public void StatSorts_AreAddedWithTheIDTheyAreGiven_AndQueriedByID()
		{
			byte[] data = Table("T_StatSort", "m_rid,m_brand_id,m_statsort_id,m_code,m_name,m_report_name,m_report_displayname", Row(-1L, "SS", null, "S1", "Boards", "board", "Boards")).Vdata;
			Assert.True(Svc<IStatSortService>().Add(ref data, ref m_Sys), Error());
			// Single() fails unless exactly one ID comes back for the one new row.
			string id = Column(data, "m_ID").Single();
			IStatSortQueryService query = Svc<IStatSortQueryService>();
			Assert.Equal(new[] { "Boards" }, Column(query.QuerySortByID("SS", id, ref m_Sys), "m_name"));
			Assert.Equal(new[] { "Boards" }, Column(query.Load("SS", ref m_Sys), "m_name"));
		}

		[Fact]
		public void StatItems_AreAddedUnderTheirSort_AndHandBackTheirIDs()
		{
			// The stat sort "SI" goes into m_statsort_id. The handed-back data names it in
			// m_ParentID.
			byte[] data = Table("T_StatDetail", "m_rid,m_statsort_id,m_name,m_remark", Row(-1L, "SI", "Edge band", "")).Vdata;
			Assert.True(Svc<IStatItemService>().Add(ref data, ref m_Sys), Error());
			Assert.Equal(new[] { "SI" }, Column(data, "m_ParentID"));
			// Load is given "B" and the sort ID, and returns the one item added under SI.
			Assert.Equal(new[] { "Edge band" }, Column(Svc<IStatItemQueryService>().Load("B", "SI", ref m_Sys), "m_name"));
		}

		[Fact]
		public void PropertyKeyWords_AreLoaded_AndAWordIsAKeyWordOnlyWhenListed()
		{
			// Seeded straight into the table, so the query service reads a word that no service
			// wrote.
			m_Server.Execute("insert into T_PropertyKeyWord (m_keyword, m_group_id) values ('width', 'size')");
			IPropertyKeyWordQueryService query = Svc<IPropertyKeyWordQueryService>();
			Assert.True(query.IsKeyWord("width", ref m_Sys), Error());
			// A word that is not listed returns false rather than failing the call.
			Assert.False(query.IsKeyWord("colour", ref m_Sys));
			// Contains rather than Equal, so other keyword rows in the table don't break the test.
			Assert.Contains("width", Column(query.Load(ref m_Sys), "m_keyword"));
		}

		[Fact]
		public void AdjustSizeModes_AreSavedWithTheirItems_AndItemsAreQueriedByMode()
		{
			// The mode and its item share the temporary adjust mode ID -5, which ties the item to
			// the mode before either has a real key.
			ExDataTable modes = Table("T_AdjustSize_Mode", "m_rid,m_brand_id,m_adjustmode_id,m_code,m_name", Row(-1L, "AS", -5L, "M1", "Wide"));
			ExDataTable items = Table("T_AdjustSize_Detail", "m_rid,m_brand_id,m_adjustmode_id,m_size_spec,m_size_sn,m_size_value", Row(-1L, "AS", -5L, "600", 1, 1.2));
			// Both deltas travel in one unnamed carrier table with a single row. Its byte[]
			// columns m_1 and m_2 hold the modes and the items, so BatchSave receives them
			// together.
			byte[] data = Table("", "m_1,m_2", Row(modes.Delta, items.Delta)).Vdata;
			Assert.True(Svc<IAdjustSizeModeService>().BatchSave(ref data, ref m_Sys), Error());
			// The answer comes back in the same shape: m_1 holds the saved modes with their new
			// m_ID, and m_2 holds the items with m_ParentID.
			DataRow ids = ExDataTable.SetData(data).Rows[0];
			string mode = Column((byte[])ids["m_1"], "m_ID").Single();
			// The item's parent is the mode's new ID rather than -5, so the temporary link was
			// resolved to the real key.
			Assert.Equal(new[] { mode }, Column((byte[])ids["m_2"], "m_ParentID"));
			Assert.Equal(new[] { "Wide" }, Column(Svc<IAdjustSizeModeQueryService>().Load("AS", ref m_Sys), "m_name"));
			// QueryList takes the mode ID as a number, hence long.Parse on the handed-back string.
			Assert.Equal(new[] { "600" }, Column(Svc<IAdjustSizeDetailQueryService>().QueryList("AS", long.Parse(mode), ref m_Sys), "m_size_spec"));
		}

		[Fact]
		public void AdjustSizeModes_WhoseInsertFails_AreReportedNotSaved_AndTheirItemsAreNotInserted()
		{
			// the brand's mode codes are unique, so the second new mode with the same code is refused
			m_Server.Execute("create unique index UX_AdjustSize_Mode_AF on T_AdjustSize_Mode (m_code) where m_brand_id = 'AF'");
			// Both rows use code M1 for brand AF, so the second row (m_rid -2, mode -6) breaks the
			// unique index while the first is accepted.
			ExDataTable modes = Table("T_AdjustSize_Mode", "m_rid,m_brand_id,m_adjustmode_id,m_code,m_name", Row(-1L, "AF", -5L, "M1", "Wide"), Row(-2L, "AF", -6L, "M1", "Narrow"));
			// The only item hangs off the refused mode -6.
			ExDataTable items = Table("T_AdjustSize_Detail", "m_rid,m_brand_id,m_adjustmode_id,m_size_spec,m_size_sn,m_size_value", Row(-1L, "AF", -6L, "300", 1, 0.6));
			byte[] data = Table("", "m_1,m_2", Row(modes.Delta, items.Delta)).Vdata;
			Assert.False(Svc<IAdjustSizeModeService>().BatchSave(ref data, ref m_Sys));
			// The query uses the refused mode's temporary ID -6, because that mode never received
			// a real key. No item is stored under it.
			Assert.Empty(Column(Svc<IAdjustSizeDetailQueryService>().QueryList("AF", -6L, ref m_Sys), "m_size_spec"));
		}

		[Fact]
		public void CalculatedPriceSorts_WithTwoCalculatedPrices_AreListedOnce_ForTheirBrandOnly()
		{
			// The same sort ID C1 is seeded under two brands, each with its own caption.
			m_Server.Execute("insert into T_ComponentSort (m_brand_id, m_sort_id, m_parentsort_id, m_code, m_caption) values ('CC', 'C1', '', '01', 'Doors')");
			m_Server.Execute("insert into T_ComponentSort (m_brand_id, m_sort_id, m_parentsort_id, m_code, m_caption) values ('CX', 'C1', '', '01', 'Shelves')");
			// Brand CC has two calculated prices in C1 and brand CX has one. The answer shows C1's
			// caption once, and nothing from CX.
			m_Server.Execute("insert into T_Price_ComponentPrice (m_brand_id, m_sort_id, m_component_code, m_is_calculate_price) values ('CC', 'C1', 'P1', 1), ('CC', 'C1', 'P2', 1), ('CX', 'C1', 'P1', 1)");
			Assert.Equal(new[] { "Doors" }, Column(Svc<IComponentSortQueryService>().LoadByCalculatePrice("CC", ref m_Sys), "m_caption"));
		}

		[Fact]
		public void StatSorts_AreLoadedForTheirBrandOnly()
		{
			// Two brands share sort code S1, and only SB1's row is expected back.
			m_Server.Execute("insert into T_StatSort (m_brand_id, m_statsort_id, m_code, m_name) values ('SB1', '91', 'S1', 'Boards'), ('SB2', '92', 'S1', 'Hinges')");
			Assert.Equal(new[] { "Boards" }, Column(Svc<IStatSortQueryService>().Load("SB1", ref m_Sys), "m_name"));
		}

		[Fact]
		public void BrandInfos_AreSavedForTheirAccount_AndTheLocalTwinAnswersTheBrandInfoServices()
		{
			// The bool values make boolean columns for the owner, custom and local-calculation
			// flags. The brand belongs to account A1.
			byte[] data = Table("T_BrandInfo", "m_rid,m_account_code,m_brand_id,m_brand_name,m_display_detail,m_is_owner,m_is_custom,m_is_calculatebylocal",
				Row(-1L, "A1", "BI", "Oak", "", true, false, false)).Vdata;
			Assert.True(Svc<IBrandInfoService>().SaveBrandInfo(ref data, ref m_Sys), Error());
			IBrandInfoQueryService query = Svc<IBrandInfoQueryService>();
			Assert.Equal(new[] { "Oak" }, Column(query.QueryBrandInfo("A1", ref m_Sys), "m_brand_name"));
			// BI comes back as the owner brand because its m_is_owner is true.
			Assert.Equal(new[] { "BI" }, Column(query.QueryOwnerBrandInfo("A1", ref m_Sys), "m_brand_id"));
		}

		[Fact]
		public void ColorSortsAndPrices_GradesAreSavedByColour_AndListedBySort()
		{
			// A top-level colour sort (empty parent) is seeded directly. GetList with an empty
			// parent returns it.
			m_Server.Execute("insert into T_Model_MaterialColorSort (m_brand_id, m_parentsort_id, m_sort_id, m_sort_code, m_minorIndex, m_caption) values ('CP', '', '01', '01', 1, 'Woods')");
			Assert.Equal(new[] { "Woods" }, Column(Svc<IColorSortQueryService>().GetList("CP", "", ref m_Sys), "m_caption"));
			// This table marks the new row with m_id -1 rather than m_rid. The (short)3 grade
			// makes a short column.
			byte[] data = Table("T_Model_MaterialColor", "m_id,m_brand_id,m_sort_id,m_materialcolor_id,m_code,m_name,m_pricegrade,m_previewbitmap,m_texturebitmap",
				Row(-1L, "CP", "01", "C1", "C1", "Walnut", (short)3, "", "")).Vdata;
			// This BatchSave takes the data by value, so nothing is handed back in it.
			Assert.True(Svc<IColorPriceService>().BatchSave(data, ref m_Sys), Error());
			IColorPriceQueryService query = Svc<IColorPriceQueryService>();
			// Colours are listed by brand and sort 01, each with its grade.
			Assert.Equal(new[] { "3" }, Column(query.GetList("CP", "01", ref m_Sys), "m_pricegrade"));
			Assert.Equal(new[] { "Walnut" }, Column(query.Load("CP", ref m_Sys), "m_name"));
		}

		[Fact]
		public void ComponentPrices_AreAdded_QueriedBySort_AndCarryTheirStatItems()
		{
			// The empty byte[] values make binary columns for the description, colour price and
			// size price. Grade 1 is 20, the other nine grades are 0, and the price is flagged as
			// calculated.
			byte[] data = Table("T_Price_ComponentPrice", "m_rid,m_component_id,m_brand_id,m_sort_id,m_workingsort_code,m_rawmaterial_code,m_component_code,m_name,m_calculate_mode_id,m_ischecksize,m_adjustmode_id,m_process_mode,m_pricegrade_1,m_pricegrade_2,m_pricegrade_3,m_pricegrade_4,m_pricegrade_5,m_pricegrade_6,m_pricegrade_7,m_pricegrade_8,m_pricegrade_9,m_pricegrade_10,m_minamount,m_iskey,m_is_calculate_price,m_sizespec,m_remark,m_descriptionData,m_color_price,m_size_price",
				Row(-1L, -1L, "CPR", "01", "W1", "R1", "P1", "Panel", 1L, false, 0L, "", 20m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 1.0, false, true, "", "", new byte[0], new byte[0], new byte[0])).Vdata;
			Assert.True(Svc<IComponentPriceService>().Add(ref data, ref m_Sys), Error());
			IComponentPriceQueryService query = Svc<IComponentPriceQueryService>();
			Assert.Equal(new[] { "Panel" }, Column(query.Load("CPR", ref m_Sys), "m_name"));
			Assert.Equal(new[] { "P1" }, Column(query.QueryPriceBySort("CPR", "01", ref m_Sys), "m_component_code"));
			// The stat item is seeded directly so that AddStatItem has a sort S9 and item D9 to
			// link to.
			m_Server.Execute("insert into T_StatDetail (m_statsort_id, m_statdetail_id, m_name) values ('S9', 'D9', 'Hinges')");
			// Links component P1 of brand CPR to sort S9 and item D9.
			Assert.True(Svc<IComponentPriceService>().AddStatItem("CPR", "P1", "S9", "D9", ref m_Sys), Error());
			Assert.Equal(new[] { "S9" }, Column(query.QueryStatItemList("CPR", "P1", ref m_Sys), "m_statsort_id"));
			// The stat item service sees the same link from its side. It is asked with brand, sort
			// and component, in that order.
			Assert.Equal(new[] { "Hinges" }, Column(Svc<IStatItemQueryService>().QueryStatItemList("CPR", "S9", "P1", ref m_Sys), "m_name"));
		}

		/// <summary>A design bill (quote document) of the project, as 026 CPartDocument sends it.</summary>
		private string AddDocument(string AProject, string AName, string ACustomer)
		{
			// The empty m_document_id and m_code leave both to the service. The order status is
			// (short)3, quoted today and valid for 30 days.
			byte[] data = Table("T_PartDocument", "m_rid,m_project_id,m_document_id,m_code,m_name,m_organ_code,m_customer_id,m_order_status,m_sum_money,m_discount_money,m_actual_money,m_shipment_address,m_undertaker,m_phone,m_mobile_phone,m_fax,m_email,m_remark,m_cbill_code,m_quote_date,m_usefullife_date,m_shipment_date",
				Row(-1L, AProject, "", "", AName, "", ACustomer, (short)3, 100m, 0m, 100m, "", "Bob", "", "", "", "", "", "", DateTime.Today, DateTime.Today.AddDays(30), DateTime.Today)).Vdata;
			Assert.True(Svc<IPartDocService>().Add(ref data, ref m_Sys), Error());
			// Single() fails unless the one new document hands back exactly one ID.
			return Column(data, "m_ID").Single();
		}

		[Fact]
		public void Projects_AreAddedWithTheirID_AndTheDefaultProjectIsMadeOnce()
		{
			// A new project. Its ID comes from the service and is read from m_ID.
			byte[] data = Table("T_Project", "m_rid,m_code,m_name", Row(-1L, "P1", "Kitchen")).Vdata;
			Assert.True(Svc<IProjectService>().Add(ref data, ref m_Sys), Error());
			string id = Column(data, "m_ID").Single();
			IProjectQueryService query = Svc<IProjectQueryService>();
			Assert.Equal(new[] { "Kitchen" }, Column(query.QueryProjectByID(id, ref m_Sys), "m_name"));
			Assert.Contains("Kitchen", Column(query.Load(ref m_Sys), "m_name"));
			// The first query makes the default project D00001.
			Assert.Equal(new[] { "D00001" }, Column(query.QueryDefaultProject(ref m_Sys), "m_project_id"));
			// The second query finds the same single row, so no second default project is made.
			Assert.Equal(new[] { "D00001" }, Column(query.QueryDefaultProject(ref m_Sys), "m_project_id"));
		}

		[Fact]
		public void PartDocuments_AreAddedUnderTheirProject_TheirStatusSet_AndFoundByTheColligateQuery()
		{
			string doc = AddDocument("PD", "Bill one", "CU1");
			// The handed-back document ID begins with its project's code.
			Assert.StartsWith("PD", doc);
			IPartDocQueryService query = Svc<IPartDocQueryService>();
			Assert.Equal(new[] { "Bill one" }, Column(query.QueryPartDocByProject("PD", ref m_Sys), "m_name"));
			// An empty first argument stands for the organ code here as in QuerySpecifityDocument.
			// The status is changed to 2.
			Assert.True(Svc<IPartDocService>().SetPartDocStatus("", doc, 2, ref m_Sys), Error());
			Assert.Equal(new[] { "2" }, Column(query.QuerySpecifityDocument("", doc, ref m_Sys), "m_order_status"));

			// The colligate query takes a packed parameter list: one string parameter named
			// design_bill holding the document ID.
			IDataParameterList keys = new CDataParameterList();
			IExDataParameter key = new CExDataParameter();
			key.ParameterName = "design_bill";
			key.DbTypeName = DbType.String.ToString();
			key.Value = doc;
			keys.Add(key);
			Assert.Equal(new[] { "Bill one" }, Column(Svc<IDesignBillColligateQueryService>().Query(keys.GetDataPacker(), ref m_Sys), "m_name"));
		}

		[Fact]
		public void DocumentAreas_AreAddedUnderTheirDocument_AndQueriedByDocument()
		{
			// The area is given document ID PA001 directly, and no document with that ID is
			// created in this test.
			byte[] data = Table("T_PartDocument_Area", "m_rid,m_project_id,m_document_id,m_name,m_designer_setting", Row(-1L, "PA", "PA001", "Kitchen", new byte[0])).Vdata;
			Assert.True(Svc<IDocAreaService>().Add(ref data, ref m_Sys), Error());
			// The handed-back parent is the document ID the area was given.
			Assert.Equal(new[] { "PA001" }, Column(data, "m_ParentID"));
			Assert.Equal(new[] { "Kitchen" }, Column(Svc<IDocAreaQueryService>().QueryAreaByDocument("PA001", ref m_Sys), "m_name"));
		}

		[Fact]
		public void Parts_AreAddedToTheirDocument_MarkItChanged_AndAreQueriedByDocumentAndArea()
		{
			string doc = AddDocument("PT", "Bill two", "");
			IPartService parts = Svc<IPartService>();
			// The write check accepts this key. A later test shows that another key is refused.
			Assert.True(parts.CheckAuthoreion("albelia"));
			// The T_Part table has no m_rid column. Its area ID doc + "1" is only a value on the
			// part, yet the area query still finds the part by it.
			byte[] data = Table("T_Part", "m_partdoc_id,m_area_id,m_brand_id,m_bizpart_id,m_part_id,m_parent_part_id,m_code,m_name,m_amount,m_price,m_money,m_part_path,m_item_tag",
				Row(doc, doc + "1", "B", "BP1", "X1", "", "C1", "Cabinet", 1.0, 10m, 10m, "1", "1")).Vdata;
			IPartQueryService query = Svc<IPartQueryService>();
			// The update flag is false for a fresh document and becomes true once a part is added
			// under it.
			Assert.False(query.GetPartDocUpdateFlag(doc, ref m_Sys));
			Assert.True(parts.Add(ref data, ref m_Sys), Error());
			Assert.True(query.GetPartDocUpdateFlag(doc, ref m_Sys));
			Assert.Equal(new[] { "Cabinet" }, Column(query.QueryPartByDocID(doc, ref m_Sys), "m_name"));
			Assert.Equal(new[] { "Cabinet" }, Column(query.QueryPartByAreaID(doc, doc + "1", ref m_Sys), "m_name"));
		}

		[Fact]
		public void PartComponents_AreQueriedWhole_AndByTheirLeaves()
		{
			// K1 is a root component not marked last. K2 is its child with m_islast 1.
			m_Server.Execute("insert into T_Part_Component (m_bizpart_id, m_part_id, m_name, m_islast) values ('BC1', 'K1', 'Carcass', 0)");
			m_Server.Execute("insert into T_Part_Component (m_bizpart_id, m_part_id, m_parent_part_id, m_name, m_islast) values ('BC1', 'K2', 'K1', 'Panel', 1)");
			IPartQueryService query = Svc<IPartQueryService>();
			// The whole query returns both components, and the leaf query returns only the one
			// marked last.
			Assert.Equal(new[] { "Carcass", "Panel" }, Column(query.QueryPartComponent("BC1", ref m_Sys), "m_name"));
			Assert.Equal(new[] { "Panel" }, Column(query.QueryPartComponentByLeaf("BC1", ref m_Sys), "m_name"));
		}

		[Fact]
		public void Parts_BatchSaved_AreReportedSaved_AndQueriedByDocument()
		{
			string doc = AddDocument("PB", "Bill batch", "");
			ExDataSet parts = new ExDataSet();
			// BatchSave takes a data set holding one T_Part table, while Add takes a table. This
			// row also carries m_project_id.
			parts.Tables.Add(Table("T_Part", "m_project_id,m_partdoc_id,m_area_id,m_brand_id,m_bizpart_id,m_part_id,m_parent_part_id,m_code,m_name,m_amount,m_price,m_money,m_part_path,m_item_tag",
				Row("PB", doc, doc + "1", "B", "BP1", "Y1", "", "C1", "Cabinet", 1.0, 10m, 10m, "1", "1")));
			// The set's delta holds the one added row.
			byte[] data = parts.Delta;
			Assert.True(Svc<IPartService>().BatchSave(ref data, ref m_Sys), Error());
			Assert.Equal(new[] { "Cabinet" }, Column(Svc<IPartQueryService>().QueryPartByDocID(doc, ref m_Sys), "m_name"));
		}

		[Fact]
		public void PartDocuments_AddedTogether_WhereALaterOneIsRefused_HandBackTheIDsOfThoseAdded()
		{
			// The trigger aborts any insert whose name is 'Refused', so the second row fails after
			// the first has been stored.
			m_Server.Execute("create trigger T_PartDocument_Refused before insert on T_PartDocument when new.m_name = 'Refused' begin select raise(abort, 'refused'); end");
			string columns = "m_rid,m_project_id,m_document_id,m_code,m_name,m_organ_code,m_customer_id,m_order_status,m_sum_money,m_discount_money,m_actual_money,m_shipment_address,m_undertaker,m_phone,m_mobile_phone,m_fax,m_email,m_remark,m_cbill_code,m_quote_date,m_usefullife_date,m_shipment_date";
			byte[] data = Table("T_PartDocument", columns,
				Row(-1L, "PF", "", "", "Kept", "", "", (short)3, 100m, 0m, 100m, "", "Bob", "", "", "", "", "", "", DateTime.Today, DateTime.Today, DateTime.Today),
				Row(-2L, "PF", "", "", "Refused", "", "", (short)3, 100m, 0m, 100m, "", "Bob", "", "", "", "", "", "", DateTime.Today, DateTime.Today, DateTime.Today)).Vdata;
			// Add reports failure, yet data is still written back by ref.
			Assert.False(Svc<IPartDocService>().Add(ref data, ref m_Sys));
			// Only the kept row's ID comes back, and that document can be read by it.
			string id = Column(data, "m_ID").Single();
			Assert.Equal(new[] { "Kept" }, Column(Svc<IPartDocQueryService>().QuerySpecifityDocument("", id, ref m_Sys), "m_name"));
		}

		[Fact]
		public void Parts_RemovedAsADeltaOfDeletedRows_AreGoneFromTheirDocument()
		{
			string doc = AddDocument("PR", "Bill remove", "");
			IPartService parts = Svc<IPartService>();
			Assert.True(parts.CheckAuthoreion("albelia"));
			// The part's bizpart ID and part ID are both BR1. The seeded component below refers to
			// that same bizpart ID.
			ExDataTable table = Table("T_Part", "m_partdoc_id,m_area_id,m_brand_id,m_bizpart_id,m_part_id,m_parent_part_id,m_code,m_name,m_amount,m_price,m_money,m_part_path,m_item_tag",
				Row(doc, doc + "1", "B", "BR1", "BR1", "", "C1", "Cabinet", 1.0, 10m, 10m, "1", "1"));
			byte[] data = table.Vdata;
			Assert.True(parts.Add(ref data, ref m_Sys), Error());
			// A component row is added under the part in the same document after the part was
			// saved, so the removal covers a part that has components.
			m_Server.Execute("insert into T_Part_Component (m_partdoc_id, m_bizpart_id, m_part_id, m_name) values ('" + doc + "', 'BR1', 'KR1', 'Panel')");
			// AcceptChanges makes the added row Unchanged. Delete then marks it Deleted, and the
			// delta carries a deletion. Deleting a row still in the Added state would simply drop
			// it from the table.
			table.AcceptChanges();
			table.Rows[0].Delete();
			// RemoveV1 takes the delta by value and reports success.
			Assert.True(parts.RemoveV1(table.Delta, ref m_Sys), Error());
			Assert.Empty(Column(Svc<IPartQueryService>().QueryPartByDocID(doc, ref m_Sys), "m_name"));
		}

		[Fact]
		public void ExportParts_OfADocumentWithinItsOrgan_ComeBackWithTheirComponents()
		{
			// A component for organ OX and document DX, seeded directly.
			m_Server.Execute("insert into T_Part_Component (m_organ_code, m_partdoc_id, m_bizpart_id, m_part_id, m_name) values ('OX', 'DX', 'BX1', 'KX1', 'Shelf')");
			Assert.True(Svc<IPartService>().CheckAuthoreion("albelia"));
			// Asked by organ and document after the authorisation check has passed in this test.
			byte[] data = Svc<IOrderProductQueryService>().FindExportPart("OX", "DX", ref m_Sys);
			Assert.NotNull(data);
			// The answer is a data set. Its T_Part_Component table holds just the seeded row.
			Assert.Equal(new[] { "Shelf" }, ExDataSet.SetData(data).Tables["T_Part_Component"].Rows.Cast<DataRow>().Select(r => r["m_name"].ToString()).ToArray());
		}

		[Fact]
		public void Customers_AreAddedWithTheirID_AndQueriedByCodeAndWithinTheirOrgan()
		{
			// The empty m_customer_id leaves the ID to the service, and it comes back in m_ID.
			byte[] data = Table("T_Customer", "m_rid,m_organ_code,m_customer_id,m_code,m_name,m_phone", Row(-1L, "OC", "", "K1", "Ann", "123")).Vdata;
			Assert.True(Svc<ICustomerManagerService>().Add(ref data, ref m_Sys), Error());
			string id = Column(data, "m_ID").Single();
			Assert.Equal(new[] { "Ann" }, Column(Svc<ICustomerQueryService>().QueryCustomerByCode("K1", ref m_Sys), "m_name"));
			IOrganCustomerQueryService organ = Svc<IOrganCustomerQueryService>();
			Assert.Equal(new[] { "K1" }, Column(organ.QueryCustomerByID("OC", id, ref m_Sys), "m_code"));
			// An organ with no customers gives an empty list rather than a failure.
			Assert.Empty(Column(organ.Load("other", ref m_Sys), "m_code"));
		}

		private static IDataParameterList Params(params string[] ANameValues)
		{
			IDataParameterList list = new CDataParameterList();
			// Arguments alternate name and value, and each pair becomes one string parameter. For
			// example, Params("organ_code", "", "partdoc_id", doc) yields two parameters.
			for (int i = 0; i < ANameValues.Length; i += 2)
			{
				IExDataParameter param = new CExDataParameter();
				param.ParameterName = ANameValues[i];
				param.DbTypeName = DbType.String.ToString();
				param.Value = ANameValues[i + 1];
				list.Add(param);
			}
			return list;
		}

		/// <summary>A design bill with one area and one part priced 10 in it.</summary>
		internal string AddPricedDocument(string AProject)
		{
			// The document is named "Bill " plus the project code.
			string doc = AddDocument(AProject, "Bill " + AProject, "");
			byte[] data = Table("T_PartDocument_Area", "m_rid,m_project_id,m_document_id,m_name,m_designer_setting", Row(-1L, AProject, doc, "Hall", new byte[0])).Vdata;
			Assert.True(Svc<IDocAreaService>().Add(ref data, ref m_Sys), Error());
			// The area's ID comes from the service and is used as the part's area.
			string area = Column(data, "m_ID").Single();
			// One part with amount 1, price 10, money 10, unit pc and m_is_quoteprice true. A
			// quote made from this document has one line worth 10.
			data = Table("T_Part", "m_partdoc_id,m_area_id,m_brand_id,m_bizpart_id,m_part_id,m_parent_part_id,m_code,m_name,m_amount,m_price,m_money,m_unit,m_part_path,m_item_tag,m_is_quoteprice",
				Row(doc, area, "B", "BP1", "Q1", "", "C1", "Cabinet", 1.0, 10m, 10m, "pc", "1", "1", true)).Vdata;
			Assert.True(Svc<IPartService>().Add(ref data, ref m_Sys), Error());
			return doc;
		}

		[Fact]
		public void QuotePriceBills_AreMadeFromTheDesignBill_AndReadBackBySelect()
		{
			string doc = AddPricedDocument("QB");
			// Both arguments are the design bill's ID. An empty string back means no bill was
			// made.
			string bill = Svc<IQuotePriceBillService>().CreateQuotePriceBill(doc, doc, ref m_Sys);
			Assert.False(string.IsNullOrEmpty(bill), Error());
			IReportService reports = Svc<IReportService>();
			// Read back through the report service's SQL select, with :quotebill_id bound from a
			// packed parameter.
			byte[] read = reports.Select("select m_name, m_design_bill_id, m_sum_money from T_NewQuotePriceBill where m_quotebill_id = :quotebill_id", Params("quotebill_id", bill).GetDataPacker(), ref m_Sys);
			Assert.Equal(new[] { doc }, Column(read, "m_design_bill_id"));
			// the header holds its lines' total: the one part, priced 10
			Assert.Equal(new[] { "10" }, Column(read, "m_sum_money"));
			// The quote's detail lines carry the part's name.
			read = reports.Select("select m_name, m_money from T_QuotePriceDetail where m_quotebill_id = :quotebill_id", Params("quotebill_id", bill).GetDataPacker(), ref m_Sys);
			Assert.Contains("Cabinet", Column(read, "m_name"));
		}

		[Fact]
		public void QuotePriceBill_MadeAgainAfterItsDesignBillIsRenamed_TakesTheNewName()
		{
			string doc = AddPricedDocument("QR");
			string bill = Svc<IQuotePriceBillService>().CreateQuotePriceBill(doc, doc, ref m_Sys);
			// No m_rid: the existing document ID identifies the row to update, and its name
			// becomes Renamed.
			byte[] data = Table("T_PartDocument", "m_project_id,m_document_id,m_code,m_name,m_organ_code,m_customer_id,m_sum_money,m_discount_money,m_actual_money,m_shipment_address,m_undertaker,m_phone,m_mobile_phone,m_fax,m_email,m_remark,m_quote_date,m_usefullife_date,m_shipment_date",
				Row("QR", doc, "", "Renamed", "", "", 100m, 0m, 100m, "", "Bob", "", "", "", "", "", DateTime.Today, DateTime.Today.AddDays(30), DateTime.Today)).Vdata;
			// Save takes the data by value.
			Assert.True(Svc<IPartDocService>().Save(data, ref m_Sys), Error());
			// Making the bill again for the same document returns the existing bill ID rather than
			// a new one.
			Assert.Equal(bill, Svc<IQuotePriceBillService>().CreateQuotePriceBill(doc, doc, ref m_Sys));
			byte[] read = Svc<IReportService>().Select("select m_name, m_sum_money from T_NewQuotePriceBill where m_quotebill_id = :quotebill_id", Params("quotebill_id", bill).GetDataPacker(), ref m_Sys);
			Assert.Equal(new[] { "Renamed" }, Column(read, "m_name"));
			Assert.Equal(new[] { "10" }, Column(read, "m_sum_money"));
		}

		[Fact]
		public void QuotePriceBill_UpdatedFromItsDesignBill_KeepsItsQuoteID()
		{
			AccessDataAccess data;
			// A manager over a private database made by Local, not the served one. The caller
			// disposes data.
			Albelia.BizPlatform.Common.DBManager.CQuotePriceDBManager quotes = Local<Albelia.BizPlatform.Common.DBManager.CQuotePriceDBManager>("quotes", out data);
			long affected;
			// A quote header is seeded with quote ID OU001 for design bill DU in organ OU.
			data.Execute("insert into T_NewQuotePriceBill (m_organ_code, m_design_bill_id, m_quotebill_id, m_name) values ('OU', 'DU', 'OU001', 'Hall')", out affected);
			// The design bill as a T_PartDocument row that names DU in m_design_bill_id and
			// carries the new name.
			ExDataTable bill = Table("T_PartDocument", "m_organ_code,m_design_bill_id,m_customer_id,m_code,m_name,m_undertaker,m_phone,m_mobile_phone,m_fax,m_email,m_sum_money,m_discount_money,m_actual_money,m_shipment_address,m_remark,m_quote_date,m_usefullife_date",
				Row("OU", "DU", "", "C1", "Hall renamed", "Bob", "", "", "", "", 100m, 0m, 100m, "", "", DateTime.Today, DateTime.Today.AddDays(30)));
			Assert.True(quotes.UpdateQuoteBill("OU", bill, "DU"), Error());
			// Joining ID and name into one string checks both at once. One row remains, with ID
			// OU001 and the new name.
			Assert.Equal(new[] { "OU001 Hall renamed" }, Rows(data, "select m_quotebill_id || ' ' || m_name as m_row from T_NewQuotePriceBill", "m_row"));
			data.Dispose();
		}

		[Fact]
		public void QuotePriceBill_BySort_CountsARootOnce_WhenItsChildIsInAnotherSort()
		{
			string doc = AddDocument("QS", "Bill QS", "");
			byte[] data = Table("T_PartDocument_Area", "m_rid,m_project_id,m_document_id,m_name,m_designer_setting", Row(-1L, "QS", doc, "Hall", new byte[0])).Vdata;
			Assert.True(Svc<IDocAreaService>().Add(ref data, ref m_Sys), Error());
			string area = Column(data, "m_ID").Single();
			// a cabinet (100, its door's price included) in sort 1 and its door (30) in sort 2
			data = Table("T_Part", "m_partdoc_id,m_area_id,m_brand_id,m_bizpart_id,m_part_id,m_parent_part_id,m_code,m_name,m_amount,m_price,m_money,m_unit,m_part_path,m_item_tag,m_is_quoteprice,m_quote_sort",
				Row(doc, area, "B", "BP1", "QS1", "", "C1", "Cabinet", 1.0, 100m, 100m, "pc", "1", "1", true, 1),
				Row(doc, area, "B", "BP1", "QS2", "QS1", "C2", "Door", 1.0, 30m, 30m, "pc", "1.1", "2", true, 2)).Vdata;
			// A cabinet QS1 worth 100 (its door's price included) in quote sort 1, and its door
			// QS2 worth 30 (parent QS1, path 1.1) in quote sort 2.
			Assert.True(Svc<IPartService>().Add(ref data, ref m_Sys), Error());
			// The bill is made by sort from the same document for both arguments.
			string bill = Svc<IQuotePriceBillService>().CreateQuotePriceBillBySort(doc, doc, ref m_Sys);
			Assert.False(string.IsNullOrEmpty(bill), Error());
			IReportService reports = Svc<IReportService>();
			// The header total is 100, not 100 + 30 = 130, so the door is not counted a second
			// time.
			byte[] read = reports.Select("select m_sum_money from T_NewQuotePriceBill where m_quotebill_id = :quotebill_id", Params("quotebill_id", bill).GetDataPacker(), ref m_Sys);
			// the same total as the quote without sorts: the cabinet once
			Assert.Equal(new[] { "100" }, Column(read, "m_sum_money"));
		}

		[Fact]
		public void QuotePriceBill_MadeAfterAnAreaQuoteFailed_ListsItsOwnParts()
		{
			AccessDataAccess data;
			// A manager over its own private database, kept apart from the one used by the other
			// quote test.
			Albelia.BizPlatform.Common.DBManager.CQuotePriceDBManager quotes = Local<Albelia.BizPlatform.Common.DBManager.CQuotePriceDBManager>("quotes91", out data);
			long affected;
			foreach (string doc in new[] { "DA", "DB" })
			{
				// DA and DB each get a document, an area "<doc>1" and one quoted part named "Part
				// of <doc>" at 10.
				data.Execute("insert into T_PartDocument (m_project_id, m_document_id, m_code, m_name, m_customer_id, m_sum_money, m_discount_money, m_actual_money) values ('P" + doc + "', '" + doc + "', 'C" + doc + "', 'Bill " + doc + "', '', 0, 0, 0)", out affected);
				data.Execute("insert into T_PartDocument_Area (m_project_id, m_document_id, m_area_id, m_name) values ('P" + doc + "', '" + doc + "', '" + doc + "1', 'Hall')", out affected);
				data.Execute("insert into T_Part (m_partdoc_id, m_area_id, m_part_id, m_parent_part_id, m_code, m_name, m_amount, m_price, m_money, m_part_path, m_is_quoteprice) values ('" + doc + "', '" + doc + "1', '" + doc + "P', '', 'K1', 'Part of " + doc + "', 1, 10, 10, '1', 1)", out affected);
			}
			// the area quote of DA fails while it writes its area rows
			data.Execute("drop table T_AreaQuotePrice", out affected);
			// Fresh session bytes, shared by both calls to this manager.
			byte[] sys = null;
			// The area quote of DA reports failure as an empty string.
			Assert.Equal("", quotes.CreateQuotePriceBillByArea("DA", "DA", ref sys));
			// The same manager then makes the ordinary bill for DB.
			string bill = quotes.CreateQuotePriceBill("DB", "DB", ref sys);
			Assert.False(string.IsNullOrEmpty(bill), Error());
			// DB's bill lists its own part.
			Assert.Contains("Part of DB", Rows(data, "select m_name from T_QuotePriceDetail where m_quotebill_id = '" + bill + "'", "m_name"));
			// No detail row names DA's part, so neither the failed area quote nor the later bill
			// left DA's lines behind.
			Assert.DoesNotContain("Part of DA", Rows(data, "select m_name from T_QuotePriceDetail", "m_name"));
			data.Dispose();
		}

		[Fact]
		public void Reports_AskedForByID_MakeTheQuoteBill_AndComeWithTheirTemplateAndPageSettings()
		{
			string doc = AddPricedDocument("RP");
			// Asked with organ "", 1, report name r_quotebill, and parameters naming the organ and
			// the design bill. The call itself makes the quote bill.
			byte[] data = Svc<IReportService>().AskTable("", 1, "r_quotebill", Params("organ_code", "", "partdoc_id", doc).GetDataPacker(), ref m_Sys);
			ExDataSet set = ExDataSet.SetData(data);
			Assert.NotNull(set);
			// The master row names the design bill, and the detail row names its one part.
			Assert.Equal(doc, set.Tables["master_data"].Rows[0]["m_design_bill_id"]);
			Assert.Equal("Cabinet", set.Tables["detail_data"].Rows[0]["m_name"]);
			Assert.Equal("QuoteBill.xls", set.Tables["T_ReportTemplate"].Rows[0]["m_file"]);
			// Exactly six page-setting rows are expected.
			Assert.Equal(6, set.Tables["T_ReportGlobalSetting"].Rows.Count);
		}

		/// <summary>
		/// A database of its own built from schema.sql, and a price service over it, created and
		/// initialised as the offline installer (010 CDataSubscribeManager) and the local price
		/// client do it.
		/// </summary>
		private T Local<T>(string AName, out AccessDataAccess AData) where T : CBaseManager, new()
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			// The file goes in the fixture folder, so it is removed with that folder on Dispose.
			info.FileName = Path.Combine(m_Server.Dir, AName + ".mdb");
			AData = new AccessDataAccess(info, new CHelperContainer());
			// The database file is created first. The shipped schema.sql is then run on it in one
			// Execute, and the affected count is ignored.
			Assert.True(AData.CreateDataBase(info.FileName));
			long affected;
			AData.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), out affected);
			ISysConfigRole role;
			// The server user and its role come from the attributes on Part029Local.
			IUserInfo user = CServerCommonUnit.GetServerUserInfo(CServerCommonUnit.GetAppRole(typeof(Part029Local)), typeof(Part029Local), "", out role);
			T service = new T();
			// A new T must be initialised with the user, role and connection before use. The
			// caller owns AData and must dispose it.
			service.InitService(user, role, AData);
			return service;
		}

		private static string[] Rows(AccessDataAccess AData, string ASQL, string AColumn)
		{
			DataTable table = null;
			// GetDataTable fills the table by ref, and a table left null gives an empty array.
			// Values keep the result's order, unlike Column, so queries that need an order say
			// "order by".
			AData.GetDataTable(ASQL, ref table);
			return table == null ? new string[0] : table.Rows.Cast<DataRow>().Select(r => r[AColumn].ToString()).ToArray();
		}

		[Fact]
		public void Prices_PublishedByTheFactory_AreSubscribedAndInstalled_AndTheSubscriberKnowsItsLastVersion()
		{
			// Marks T_WorkingSort as published, so the factory lists it for a brand.
			m_Server.Execute("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_WorkingSort', 1)");
			// the factory's working sort, saved through its service: the server gives the row its version
			byte[] saved = Table("T_WorkingSort", "m_rid,m_brand_id,m_sort_id,m_code,m_name", Row(-1L, "PB", null, "W9", "Drilling")).Vdata;
			// Saved through the service so the server gives the row its row version.
			Assert.True(Svc<IWorkingSortService>().Add(ref saved, ref m_Sys), Error());
			IFactoryPriceVersionPublishService factory = Svc<IFactoryPriceVersionPublishService>();
			// The table list for brand PB names only T_WorkingSort.
			Assert.Equal(new[] { "T_WorkingSort" }, Column(factory.GetTableList("PB", ref m_Sys), TDataRequestTableField.Name));
			// The subscriber's versions go in (none yet); the brand's tables with their row versions, and their schemas, come back.
			ExDataSet versions = new ExDataSet();
			// The subscriber's milestones for PB, all 0.
			versions.Tables.Add(Table("T_Brand_Milestone", "m_brand_id,m_publish_version,m_price_publish_version", Row("PB", 0L, 0L)));
			byte[] amount = versions.Vdata;
			Assert.True(factory.GetUpdateAmount(ref amount, ref m_Sys), Error());
			ExDataSet answer = ExDataSet.SetData(amount);
			// The answer holds a table named after the brand. Its rows are the enabled tables with
			// their ProviderMaxRowVersion.
			ExDataTable enabled = (ExDataTable)answer.Tables["PB"];
			string version = enabled.Rows[0][TDataRequestTableField.ProviderMaxRowVersion].ToString();
			// The version is not 0, because the saved row was given one.
			Assert.NotEqual("0", version);
			// The schema info carried on the answer's milestone table is copied onto the request,
			// so RequestData receives the schema along with the table list.
			enabled.AddProperty("SchemaInfo", ((ExDataTable)answer.Tables["T_Brand_Milestone"]).GetDataPropertyValue("SchemaInfo"));
			byte[] request = enabled.Vdata;
			// The request goes by ref, and the returned page holds the saved row.
			byte[] data = factory.RequestData("PB", ref request, ref m_Sys);
			Assert.Equal(new[] { "Drilling" }, Column(data, "m_name"));

			AccessDataAccess client;
			// A subscriber over its own private database. It receives the page through a commit
			// with brand PB in its parameters.
			CPriceSubscribeControllerV3 subscriber = Local<CPriceSubscribeControllerV3>("subscriber", out client);
			byte[] sys = null;
			// As the sync engine hands a page on (027 CDataSyncEngine.CommitPartitionData): the brand in the parameters.
			subscriber.ExecCommit(Params("BrandID", "PB").GetDataPacker(), data, ref request, ref sys);
			// The committed row is now in the subscriber's T_WorkingSort.
			Assert.Equal(new[] { "Drilling" }, Rows(client, "select m_name from T_WorkingSort where m_brand_id = 'PB'", "m_name"));
			// Writes the subscriber's last row versions into request. They match the version the
			// factory reported.
			subscriber.GetPublishTableLastTime("PB", ref request, ref sys);
			Assert.Equal(new[] { version }, Column(request, TDataRequestTableField.LastRowVersion));

			// A row the factory marks deleted goes from the subscriber with the next publish.
			m_Server.Execute("update T_WorkingSort set m_rec_state = 1 where m_brand_id = 'PB'");
			// The earlier calls overwrote request by ref, so it is rebuilt from the enabled-table
			// list.
			request = enabled.Vdata;
			byte[] deleted = factory.RequestData("PB", ref request, ref m_Sys);
			subscriber.ExecCommit(Params("BrandID", "PB").GetDataPacker(), deleted, ref request, ref sys);
			// Rows with m_rec_state 1 count as gone. No live row remains for PB.
			Assert.Empty(Rows(client, "select m_name from T_WorkingSort where m_brand_id = 'PB' and ((m_rec_state is null) or (m_rec_state <> 1))", "m_name"));
			subscriber.GetPublishTableLastTime("PB", ref request, ref sys);
			// The new last version is above the first, so marking the row deleted gave it a newer
			// row version.
			Assert.True(long.Parse(Column(request, TDataRequestTableField.LastRowVersion).Single()) > long.Parse(version));

			AccessDataAccess offline;
			// An installer over yet another private database.
			CPriceInstallService installer = Local<CPriceInstallService>("installer", out offline);
			// As the offline installer (010) hands on the published file: the brand's tables in one set.
			ExDataSet file = new ExDataSet();
			// The installer gets the first page, which holds the live row, not the deletion page.
			file.Tables.Add(ExDataTable.SetData(data));
			installer.ExecCommit("PB", file.Vdata, ref request, ref sys);
			Assert.Equal(new[] { "Drilling" }, Rows(offline, "select m_name from T_WorkingSort where m_brand_id = 'PB'", "m_name"));
			// Both private connections belong to this test and are disposed here.
			client.Dispose();
			offline.Dispose();
		}

		[Fact]
		public void InstalledColourGrades_GoOntoTheBrandsMaterialColours()
		{
			AccessDataAccess offline;
			CPriceInstallService installer = Local<CPriceInstallService>("grades", out offline);
			long affected;
			// Two colours of brand PG in sort S1, with grades 1 and 2.
			offline.Execute("insert into T_Model_MaterialColor (m_brand_id, m_sort_id, m_materialcolor_id, m_name, m_pricegrade) values ('PG', 'S1', 'M1', 'White', 1)", out affected);
			offline.Execute("insert into T_Model_MaterialColor (m_brand_id, m_sort_id, m_materialcolor_id, m_name, m_pricegrade) values ('PG', 'S1', 'M2', 'Black', 2)", out affected);
			// As the offline installer (010) hands on a file of all brands: the colour grades as the price publish sends them.
			ExDataSet file = new ExDataSet();
			// The file carries a grade only for M1: grade 3.
			file.Tables.Add(Table("T_ColorPriceGrade", "m_brand_id,m_materialcolor_id,m_code,m_name,m_pricegrade", Row("PG", "M1", "W01", "White", 3)));
			// The request table names T_ColorPriceGrade as the table being installed.
			byte[] request = Table(TDataRequestTableField.TableName, TDataRequestTableField.Name, Row("T_ColorPriceGrade")).Vdata;
			byte[] sys = null;
			// This overload takes no brand, because the file holds all brands.
			installer.ExecCommit(file.Vdata, ref request, ref sys);
			// M1 takes grade 3, M2 keeps grade 2, and both stay in sort S1. The order by fixes the
			// row order for Rows.
			Assert.Equal(new[] { "M1 S1 3", "M2 S1 2" }, Rows(offline, "select m_materialcolor_id || ' ' || m_sort_id || ' ' || m_pricegrade as m_row from T_Model_MaterialColor order by m_materialcolor_id", "m_row"));
			offline.Dispose();
		}

		[Fact]
		public void PriceCommits_OfTwoTablesAtOnce_BothLand()
		{
			// As 013's cost upload (CBrandPriceCommitService): a commit a table, each on a thread of its own, to the one service served.
			IPriceCommitService commit = Svc<IPriceCommitService>();
			// One thread per table, both sharing the one looked-up service.
			System.Threading.Thread[] threads = new[] { "T_WorkingSort", "T_RawMaterial" }.Select(name =>
			{
				ExDataSet data = new ExDataSet();
				// Each table gets 50 rows for brand PC, with codes C0 to C49 and the table name as
				// the name.
				data.Tables.Add(Table(name, "m_brand_id,m_code,m_name", Enumerable.Range(0, 50).Select(i => Row("PC", "C" + i, name)).ToArray()));
				byte[] commitData = data.Vdata;
				// Built in the outer lambda, so each thread captures its own commitData and
				// request.
				byte[] request = Table(TDataRequestTableField.TableName, TDataRequestTableField.Name, Row(name)).Vdata;
				return new System.Threading.Thread(() =>
				{
					// Each thread has its own session bytes.
					byte[] sys = null;
					commit.ExecCommit(commitData, ref request, ref sys);
				});
			}).ToArray();
			Array.ForEach(threads, t => t.Start());
			// Join waits for both commits to finish before the counts are checked.
			Array.ForEach(threads, t => t.Join());
			// All 50 rows of each table arrived.
			Assert.Equal(50, Column(Svc<IWorkingSortQueryService>().Load("PC", ref m_Sys), "m_name").Length);
			Assert.Equal(50, Column(Svc<IRawMaterialQueryServer>().Load("PC", ref m_Sys), "m_name").Length);
		}

		[Fact]
		public void LocalPrices_ArePublishedForTheTablesTheClientEnables_AndTablesTheDatabaseLacksAreLeftOut()
		{
			// The local database's copy of the colour grades, as the price subscribe leaves it.
			m_Server.Execute("create table if not exists T_ColorPriceGrade (m_brand_id varchar(50), m_materialcolor_id varchar(50), m_pricegrade tinyint)");
			// A working sort for brand LP, seeded directly.
			m_Server.Execute("insert into T_WorkingSort (m_brand_id, m_sort_id, m_code, m_name) values ('LP', '01', 'W7', 'Sawing')");
			ILocalPricePublishService local = Svc<ILocalPricePublishService>();
			ExDataTable enabled = Table(TDataRequestTableField.TableName, TDataRequestTableField.Name, Row("T_WorkingSort"));
			// The publish data is asked for brand LP and the enabled-table list. It returns a set
			// with one table per published table.
			ExDataSet published = ExDataSet.SetData(local.GetPublishData("LP", enabled.Vdata, ref m_Sys));
			Assert.Equal("Sawing", published.Tables["T_WorkingSort"].Rows[0]["m_name"]);
			// The second list adds a table the database does not have.
			enabled = Table(TDataRequestTableField.TableName, TDataRequestTableField.Name, Row("T_WorkingSort"), Row("T_NoSuchTable"));
			enabled.AcceptChanges(); // as the table lists come to the client (accepted)
			published = ExDataSet.SetData(local.GetPublishData("LP", enabled.Vdata, ref m_Sys));
			Assert.True(published.Tables.Contains("T_WorkingSort"));
			// The missing table is left out of the set instead of failing the call.
			Assert.False(published.Tables.Contains("T_NoSuchTable"));
		}

		[Fact]
		public void StatItems_RemovedFromAComponent_AreNoLongerListedForIt()
		{
			// Seeds sort S8 with item D8 for the link.
			m_Server.Execute("insert into T_StatDetail (m_statsort_id, m_statdetail_id, m_name) values ('S8', 'D8', 'Locks')");
			IComponentPriceService prices = Svc<IComponentPriceService>();
			// Links component P8 of brand RS to sort S8 and item D8, and the link is then listed.
			Assert.True(prices.AddStatItem("RS", "P8", "S8", "D8", ref m_Sys), Error());
			Assert.Equal(new[] { "Locks" }, Column(Svc<IStatItemQueryService>().QueryStatItemList("RS", "S8", "P8", ref m_Sys), "m_name"));
			// Removal is by brand, component and item. No sort is given.
			Assert.True(prices.RemoveStatItem("RS", "P8", "D8", ref m_Sys), Error());
			Assert.Empty(Column(Svc<IStatItemQueryService>().QueryStatItemList("RS", "S8", "P8", ref m_Sys), "m_name"));
		}

		[Fact]
		public void PartWrites_AreRefusedWithoutTheAuthorisation_AndReportsAndQuoteBillsNeedADesignBill()
		{
			// Any key other than the accepted one is refused.
			Assert.False(Svc<IPartService>().CheckAuthoreion("other"));
			// Without a partdoc_id parameter, AskTable returns null.
			Assert.Null(Svc<IReportService>().AskTable("", 1, "r_quotebill", Params("organ_code", "").GetDataPacker(), ref m_Sys));
			// An unknown design bill gives an empty string rather than a bill ID.
			Assert.Equal("", Svc<IQuotePriceBillService>().CreateQuotePriceBill("none", "none", ref m_Sys));
			// The colligate query for an unknown bill returns no rows.
			Assert.Empty(Column(Svc<IDesignBillColligateQueryService>().Query(Params("design_bill", "none").GetDataPacker(), ref m_Sys), "m_name"));
		}

		[Fact]
		public void SubscribedPrices_UpdateARowWhoseLastColumnIsAPriceGrade_AndARestoreWritesTheGrades()
		{
			AccessDataAccess client;
			CPriceSubscribeControllerV3 subscriber = Local<CPriceSubscribeControllerV3>("pricesync", out client);
			long affected;
			// the local table as the schema sync leaves it: its sync key and row version added
			client.Execute("alter table T_Price_ComponentPrice add column m_sync_id bigint", out affected);
			// With the sync key and row version added, a local row keyed by m_sync_id can be
			// matched to a published one.
			client.Execute("alter table T_Price_ComponentPrice add column m_row_version bigint", out affected);
			// The local row: sync ID 7, version 1, name Door, grade 5.
			client.Execute("insert into T_Price_ComponentPrice (m_sync_id, m_brand_id, m_name, m_row_version, m_pricegrade_1) values (7, 'PS', 'Door', 1, 5)", out affected);
			// The page row has the same sync ID 7, a newer version 2, the name Drawer, and a grade
			// as its last column. The 9.0 makes that column a double.
			byte[] page = Table("T_Price_ComponentPrice", "m_sync_id,m_brand_id,m_name,m_row_version,m_pricegrade_1", Row(7L, "PS", "Drawer", 2L, 9.0)).Vdata;
			byte[] request = Table(TDataRequestTableField.TableName, TDataRequestTableField.Name, Row("T_Price_ComponentPrice")).Vdata;
			byte[] sys = null;
			subscriber.ExecCommit(Params("BrandID", "PS").GetDataPacker(), page, ref request, ref sys);
			// The row matched by its sync ID takes the new name.
			Assert.Equal(new[] { "Drawer" }, Rows(client, "select m_name from T_Price_ComponentPrice where m_sync_id = 7", "m_name"));
			// a price restore: a grade followed by another column
			byte[] prices = Table("T_Price_ComponentPrice", "m_sync_id,m_pricegrade_1,m_name", Row(7L, 9.0, "Drawer")).Vdata;
			Assert.True(subscriber.RevertBrandPrice(prices, ref sys));
			// The stored grade reads back as "9".
			Assert.Equal(new[] { "9" }, Rows(client, "select m_pricegrade_1 from T_Price_ComponentPrice where m_sync_id = 7", "m_pricegrade_1"));
			client.Dispose();
		}
	}
}
