using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Albelia.GraphicLib;
using Albelia.PartPlatform.Client.ExpertSystem;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.ExpertSystem;
using Albelia.PartPlatform.Common.PartModel;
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
            private readonly EAppType m_AppType;

            public ClientUser(EAppType AAppType) : base(typeof(IUserInfo)) { m_AppType = AAppType; }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_AppType" ? (object)m_AppType : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Finds the defines a test made; the brand has no constants.
        /// </summary>
        private class DefineQuery : IPartDefineQuery
        {
            public readonly List<IPartDefine> Defines = new List<IPartDefine>();

            public IPartDefine GetPartDefineByID(string AID, string ABrandID)
            {
                return Defines.Find(d => d.IdEquals(AID));
            }

            public IPartTemplate GetPartTemplateByID(string AID, string ABrandID)
            {
                return null;
            }

            public IPropertyAccess GetBrandConstByID(string ABrandID)
            {
                return null;
            }
        }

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

        [Fact]
        public void PartDefineCreatesPartsWithTypedProperties()
        {
            CPartDefineManager manager = new CPartDefineManager(null, null, null, "B1", null);
            CPartDefine door = NewDefine(manager, "door");
            AddTextAndFlag(door);

            IPart part = door.CreatePart();

            Assert.Equal("B1", ((CPart)part).BrandID);
            Assert.Equal(600.0, part.Properties["x_len"]);
            Assert.Equal("oak", part.Properties.ItemByName("colour").StringValue);
            Assert.False(part.Properties.ItemByName("glass").BooleanValue);
            Assert.Equal("door", part.Properties.ItemByName("name").StringValue);
            Assert.Equal("DOOR", part.Properties.ItemByName("code").StringValue);

            part.Properties["x_len"] = 720.0;
            ((CPart)part).SetPropValue("colour", "walnut");
            part.Properties.ItemByName("glass").StringValue = "True";
            object width;
            Assert.True(((CPart)part).GetPropValue("x_len", out width));
            Assert.Equal(720.0, width);
            Assert.Equal("walnut", part.Properties["colour"]);
            Assert.True(part.Properties.ItemByName("glass").BooleanValue);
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
            depth.Formula = "x_len / 2 + 18";
            cabinet.AddPropDefine(depth);
            CPartDefine side = NewDefine(manager, "side");
            side.PartStructModel = new CPartStructModel();
            CPartDefine shelf = NewDefine(manager, "shelf");
            shelf.PartStructModel = new CPartStructModel();

            CPartStructItem sideItem = new CPartStructItem(null, cabinet, side);
            sideItem.Name = "left";
            CPropExpression sideWidth = (CPropExpression)sideItem.AddPropExpression("x_len");
            sideWidth.Add("P.x_len > 1000", "P.x_len - 36");
            sideWidth.Add("1", "18");
            CPartStructItem shelfItem = new CPartStructItem(null, cabinet, shelf);
            shelfItem.Name = "shelf";
            shelfItem.ExistCondtions = "Parent.x_len > 1000";
            ((CPropExpression)shelfItem.AddPropExpression("x")).Add("this.x_len > 500", "Parent.y_len");
            CPartStructModel model = new CPartStructModel();
            model.Add(sideItem);
            model.Add(shelfItem);
            cabinet.PartStructModel = model;

            CPartStructManager structs = new CPartStructManager(null, null, manager, null, "B1", null);
            DefineQuery query = new DefineQuery();
            IUserInfo user = (IUserInfo)new ClientUser(EAppType.Client).GetTransparentProxy();
            CPartStructBuilder builder = new CPartStructBuilder(null, user, structs, "B1", null, query);

            IPart part = cabinet.CreatePart();
            builder.BuildPartStruct(part, cabinet, false);
            Assert.Equal(318.0, part.Properties["y_len"]);
            Assert.Equal(1, part.ElementCount);
            Assert.Equal("left", part.Elements(0).Name);
            Assert.Equal(18.0, part.Elements(0).Properties["x_len"]);
            Assert.True(part.Elements(0).Properties.ItemByName("x_len").IsReadOnlyForUser);

            part.Properties["x_len"] = 1200.0;
            builder.BuildPartStruct(part, cabinet, false);
            Assert.Equal(2, part.ElementCount);
            Assert.Equal(1164.0, part.Elements(0).Properties["x_len"]);
            Assert.Equal(618.0, part.Elements(1).Properties["x"]);
            Assert.False(part.Elements(1).Properties.FindIndex("__pos_matrix", out int index));

            // A release build places each child: it carries its parent's position.
            IUserInfo release = (IUserInfo)new ClientUser(EAppType.atRelease).GetTransparentProxy();
            part.Properties["x"] = 100.0;
            new CPartStructBuilder(null, release, structs, "B1", null, query).BuildPartStruct(part, cabinet, false);
            CMatrix3D placed = new CMatrix3D();
            placed.CreateTransfMatrix(100, 0, 0);
            Assert.Equal(placed.GetString(), part.Elements(1).Properties["__pos_matrix"]);
        }

        [Fact]
        public void SpaceSplitByScalesAndByCount()
        {
            RootSpace root = new RootSpace();
            root.SetSize(1000, 800, 500);
            root.Split(new string[] { "1", "1", "1" }, 0, eDivideOrientation.soVert, false);
            Assert.Equal(3, root.SubSpaceCount);
            Assert.Equal(new[] { 333.0, 333.0, 334.0 }, new[] { root.GetChildSpaces(0).Size, root.GetChildSpaces(1).Size, root.GetChildSpaces(2).Size });
            Assert.Equal(333.0, root.GetSplitters(0).Pos);

            Space middle = root.GetChildSpaces(1);
            middle.Split(new string[] { "300mm", "1" }, 18, eDivideOrientation.soHorz, false);
            Assert.Equal(300.0, middle.GetChildSpaces(0).Size);
            Assert.Equal(500.0, middle.GetChildSpaces(1).Size);

            Space right = root.GetChildSpaces(2);
            right.Split(3, 20, eDivideOrientation.soHorz, false);
            Assert.Equal(new[] { 267.0, 267.0, 266.0 }, new[] { right.GetChildSpaces(0).Size, right.GetChildSpaces(1).Size, right.GetChildSpaces(2).Size });

            root.SetSize(1200, 800, 500);
            root.AdjustChildSpaceSize();
            Assert.Equal(400.0, root.GetChildSpaces(2).Size);

            // CSplitSpace (internal): the last piece takes the remainder; a length below the count fails.
            System.Reflection.MethodInfo split = typeof(RootSpace).Assembly
                .GetType("Albelia.PartPlatform.Common.PartModel.CSplitSpace").GetMethod("Split");
            object[] args = { 10.0, 3, 2, null };
            Assert.True((bool)split.Invoke(null, args));
            Assert.Equal(new List<double> { 3, 3, 4 }, (List<double>)args[3]);
            args = new object[] { 10.0, 4, 1, null };
            split.Invoke(null, args);
            Assert.Equal(new List<double> { 2.5, 2.5, 2.5, 2.5 }, (List<double>)args[3]);
            Assert.False((bool)split.Invoke(null, new object[] { 2.0, 3, 2, null }));
        }

        [Fact]
        public void PartSavedToXmlAndReadBack()
        {
            UnitTest query = new UnitTest();
            CPartDefine define = NewDefine(new CPartDefineManager(null, null, null, "B1", null), "cabinet");
            query.ParDefine = define;
            IPart part = define.CreatePart();
            IPart door = define.CreatePart();
            door.Name = "door";
            door.Properties["x_len"] = 450.0;
            ((CPart)part).AddNamedElement((CPart)door);
            RootSpace space = new RootSpace();
            space.SetSize(800, 400, 400);
            space.Split(new string[] { "1", "2" }, 18, eDivideOrientation.soHorz, true);
            door.RootSpace = space;

            CPartStream writer = new CPartStream();
            writer.WritePart(part, PartPersistentMode.Part);
            Assert.Contains("door", writer.Data);

            CPartStream reader = new CPartStream();
            reader.Data = writer.Data;
            IPart copy = reader.ReadPart(define.CreatePart(), query, null);
            IPart doorCopy = copy.NamedElements(0);
            Assert.Equal("door", doorCopy.Name);
            Assert.Equal(450.0, doorCopy.Properties["x_len"]);
            Assert.Equal(2, doorCopy.RootSpace.SubSpaceCount);
            doorCopy.RootSpace.SetSize(800, 700, 400);
            doorCopy.RootSpace.AdjustChildSpaceSize();
            Assert.Equal(467.0, doorCopy.RootSpace.GetChildSpaces(1).Size);
        }

        [Fact]
        public void FactQueriesToXmlAndBack()
        {
            CBrandFactHelper facts = new CBrandFactHelper();
            IBrandFact door = facts.Add("door", "B1", "w=600;h=720");
            door.Atributes[CFactsQueryAttributeNameDictionary.Color] = "oak";
            facts.Add("drawer", "B1", "w=450");
            string xml = facts.ToString();

            CBrandFactHelper copy = new CBrandFactHelper();
            Assert.True(copy.LoadString(xml));
            Assert.Equal(2, copy.Count);
            CBrandFact doorCopy = copy.Find("DOOR");
            Assert.Equal("w=600;h=720", doorCopy.Facts());
            Assert.Equal("B1", doorCopy.BrandID);
            Assert.Equal("oak", doorCopy.Atributes[CFactsQueryAttributeNameDictionary.Color]);
            Assert.Contains("facts=\"w=450\"", copy.GetQueryFacts(copy.Items("drawer")));
        }

        [Fact]
        public void ZipAndUnzip()
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(new string('a', 2000) + "门板");
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), "part.zip");
            byte[] zipped;
            Assert.True(CZipFileClass.ZipFile(data, file, out zipped));
            Assert.True(zipped.Length < data.Length);

            byte[] fromBytes, fromFile;
            Assert.True(CUnZipFileClass.UnZipFile(zipped, out fromBytes));
            Assert.True(CUnZipFileClass.UnZipFile(file, out fromFile));
            Assert.Equal(data, fromBytes);
            Assert.Equal(data, fromFile);
            System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void NavigatorMatchesRulesHoldingEveryFact()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mdb");
            string connection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file;
            new ADOX.CatalogClass().Create(connection);
            AccessDataAccess data = new AccessDataAccess(CDBInfo.CreateInstance(connection), new CHelperContainer());
            long rows;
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

            CRuleTag both = navigator.MatchRule((CRuleTag)null, "B1", "kind=door", false);
            Assert.Equal(new List<long> { 10, 11 }, both.RuleIDList);
            System.Data.DataTable spare = navigator.GetSpareFacts(both, "B1");
            Assert.Equal(2, spare.Rows.Count);

            navigator.Reset();
            CRuleTag narrowed = navigator.MatchRule(both, "B1", "glass=yes", false);
            Assert.Equal(new List<long> { 11 }, narrowed.RuleIDList);
            System.Data.DataTable bound = navigator.GetMatRuleTable();
            Assert.Equal("TP-GLASS", bound.Rows[0]["BindID"]);
            Assert.Equal("T_Model_PartTemplete", bound.Rows[0]["BindIDType"]);
            Assert.Equal(2, narrowed.SelectFacts.Count);

            navigator.Reset();
            Assert.Empty(navigator.MatchRule((CRuleTag)null, "B1", "kind=door;w=800", false).RuleIDList);
            navigator.Reset();
            Assert.Equal(new List<long> { 10 }, navigator.MatchRule((CRuleTag)null, "B1", "kind=door;w=600;h=1", true).RuleIDList);
            navigator.Reset();
            Assert.Equal(new List<string> { "PD-DOOR" }, navigator.MatchRule(new List<string> { "pd-door" }, "B1", "kind=door", false).BindIDList);
            System.IO.File.Delete(file);
        }
    }
}
