/*
 * Tests the part platform inside one process: part defines that create typed parts, structures
 * built from formulas and conditions, space splitting, XML part streams, fact queries, zip
 * helpers, the expert-system rule navigator, templates, define packages, shapes and, in
 * PriceTests, part pricing. Databases are new Access-format files in the temp folder, filled
 * either by a few inline statements or by start/Server/schema.sql, which is found by walking up
 * from the base directory. Users come either from a RealProxy over IUserInfo that answers only
 * AppType, or from the server user info of the PriceServer type declared below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Albelia.GraphicLib;
using Albelia.PartPlatform.Client.ExpertSystem;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.ExpertSystem;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Services;
using quaveTia.Common.Attribute;
using quaveTia.Services;
using quaveTia.Common;
using quaveTia.Common.Data;
using Xunit;

namespace Program.Tests
{
    public class Part001Tests
    {
        /// <summary>
        /// The signed-in user of a client application, as the login would yield it.
        /// </summary>
        private class ClientUser : RealProxy
        {
            /// <summary>
            /// The application type that every call to the AppType getter answers with.
            /// </summary>
            private readonly EAppType m_AppType;

            /// <summary>
            /// Passing typeof(IUserInfo) to the base lets GetTransparentProxy return an object that
            /// casts to IUserInfo.
            /// </summary>
            public ClientUser(EAppType AAppType) : base(typeof(IUserInfo)) { m_AppType = AAppType; }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                // Only the AppType getter has a value; every other call on the proxied interface
                // returns null.
                object result = call.MethodName == "get_AppType" ? (object)m_AppType : null;
                // The call context and the call message go back with the result so the remoting
                // layer can pair the return with its call.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Finds the defines a test made; the brand has no constants.
        /// </summary>
        private class DefineQuery : IPartDefineQuery
        {
            /// <summary>
            /// Defines a test adds by hand; the brand ID is not used in any lookup here.
            /// </summary>
            public readonly List<IPartDefine> Defines = new List<IPartDefine>();

            public IPartDefine GetPartDefineByID(string AID, string ABrandID)
            {
                // Matched with IdEquals; Find returns null when no define has the ID.
                return Defines.Find(d => d.IdEquals(AID));
            }

            public IPartTemplate GetPartTemplateByID(string AID, string ABrandID)
            {
                // Without templates in these tests, the lookup answers null.
                return null;
            }

            public IPropertyAccess GetBrandConstByID(string ABrandID)
            {
                // Without brand constants, the lookup answers null.
                return null;
            }
        }

        /// <summary>
        /// Gives each define a new GUID ID, the name upper-cased as its code, and the number
        /// properties x and x_len, with x_len starting parts at 600 as the first test checks.
        /// </summary>
        private static CPartDefine NewDefine(CPartDefineManager AManager, string AName)
        {
            CPartDefine define = (CPartDefine)AManager.CreatePartDefine();
            define.ID = Guid.NewGuid().ToString();
            define.Name = AName;
            define.Code = AName.ToUpper();
            define.Visible = true;
            define.AddNumberPropDefine("x", "", "", 0, true);
            define.AddNumberPropDefine("x_len", "Width", "Size", 600, true);
            return define;
        }

        /// <summary>
        /// Adds a string property colour defaulting to oak and a Boolean glass defaulting to false,
        /// so parts hold more than numbers.
        /// </summary>
        private static void AddTextAndFlag(CPartDefine ADefine)
        {
            CPropertyDefine colour = new CPropertyDefine();
            colour.Name = "colour";
            colour.PropertyType = PartPropertyType.String;
            colour.DefaultValue = "oak";
            colour.Visible = true;
            ADefine.AddPropDefine(colour);
            CPropertyDefine glass = new CPropertyDefine();
            glass.Name = "glass";
            glass.PropertyType = PartPropertyType.Boolean;
            glass.DefaultValue = false;
            glass.Visible = true;
            ADefine.AddPropDefine(glass);
        }

        /// <summary>
        /// An SQLite-backed Access file at AConnection holding the tables of start/Server/schema.sql.
        /// </summary>
        private static AccessDataAccess OpenServerTables(string AConnection)
        {
            // The empty database file is created first; the data access then opens it through
            // connection info parsed from the same string.
            new ADOX.CatalogClass().Create(AConnection);
            AccessDataAccess data = new AccessDataAccess(CDBInfo.CreateInstance(AConnection), new CHelperContainer());
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one folder at a time until start/Server/schema.sql lies beneath; trimming
            // the trailing '/' makes GetDirectoryName return the parent rather than the same
            // folder.
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir, "start/Server/schema.sql")))
            {
                dir = System.IO.Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            long rows;
            // The whole script runs through a single Execute call.
            data.Execute(System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "start/Server/schema.sql")), out rows);
            return data;
        }

        [Fact]
        public void PartDefineCreatesPartsWithTypedProperties()
        {
            // A manager for brand B1 with no services or data, which is enough to create defines
            // and parts in memory.
            CPartDefineManager manager = new CPartDefineManager(null, null, null, "B1", null);
            CPartDefine door = NewDefine(manager, "door");
            AddTextAndFlag(door);

            // The part starts with the define's defaults and gets name and code properties from
            // the define and the brand from the manager.
            IPart part = door.CreatePart();

            Assert.Equal("B1", ((CPart)part).BrandID);
            Assert.Equal(600.0, part.Properties["x_len"]);
            Assert.Equal("oak", part.Properties.ItemByName("colour").StringValue);
            Assert.False(part.Properties.ItemByName("glass").BooleanValue);
            Assert.Equal("door", part.Properties.ItemByName("name").StringValue);
            Assert.Equal("DOOR", part.Properties.ItemByName("code").StringValue);

            // Values are set three ways: through the indexer, through SetPropValue, and as the
            // text "True", which the Boolean property parses into true.
            part.Properties["x_len"] = 720.0;
            ((CPart)part).SetPropValue("colour", "walnut");
            part.Properties.ItemByName("glass").StringValue = "True";
            object width;
            Assert.True(((CPart)part).GetPropValue("x_len", out width));
            Assert.Equal(720.0, width);
            Assert.Equal("walnut", part.Properties["colour"]);
            Assert.True(part.Properties.ItemByName("glass").BooleanValue);
            // Changing x_len away from its default marks the property modified.
            Assert.True(part.Properties.ItemByName("x_len").IsModified);
        }

        [Fact]
        public void StructureBuiltFromFormulasAndConditions()
        {
            CPartDefineManager manager = new CPartDefineManager(null, null, null, "B1", null);
            CPartDefine cabinet = NewDefine(manager, "cabinet");
            CPropertyDefine depth = new CPropertyDefine();
            depth.Name = "y_len";
            depth.PropertyType = PartPropertyType.Number;
            depth.DefaultValue = 0.0;
            // At the default x_len this gives 600 / 2 + 18 = 318, the value asserted after the
            // first build.
            depth.Formula = "x_len / 2 + 18";
            cabinet.AddPropDefine(depth);
            CPartDefine side = NewDefine(manager, "side");
            // The child defines get empty structure models of their own.
            side.PartStructModel = new CPartStructModel();
            CPartDefine shelf = NewDefine(manager, "shelf");
            shelf.PartStructModel = new CPartStructModel();

            CPartStructItem sideItem = new CPartStructItem(null, cabinet, side);
            sideItem.Name = "left";
            CPropExpression sideWidth = (CPropExpression)sideItem.AddPropExpression("x_len");
            // The condition-value pairs are tried in turn and the first that holds gives the
            // value; the condition 1 closes the list as a fallback, and P names the parent, as the
            // 1200 - 36 = 1164 below shows.
            sideWidth.Add("P.x_len > 1000", "P.x_len - 36");
            sideWidth.Add("1", "18");
            CPartStructItem shelfItem = new CPartStructItem(null, cabinet, shelf);
            shelfItem.Name = "shelf";
            // The shelf exists only while its parent's x_len is over 1000; once it does, its x is
            // chosen by its own x_len (this, 600 by default, over 500), which gives it the
            // parent's y_len.
            shelfItem.ExistCondtions = "Parent.x_len > 1000";
            ((CPropExpression)shelfItem.AddPropExpression("x")).Add("this.x_len > 500", "Parent.y_len");
            CPartStructModel model = new CPartStructModel();
            model.Add(sideItem);
            model.Add(shelfItem);
            cabinet.PartStructModel = model;

            CPartStructManager structs = new CPartStructManager(null, null, manager, null, "B1", null);
            DefineQuery query = new DefineQuery();
            // A client user; the release build further down differs only in application type.
            IUserInfo user = (IUserInfo)new ClientUser(EAppType.Client).GetTransparentProxy();
            CPartStructBuilder builder = new CPartStructBuilder(null, user, structs, "B1", null, query);

            IPart part = cabinet.CreatePart();
            // At 600 the shelf's existence condition fails, so only the left side is built, and
            // its x_len falls to the fallback 18.
            builder.BuildPartStruct(part, cabinet, false);
            Assert.Equal(318.0, part.Properties["y_len"]);
            Assert.Equal(1, part.ElementCount);
            Assert.Equal("left", part.Elements(0).Name);
            Assert.Equal(18.0, part.Elements(0).Properties["x_len"]);
            // A value that the structure sets is read-only for the user.
            Assert.True(part.Elements(0).Properties.ItemByName("x_len").IsReadOnlyForUser);

            part.Properties["x_len"] = 1200.0;
            // Rebuilding at 1200: the side gets 1200 - 36 = 1164, the shelf now exists, and its x
            // is the parent's y_len, 1200 / 2 + 18 = 618.
            builder.BuildPartStruct(part, cabinet, false);
            Assert.Equal(2, part.ElementCount);
            Assert.Equal(1164.0, part.Elements(0).Properties["x_len"]);
            Assert.Equal(618.0, part.Elements(1).Properties["x"]);
            // A client build adds no __pos_matrix property to its children.
            Assert.False(part.Elements(1).Properties.FindIndex("__pos_matrix", out int index));

            // A release build places each child: it carries its parent's position.
            IUserInfo release = (IUserInfo)new ClientUser(EAppType.atRelease).GetTransparentProxy();
            // With the parent moved to x = 100, the release build writes each child's matrix as
            // the string of a translation by (100, 0, 0).
            part.Properties["x"] = 100.0;
            new CPartStructBuilder(null, release, structs, "B1", null, query).BuildPartStruct(part, cabinet, false);
            CMatrix3D placed = new CMatrix3D();
            placed.CreateTransfMatrix(100, 0, 0);
            Assert.Equal(placed.GetString(), part.Elements(1).Properties["__pos_matrix"]);
        }

        [Fact]
        public void StructureGivesNamedChildrenTheirStoredValues()
        {
            CPartDefineManager manager = new CPartDefineManager(null, null, null, "B1", null);
            CPartDefine cabinet = NewDefine(manager, "cabinet");
            CPartDefine side = NewDefine(manager, "side");
            side.PartStructModel = new CPartStructModel();
            CPartStructItem sideItem = new CPartStructItem(null, cabinet, side);
            sideItem.Name = "left";
            CPartStructModel model = new CPartStructModel();
            model.Add(sideItem);
            cabinet.PartStructModel = model;
            CPartStructManager structs = new CPartStructManager(null, null, manager, null, "B1", null);
            IUserInfo user = (IUserInfo)new ClientUser(EAppType.Client).GetTransparentProxy();
            CPartStructBuilder builder = new CPartStructBuilder(null, user, structs, "B1", null, new DefineQuery());

            // A stored part holds its child's value under the child's name, as its stream is read.
            IPart part = cabinet.CreatePart();
            ((IPartPersistent)part).ReadProperty("left.x_len", "500", null);
            // Building with an empty string still creates the child left and gives it the stored
            // 500 in place of its define's default 600.
            builder.BuildPartStruct(part, "");
            Assert.Equal(500.0, part.Elements(0).Properties["x_len"]);
        }

        [Fact]
        public void SpaceSplitByScalesAndByCount()
        {
            RootSpace root = new RootSpace();
            root.SetSize(1000, 800, 500);
            // 1000 wide in three equal ratios with no splitter thickness: 333 and 333 by rounding
            // 333.33, and the last piece takes the remaining 1000 - 666 = 334.
            root.Split(new string[] { "1", "1", "1" }, 0, eDivideOrientation.soVert, false);
            Assert.Equal(3, root.SubSpaceCount);
            Assert.Equal(new[] { 333.0, 333.0, 334.0 }, new[] { root.GetChildSpaces(0).Size, root.GetChildSpaces(1).Size, root.GetChildSpaces(2).Size });
            // The first splitter sits where the first piece ends.
            Assert.Equal(333.0, root.GetSplitters(0).Pos);

            Space middle = root.GetChildSpaces(1);
            // The 300mm piece is fixed and the ratio piece takes the rest of the 800 height, so
            // 300 + 500 = 800.
            middle.Split(new string[] { "300mm", "1" }, 18, eDivideOrientation.soHorz, false);
            Assert.Equal(300.0, middle.GetChildSpaces(0).Size);
            Assert.Equal(500.0, middle.GetChildSpaces(1).Size);

            Space right = root.GetChildSpaces(2);
            // A count split of the 800 height into three gives 267 twice, by rounding 266.67, and
            // the last piece takes 800 - 534 = 266.
            right.Split(3, 20, eDivideOrientation.soHorz, false);
            Assert.Equal(new[] { 267.0, 267.0, 266.0 }, new[] { right.GetChildSpaces(0).Size, right.GetChildSpaces(1).Size, right.GetChildSpaces(2).Size });

            root.SetSize(1200, 800, 500);
            // After widening to 1200, AdjustChildSpaceSize recomputes the ratio pieces: 1200 / 3 =
            // 400 each.
            root.AdjustChildSpaceSize();
            Assert.Equal(400.0, root.GetChildSpaces(2).Size);

            // CSplitSpace (internal): the last piece takes the remainder; a length below the count fails.
            System.Reflection.MethodInfo split = typeof(RootSpace).Assembly
                .GetType("Albelia.PartPlatform.Common.PartModel.CSplitSpace").GetMethod("Split");
            // Split is static, so Invoke gets a null target; the out list comes back in args[3].
            // 10 in three gives 3, 3 and the remainder 4.
            object[] args = { 10.0, 3, 2, null };
            Assert.True((bool)split.Invoke(null, args));
            Assert.Equal(new List<double> { 3, 3, 4 }, (List<double>)args[3]);
            // 10 in four with the third argument 1 gives four equal pieces of 2.5 and no
            // remainder.
            args = new object[] { 10.0, 4, 1, null };
            split.Invoke(null, args);
            Assert.Equal(new List<double> { 2.5, 2.5, 2.5, 2.5 }, (List<double>)args[3]);
            Assert.False((bool)split.Invoke(null, new object[] { 2.0, 3, 2, null }));
        }

        [Fact]
        public void SplitterPart_GetsItsPositionUnderTheSpacePositionKey()
        {
            // A shelf on the splitter halving a box 800 high, its define declaring the key: 400 up.
            CPartDefine shelf = NewDefine(new CPartDefineManager(null, null, null, "B1", null), "shelf");
            // Declaring the space-position key on the define gives the part the property that the
            // splitter writes.
            shelf.AddNumberPropDefine(CPartPropKeyDefine.PropKeySpacePos, "", "", 0, true);
            IPart part = shelf.CreatePart();
            RootSpace root = new RootSpace();
            root.SetSize(1000, 800, 500);
            // Two equal ratios of the 800 height put the one splitter at 400.
            root.Split(new string[] { "1", "1" }, 18, eDivideOrientation.soHorz, false);
            root.GetSplitters(0).AddPart("shelf", part);
            // Walking the sub-parts, even with a callback that does nothing, is what writes the
            // position into the part.
            root.GetSubParts(p => { });
            Assert.Equal(400.0, part.Properties[CPartPropKeyDefine.PropKeySpacePos]);
        }

        [Fact]
        public void PartSavedToXmlAndReadBack()
        {
            // The reader's define lookup, given the cabinet define that the stream's parts are
            // read against.
            UnitTest query = new UnitTest();
            CPartDefine define = NewDefine(new CPartDefineManager(null, null, null, "B1", null), "cabinet");
            query.ParDefine = define;
            IPart part = define.CreatePart();
            IPart door = define.CreatePart();
            door.Name = "door";
            // The door carries a changed x_len and a split space, so reading it back tests more
            // than defaults.
            door.Properties["x_len"] = 450.0;
            ((CPart)part).AddNamedElement((CPart)door);
            RootSpace space = new RootSpace();
            space.SetSize(800, 400, 400);
            // Two pieces in the ratio 1:2 with an 18 splitter; the child is stored with the door.
            space.Split(new string[] { "1", "2" }, 18, eDivideOrientation.soHorz, true);
            door.RootSpace = space;

            CPartStream writer = new CPartStream();
            writer.WritePart(part, PartPersistentMode.Part);
            Assert.Contains("door", writer.Data);

            CPartStream reader = new CPartStream();
            reader.Data = writer.Data;
            // Read into a new part of the same define.
            IPart copy = reader.ReadPart(define.CreatePart(), query, null);
            IPart doorCopy = copy.NamedElements(0);
            Assert.Equal("door", doorCopy.Name);
            Assert.Equal(450.0, doorCopy.Properties["x_len"]);
            Assert.Equal(2, doorCopy.RootSpace.SubSpaceCount);
            doorCopy.RootSpace.SetSize(800, 700, 400);
            doorCopy.RootSpace.AdjustChildSpaceSize();
            // Resized to 700 high, the second piece gets 700 × 2 / 3 = 466.67, rounded to 467,
            // which shows that the ratios, not only the sizes, came back from the stream.
            Assert.Equal(467.0, doorCopy.RootSpace.GetChildSpaces(1).Size);
        }

        [Fact]
        public void PartSavedUnderADecimalComma_ReadsTheSameSizesElsewhere()
        {
            UnitTest query = new UnitTest();
            CPartDefine define = NewDefine(new CPartDefineManager(null, null, null, "B1", null), "cabinet");
            query.ParDefine = define;
            IPart part = define.CreatePart();
            RootSpace space = new RootSpace();
            space.SetSize(812.5, 400, 400);
            part.RootSpace = space;
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // Written under a culture whose decimal separator is a comma.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                CPartStream writer = new CPartStream();
                writer.WritePart(part, PartPersistentMode.Part);
                // A part stored before with a decimal comma still reads on its machine.
                CPartStream earlier = new CPartStream();
                // The replace turns the written 812.5 into 812,5; that comma form still has to
                // read as 812.5 while the culture is de-DE.
                earlier.Data = writer.Data.Replace("812.5", "812,5");
                Assert.Equal(812.5, ((RootSpace)earlier.ReadPart(define.CreatePart(), query, null).RootSpace).SpaceWidth);

                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                CPartStream reader = new CPartStream();
                reader.Data = writer.Data;
                // Under the invariant culture, the data written under de-DE gives the same width.
                Assert.Equal(812.5, ((RootSpace)reader.ReadPart(define.CreatePart(), query, null).RootSpace).SpaceWidth);
            }
            finally
            {
                // The thread's culture is put back so the tests that follow on this thread are
                // unaffected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FactQueriesToXmlAndBack()
        {
            CBrandFactHelper facts = new CBrandFactHelper();
            // The door gets a colour attribute as well as facts, so attributes are also tested in
            // the XML.
            IBrandFact door = facts.Add("door", "B1", "w=600;h=720");
            door.Atributes[CFactsQueryAttributeNameDictionary.Color] = "oak";
            facts.Add("drawer", "B1", "w=450");
            string xml = facts.ToString();

            CBrandFactHelper copy = new CBrandFactHelper();
            Assert.True(copy.LoadString(xml));
            Assert.Equal(2, copy.Count);
            // Find ignores case: DOOR finds the item added as door.
            CBrandFact doorCopy = copy.Find("DOOR");
            Assert.Equal("w=600;h=720", doorCopy.Facts());
            Assert.Equal("B1", doorCopy.BrandID);
            Assert.Equal("oak", doorCopy.Atributes[CFactsQueryAttributeNameDictionary.Color]);
            // GetQueryFacts writes the item's facts as an XML attribute.
            Assert.Contains("facts=\"w=450\"", copy.GetQueryFacts(copy.Items("drawer")));
        }

        [Fact]
        public void ZipAndUnzip()
        {
            // 2000 repeated letters compress well, so the zipped bytes must be shorter; the
            // Chinese text adds multi-byte characters.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(new string('a', 2000) + "门板");
            // A file inside a new GUID folder, which ZipFile has to create; the whole folder is
            // deleted at the end.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), "part.zip");
            byte[] zipped;
            Assert.True(CZipFileClass.ZipFile(data, file, out zipped));
            Assert.True(zipped.Length < data.Length);

            byte[] fromBytes, fromFile;
            // Both unzip paths, from the bytes and from the written file, must give back the input
            // exactly.
            Assert.True(CUnZipFileClass.UnZipFile(zipped, out fromBytes));
            Assert.True(CUnZipFileClass.UnZipFile(file, out fromFile));
            Assert.Equal(data, fromBytes);
            Assert.Equal(data, fromFile);
            System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void FactQueryNamedWithAnAmpersandToXmlAndBack()
        {
            CBrandFactHelper facts = new CBrandFactHelper();
            facts.Add("Doors & drawers", "B1", "w=600");
            CBrandFactHelper copy = new CBrandFactHelper();
            // The ampersand has to survive as XML and come back unescaped, so that Find still
            // matches the name.
            Assert.True(copy.LoadString(facts.ToString()));
            Assert.Equal("w=600", copy.Find("Doors & drawers").Facts());
        }

        [Fact]
        public void ZipIntoTheCurrentFolder()
        {
            // A bare file name with no folder part still zips, into the current directory.
            string file = Guid.NewGuid().ToString("N") + ".zip";
            byte[] zipped;
            Assert.True(CZipFileClass.ZipFile(new byte[] { 1, 2, 3 }, file, out zipped));
            System.IO.File.Delete(file);
        }

        [Fact]
        public void NavigatorMatchesRulesHoldingEveryFact()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            string connection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file;
            new ADOX.CatalogClass().Create(connection);
            AccessDataAccess data = new AccessDataAccess(CDBInfo.CreateInstance(connection), new CHelperContainer());
            long rows;
            // Three facts (kind=door, w=600, glass=yes); rule 10 binds define PD-DOOR and holds
            // kind and w, and rule 11 binds template TP-GLASS and holds kind and glass.
            foreach (string sql in new[] {
                "create table T_Expert_Fact (m_id integer, m_name varchar(50), m_arg varchar(50), m_arg_order integer, m_rec_state integer)",
                "create table T_Expert_Rule (m_id integer, m_name varchar(50), m_brand_id varchar(50), m_partDefine_id varchar(50), m_bind_object_type varchar(50), m_rec_state integer)",
                "create table T_Expert_RuleFact (m_id integer, m_rule_id integer, m_fact_id integer, m_brand_id varchar(50), m_fact_propName varchar(50), m_fact_propValue varchar(50), m_fact_isConclusion integer, m_rec_state integer)",
                "insert into T_Expert_Fact (m_id, m_name, m_arg) values (1, 'kind', 'door')",
                "insert into T_Expert_Fact (m_id, m_name, m_arg) values (2, 'w', '600')",
                "insert into T_Expert_Fact (m_id, m_name, m_arg) values (3, 'glass', 'yes')",
                "insert into T_Expert_Rule (m_id, m_brand_id, m_partDefine_id, m_bind_object_type) values (10, 'B1', 'PD-DOOR', 'T_Model_PartDefine')",
                "insert into T_Expert_Rule (m_id, m_brand_id, m_partDefine_id, m_bind_object_type) values (11, 'B1', 'TP-GLASS', 'T_Model_PartTemplete')",
                "insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (100, 10, 1, 'B1')",
                "insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (101, 10, 2, 'B1')",
                "insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (102, 11, 1, 'B1')",
                "insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (103, 11, 3, 'B1')" })
            {
                data.Execute(sql, out rows);
            }
            ExpertSystemNavigator navigator = new ExpertSystemNavigator(new RuleFactDBHelper(data), new System.Collections.ArrayList(), new System.Collections.ArrayList());

            // kind=door is in both rules, so both match.
            CRuleTag both = navigator.MatchRule((CRuleTag)null, "B1", "kind=door", false);
            Assert.Equal(new List<long> { 10, 11 }, both.RuleIDList);
            // Two spare facts remain: the two rules' facts that were not given, w and glass.
            System.Data.DataTable spare = navigator.GetSpareFacts(both, "B1");
            Assert.Equal(2, spare.Rows.Count);

            // Reset clears the navigator between matches; the next match narrows the earlier tag
            // passed in.
            navigator.Reset();
            // Adding glass=yes keeps only rule 11, the rule that holds it; the tag's selected
            // facts are then kind and glass.
            CRuleTag narrowed = navigator.MatchRule(both, "B1", "glass=yes", false);
            Assert.Equal(new List<long> { 11 }, narrowed.RuleIDList);
            System.Data.DataTable bound = navigator.GetMatRuleTable();
            Assert.Equal("TP-GLASS", bound.Rows[0]["BindID"]);
            Assert.Equal("T_Model_PartTemplete", bound.Rows[0]["BindIDType"]);
            Assert.Equal(2, narrowed.SelectFacts.Count);

            navigator.Reset();
            // No rule holds w=800, so nothing matches: every given fact has to be in the rule.
            Assert.Empty(navigator.MatchRule((CRuleTag)null, "B1", "kind=door;w=800", false).RuleIDList);
            navigator.Reset();
            // With the last argument true, h=1, which no rule holds, is passed over, and rule 10
            // still matches on kind and w=600; rule 11 lacks w and drops out.
            Assert.Equal(new List<long> { 10 }, navigator.MatchRule((CRuleTag)null, "B1", "kind=door;w=600;h=1", true).RuleIDList);
            navigator.Reset();
            // Bind IDs match without regard to case: pd-door selects PD-DOOR.
            Assert.Equal(new List<string> { "PD-DOOR" }, navigator.MatchRule(new List<string> { "pd-door" }, "B1", "kind=door", false).BindIDList);
            System.IO.File.Delete(file);
        }

        /// <summary>A client's rule database: two rules of the door with their rule facts, in the given brand.</summary>
        private static AccessDataAccess RuleData(string AFile, string ABrandID)
        {
            // Rules 10 and 11 bind PD-DOOR and PD-KNOB in the given brand, each with one rule fact
            // (100 and 101); m_fact_isConclusion is a bit column set to 0.
            string connection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AFile;
            new ADOX.CatalogClass().Create(connection);
            AccessDataAccess data = new AccessDataAccess(CDBInfo.CreateInstance(connection), new CHelperContainer());
            long rows;
            foreach (string sql in new[] {
                "create table T_Expert_Fact (m_id integer, m_name varchar(50), m_arg varchar(50), m_arg_order integer, m_rec_state integer)",
                "create table T_Expert_Rule (m_id integer, m_rule_name varchar(50), m_remark varchar(50), m_brand_id varchar(50), m_partDefine_id varchar(50), m_bind_object_type varchar(50), m_rec_state integer)",
                "create table T_Expert_RuleFact (m_id integer, m_rule_id integer, m_fact_id integer, m_brand_id varchar(50), m_fact_propName varchar(50), m_fact_propValue varchar(50), m_fact_isConclusion bit, m_rec_state integer)",
                "insert into T_Expert_Fact (m_id, m_name, m_arg) values (1, 'kind', 'door')",
                "insert into T_Expert_Fact (m_id, m_name, m_arg) values (2, 'w', '600')",
                "insert into T_Expert_Rule (m_id, m_brand_id, m_partDefine_id, m_bind_object_type) values (10, '" + ABrandID + "', 'PD-DOOR', 'T_Model_PartDefine')",
                "insert into T_Expert_Rule (m_id, m_brand_id, m_partDefine_id, m_bind_object_type) values (11, '" + ABrandID + "', 'PD-KNOB', 'T_Model_PartDefine')",
                "insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id, m_fact_isConclusion) values (100, 10, 1, '" + ABrandID + "', 0)",
                "insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id, m_fact_isConclusion) values (101, 11, 2, '" + ABrandID + "', 0)" })
            {
                data.Execute(sql, out rows);
            }
            return data;
        }

        [Fact]
        public void RuleFactsOfABrand_ComeBackWithoutAPartDefine()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            AccessDataAccess data = RuleData(file, "B1");
            ExpertSystemConfig config = new ExpertSystemConfig("B1", new RuleFactDBHelper(data), new System.Collections.ArrayList(), new System.Collections.ArrayList());
            // A null part define ID returns the rule facts of the whole brand; the IDs are sorted
            // because their order is not fixed.
            System.Collections.ArrayList items = new RuleFactDBHelper(data).GetRuleFactItemsByPartDefineID("B1", null, config);
            Assert.Equal(new long[] { 100, 101 }, items.Cast<RuleFactItem>().Select(i => i.RuleFactID).OrderBy(i => i).ToArray());
            System.IO.File.Delete(file);
        }

        [Fact]
        public void RulesOfAPartDefine_AreRemovedWithoutABrand()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            // The rules are stored with an empty brand ID.
            AccessDataAccess data = RuleData(file, "");
            ExpertSystemConfig config = new ExpertSystemConfig("", new RuleFactDBHelper(data), new System.Collections.ArrayList(), new System.Collections.ArrayList());
            // After PD-DOOR's rules are deleted, rule 11 is the only rule left with a null
            // m_rec_state.
            Assert.True(config.DeleRuleFactsOfPartDefineInDB("PD-DOOR"));
            System.Data.DataTable live = null;
            data.GetDataTable("select m_id from T_Expert_Rule where m_rec_state is null", ref live);
            Assert.Equal(new[] { "11" }, live.Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToArray());
            System.IO.File.Delete(file);
        }

        [Fact]
        public void TemplatesStampTheirValuesOnParts_AndComeBackFromTheBrandFile()
        {
            ISysConfigRole role;
            // Builds the server role of the PriceServer type that the template manager needs.
            CServerCommonUnit.GetServerUserInfo(CServerCommonUnit.GetAppRole(typeof(PriceServer)), typeof(PriceServer), "", out role);
            CPartDefineManager defines = new CPartDefineManager(null, null, null, "B1", null);
            CPartDefine door = NewDefine(defines, "door");
            AddTextAndFlag(door);
            CPartTemplateManager templates = new CPartTemplateManager(defines, role, "B1", null);
            CPartTemplate walnut = (CPartTemplate)templates.CreatePartTemlate(door);
            walnut.ID = "T1";
            walnut.Code = "WALNUT";
            walnut.Properties.Add("colour", "walnut");
            walnut.Properties.Add("x_len", 450.0);
            // SaveProp writes the template's properties into its row, whose columns are copied
            // into the database below.
            walnut.SaveProp();
            Assert.Same(walnut, templates.GetTemplateByCode("WALNUT"));
            Assert.Equal(1, templates.GetList(door.ID).Count);
            // A part created from the template takes its values over the define's defaults: walnut
            // for oak and 450 for 600.
            IPart part = door.CreatePart(walnut);
            Assert.Equal("walnut", part.Properties["colour"]);
            Assert.Equal(450.0, part.Properties["x_len"]);

            // With no service configured the brand's own file is <PartPlatform>\brand\B1.mdb.
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dir, "brand"));
            // The registry value Path sets the platform folder that GetDBInfo builds the brand
            // file's name from; the value is removed once the info is taken.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SoftWare\PridaLin\PartPlatform");
            key.SetValue("Path", dir);
            CDBInfo brandFile = templates.GetDBInfo(new CRemoteObjectConfig());
            key.DeleteValue("Path");
            Assert.Equal("B1", brandFile.DBName);
            long rows;
            System.Data.IDataParameter[] fields;
            // Creating the database at that connection string has to put B1.mdb into the brand
            // folder.
            using (AccessDataAccess data = OpenServerTables(brandFile.ConnectionString))
            {
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dir, "brand", "B1.mdb")));
                string[] names = { "m_brand_id", "m_templete_id", "m_partdefine_id", "m_code", "m_prop_data" };
                data.CreateDBParameters(names.Length, out fields);
                for (int i = 0; i < names.Length; i++)
                {
                    fields[i].Value = walnut.Row[names[i]];
                }
                // The five columns of the template's row go in as parameters, one ? for each in
                // the same order.
                data.Execute("insert into T_Model_PartTemplete (" + string.Join(", ", names) + ") values (?, ?, ?, ?, ?)", out rows, fields);
                System.Data.DataTable stored;
                data.Select("T_Model_PartTemplete", "*", "", out stored, null);

                // Loaded as the manager takes a service's row: its properties come back typed.
                CPartTemplateManager loaded = new CPartTemplateManager(defines, role, "B1", data);
                CPartTemplate copy = new CPartTemplate(defines, role);
                // AddRow registers the empty template, RowToObject fills it from the stored row
                // and AcceptChanges follows; GetTemplate then finds it under T1 and nothing under
                // T2.
                loaded.AddRow(copy);
                copy.RowToObject(stored.Rows[0]);
                loaded.AcceptChanges(copy);
                Assert.Same(copy, loaded.GetTemplate("T1"));
                Assert.Null(loaded.GetTemplate("T2"));
                Assert.Equal(450.0, door.CreatePart(copy).Properties["x_len"]);
            }
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void PartDefinePackedWithPrototypeChildrenShapesAndRules_AndCheckedAgainstTheCopy()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            AccessDataAccess data = OpenServerTables("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file);
            long rows;
            System.Data.IDataParameter[] fields;
            // Three defines: D1 with prototype D0, and D0 and H1 with none.
            foreach (string[] define in new[] { new[] { "D1", "D0" }, new[] { "D0", "" }, new[] { "H1", "" } })
            {
                // m_partdefine: the define's XML, naming its prototype.
                ExDataSet xml = new ExDataSet();
                ExDataTable head = new ExDataTable("T_PartDefine", null);
                head.Columns.Add("m_Prototype", typeof(string));
                head.Rows.Add(define[1]);
                xml.Tables.Add(head);
                data.CreateDBParameters(2, out fields);
                fields[0].Value = define[0];
                // The define's XML is stored as UTF-8 bytes.
                fields[1].Value = System.Text.Encoding.UTF8.GetBytes(xml.ExDataConvertToXml());
                data.Execute("insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_partdefine) values ('B1', ?, ?)", out rows, fields);
            }
            // D1 has a live child handle of define H1 and a child gone with m_rec_state 1, one
            // shape with one parameter, and rule 10 holding fact 3.
            foreach (string sql in new[] {
                "insert into T_Model_PartStruct (m_brand_id, m_parentdefine_id, m_name, m_elementdefine_id) values ('B1', 'D1', 'handle', 'H1')",
                "insert into T_Model_PartStruct (m_brand_id, m_parentdefine_id, m_name, m_elementdefine_id, m_rec_state) values ('B1', 'D1', 'gone', 'X9', 1)",
                "insert into T_PartDefine_ShapeDefine (m_brand_id, m_partdefine_id, m_shape_id, m_Name) values ('B1', 'D1', 'S1', 'panel')",
                "insert into T_PartDefine_ShapeDefine_ParamDefine (m_brand_id, m_shape_id, m_name, m_value) values ('B1', 'S1', 'w', 'x_len')",
                "insert into T_Expert_Fact (m_id, m_brand_id, m_name, m_arg) values (3, 'B1', 'kind', 'door')",
                "insert into T_Expert_Rule (m_id, m_brand_id, m_rule_name, m_partDefine_id) values (10, 'B1', 'doors', 'D1')",
                "insert into T_Expert_RuleFact (m_brand_id, m_rule_id, m_fact_id) values ('B1', 10, 3)" })
            {
                data.Execute(sql, out rows);
            }

            // The package lists D1 first, then its prototype D0, then its child's define H1.
            byte[] package = new CPartDefineInfoDBPacker(data, new ErrorManagerHelper(), new CErrorMsg()).PackPartDefineInfo("D1", "B1");
            ExDataSet read = new ExDataSet();
            read.Vdata = package;
            Assert.Equal(new[] { "D1", "D0", "H1" }, new[] { 0, 1, 2 }.Select(i => read.Tables["T_Model_PartDefine"].Rows[i]["m_partdefine_id"]));
            // Only the handle row is packed; the row with m_rec_state 1 is left out.
            Assert.Equal("H1", read.Tables["T_Model_PartStruct"].Rows.Cast<System.Data.DataRow>().Single()["m_elementdefine_id"]);
            Assert.Equal("x_len", read.Tables["T_PartDefine_ShapeDefine_ParamDefine"].Rows.Cast<System.Data.DataRow>().Single()["m_value"]);
            Assert.Equal("doors", read.Tables["T_Expert_Rule"].Rows.Cast<System.Data.DataRow>().Single()["m_rule_name"]);
            Assert.Equal("door", read.Tables["T_Expert_Fact"].Rows.Cast<System.Data.DataRow>().Single()["m_arg"]);

            CPartDefineInfoDBPacker checker = new CPartDefineInfoDBPacker(data, new ErrorManagerHelper(), new CErrorMsg());
            // A package just made is Newest against the database it came from.
            Assert.Equal(CheckBrandPackageInfoResult.Newest, checker.CheckPackageIsOld(package, "D1", "B1", 0));
            // a change of the define raises its row version
            data.Execute("update T_Model_PartDefine set m_name = 'Door' where m_partdefine_id = 'D1'", out rows);
            Assert.Equal(CheckBrandPackageInfoResult.Old, checker.CheckPackageIsOld(package, "D1", "B1", 0));
            // A define ID other than the one the package was made for gives NotFound.
            Assert.Equal(CheckBrandPackageInfoResult.NotFound, checker.CheckPackageIsOld(package, "D2", "B1", 0));
            System.IO.File.Delete(file);
        }

        [Fact]
        public void SpaceSplitIntoParentResizedAndSplitterKeptInside()
        {
            RootSpace root = new RootSpace();
            root.SetSize(1000, 800, 500);
            // 1000 wide: a fixed 300 and a ratio piece that takes the rest, with an 18 splitter.
            root.Split(new string[] { "300mm", "1" }, 18, eDivideOrientation.soVert, false);
            // A fixed piece split into its parent gives fixed pieces of the same total, left to right.
            root.GetChildSpaces(0).Split(new string[] { "1", "1" }, 18, eDivideOrientation.soVert, true);
            // The 300 piece becomes two fixed 150mm pieces of the root, which now has three pieces
            // and splitters at 150 and 300.
            Assert.Equal(3, root.SubSpaceCount);
            Assert.Equal(new[] { 150.0, 300.0 }, new[] { root.GetSplitters(0).Pos, root.GetSplitters(1).Pos });
            Assert.Equal("150mm", root.GetChildSpaces(1).ScaleStr);

            // Resized: the fixed pieces keep their size, the ratio piece takes the rest.
            root.SetSize(1200, 800, 500);
            // The fixed pieces stay 150 each and the ratio piece takes 1200 - 150 - 150 = 900.
            Assert.Equal(new[] { 150.0, 150.0, 900.0 }, new[] { root.GetChildSpaces(0).Size, root.GetChildSpaces(1).Size, root.GetChildSpaces(2).Size });

            // A splitter moved out of its space keeps its place.
            root.GetSplitters(1).Pos = 5000;
            Assert.Equal(300.0, root.GetSplitters(1).Pos);
            // Moved to 500, inside its range, the splitter leaves the last piece 1200 - 500 = 700.
            root.GetSplitters(1).Pos = 500;
            Assert.Equal(700.0, root.GetChildSpaces(2).Size);
        }

        [Fact]
        public void SpaceSplitIntoFewerPieces_DropsASurplusPieceThatWasSplitItself()
        {
            RootSpace root = new RootSpace();
            root.SetSize(1000, 800, 500);
            // The third of three pieces is split again before the root is split into two.
            root.Split(3, 0, eDivideOrientation.soVert, false);
            root.GetChildSpaces(2).Split(2, 0, eDivideOrientation.soHorz, false);
            // The surplus third piece is dropped with its own split, and the 1000 width is halved.
            root.Split(2, 0, eDivideOrientation.soVert, false);
            Assert.Equal(2, root.SubSpaceCount);
            Assert.Equal(new[] { 500.0, 500.0 }, new[] { root.GetChildSpaces(0).Size, root.GetChildSpaces(1).Size });
        }

        [Fact]
        public void PathPointAddedToADefineWithNoShapes_MakesThePath()
        {
            ISysConfigRole role;
            IUserInfo user = CServerCommonUnit.GetServerUserInfo(CServerCommonUnit.GetAppRole(typeof(PriceServer)), typeof(PriceServer), "", out role);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            AccessDataAccess data = OpenServerTables("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file);
            Albelia.PartPlatform.Common.DBManager.CPartShapeDBManager service = new Albelia.PartPlatform.Common.DBManager.CPartShapeDBManager();
            // Both InitService overloads run, by role and then by brand B1, on the same data.
            service.InitService(user, role, data);
            service.InitService(user, "B1", data);

            CPartShapeDefines shapes = new CPartShapeDefines(service, "D1");
            // D1 has no shapes yet; adding the point creates the path shape, with x_len as its
            // parameter at index 1.
            Assert.True(shapes.AddShapePathPoint("0", "x_len", "0"));
            Assert.Equal(new[] { "x_len" }, new[] { shapes.ShapePath.ParamDefines(1).Formula });
            System.Data.DataTable rows = null;
            // Exactly one shape row exists for D1 afterwards.
            data.GetDataTable("select m_ispath from T_PartDefine_ShapeDefine where m_partdefine_id = 'D1'", ref rows);
            Assert.Equal(1, rows.Rows.Count);
            System.IO.File.Delete(file);
        }
    }

    #region PriceTests

    /// <summary>
    /// Only its type is used, passed to GetAppRole and GetServerUserInfo to build a server role.
    /// </summary>
    [CApplication(AppName = "PriceServer", AppType = EAppType.Server)]
    [CPlatform(EPlatformType.PartPlatform)]
    public class PriceServer
    {
    }

    /// <summary>
    /// 001 Services: parts priced from the price tables of start/Server/schema.sql, account A1.
    /// </summary>
    public class PriceTests
    {
        /// <summary>
        /// xunit builds a new instance for each test, so every test gets its own role and database
        /// file and may change rows freely.
        /// </summary>
        private readonly ISysConfigRole m_SysRole;
        private readonly AccessDataAccess m_Data;

        public PriceTests()
        {
            CServerCommonUnit.GetServerUserInfo(CServerCommonUnit.GetAppRole(typeof(PriceServer)), typeof(PriceServer), "", out m_SysRole);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            string connection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file;
            new ADOX.CatalogClass().Create(connection);
            m_Data = new AccessDataAccess(CDBInfo.CreateInstance(connection), new CHelperContainer());
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir, "start/Server/schema.sql")))
            {
                dir = System.IO.Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            long rows;
            m_Data.Execute(System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "start/Server/schema.sql")), out rows);
            // A1's door: colour W1 in grade 2, mode 5 adjusting sizes by mode 7 (800 and 600),
            // area D2 × D3 × 0.000001 in m2, and grade 2 worth 150 in price group 5. B1's shelf:
            // mode 6, grade 1 at 30, length D2 × 0.001 in m, price carry on.
            foreach (string sql in new[] {
                "insert into T_Model_MaterialColor (m_brand_id, m_code, m_pricegrade) values ('A1', 'W1', 2)",
                "insert into T_Price_ComponentPrice (m_brand_id, m_component_code, m_calculate_mode_id, m_ischecksize, m_pricegrade_2, m_process_mode) values ('A1', 'DOOR', 5, 1, 0, 'P1')",
                "insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_adjustmode_id, m_minamount, m_computunit, m_calculate_1, m_calculate_2, m_expressions, m_pricecarry) values ('A1', 5, 7, 0.5, 'm2', 'D2', 'D3', '0.000001', 0)",
                "insert into T_PriceGroup_PriceGrade (m_brand_id, m_price_group_id, m_grade_name, m_value) values ('A1', 5, 'm_pricegrade_2', 150)",
                "insert into T_AdjustSize_Detail (m_brand_id, m_adjustmode_id, m_size_spec, m_size_value) values ('A1', 7, 'D2', 800)",
                "insert into T_AdjustSize_Detail (m_brand_id, m_adjustmode_id, m_size_spec, m_size_value) values ('A1', 7, 'D2', 600)",
                "insert into T_Price_ComponentPrice (m_brand_id, m_component_code, m_calculate_mode_id, m_ischecksize, m_pricegrade_1) values ('B1', 'SHELF', 6, 0, 30)",
                "insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_minamount, m_computunit, m_calculate_1, m_expressions, m_pricecarry) values ('B1', 6, 0, 'm', 'D2', '0.001', 1)" })
            {
                m_Data.Execute(sql, out rows);
            }
            // The door's standard sizes, as the price tool stores them.
            ExDataTable sizes = new ExDataTable();
            // Columns in the order the rows below fill: code, colour, the three sizes, then the
            // price.
            foreach (string name in new[] { "m_code", "m_color_code" })
            {
                sizes.Columns.Add(name, typeof(string));
            }
            foreach (string name in new[] { "m_d1", "m_d2", "m_d3", "m_price" })
            {
                sizes.Columns.Add(name, typeof(double));
            }
            // One standard size of the door: D1 18, D2 720, D3 2000 in W1 at 399.
            sizes.Rows.Add("DOOR", "W1", 18, 720, 2000, 399);
            System.Data.IDataParameter[] blob;
            m_Data.CreateDBParameters(1, out blob);
            // The size list is stored packed as bytes in m_size_price.
            blob[0].Value = sizes.Vdata;
            m_Data.Execute("update T_Price_ComponentPrice set m_size_price = ? where m_component_code = 'DOOR'", out rows, blob);
        }

        private static IPart NewPart(string ABrandID, string ACode, double AD2, double AD3)
        {
            // D1 is always 18, and D2 and D3 are as given; prices are looked up by the define's
            // code and these sizes.
            CPartDefine define = (CPartDefine)new CPartDefineManager(null, null, null, ABrandID, null).CreatePartDefine();
            define.ID = Guid.NewGuid().ToString();
            define.Name = ACode.ToLower();
            define.Code = ACode;
            define.AddNumberPropDefine("D1", "", "", 18, true);
            define.AddNumberPropDefine("D2", "", "", AD2, true);
            define.AddNumberPropDefine("D3", "", "", AD3, true);
            IPart part = define.CreatePart();
            return part;
        }

        [Fact]
        public void BrandPriceManager_HouseBrandByAccountTables_OtherBrandsByTheirOwn()
        {
            CBrandPriceManager manager = new CBrandPriceManager(m_SysRole, "A1", m_Data);
            CErrorMsg error = new CErrorMsg();

            // House brand: priced under the account; colour W1 gives grade 2 (150 from the
            // price group), D2 720 is adjusted to 800: 800 x 2000 x 0.000001 = 1.6 m2.
            IPart door = NewPart("albelia", "DOOR", 720, 2000);
            door.Properties.Add("color", "W1");
            // Although 18 × 720 × 2000 in W1 is the listed size worth 399, this manager prices by
            // the rule; only the local manager in the last test takes the list.
            manager.CalculatePartPrice("A1", ref door, ref error);
            Assert.True(error.IsOK);
            Assert.Equal(240.0, (double)door.Properties["_Price"], 6);
            Assert.Equal("m2", door.Properties["_PriceUnit"]);

            // Another brand: no colour, grade 1 (30 a metre); 0.72 m gives 21.6, carried up to 30.
            IPart shelf = NewPart("B1", "SHELF", 720, 0);
            manager.CalculatePartPrice("A1", ref shelf, ref error);
            Assert.Equal(30.0, (double)shelf.Properties["_Price"], 6);
        }

        [Fact]
        public void BrandPriceManager_AccountWithoutItsOwnSizes_TakesTheBaseBrandsAndKeepsACopy()
        {
            long rows;
            // Mode 7's sizes are the base brand's alone.
            m_Data.Execute("update T_AdjustSize_Detail set m_brand_id = 'albelia'", out rows);
            CBrandPriceManager manager = new CBrandPriceManager(m_SysRole, "A1", m_Data);
            CErrorMsg error = new CErrorMsg();
            IPart door = NewPart("albelia", "DOOR", 720, 2000);
            door.Properties.Add("color", "W1");
            manager.CalculatePartPrice("A1", ref door, ref error);
            // D2 720 is adjusted to 800 by the base brand's sizes: 1.6 m2 at 150.
            Assert.Equal(240.0, (double)door.Properties["_Price"], 6);
            // The account now holds its copy of mode 7's sizes.
            System.Data.DataTable copy = null;
            m_Data.GetDataTable("select m_size_value from T_AdjustSize_Detail where m_brand_id = 'A1' and m_adjustmode_id = 7 order by m_size_value", ref copy);
            Assert.Equal(new[] { 600.0, 800.0 }, copy.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDouble(r[0])).ToArray());
        }

        [Fact]
        public void BrandPriceManager_SizeAdjustmentWithoutSizes_PricesTheGivenSize()
        {
            long rows;
            // Size adjustment is on, but its mode 9 lists no sizes: 0.72 m at 30 a metre.
            m_Data.Execute("insert into T_Price_ComponentPrice (m_brand_id, m_component_code, m_calculate_mode_id, m_ischecksize, m_pricegrade_1) values ('B1', 'RAIL', 8, 1, 30)", out rows);
            m_Data.Execute("insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_adjustmode_id, m_minamount, m_computunit, m_calculate_1, m_expressions, m_pricecarry) values ('B1', 8, 9, 0, 'm', 'D2', '0.001', 0)", out rows);
            CBrandPriceManager manager = new CBrandPriceManager(m_SysRole, "A1", m_Data);
            CErrorMsg error = new CErrorMsg();
            IPart rail = NewPart("B1", "RAIL", 720, 0);
            manager.CalculatePartPrice("A1", ref rail, ref error);
            Assert.Equal(21.6, (double)rail.Properties["_Price"], 6);
        }

        [Fact]
        public void BrandPriceManager_SizeListWithAnUnsizedRow_PricesByTheRule()
        {
            // The door's size list as saved with a row whose sizes are all 0.
            ExDataTable sizes = new ExDataTable();
            sizes.Columns.Add("m_code", typeof(string));
            sizes.Columns.Add("m_color_code", typeof(string));
            foreach (string name in new[] { "m_d1", "m_d2", "m_d3", "m_price" })
            {
                sizes.Columns.Add(name, typeof(double));
            }
            // A row with all sizes 0 at price 5 is listed first; the door still comes out at the
            // rule's 240.
            sizes.Rows.Add("DOOR", "W1", 0, 0, 0, 5);
            sizes.Rows.Add("DOOR", "W1", 18, 720, 2000, 399);
            sizes.AcceptChanges();
            System.Data.IDataParameter[] blob;
            m_Data.CreateDBParameters(1, out blob);
            blob[0].Value = sizes.Vdata;
            long rows;
            m_Data.Execute("update T_Price_ComponentPrice set m_size_price = ? where m_component_code = 'DOOR'", out rows, blob);
            CBrandPriceManager manager = new CBrandPriceManager(m_SysRole, "A1", m_Data);
            CErrorMsg error = new CErrorMsg();
            IPart door = NewPart("albelia", "DOOR", 720, 2000);
            door.Properties.Add("color", "W1");
            manager.CalculatePartPrice("A1", ref door, ref error);
            Assert.True(error.IsOK);
            Assert.Equal(240.0, (double)door.Properties["_Price"], 6);
        }

        [Fact]
        public void LocalBrandPriceManager_StandardSizeListFirst_ThenTheRule()
        {
            long rows;
            // The client's copy of the colour grades (CPricePublishController sends them under this name).
            m_Data.Execute("create table T_ColorPriceGrade (m_brand_id varchar(50), m_code varchar(50), m_pricegrade tinyint)", out rows);
            m_Data.Execute("insert into T_ColorPriceGrade values ('A1', 'W1', 2)", out rows);
            System.Data.DataTable parts = new System.Data.DataTable("T_Part");
            parts.Columns.Add("m_brand_id", typeof(string));
            parts.Columns.Add("m_properties", typeof(byte[]));
            foreach (string name in new[] { "m_price", "m_money", "m_cai_price" })
            {
                parts.Columns.Add(name, typeof(double));
            }
            parts.Columns.Add("m_hasownprice", typeof(bool));
            parts.Columns.Add("m_process_mode", typeof(string));
            parts.Columns.Add("m_priceunit", typeof(string));
            foreach (double width in new[] { 720.0, 700.0 })
            {
                // Two doors, 720 and 700 wide, both 2000 high in W1.
                IPart part = NewPart("A1", "DOOR", width, 2000);
                part.Properties.Add("color", "W1");
                ExDataTable properties;
                // The part's properties are turned into a table and stored packed in m_properties,
                // from where the manager reads them.
                CPartCommonHelper.ConvertPartPropToDataRow(part.Properties, out properties);
                parts.Rows.Add("A1", properties.Vdata);
            }
            CLocalBrandPriceManager manager = new CLocalBrandPriceManager(m_SysRole, "A1", m_Data);
            CErrorMsg error = new CErrorMsg();
            System.Data.DataRow row = parts.Rows[0];
            // Each call fills the price columns of the row it is passed.
            manager.CalculatePartPrice("A1", ref row, ref error);
            row = parts.Rows[1];
            manager.CalculatePartPrice("A1", ref row, ref error);

            Assert.True(error.IsOK);
            // 18 x 720 x 2000 in W1 is a listed size: one unit at 399.
            Assert.Equal(399.0, parts.Rows[0]["m_price"]);
            Assert.True((bool)parts.Rows[0]["m_hasownprice"]);
            // 700 is not listed: grade 2 (150) times 800 x 2000 x 0.000001 = 1.6 m2.
            Assert.Equal(240.0, parts.Rows[1]["m_price"]);
            Assert.Equal(150.0, parts.Rows[1]["m_cai_price"]);
            // m_acreage is not among the columns made above, so the manager adds it while pricing.
            Assert.Equal(1.6, parts.Rows[1]["m_acreage"]);
            Assert.Equal("m2", parts.Rows[1]["m_priceunit"]);
            // P1 is the door's process mode from T_Price_ComponentPrice.
            Assert.Equal("P1", parts.Rows[1]["m_process_mode"]);
        }
    }

    #endregion
}
