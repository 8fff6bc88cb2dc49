/*
 * Runs the part platform's brand, part, catalog, price and sync managers against throwaway .mdb
 * databases and checks what each call stores or answers. The constructor builds one schema
 * database per test and takes the server role and user from Part015Server's attributes. Service<T>
 * then initialises any manager over that database, or over a second one made by Other, optionally
 * with a brand. Publish and subscribe tests pass packed byte[] tables by ref from one call to the
 * next, so the order of calls carries the state. Sync drives the page-by-page exchange for brand
 * B1, while Table, Row and Params build packed inputs and Column reads answers back as sorted
 * strings.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.DBManager;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Services;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Services;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Carries only the attributes that the constructor hands, through this type, to
	/// CServerCommonUnit.GetAppRole and GetServerUserInfo, so the services in these tests run under
	/// the role and server user those attributes produce.
	/// </summary>
	[CApplication(AppName = "Part015Server", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.PartPlatform)]
	public class Part015Server
	{
	}

	/// <summary>
	/// The 015 part platform services, each initialised as the server does it (its role and server
	/// user) over one database built from start/Server/schema.sql; the brand, where a client hands
	/// one on, as 028's proxies do: InitService(user, brand, data).
	/// </summary>
	public class Part015Tests : IDisposable
	{
		/// <summary>
		/// Named with a fresh GUID, so each test instance (xUnit creates one per test) gets its own
		/// file and tests never share rows; the other databases derive their names from it.
		/// </summary>
		private readonly string m_File = Path.Combine(Path.GetTempPath(), "part015_" + Guid.NewGuid().ToString("N") + ".mdb");
		/// <summary>
		/// The main database: managers use it unless a test passes another, and RowVersions and Sql
		/// read and write it directly.
		/// </summary>
		private readonly AccessDataAccess m_Data;
		private readonly IUserInfo m_User;
		/// <summary>
		/// Filled by GetServerUserInfo's out parameter; Service&lt;T&gt; passes it to each
		/// manager's first InitService, and the YCM managers take it directly.
		/// </summary>
		private readonly ISysConfigRole m_Role;

		/// <summary>
		/// The databases Other has made, in creation order; a database's index here is also the
		/// number in its file name, which Dispose relies on to delete each file.
		/// </summary>
		private readonly System.Collections.Generic.List<AccessDataAccess> m_Others = new System.Collections.Generic.List<AccessDataAccess>();

		public Part015Tests()
		{
			// The main database always gets the full schema; tests that need a table changed or
			// absent alter it afterwards with Sql.
			m_Data = Database(m_File, true);
			// The role is read from Part015Server's attributes; the user lookup then takes that
			// role and the same type.
			IAppRole role = CServerCommonUnit.GetAppRole(typeof(Part015Server));
			m_User = CServerCommonUnit.GetServerUserInfo(role, typeof(Part015Server), "", out m_Role);
		}

		/// <summary>A database file, with the tables of start/Server/schema.sql or none (a subscriber's).</summary>
		private static AccessDataAccess Database(string AFile, bool ASchema)
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = AFile;
			AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer());
			// CreateDataBase must succeed first, so a file that cannot be created fails the test
			// here rather than at a later query.
			Assert.True(data.CreateDataBase(AFile));
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// Walks upward from the test binaries until a directory holds start/Server/schema.sql,
			// so the schema is found whichever output folder the tests are built into.
			while (!File.Exists(Path.Combine(dir, "start/Server/schema.sql")))
			{
				// Trimming the trailing slash makes GetDirectoryName return the parent:
				// /repo/tests/bin/ becomes /repo/tests/bin and then /repo/tests; without the trim
				// the first step would return the same directory.
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			}
			long affected;
			// The schema file is located even for a subscriber database, but the short-circuit on
			// !ASchema skips reading and executing it, leaving that file with no tables; with a
			// schema, Execute must return 1 for the whole script.
			Assert.True(!ASchema || data.Execute(File.ReadAllText(Path.Combine(dir, "start/Server/schema.sql")), out affected) == 1);
			return data;
		}

		/// <summary>A second database beside the test's: the other end of a publish and subscribe.</summary>
		private AccessDataAccess Other(bool ASchema)
		{
			// The suffix is the list's count read before the Add below, so the first other
			// database is m_File + 0 + .mdb and the second m_File + 1 + .mdb, the same names
			// Dispose rebuilds from each index.
			AccessDataAccess data = Database(m_File + m_Others.Count + ".mdb", ASchema);
			m_Others.Add(data);
			return data;
		}

		/// <summary>
		/// xUnit calls this after each test; each connection is closed before its file is deleted,
		/// the main file first, then the others by index.
		/// </summary>
		public void Dispose()
		{
			m_Data.Dispose();
			File.Delete(m_File);
			for (int i = 0; i < m_Others.Count; i++)
			{
				m_Others[i].Dispose();
				File.Delete(m_File + i + ".mdb");
			}
		}

		/// <summary>
		/// Every manager first gets the server's user, role and database; when a brand is given, a
		/// second InitService hands the brand on as well, on the same database. AData lets a test
		/// point a manager at one of the Other databases, as the subscribers do.
		/// </summary>
		private T Service<T>(string ABrandID = null, IDataAccess AData = null) where T : CBaseManager, new()
		{
			T service = new T();
			service.InitService(m_User, m_Role, AData ?? m_Data);
			// Null means no brand: managers that take the brand as a method argument, such as the
			// template, style-free price and brand managers, are made this way.
			if (ABrandID != null)
			{
				service.InitService(m_User, ABrandID, AData ?? m_Data);
			}
			return service;
		}

		/// <summary>A parameter list as the sync engines pack it (027 CDataSyncEngine, CPagingQueryController).</summary>
		private static byte[] Params(params object[] ANamesAndValues)
		{
			// Takes alternating names and values: Params("BrandID", "B1", "BeginKey", 3L) yields
			// two parameters, typed String and Int64.
			CDataParameterList list = new CDataParameterList();
			// Stepping by two pairs each name with the value after it; an odd count makes the last
			// name read past the array, and a null value fails at GetType.
			for (int i = 0; i < ANamesAndValues.Length; i += 2)
			{
				CExDataParameter parameter = new CExDataParameter();
				// The type name comes from the value's runtime type, so 0L is sent as Int64 while
				// 0 would be Int32; the literal's suffix decides the declared type.
				parameter.DbTypeName = ANamesAndValues[i + 1].GetType().Name;
				parameter.ParameterName = (string)ANamesAndValues[i];
				parameter.Value = ANamesAndValues[i + 1];
				list.Add(parameter);
			}
			// Returned packed, the form the paging and key-list methods take as their parameter
			// argument.
			return list.GetDataPacker();
		}

		/// <summary>
		/// What a brand sync does with the publisher's answer to the versions (029 CBrandDataSync, 012
		/// CBrandAppProvider): the subscriber fills in its last row versions, then each listed table is
		/// asked for in pages (CDataSyncEngine) and committed.
		/// </summary>
		private static void Sync(IPagingQueryService APublisher, IDataSubscribeService ASubscriber, IBaseSubscribeService ALastTime, ref byte[] AVersions)
		{
			// One sys buffer, starting null, is shared by every call of a sync.
			byte[] sys = null;
			// The subscriber writes its own last row versions into the publisher's answer before
			// any table is asked for, so each later request carries them.
			ALastTime.GetPublishTableLastTime(ref AVersions, ref sys);
			// Only the table named B1 is read, so this helper serves brand B1 alone; each of its
			// rows names one table to fetch.
			ExDataTable tables = (ExDataTable)ExDataSet.SetData(AVersions).Tables["B1"];
			byte[] parameters = Params("BrandID", "B1");
			foreach (DataRow row in tables.Rows)
			{
				// Each row is cloned into a one-row table with the same columns, so every request
				// asks for a single table.
				ExDataTable one = (ExDataTable)tables.Clone();
				one.ImportRow(row);
				byte[] request = one.Vdata;
				// The request travels by ref through GetAmount and then ExecCommit, so whatever
				// the publisher writes into it is what the subscriber commits against.
				byte[] data = APublisher.GetAmount(parameters, ref request, ref sys);
				ASubscriber.ExecCommit(parameters, data, ref request, ref sys);
			}
		}

		private void Sql(string ASql)
		{
			long affected;
			// Runs one statement on the main database and fails the test unless Execute returns 1,
			// the same check the schema script gets.
			Assert.Equal(1, m_Data.Execute(ASql, out affected));
		}

		/// <summary>A client table: the named columns (string unless a value says otherwise) and rows.</summary>
		private static ExDataTable Table(string AName, string AColumns, params object[][] ARows)
		{
			// Rows are added by position, so each row must hold as many values as there are column
			// names.
			ExDataTable table = new ExDataTable(AName);
			string[] columns = AColumns.Split(',');
			for (int i = 0; i < columns.Length; i++)
			{
				// A column's type is the type of its first non-null value across all rows:
				// Row(-1L, ...) makes m_rid Int64, a byte[] gives a binary column such as
				// m_prop_data, and a column null in every row stays string.
				object sample = ARows.Select(r => r[i]).FirstOrDefault(v => v != null);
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
			// Only groups the values, so Table's params object[][] reads as one row per call.
			return AValues;
		}

		private static string[] Column(DataTable ATable, string AName)
		{
			// Values are turned to strings and sorted, so assertions compare sets in a fixed order
			// rather than the database's row order; a null table gives an empty array, which lets
			// Assert.Empty cover a missing answer.
			return ATable == null ? new string[0] : ATable.Rows.Cast<DataRow>().Select(r => r[AName].ToString()).OrderBy(v => v).ToArray();
		}

		private static string[] Column(byte[] AData, string AName)
		{
			// Unpacks a packed table first; null data is treated as no table.
			return Column(AData == null ? null : ExDataTable.SetData(AData), AName);
		}

		/// <summary>The row versions the database gave a table's rows (its m_time, read as the publish reads it).</summary>
		private string[] RowVersions(string ATable)
		{
			DataTable rows = null;
			// Runs on the main database only, so the values are the publisher's side, compared
			// against a subscriber's m_row_version column.
			m_Data.GetDataTable("select (m_time + 0) as m_row_version from " + ATable, ref rows);
			return Column(rows, "m_row_version");
		}

		[Fact]
		public void Brands_AreAddedListedQueriedAndCopied()
		{
			CBrandManagerDBManager brands = Service<CBrandManagerDBManager>();
			byte[] passport = null;
			byte[] error;
			byte[] sys = null;
			// The first Add is made with a null passport; the same passport variable is then
			// passed to every later brand call.
			Assert.True(brands.Add(ref passport, Table("T_BrandList", "m_brand_id,m_name_en,m_brand_name,m_is_beforehandload", Row("B1", "Oak", "Oak line", false)).Vdata, out error));
			Assert.Equal(new[] { "Oak line" }, Column(brands.GetBrandInfo(ref passport, out error), "m_brand_name"));
			// Publishing records the brand's version and, per published table, its last row version.
			Sql("insert into T_Partition_PublishTable (m_tablename, m_is_publish) values ('T_Model_PartDefine', 1)");
			Sql("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_ComponentPrice', 1)");
			Sql("insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B1', 'P1', 'Door')");
			byte[] version;
			// The first publish of a brand with no earlier milestone yields version 1.
			Assert.True(brands.BrandPublish("B1", out version, ref sys));
			Assert.Equal(1, brands.GetBrandVersion("B1", ref sys));

			// A copy takes the rows of each table T_BrandCopyTable marks, and lists the new brand.
			Sql("insert into T_BrandCopyTable (m_name, m_iscopy) values ('T_Model_PartDefine', 1)");
			// CopyBrand runs on its own manager instance with no brand set; source and target are
			// its arguments.
			Assert.True(Service<CBrandCopyDBManager>().CopyBrand("B1", "B2", ref sys));
			DataTable copied = null;
			m_Data.GetDataTable("select m_name from T_Model_PartDefine where m_brand_id = 'B2'", ref copied);
			Assert.Equal(new[] { "Door" }, Column(copied, "m_name"));
			// B2 now appears beside B1 in the brand list although only B1 went through Add.
			Assert.Equal(new[] { "B1", "B2" }, Column(brands.GetBrandInfo(ref passport, out error), "m_brand_id"));
		}

		[Fact]
		public void PartDefines_Structures_Templates_AndPartitionParams_AreSavedAndReadBack()
		{
			IErrorMsg error = new CErrorMsg();
			// As 001 CPartDefineManager: a define with its property definitions, added under a sort.
			CPartDefineDBManager defines = Service<CPartDefineDBManager>("B1");
			CPartDefineEntity door = new CPartDefineEntity { Code = "D1", Name = "Door", Visible = true };
			door.PropertyDefines.Add(new CPropDefineEntity { Name = "W", DisplayName = "Width", DefaultValue = "600" });
			// Add sets door.ID on the entity, which GetDefine, the structure and the template row
			// use later.
			Assert.True(defines.Add("S1", door, ref error));
			CPartDefineEntity read = defines.GetDefine(door.ID, ref error);
			Assert.Equal("Door", read.Name);
			Assert.Equal("600", read.PropertyDefines.Single().DefaultValue);
			CPartDefineEntity knob = new CPartDefineEntity { Code = "K1", Name = "Knob" };
			Assert.True(defines.Add("S1", knob, ref error));
			Assert.Equal(new[] { "Door", "Knob" }, defines.GetList("S1", ref error).Select(d => d.Name).OrderBy(n => n).ToArray());

			// As 001's part structure service: the knob is put into the door, whose structure is read back.
			CPartStructDBManager structs = Service<CPartStructDBManager>("B1");
			// The structure is added under the door read back above, with the knob as its element;
			// only a non-null return is checked.
			Assert.NotNull(structs.Add("B1", Table("T_Model_PartStruct", "m_name,m_display_name,m_prop_name", Row("knob", "Knob", "")).Vdata, read, knob));
			System.Collections.Generic.List<CPartStructItemEntity> model;
			// The door is read again so the model reflects the structure just added, not the copy
			// fetched before it.
			structs.GetPartStructModel(defines.GetDefine(door.ID, ref error), out model);
			Assert.Equal(knob.ID, model.Single().ElementPartID);

			// As 001 CPartTemplateManager: a template of the door gets its id on the server.
			CPartTemplateDBManager templates = Service<CPartTemplateDBManager>();
			byte[] passport = null;
			byte[] errorData;
			// The negative m_rid is a client-side key; Add rewrites data by ref, and the rewritten
			// table holds the server's m_ID.
			byte[] data = Table("T_Model_PartTemplete", "m_rid,m_code,m_name,m_partdefine_id,m_preview_path,m_prop_data", Row(-1L, "T1", "Tall door", door.ID, "", new byte[] { 1 })).Vdata;
			Assert.True(templates.Add(ref passport, "B1", ref data, out errorData));
			// The first template in a fresh database gets 000001.
			Assert.Equal(new[] { "000001" }, Column(data, "m_ID"));
			Assert.Equal(new[] { "Tall door" }, Column(templates.QueryPartTemplate(ref passport, "B1", door.ID, out errorData), "m_name"));

			// As 001 CBrandPartitionParamCS: a brand's partition parameter.
			CBrandPartitionParamDBManager parameters = Service<CBrandPartitionParamDBManager>();
			byte[] sys = null;
			// m_type becomes an Int32 column because the value 1 is an int; data is reused and
			// again rewritten by ref.
			data = Table("T_Brand_Partition_Parameter", "m_rid,m_brand_id,m_name,m_display_name,m_default_value,m_type", Row(-1L, "B1", "Height", "H", "2000", 1)).Vdata;
			Assert.True(parameters.Add(ref data, ref sys));
			Assert.Equal(new[] { "2000" }, Column(parameters.GetParamList("B1", ref sys), "m_default_value"));
		}

		[Fact]
		public void Templates_AddedTogether_EachComeBackWithTheirNewID()
		{
			// As 001 CPartTemplateManager.Add: one row per new template; every row's m_rid is mapped back.
			CPartTemplateDBManager templates = Service<CPartTemplateDBManager>();
			byte[] passport = null;
			byte[] errorData;
			byte[] data = Table("T_Model_PartTemplete", "m_rid,m_code,m_name,m_partdefine_id,m_preview_path,m_prop_data",
				Row(-1L, "T1", "Tall door", "P1", "", new byte[] { 1 }), Row(-2L, "T2", "Low door", "P1", "", new byte[] { 2 })).Vdata;
			Assert.True(templates.Add(ref passport, "B1", ref data, out errorData));
			// Column sorts each column on its own, so these two lines check the sets of old and
			// new ids but not which old id went with which new one.
			Assert.Equal(new[] { "-1", "-2" }, Column(data, "m_OldRID"));
			Assert.Equal(new[] { "000001", "000002" }, Column(data, "m_ID"));
		}

		[Fact]
		public void SortLists_MarkOnlyTheSortsWithChildren()
		{
			IErrorMsg error = new CErrorMsg();
			CPartDefineSortDBManager sorts = Service<CPartDefineSortDBManager>("B1");
			CPartDefineSortEntity doors = new CPartDefineSortEntity { ParentID = "", Code = "01", Caption = "Doors" };
			// Add fills doors.ID, which the third sort uses as its parent.
			Assert.True(sorts.Add(doors, ref error));
			Assert.True(sorts.Add(new CPartDefineSortEntity { ParentID = "", Code = "02", Caption = "Knobs" }, ref error));
			Assert.True(sorts.Add(new CPartDefineSortEntity { ParentID = doors.ID, Code = "0101", Caption = "Oak doors" }, ref error));
			// GetList of the root returns both root sorts; only Doors has a child, Oak doors, so
			// only it is flagged.
			Assert.Equal(new[] { "Doors" }, sorts.GetList("", ref error).Where(s => s.HasChildren).Select(s => s.Caption).ToArray());

			CMaterialColorSortDBManager colourSorts = Service<CMaterialColorSortDBManager>("B1");
			CMaterialColorSortEntity woods = new CMaterialColorSortEntity { ParentSortID = "", Code = "01", Caption = "Woods" };
			Assert.True(colourSorts.Add(woods, ref error));
			Assert.True(colourSorts.Add(new CMaterialColorSortEntity { ParentSortID = "", Code = "02", Caption = "Metals" }, ref error));
			Assert.True(colourSorts.Add(new CMaterialColorSortEntity { ParentSortID = woods.ID, Code = "0101", Caption = "Oaks" }, ref error));
			// The colour sorts follow the same rule through ParentSortID: Woods holds Oaks, Metals
			// holds nothing.
			Assert.Equal(new[] { "Woods" }, colourSorts.GetList("", ref error).Where(s => s.HasChildren).Select(s => s.Caption).ToArray());
		}

		[Fact]
		public void Sorts_Shapes_AndPropertyEditors_AreQueried()
		{
			IErrorMsg error = new CErrorMsg();
			CPartDefineSortDBManager sorts = Service<CPartDefineSortDBManager>("B1");
			Assert.True(sorts.Add(new CPartDefineSortEntity { ParentID = "", Code = "01", Caption = "Doors" }, ref error));
			Assert.Equal("Doors", sorts.GetList("", ref error).Single().Caption);

			CPartShapeDBManager shapes = Service<CPartShapeDBManager>("B1");
			CPartShapeDefineEntity shape = new CPartShapeDefineEntity("P1", "Arc", "arc.dll", "plugin", "an arc");
			// AddShapeDefine takes the entity by ref; it is then found under the part define id P1
			// it was made with.
			Assert.True(shapes.AddShapeDefine(ref shape, ref error));
			Assert.Equal("Arc", shapes.LoadShapeDefines("P1", ref error).Single().DisplayName);

			CPropEditorDBManager editors = Service<CPropEditorDBManager>("B1");
			// NewPropEditor creates and returns the editor whose EditorID the value item is then
			// attached to.
			CPropEditorEntity editor = editors.NewPropEditor("E1", ref error);
			Assert.NotNull(editors.AddValueItemToEditor(editor.EditorID, "oak", "Oak", ref error));
			Assert.Equal("E1", editors.LoadPropEditorToList(ref error).Single().EditorCode);
			Assert.Equal("Oak", editors.LoadPropEditorValueItemsToList(editor.EditorID, ref error).Single().DisplayName);
		}

		[Fact]
		public void MaterialColours_AndUserBrands_AreQueried()
		{
			IErrorMsg error = new CErrorMsg();
			CMaterialColorSortDBManager colourSorts = Service<CMaterialColorSortDBManager>("B1");
			CMaterialColorSortEntity woods = new CMaterialColorSortEntity { ParentSortID = "", Code = "01", Caption = "Woods" };
			Assert.True(colourSorts.Add(woods, ref error));
			// AddColor places the colour in the Woods sort by that sort's id.
			Assert.True(colourSorts.AddColor(woods.ID, new CMaterialColorEntity { Code = "C1", Name = "Oak" }, ref error));
			Assert.Equal("Woods", colourSorts.GetList("", ref error).Single().Caption);
			Assert.Equal("Oak", colourSorts.GetColorList(woods.ID, ref error).Single().Name);
			byte[] sys = null;
			// QueryMaterColor answers with a whole data set; the colours are in its
			// T_Model_MaterialColor table.
			ExDataSet colours = ExDataSet.SetData(colourSorts.QueryMaterColor("B1", ref sys));
			Assert.Equal(new[] { "Oak" }, Column(colours.Tables["T_Model_MaterialColor"], "m_name"));

			byte[] passport = null;
			byte[] errorData;
			// The user brand manager, made without a brand, still lists C1, the colour added under
			// B1 above.
			Assert.Equal(new[] { "C1" }, Column(Service<CUserBrandDBManager>().GetMaterialColorList(ref passport, out errorData), "m_code"));
		}

		[Fact]
		public void UserMaterialColours_AreSyncedByBrandAndColour()
		{
			// Before the sync, colour W1 exists only under brand B2, and W2 only under B1 with
			// code 5.
			Sql("insert into T_User_MaterialColor (m_account_code, m_brand_id, m_color_id, m_color_code) values ('A1', 'B2', 'W1', '5')");
			Sql("insert into T_User_MaterialColor (m_account_code, m_brand_id, m_color_id, m_color_code) values ('A1', 'B1', 'W2', '5')");
			// as 028's CUserBrandService hands them on: the user's colours with their row versions
			byte[] colours = Table("T_User_MaterialColor", "m_account_code,m_brand_id,m_color_id,m_color_code,m_time",
				Row("A1", "B1", "W1", "12", new byte[8]), Row("A1", "B1", "W2", "12", new byte[8])).Vdata;
			byte[] passport = null;
			byte[] errorData;
			// The sync must succeed with a null passport.
			Assert.True(Service<CUserBrandDBManager>().SyncMaterialColor(ref passport, colours, out errorData));
			DataTable rows = null;
			m_Data.GetDataTable("select m_brand_id || '/' || m_color_id || '/' || m_color_code as m_item from T_User_MaterialColor", ref rows);
			// B1/W2 takes the new code 12, B1/W1 is added, and B2/W1 keeps code 5 although it
			// shares W1: rows match on brand and colour together, giving three rows.
			Assert.Equal(new[] { "B1/W1/12", "B1/W2/12", "B2/W1/5" }, Column(rows, "m_item"));
		}

		[Fact]
		public void Catalogs_KeepTheirPlinthFlag()
		{
			IErrorMsg error = new CErrorMsg();
			CProductCatalogDBManager catalogs = Service<CProductCatalogDBManager>("B1");
			// HasDesktop is left unset, so the two assertions show the flags are stored apart.
			CProductCatalogEntity kitchen = new CProductCatalogEntity { Code = "K1", Name = "Kitchen", Key = "kitchen", CatalogPath = "K1", HasPlinth = true };
			Assert.True(catalogs.Add(ref kitchen, ref error));
			CProductCatalogEntity loaded = catalogs.Load(ref error).Single();
			Assert.True(loaded.HasPlinth);
			Assert.False(loaded.HasDesktop);
		}

		[Fact]
		public void Catalogs_SearchEngines_Designers_AndStyles_AreQueried()
		{
			IErrorMsg error = new CErrorMsg();
			CProductCatalogDBManager catalogs = Service<CProductCatalogDBManager>("B1");
			CProductCatalogEntity kitchen = new CProductCatalogEntity { Code = "K1", Name = "Kitchen", Key = "kitchen", CatalogPath = "K1" };
			Assert.True(catalogs.Add(ref kitchen, ref error));
			// The only catalog comes back; its CatalogID keys the engine, designer and style calls
			// below.
			CProductCatalogEntity loaded = catalogs.Load(ref error).Single();
			Assert.Equal("Kitchen", loaded.Name);

			CSearchEngineDBManager engines = Service<CSearchEngineDBManager>("B1");
			Assert.True(engines.Add(new CSearchEngineDefineEntity { BrandID = "B1", CatalogID = loaded.CatalogID, Code = "S1", Name = "By width" }, ref error));
			Assert.Equal("By width", engines.LoadSearchEngine(loaded, ref error).Single().Name);

			CProductDesignerDBManager designers = Service<CProductDesignerDBManager>("B1");
			CDesignerDefineEntity wall = new CDesignerDefineEntity { BrandID = "B1", Code = "G1", Name = "Wall unit" };
			Assert.True(designers.Add(wall, ref error));
			// The designer is linked to the catalog through the catalog manager, and that link is
			// what QyeryDesignerList reads.
			Assert.True(catalogs.AddDesigner(loaded.CatalogID, wall, ref error));
			Assert.Equal("Wall unit", designers.Load(ref error).Single().Name);
			Assert.Equal(wall.DesignerID, designers.QyeryDesignerList(loaded.CatalogID, ref error).Single().DesignerID);
			// The sector and parameter managers are made afresh for each call with brand B1, so
			// reading back does not depend on one instance's state.
			Assert.True(Service<CDesignerSectorDBManager>("B1").Add(new CDesignerSectorDefineEntity("B1", wall.DesignerID, "Top"), ref error));
			Assert.Equal("Top", Service<CDesignerSectorDBManager>("B1").Load(wall, ref error).Single().Name);
			CDesignerParamDefineEntity width = new CDesignerParamDefineEntity("B1", wall.DesignerID, "W");
			Assert.True(Service<CDesignerParamsDBManager>("B1").Add(wall.DesignerID, ref width, ref error));
			Assert.Equal("W", Service<CDesignerParamsDBManager>("B1").Load(wall.DesignerID, ref error).Single().Name);

			// A style is found for a size within its bounds, and not for one outside.
			CStyleDBManager styles = Service<CStyleDBManager>("B1");
			byte[] passport = null;
			byte[] errorData;
			// All four bounds are Int32; m_style_id is null in the only row, so that column is
			// typed string.
			byte[] style = Table("T_ProductStyle", "m_brand_id,m_catalog_id,m_designer_id,m_style_id,m_code,m_name,m_minwidth,m_maxwidth,m_minheight,m_maxheight",
				Row("B1", loaded.CatalogID, wall.DesignerID, null, "Y1", "Glass", 300, 900, 300, 900)).Vdata;
			Assert.True(styles.Add(ref passport, ref style, out errorData));
			Assert.Equal(new[] { "Glass" }, Column(styles.QueryUnitStyle(ref passport, "B1", loaded.CatalogID, wall.DesignerID, out errorData), "m_name"));
			// 600 by 600 lies inside 300–900 on both axes and finds Glass; below, a width of 1600
			// is above m_maxwidth 900, so that search returns no rows.
			Assert.Equal(new[] { "Glass" }, Column(styles.SearchCStyleDefine(ref passport, "B1", loaded.CatalogID, wall.DesignerID, 600, 600, out errorData), "m_name"));
			Assert.Empty(Column(styles.SearchCStyleDefine(ref passport, "B1", loaded.CatalogID, wall.DesignerID, 1600, 600, out errorData), "m_name"));
		}

		[Fact]
		public void Partitions_ArePublishedAndSubscribed_ThroughBothPairs()
		{
			// Marks T_Model_PartDefine for both the local and the remote publish, with X rather
			// than B1 as its exception brand.
			Sql("insert into T_Partition_PublishTable (m_tablename, m_is_publish, m_is_remote_publish, m_remote_exception_brand) values ('T_Model_PartDefine', 1, 1, 'X')");
			Sql("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_ComponentPrice', 1)");
			Sql("insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B1', 'P1', 'Door')");
			byte[] sys = null;
			byte[] version;
			Assert.True(Service<CBrandManagerDBManager>().BrandPublish("B1", out version, ref sys));

			// 012's pair: the client asks with version 0 and takes the brand's tables, then its version.
			AccessDataAccess client = Other(false);
			// The subscriber works on the client database while the publisher below uses the main
			// one.
			CPartitionSubscribeController subscriber = Service<CPartitionSubscribeController>(null, client);
			CPartitionPublishControllerV2 publisher = Service<CPartitionPublishControllerV2>();
			ExDataSet versions = new ExDataSet();
			versions.Tables.Add(Table("T_Brand_Milestone", "m_brand_id,m_publish_version", Row("B1", "0")));
			byte[] request = versions.Vdata;
			// GetUpdateAmount turns the client's version list into the publisher's answer in
			// place, which Sync then completes and walks.
			Assert.True(publisher.GetUpdateAmount(ref request, ref sys));
			Sync(publisher, subscriber, subscriber, ref request);
			DataTable copied = null;
			client.GetDataTable("select m_name, m_row_version from T_Model_PartDefine", ref copied);
			Assert.Equal(new[] { "Door" }, Column(copied, "m_name"));
			// The copied rows keep the row versions the publisher's database gave them.
			Assert.Equal(RowVersions("T_Model_PartDefine"), Column(copied, "m_row_version"));
			// The brand version is committed after the tables, and the client then reports version
			// 1 for B1.
			Assert.True(subscriber.PublishBrandVersion(Service<CBrandManagerDBManager>().GetVersionData("B1", ref sys), ref sys));
			Assert.Equal(1, subscriber.GetBrandVersion("B1", ref sys));

			// 029's remote pair: the subscriber states its own versions (none yet) and takes the same.
			AccessDataAccess site = Other(false);
			CRemotePartitionSubscribeController remote = Service<CRemotePartitionSubscribeController>(null, site);
			// The remote subscriber writes its own versions for B1 into a null request, which the
			// remote publisher then answers.
			request = null;
			remote.GetBrandVersion("B1", ref request, ref sys);
			CRemotePartitionPublishController remotePublisher = Service<CRemotePartitionPublishController>();
			Assert.True(remotePublisher.GetUpdateAmount(ref request, ref sys));
			Sync(remotePublisher, remote, remote, ref request);
			copied = null;
			site.GetDataTable("select m_name from T_Model_PartDefine", ref copied);
			Assert.Equal(new[] { "Door" }, Column(copied, "m_name"));
			// The milestone table of the publisher's answer is passed on as its own packed table;
			// if the answer has none, null is passed.
			Assert.True(remote.PublishBrandVersion(ExDataSet.SetData(request).Tables["T_Brand_Milestone"] is ExDataTable milestone ? milestone.Vdata : null, ref sys));
			// The cast selects the interface's two-argument GetBrandVersion, unlike the
			// three-argument call above.
			Assert.Equal(1, ((IPartitionSubscribeServiceV2)remote).GetBrandVersion("B1", ref sys));
		}

		[Fact]
		public void Config_TableListWithoutItsFilterTable_IsNoList()
		{
			// With the filter table dropped, GetTableList answers null rather than an empty list.
			Sql("drop table T_Brand_PublishTable");
			byte[] sys = null;
			Assert.Null(Service<CConfigPublishController>().GetTableList(ref sys));
		}

		[Fact]
		public void Config_IsPublishedAndSubscribed()
		{
			Sql("insert into T_Brand_PublishTable (m_tablename, m_is_publish) values ('T_ProductCatalog', 1)");
			Sql("insert into T_ProductCatalog (m_brand_id, m_catalog_id, m_code, m_name) values ('B1', 'C1', 'K1', 'Kitchen')");
			CConfigPublishController publisher = Service<CConfigPublishController>();
			AccessDataAccess client = Other(false);
			CConfigSubscribeController subscriber = Service<CConfigSubscribeController>(null, client);
			// As 010's brand config publish and install: the table list, its amounts, the data.
			byte[] sys = null;
			// One byte[] carries the table list by ref through the publisher's amounts, the
			// subscriber's last times, the data request and the commit, in that order.
			byte[] tables = publisher.GetTableList(ref sys);
			Assert.True(publisher.GetUpdateAmount("B1", ref tables, ref sys));
			subscriber.GetPublishTableLastTime("B1", ref tables, ref sys);
			byte[] data = publisher.RequestData("B1", ref tables, ref sys);
			subscriber.ExecCommit("B1", data, ref tables, ref sys);
			DataTable copied = null;
			client.GetDataTable("select m_name, m_row_version from T_ProductCatalog", ref copied);
			Assert.Equal(new[] { "Kitchen" }, Column(copied, "m_name"));
			Assert.Equal(RowVersions("T_ProductCatalog"), Column(copied, "m_row_version"));
		}

		[Fact]
		public void Prices_ArePublished_Collected_AndCommitted()
		{
			Sql("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_CalculateMode', 1)");
			Sql("insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_name) values ('B1', 3, 'By area')");
			// The milestone holds publish version 2 and price version 3.
			Sql("insert into T_Brand_Milestone (m_brand_id, m_publish_version, m_price_publish_version) values ('B1', 2, 3)");
			byte[] sys = null;

			// Published to a client holding price version 0: the brand's tables, their rows, their keys page by page.
			CPricePublishController publisher = Service<CPricePublishController>();
			ExDataSet versions = new ExDataSet();
			// The client's price version 0 is sent as Int64.
			versions.Tables.Add(Table("T_Brand_Milestone", "m_brand_id,m_publish_version", Row("B1", 0L)));
			byte[] request = versions.Vdata;
			Assert.True(publisher.GetUpdateAmount(ref request, ref sys));
			ExDataSet answer = ExDataSet.SetData(request);
			// The answer's m_publish_version carries 3, the price version, not the publish version
			// 2.
			Assert.Equal(new[] { "3" }, Column(answer.Tables["T_Brand_Milestone"], "m_publish_version"));
			// The table list for B1 is taken from the answer and reused by ref for the key list
			// and the data request.
			byte[] tables = ((ExDataTable)answer.Tables["B1"]).Vdata;
			// With BeginKey 0 and Amount 10 the only B1 key, 3, comes back.
			byte[] keys = publisher.RequestPrimaryKeyList(Params("BrandID", "B1", "KeyName", "m_calculate_mode_id", "BeginKey", 0L, "Amount", 10L), ref tables, ref sys);
			Assert.Equal(new[] { "3" }, Column(keys, "m_calculate_mode_id"));
			Assert.Equal(new[] { "By area" }, Column(ExDataSet.SetData(publisher.RequestData("B1", ref tables, ref sys)).Tables["T_Price_CalculateMode"], "m_name"));

			// Collected from a brand's database (010) and committed to the server (013).
			tables = Service<CPriceCollectController>().GetTableList("B1", ref sys);
			Assert.True(Service<CPriceCollectController>().GetUpdateAmount("B1", ref tables, ref sys));
			byte[] data = Service<CPriceCollectController>().RequestData("B1", ref tables, ref sys);
			// The target database has the full schema.
			AccessDataAccess server = Other(true);
			// The commit runs on that database, so the row read below can only have come from the
			// collected data.
			Service<CBrandPriceDBManager>(null, server).ExecCommit(data, ref tables, ref sys);
			DataTable committed = null;
			server.GetDataTable("select m_name from T_Price_CalculateMode where m_brand_id = 'B1'", ref committed);
			Assert.Equal(new[] { "By area" }, Column(committed, "m_name"));
		}

		[Fact]
		public void YcmBrandData_IsCollectedAndInstalled_WithItsGoodsPointedAtTheNewKeys()
		{
			Sql("insert into T_Manufacturer (m_ID, m_Name) values (5, 'Oak Works')");
			Sql("insert into T_GoodsSort (m_ID, m_Name) values (7, 'Doors')");
			Sql("insert into T_Goods (m_Name, m_ManufacturerID, m_SortID) values ('Door', 5, 7)");
			// As 010 does: the managers created with new on the two databases; the maker's goods are asked for by maker.
			CYCMBrandDataPublishManager publisher = new CYCMBrandDataPublishManager();
			((CBaseDomainController)publisher).InitService(m_Role, m_Data);
			// Each request row pairs a table with a field name; T_GoodsSort's is empty.
			byte[] request = Table(TDataRequestTableField.TableName, "m_name,FieldName", Row("T_Manufacturer", "m_ID"), Row("T_GoodsSort", ""), Row("T_Goods", "m_ManufacturerID")).Vdata;
			// CollectData is given maker id 5 and takes the request by ref; the same request then
			// goes to ExecCommit.
			byte[] data = publisher.CollectData("5", ref request);
			AccessDataAccess client = Other(true);
			CYCMBrandDataSubscribeManager subscriber = new CYCMBrandDataSubscribeManager();
			((CBaseDomainController)subscriber).InitService(m_Role, client);
			byte[] sys = null;
			Assert.True(subscriber.ExecCommit("5", data, ref request, ref sys));
			DataTable goods = null;
			// The joins only find the good if it points at the manufacturer and sort installed
			// with it.
			client.GetDataTable("select g.m_Name || '/' || m.m_Name || '/' || s.m_Name as m_item from T_Goods g join T_Manufacturer m on m.m_ID = g.m_ManufacturerID join T_GoodsSort s on s.m_ID = g.m_SortID", ref goods);
			Assert.Equal(new[] { "Door/Oak Works/Doors" }, Column(goods, "m_item"));
		}

		[Fact]
		public void YcmBrandData_WithoutManufacturerRows_StillInstallsItsGoods()
		{
			// The maker's goods and their sort, but no T_Manufacturer row for maker 5.
			Sql("insert into T_GoodsSort (m_ID, m_Name) values (7, 'Doors')");
			Sql("insert into T_Goods (m_Name, m_ManufacturerID, m_SortID) values ('Door', 5, 7)");
			CYCMBrandDataPublishManager publisher = new CYCMBrandDataPublishManager();
			((CBaseDomainController)publisher).InitService(m_Role, m_Data);
			// The request as 010's publish makes it: its rows accepted.
			ExDataTable tables = Table(TDataRequestTableField.TableName, "m_name,FieldName", Row("T_Manufacturer", "m_ID"), Row("T_GoodsSort", ""), Row("T_Goods", "m_ManufacturerID"));
			// AcceptChanges marks the rows Unchanged instead of Added, so this request is packed
			// in that state, unlike the previous test's.
			tables.AcceptChanges();
			byte[] request = tables.Vdata;
			byte[] data = publisher.CollectData("5", ref request);
			AccessDataAccess client = Other(true);
			CYCMBrandDataSubscribeManager subscriber = new CYCMBrandDataSubscribeManager();
			((CBaseDomainController)subscriber).InitService(m_Role, client);
			byte[] sys = null;
			Assert.True(subscriber.ExecCommit("5", data, ref request, ref sys));
			DataTable goods = null;
			// No manufacturer join here, since no T_Manufacturer row exists; the good must still
			// reach its sort.
			client.GetDataTable("select g.m_Name || '/' || s.m_Name as m_item from T_Goods g join T_GoodsSort s on s.m_ID = g.m_SortID", ref goods);
			Assert.Equal(new[] { "Door/Doors" }, Column(goods, "m_item"));
		}

		[Fact]
		public void YcmGoodsSorts_GivenNewKeysOnInstall_KeepTheirGoods()
		{
			// The client already holds a sort, so each installed sort gets the next key: Windows 1 -> 2, Doors 2 -> 3.
			Sql("insert into T_Manufacturer (m_ID, m_Name) values (5, 'Oak Works')");
			Sql("insert into T_GoodsSort (m_ID, m_Name) values (1, 'Windows')");
			Sql("insert into T_GoodsSort (m_ID, m_Name) values (2, 'Doors')");
			Sql("insert into T_Goods (m_Name, m_ManufacturerID, m_SortID) values ('Window', 5, 1)");
			Sql("insert into T_Goods (m_Name, m_ManufacturerID, m_SortID) values ('Door', 5, 2)");
			CYCMBrandDataPublishManager publisher = new CYCMBrandDataPublishManager();
			((CBaseDomainController)publisher).InitService(m_Role, m_Data);
			byte[] request = Table(TDataRequestTableField.TableName, "m_name,FieldName", Row("T_Manufacturer", "m_ID"), Row("T_GoodsSort", ""), Row("T_Goods", "m_ManufacturerID")).Vdata;
			byte[] data = publisher.CollectData("5", ref request);
			AccessDataAccess client = Other(true);
			long affected;
			// The client's own sort with key 1 is inserted before the commit, so the installed
			// sorts cannot keep their keys.
			Assert.Equal(1, client.Execute("insert into T_GoodsSort (m_ID, m_Name) values (1, 'Tables')", out affected));
			CYCMBrandDataSubscribeManager subscriber = new CYCMBrandDataSubscribeManager();
			((CBaseDomainController)subscriber).InitService(m_Role, client);
			byte[] sys = null;
			Assert.True(subscriber.ExecCommit("5", data, ref request, ref sys));
			DataTable goods = null;
			client.GetDataTable("select g.m_Name || '/' || s.m_Name as m_item from T_Goods g join T_GoodsSort s on s.m_ID = g.m_SortID", ref goods);
			// Each good still joins to its own sort name after the renumbering.
			Assert.Equal(new[] { "Door/Doors", "Window/Windows" }, Column(goods, "m_item"));
		}

		[Fact]
		public void AMissingBrand_HasVersionZero_AndTheFactoryPriceSubscriberAnswersThePriceVersion()
		{
			byte[] sys = null;
			// Held as IPartitionSubscribeServiceV2 so GetBrandVersion is the interface's call.
			IPartitionSubscribeServiceV2 factory = Service<CFactoryPriceSubscribeController>();
			// Neither the factory subscriber nor the brand manager finds B9, and both answer 0.
			Assert.Equal(0, factory.GetBrandVersion("B9", ref sys));
			Assert.Equal(0, Service<CBrandManagerDBManager>().GetBrandVersion("B9", ref sys));
			Sql("insert into T_Brand_Milestone (m_brand_id, m_publish_version, m_price_publish_version) values ('B1', 2, 3)");
			// With publish version 2 and price version 3, the factory subscriber answers 3.
			Assert.Equal(3, factory.GetBrandVersion("B1", ref sys));
		}

		[Fact]
		public void AClientAtTheServersVersion_GetsNothing_AndAnUneditedBrandIsNotPublishedAgain()
		{
			Sql("insert into T_Partition_PublishTable (m_tablename, m_is_publish) values ('T_Model_PartDefine', 1)");
			Sql("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_ComponentPrice', 1)");
			CBrandManagerDBManager brands = Service<CBrandManagerDBManager>();
			byte[] sys = null;
			byte[] version;
			Assert.True(brands.BrandPublish("B1", out version, ref sys));
			// Nothing of B1 changed since the first publish, so a second publish returns false.
			Assert.False(brands.BrandPublish("B1", out version, ref sys));

			ExDataSet versions = new ExDataSet();
			// The client claims version 1, the version the first publish produced.
			versions.Tables.Add(Table("T_Brand_Milestone", "m_brand_id,m_publish_version", Row("B1", "1")));
			byte[] request = versions.Vdata;
			Assert.True(Service<CPartitionPublishControllerV2>().GetUpdateAmount(ref request, ref sys));
			ExDataSet answer = ExDataSet.SetData(request);
			// Being current, the client gets an empty milestone table and no table list named
			// after the brand.
			Assert.Empty(Column(answer.Tables["T_Brand_Milestone"], "m_brand_id"));
			Assert.False(answer.Tables.Contains("B1"));
		}

		/// <summary>The price commit, its reports (ShowErrorMessage, where a server logs them) kept.</summary>
		private class Committer : CBrandPriceDBManager
		{
			/// <summary>
			/// Starts empty so Contains works even when nothing is reported; each report is
			/// appended.
			/// </summary>
			public string Shown = string.Empty;

			protected override void ShowErrorMessage(IErrorMsg AErrorObj)
			{
				// Each error the commit reports is turned into text and kept rather than shown,
				// for the test to inspect.
				Shown += new ErrorManagerHelper(false).GetErrorInfo(AErrorObj);
			}
		}

		[Fact]
		public void ACommitThatFails_IsReportedThroughIErrorMsg_AndTheKeyListStartsAboveItsBeginKey()
		{
			// Price data of a table the commit does not know: the failure comes back in the system data.
			ExDataSet data = new ExDataSet();
			// The data and the table list name a table the commit has no handling for.
			data.Tables.Add(Table("T_Price_Unknown", "m_brand_id,m_name", Row("B1", "x")));
			byte[] tables = Table(TDataRequestTableField.TableName, "m_name", Row("T_Price_Unknown")).Vdata;
			byte[] sys = null;
			Committer committer = Service<Committer>();
			// ExecCommit's own outcome is not asserted; the failure is read only from what
			// ShowErrorMessage received.
			committer.ExecCommit(data.Vdata, ref tables, ref sys);
			Assert.Contains("Error_SysException", committer.Shown);

			Sql("insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_name) values ('B1', 3, 'By area')");
			Sql("insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_name) values ('B1', 9, 'By length')");
			// B2's key 5 lies between 3 and 9 and does not appear, so the list keeps to the
			// requested brand.
			Sql("insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_name) values ('B2', 5, 'Fixed')");
			tables = Table(TDataRequestTableField.TableName, "m_name", Row("T_Price_CalculateMode")).Vdata;
			byte[] keys = Service<CPricePublishController>().RequestPrimaryKeyList(Params("BrandID", "B1", "KeyName", "m_calculate_mode_id", "BeginKey", 3L, "Amount", 10L), ref tables, ref sys);
			// BeginKey 3 excludes key 3 itself: only keys above it come back, so of 3 and 9 only 9
			// is listed.
			Assert.Equal(new[] { "9" }, Column(keys, "m_calculate_mode_id"));
		}

		[Fact]
		public void Server_ServesThe015Services_AClientAddsAndListsABrand()
		{
			// The host runs from a copy of Server.config in a fresh temp directory, leaving the
			// file beside the binaries untouched.
			string dir = Path.Combine(Path.GetTempPath(), "serverstart015_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "Server.config");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			// The port from ServerStartTests.FreePort is passed both to Start and to the client.
			int port = ServerStartTests.FreePort();
			Server.CServerHost host = new Server.CServerHost();
			host.Start(config, port);
			try
			{
				ServerStartTests.Client client = new ServerStartTests.Client(port);
				// Services are looked up by interface through the client, so these calls go
				// through the running host, not a local manager.
				IBrandManagerService brands = client.Lookup<IBrandManagerService>();
				byte[] passport = null;
				byte[] error;
				Assert.True(brands.Add(ref passport, Table("T_BrandList", "m_brand_id,m_name_en,m_brand_name,m_is_beforehandload", Row("B1", "Oak", "Oak line", false)).Vdata, out error));
				Assert.Equal(new[] { "Oak line" }, Column(brands.GetBrandInfo(ref passport, out error), "m_brand_name"));
				byte[] sys = null;
				// A different service, the partition publish interface, lists the brand just added
				// through the brand manager.
				Assert.Equal(new[] { "B1" }, Column(client.Lookup<IPartitionPublishService>().GetBrandList(ref sys), "m_brand_id"));
			}
			finally
			{
				// Runs even when an assertion fails, so the host is stopped and the temp directory
				// with its config removed.
				host.Stop();
				Directory.Delete(dir, true);
			}
		}
	}
}
