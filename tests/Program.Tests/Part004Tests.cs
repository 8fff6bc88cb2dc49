/*
 * Tests the organisation manager's managers and views against a server started for each test from
 * the shipped Server.config, in a temp folder on a free port. Each test builds
 * COrganMangerPlatform objects over a Part007App role on that port. It saves definitions through
 * one platform and reads them back through a new one, so the assertions see what the server
 * stored, not objects held in memory. Part017Tests.Drive acts on a dialog when it opens, and Field
 * reaches a form's private controls by reflection. Open shows a view or a dialog without blocking,
 * then closes and disposes it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Albelia.Common.Client;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Server;
using TalbeRex;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The organisation manager (004's managers, 011's screens) over the account manager tool's role
	/// as a passed login leaves it (Part007App), against the server start.
	/// </summary>
	[Collection("WinForms")]
	public class Part004Tests
	{
		/// <summary>
		/// Runs AJob against the server start (shipped Server.config, a temp folder, a free port)
		/// </summary>
		private static void WithServer(Action<int> AJob)
		{
			// One port is shared by the server and the job, so the platforms the job builds reach
			// this server.
			int port = ServerStartTests.FreePort();
			WithServer(port, dir => AJob(port));
		}

		/// <summary>
		/// Runs AJob against the server start at APort (AJob gets its folder)
		/// </summary>
		private static void WithServer(int APort, Action<string> AJob)
		{
			// A new folder per run, so no two tests share server files.
			string dir = Path.Combine(Path.GetTempPath(), "part004_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "Server.config");
			// The config is copied into the temp folder and the server starts from that copy. Its
			// database ends up there too: the Brands test opens Server.db in this folder.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			CServerHost host = new CServerHost();
			host.Start(config, APort);
			try
			{
				AJob(dir);
			}
			finally
			{
				// Runs even if the job throws. The host is stopped first, then the folder and its
				// files are deleted.
				host.Stop();
				Directory.Delete(dir, true);
			}
		}

		/// <summary>
		/// The platform the shell creates: a COrganMangerPlatform over the application's role
		/// </summary>
		private static COrganMangerPlatform Platform(int APort)
		{
			// Each call builds a new Part007App and platform. A second call therefore sees only
			// what the server has stored, not the first platform's objects.
			return new COrganMangerPlatform(new Part007App(APort).Role.AppRole);
		}

		[Fact]
		public void Organ_IsSavedWithItsKindDepartmentsPostsAndEmployees()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				COrganKindDefine kind = platform.OrganKindManager.CreateOrganKind();
				kind.Name = "Factory";
				// Each level is saved before the next one uses it: the kind before the organ takes
				// its KindCode, and the organ before its departments, posts and employees are made
				// on it.
				Assert.True(platform.OrganKindManager.BatchSave());
				COrganDefine organ = platform.OrganManager.CreateOrgan(string.Empty);
				organ.Name = "Head";
				organ.KindCode = kind.KindCode;
				Assert.True(platform.OrganManager.BatchSave());
				CDepartmentDefine dept = organ.CreateDepartment(string.Empty);
				dept.Name = "Sales";
				Assert.True(organ.SaveDepartment());
				CPostDefine post = organ.CreatePostDefine();
				post.Name = "Clerk";
				Assert.True(organ.SavePostDefine());
				CEmployeeDefine employee = organ.CreateEmployee();
				employee.Name = "Ann";
				Assert.True(organ.SaveEmployeeDefine());
				// the post joins the department, the employee the post; the department's posts are saved
				CDeptPostDefine deptPost = dept.CreateDeptPost(post);
				Assert.NotNull(deptPost.AddEmployee(employee));
				Assert.True(dept.SavePost());

				// A new platform reads everything back from the server.
				COrganMangerPlatform read = Platform(port);
				COrganDefine head = read.OrganManager.FindObject(organ.OrganCode);
				Assert.Equal("Head", head.Name);
				COrganKindList kinds = null;
				read.OrganKindManager.QueryOrganKind(ref kinds);
				Assert.Equal(head.KindCode, kinds.Cast<COrganKindDefine>().Single().KindCode);
				Assert.Equal(new[] { "Sales" }, head.QueryDepartmentList().Cast<CDepartmentDefine>().Select(d => d.Name));
				Assert.Contains("Clerk", head.QueryPostDefineList().Cast<CPostDefine>().Select(p => p.Name));
				CEmployeeDefine ann = head.QueryEmployeeList().Cast<CEmployeeDefine>().Single();
				Assert.Equal("Ann", ann.Name);
				// The employee's link to a department post carries the code of the post it joined.
				Assert.Equal(post.PostCode, ann.QueryDeptPost().Cast<CDeptEmployee>().Single().PostCode);
			});
		}
		/// <summary>A product saved through the tool's product manager, as frmSystemManager does</summary>
		private static CAppDefine Product(COrganMangerPlatform APlatform, string AName)
		{
			// The product list is loaded before a new product is created on it and batch-saved.
			APlatform.AppDefineManager.Load();
			CAppDefine app = APlatform.AppDefineManager.Create();
			app.NameCN = AName;
			app.NameEN = AName;
			Assert.True(APlatform.AppDefineManager.BatchSave());
			return app;
		}

		private static CRoleDefine Role(COrganMangerPlatform APlatform, CAppDefine AApp, string AName)
		{
			// The role is made for the product, through the product's AppID.
			CRoleDefine role = APlatform.RoleManager.CreateRole(AApp.AppID);
			role.Name = AName;
			Assert.True(APlatform.RoleManager.BatchSave());
			return role;
		}

		private static COrganDefine Organ(COrganMangerPlatform APlatform)
		{
			// Saves a bare organ named Head; callers add what their test needs to it.
			COrganDefine organ = APlatform.OrganManager.CreateOrgan(string.Empty);
			organ.Name = "Head";
			Assert.True(APlatform.OrganManager.BatchSave());
			return organ;
		}

		[Fact]
		public void Organ_KeepsItsProductsBrandsAndRoles()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CAppDefine app = Product(platform, "Tool");
				CRoleDefine clerk = Role(platform, app, "Clerk");
				COrganDefine organ = Organ(platform);
				organ.AddProduct(app);
				organ.AddBrand("B1");
				organ.AddRole(clerk);
				// The product, the brand and the role added to the organ are stored with the organ
				// manager's batch save.
				Assert.True(platform.OrganManager.BatchSave());

				COrganDefine read = Platform(port).OrganManager.FindObject(organ.OrganCode);
				Assert.Equal("Tool", read.QueryProductList().Cast<COrganAppProduct>().Single().AppName_CN);
				Assert.Equal("B1", read.QueryBrandList().Cast<COrganBrand>().Single().BrandID);
				Assert.Equal("Clerk", read.QueryRoleList().Cast<COrganRole>().Single().RoleName);
			});
		}

		[Fact]
		public void User_KeepsRolesGroupsAndProducts_AndChangesItsPasswordOnlyWithTheOldOne()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CAppDefine app = Product(platform, "Tool");
				CRoleDefine clerk = Role(platform, app, "Clerk");
				COrganDefine organ = Organ(platform);
				CUserGroupDefine desk = organ.CreateUserGroupDefine();
				desk.Name = "Desk";
				Assert.True(organ.SaveUserGroup());
				CUserDefine ann = organ.CreateUserDefine();
				ann.LoginName = "ann";
				// the server keeps the password as its MD5 (023 CUserDBManager)
				ann.UserPassword = new CHelperContainer().SecurityManager.EncryStringByMD5("old", EncodeMode.UTF8Code);
				// The role is added by its code, the product by its definition.
				ann.AddRole(clerk.Code);
				ann.AddProduct(app);
				Assert.True(organ.SaveUser());
				// members join a group with the group's batch
				desk.AddUser(ann.AccountCode);
				Assert.True(organ.SaveUserGroup());

				// A new session reads the user back with its role, group and product links.
				COrganMangerPlatform session = Platform(port);
				CUserDefine read = session.OrganManager.FindObject(organ.OrganCode).QueryUserDefineList().Cast<CUserDefine>().Single();
				Assert.Equal("ann", read.LoginName);
				Assert.Equal("Clerk", read.GetRoleList().Cast<CUserRoleRelationDefine>().Single().RoleName);
				Assert.Equal(desk.UserGroupCode, read.GetGroupList().Cast<CGroupUserRelationDefine>().Single().UserGroupCode);
				Assert.Equal(app.AppID, read.QueryUserProduct().Cast<CUserAppProduct>().Single().AppID);

				// ann logged in (the login leaves her name and password on the local user)
				IUserInfo login = session.LocalUserInfo;
				// These fields are set the way a finished login leaves them, before any password
				// change.
				login.IsLogined = true;
				login.LoginName = "ann";
				login.Password = "old";
				login.AccountCode = read.AccountCode;
				// An old password that does not match is refused, and nothing changes.
				Assert.False(session.PswManager.ChangePsw("wrong", "new"));
				Assert.True(session.PswManager.ChangePsw("old", "new"));
				// the server refuses the old password once it has changed
				Assert.False(session.PswManager.ChangePsw("old", "newer"));
				// The local user's password is set to the current one before the next change is
				// asked for.
				login.Password = "new";
				Assert.True(session.PswManager.ChangePsw("new", "newer"));
			});
		}

		[Fact]
		public void User_ALoginNameInUse_IsRefused_AndTheNewUserStaysPending()
		{
			WithServer(port =>
			{
				// The first user, with this login name, is saved.
				COrganDefine organ = Organ(Platform(port));
				organ.CreateUserDefine().LoginName = "ann";
				Assert.True(organ.SaveUser());
				CUserDefine again = organ.CreateUserDefine();
				again.LoginName = "ann";
				// A second user with the same login name is refused when saved.
				Assert.False(organ.SaveUser());
				// The refused user keeps the Added state of its row, as it was before the save.
				Assert.Equal(DataRowState.Added, again.Row.RowState);
				// The server holds only the first user.
				Assert.Single(Platform(port).OrganManager.FindObject(organ.OrganCode).QueryUserDefineList().Cast<CUserDefine>());
			});
		}

		[Fact]
		public void Group_ItsRole_IsReadBack()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CRoleDefine clerk = Role(platform, Product(platform, "Tool"), "Clerk");
				COrganDefine organ = Organ(platform);
				CUserGroupDefine desk = organ.CreateUserGroupDefine();
				desk.Name = "Desk";
				Assert.True(organ.SaveUserGroup());
				// The role is added once the group has been saved, and a second save stores the
				// link.
				desk.AddRole(clerk.Code);
				Assert.True(organ.SaveUserGroup());

				CUserGroupDefine read = Platform(port).OrganManager.FindObject(organ.OrganCode).FindUserGroup(desk.UserGroupCode);
				Assert.Equal(clerk.Code, read.GetRoleList().Cast<CGroupRoleRelationDefine>().Single().RoleCode);
			});
		}

		/// <summary>
		/// A right object of the product with two rights, saved as frmPermissionManager saves them:
		/// the object, then its rights once it has its code
		/// </summary>
		private static CRightObjectDefine Orders(COrganMangerPlatform APlatform, CAppDefine AApp)
		{
			CRightObjectDefine orders = APlatform.RightObjectManager.CreateRightObject();
			orders.AppID = AApp.AppID;
			orders.PlatformType = EPlatformType.Application;
			orders.Key = "r_order";
			orders.DisplayName = "Orders";
			Assert.True(APlatform.RightObjectManager.BatchSave());
			// Two rights are added, each with the same text as key and name; the second batch save
			// stores them.
			foreach (string key in new[] { "p_query", "p_edit" })
			{
				CRightDefine right = orders.Add();
				right.Key = key;
				right.Name = key;
			}
			Assert.True(APlatform.RightObjectManager.BatchSave());
			return orders;
		}

		[Fact]
		public void RightCatalogue_ListsEachProductsObjectsWithTheirRights()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CAppDefine tool = Product(platform, "Tool");
				CAppDefine other = Product(platform, "Other");
				Orders(platform, tool);

				COrganMangerPlatform session = Platform(port);
				CRightObjectList catalogue = null;
				// Fills the catalogue passed by ref with the right objects of the given product.
				// For the product with no objects it is empty.
				session.RightObjectManager.QueryRightObjectByApp(tool.AppID, ref catalogue);
				CRightObjectDefine listed = catalogue.Cast<CRightObjectDefine>().Single();
				Assert.Equal("r_order", listed.Key);
				// Both lists are sorted, so the check does not depend on the order the rights are
				// listed in.
				Assert.Equal(new[] { "p_edit", "p_query" }, listed.GetRightList().Cast<CRightDefine>().Select(r => r.Key).OrderBy(k => k));
				session.RightObjectManager.QueryRightObjectByApp(other.AppID, ref catalogue);
				Assert.Empty(catalogue.Cast<CRightObjectDefine>());
			});
		}

		[Fact]
		public void Role_KeepsTheRightsItHoldsInARightObject()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CAppDefine app = Product(platform, "Tool");
				CRightObjectDefine orders = Orders(platform, app);
				CRoleDefine clerk = Role(platform, app, "Clerk");
				CRightDefine query = orders.GetRightList().Cast<CRightDefine>().First(r => r.Key == "p_query");
				// AddRightObject returns the role's link to the object, and AddRight adds the
				// right to that link by its code.
				clerk.AddRightObject(orders).AddRight(query.RightCode);
				Assert.True(platform.RoleManager.BatchSave());

				COrganMangerPlatform session = Platform(port);
				// The new session loads its roles before FindRole looks one up.
				session.RoleManager.Load();
				CRoleRightRelationDefine held = session.RoleManager.FindRole(clerk.Code).GetRightObjectList().Cast<CRoleRightRelationDefine>().Single();
				Assert.Equal(orders.RightObjectCode, held.RightobjCode);
				Assert.Equal("Orders", held.RightObjectName);
				Assert.Equal(new[] { query.RightCode }, held.GetRoleRightList().Cast<CRoleRightDefine>().Select(r => r.RightCode));
			});
		}

		[Fact]
		public void RightObject_TheRightsAddedBeforeItsFirstListing_AreListedOnce()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				// The two rights added before any listing come out as exactly two, without
				// duplicates.
				Assert.Equal(2, Orders(platform, Product(platform, "Tool")).GetRightList().Count);
			});
		}

		[Fact]
		public void StoredEmployeeAndRoleRight_DeletedByCodeInANewSession_AreDeleted()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CAppDefine app = Product(platform, "Tool");
				CRightObjectDefine orders = Orders(platform, app);
				CRoleDefine clerk = Role(platform, app, "Clerk");
				// Only the right's code is kept; the delete in the new session works from it.
				long query = orders.GetRightList().Cast<CRightDefine>().First(r => r.Key == "p_query").RightCode;
				clerk.AddRightObject(orders).AddRight(query);
				Assert.True(platform.RoleManager.BatchSave());
				COrganDefine organ = Organ(platform);
				CEmployeeDefine ann = organ.CreateEmployee();
				ann.Name = "Ann";
				Assert.True(organ.SaveEmployeeDefine());

				// a new session deletes them by code before anything has listed them
				COrganMangerPlatform session = Platform(port);
				COrganDefine head = session.OrganManager.FindObject(organ.OrganCode);
				// The employee is deleted by code in a session that has not listed the employees
				// yet.
				Assert.True(head.DeleteEmployee(ann.EmployeeCode));
				Assert.True(head.SaveEmployeeDefine());
				session.RoleManager.Load();
				// The right is deleted from the role's only object link, also without listing it
				// first.
				Assert.True(session.RoleManager.FindRole(clerk.Code).GetRightObjectList().Cast<CRoleRightRelationDefine>().Single().DeleteRight(query));
				Assert.True(session.RoleManager.BatchSave());

				COrganMangerPlatform read = Platform(port);
				Assert.Empty(read.OrganManager.FindObject(organ.OrganCode).QueryEmployeeList().Cast<CEmployeeDefine>());
				read.RoleManager.Load();
				// The role keeps its link to the right object, but the link holds no rights any
				// more.
				Assert.Empty(read.RoleManager.FindRole(clerk.Code).GetRightObjectList().Cast<CRoleRightRelationDefine>().Single().GetRoleRightList().Cast<CRoleRightDefine>());
			});
		}

		[Fact]
		public void Department_APostAddedBeforeItsPostsAreListed_IsListedWithTheStoredOnes_AndACancelKeepsItsChildren()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				COrganDefine organ = Organ(platform);
				CDepartmentDefine sales = organ.CreateDepartment(string.Empty);
				sales.Name = "Sales";
				Assert.True(organ.SaveDepartment());
				// Giving Sales' code as the argument makes Export a child of Sales, as
				// GetChildList shows below.
				organ.CreateDepartment(sales.DepartmentCode).Name = "Export";
				Assert.True(organ.SaveDepartment());
				CPostDefine clerk = organ.CreatePostDefine();
				clerk.Name = "Clerk";
				CPostDefine head = organ.CreatePostDefine();
				head.Name = "Head";
				Assert.True(organ.SavePostDefine());
				sales.CreateDeptPost(clerk);
				Assert.True(sales.SavePost());

				CDepartmentDefine read = Platform(port).OrganManager.FindObject(organ.OrganCode).FindDept(sales.DepartmentCode);
				// In a new session, head is added to Sales before its posts are listed. The
				// listing then gives the stored clerk together with the new head.
				read.CreateDeptPost(head);
				Assert.Equal(new[] { clerk.PostCode, head.PostCode }.OrderBy(c => c), read.QueryDeptPostList().Cast<CDeptPostDefine>().Select(p => p.PostCode).OrderBy(c => c));
				Assert.True(read.SavePost());
				Assert.Equal(new[] { "Export" }, read.GetChildList().Cast<CDepartmentDefine>().Select(d => d.Name));
				// Cancelling after the save leaves the child department in place.
				read.CancelEdit();
				Assert.Equal(new[] { "Export" }, read.GetChildList().Cast<CDepartmentDefine>().Select(d => d.Name));
			});
		}

		[Fact]
		public void DeptPost_ARoleDeletedByCode_IsThisDepartmentsLinkOnly_WhenAnotherDepartmentHasThePost()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CRoleDefine clerk = Role(platform, Product(platform, "Tool"), "Clerk");
				COrganDefine organ = Organ(platform);
				CDepartmentDefine sales = organ.CreateDepartment(string.Empty);
				CDepartmentDefine stock = organ.CreateDepartment(string.Empty);
				// Both departments are saved without names; only their codes matter here.
				Assert.True(organ.SaveDepartment());
				CPostDefine post = organ.CreatePostDefine();
				post.Name = "Clerk";
				Assert.True(organ.SavePostDefine());
				CDeptPostDefine inSales = sales.CreateDeptPost(post);
				CDeptPostDefine inStock = stock.CreateDeptPost(post);
				inSales.AddRole(clerk);
				inStock.AddRole(clerk);
				// Nothing is saved. The delete removes the role from the stock department's link
				// only, and the sales link still finds it.
				Assert.True(inStock.DeleteRole(clerk.Code));
				Assert.Null(inStock.FindPostRole(clerk.Code));
				Assert.NotNull(inSales.FindPostRole(clerk.Code));
			});
		}

		[Fact]
		public void EmployeeSelect_OfTwoEmployeesOfOneName_TheCheckedOneBecomesTheUsers()
		{
			WithServer(port =>
			{
				COrganDefine organ = Organ(Platform(port));
				organ.CreateEmployee().Name = "Ann";
				CEmployeeDefine second = organ.CreateEmployee();
				second.Name = "Ann";
				Assert.True(organ.SaveEmployeeDefine());
				CUserDefine user = organ.CreateUserDefine();
				// Drive acts on the frmSelect dialog when it opens. The lambda returns true once
				// no further opening is expected, as the tests below that open a dialog twice
				// show.
				Timer timer = Part017Tests.Drive<frmSelect>(form =>
				{
					// Index 1 is the second entry in the list, the second employee with the shared
					// name.
					Field<CheckedListBox>(form, "m_ListView").SetItemChecked(1, true);
					Field<Button>(form, "m_btnOk").PerformClick();
					return true;
				});
				// SelectEmployee returns after the driven dialog's OK, with the checked employee
				// set on the user passed by ref.
				Assert.True(new CEmployeeSelectController(organ).SelectEmployee(ref user));
				timer.Dispose();
				Assert.Equal(second.EmployeeCode, user.EmployeeCode);
			});
		}

		[Fact]
		public void Brands_AFirstQueryWhileTheServerIsDown_IsAnsweredOnceItIsUp()
		{
			// The brand manager is built before any server listens on this port, so the first
			// query gets null.
			int port = ServerStartTests.FreePort();
			CBrandManager brands = Platform(port).BrandManager;
			Assert.Null(brands.QueryBrand("B1"));
			WithServer(port, dir =>
			{
				CDBInfo info = new CDBInfo();
				info.DBMSID = EDatabaseName.MSACCESS;
				info.FileName = Path.Combine(dir, "Server.db");
				using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
				{
					long affected;
					// The brand row is written straight into the server's database file in the
					// test folder.
					data.Execute("insert into T_BrandList (m_brand_id, m_brand_name) values ('B1', 'Oak')", out affected);
				}
				// The same manager, asked again now the server is up, answers with the stored
				// brand name.
				Assert.Equal("Oak", brands.QueryBrand("B1").Name_CN);
			});
		}

		internal static T Field<T>(object AForm, string AName)
		{
			// Reads a private instance field by name. If there is no such field, GetField gives
			// null and GetValue throws a NullReferenceException.
			return (T)AForm.GetType().GetField(AName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AForm);
		}

		[Fact]
		public void UserSettings_OpenedFromTheUserView_KeepEachProductsLanAndWebUserLimits()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				Product(platform, "Tool");
				CAppDefine other = Product(platform, "Other");
				// the administrator is logged in (the rights check lets admin see the licence menu and edit the licences)
				platform.LocalUserInfo.LoginName = "admin";
				int rows = 0;
				Timer timer = Part017Tests.Drive<frmUserSettings>(form =>
				{
					FlexCell.Grid grid = Field<FlexCell.Grid>(form, "m_dgvAppDefine");
					// Row 0 is the header. With two products the grid has 3 rows, the same layout
					// EditTheRowLeft assumes when it reads rows 1 to Rows - 1.
					rows = grid.Rows;
					// Focusing row 2 selects the second product, Other, whose licence the
					// assertions read.
					grid.Cell(2, 1).SetFocus();
					Field<CheckBox>(form, "m_IsLimitLan").Checked = true;
					Field<NumericUpDown>(form, "m_LanUserAmount").Value = 2;
					Field<CheckBox>(form, "m_IsLimitWeb").Checked = true;
					Field<NumericUpDown>(form, "m_WebUserAmount").Value = 1;
					Field<ToolStripButton>(form, "m_btnSave").PerformClick();
					form.Close();
					return true;
				});
				// opened from the organisation's user view (frmOrganDefine's user tab), its menu's entry
				frmUserManagerView users = new frmUserManagerView(platform, platform.AppDefineManager);
				Open(users, () =>
				{
					users.InitView(Organ(platform));
					// The entry is found by its menu text, and its click opens the driven
					// frmUserSettings.
					Field<ListView>(users, "UserListView").ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "应用系统用户设置").PerformClick();
				});
				timer.Dispose();
				Assert.Equal(3, rows);

				COrganMangerPlatform session = Platform(port);
				session.AppDefineManager.Load();
				// AppLicenses is a packed data set. The first row of its T_AppUserLicenses table
				// carries the product's AppID in m_1, and in m_5 to m_8 the LAN flag, the LAN user
				// count, the web flag and the web user count just entered.
				DataRow licence = ExDataSet.SetData(session.AppDefineManager.QueryAppProduct(other.AppID).AppLicenses).Tables["T_AppUserLicenses"].Rows[0];
				Assert.Equal(other.AppID, licence["m_1"]);
				// Decimal values are converted to int, so the comparison holds whichever numeric
				// type comes back.
				Assert.Equal(new object[] { true, 2, true, 1 }, new[] { licence["m_5"], licence["m_6"], licence["m_7"], licence["m_8"] }.Select(v => (object)(v is decimal ? (object)Convert.ToInt32(v) : v)));
				// The product that was not edited keeps no licence data.
				Assert.Null(session.AppDefineManager.Load().Cast<CAppDefine>().Single(a => a.AppID != other.AppID).AppLicenses);
			});
		}

		[Fact]
		public void UserSettings_OpenOnTheFirstProductsStoredLicence_AndASaveWithoutAnEditKeepsIt()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				CAppDefine tool = Product(platform, "Tool");
				Product(platform, "Other");
				platform.LocalUserInfo.LoginName = "admin";
				// the boxes each opening shows; the first opening stores LAN 3 and web 2 on the first row, the second saves untouched
				var shown = new System.Collections.Generic.List<object[]>();
				Timer timer = Part017Tests.Drive<frmUserSettings>(form =>
				{
					CheckBox lan = Field<CheckBox>(form, "m_IsLimitLan"), web = Field<CheckBox>(form, "m_IsLimitWeb");
					NumericUpDown lanUsers = Field<NumericUpDown>(form, "m_LanUserAmount"), webUsers = Field<NumericUpDown>(form, "m_WebUserAmount");
					shown.Add(new object[] { lan.Checked, lanUsers.Value, web.Checked, webUsers.Value });
					// Only the first opening edits the boxes; both openings save, the second
					// without a change.
					if (shown.Count == 1)
					{
						lan.Checked = web.Checked = true;
						lanUsers.Value = 3;
						webUsers.Value = 2;
					}
					Field<ToolStripButton>(form, "m_btnSave").PerformClick();
					form.Close();
					// The second opening ends the driving.
					return shown.Count == 2;
				});
				frmUserManagerView users = new frmUserManagerView(platform, platform.AppDefineManager);
				Open(users, () =>
				{
					users.InitView(Organ(platform));
					ToolStripItem entry = Field<ListView>(users, "UserListView").ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "应用系统用户设置");
					entry.PerformClick();
					// Two clicks give two openings of the dialog.
					entry.PerformClick();
				});
				timer.Dispose();
				// The second opening shows the stored licence. The counts are decimals because
				// NumericUpDown.Value is decimal.
				Assert.Equal(new object[] { true, 3m, true, 2m }, shown[1]);

				COrganMangerPlatform session = Platform(port);
				session.AppDefineManager.Load();
				DataRow licence = ExDataSet.SetData(session.AppDefineManager.QueryAppProduct(tool.AppID).AppLicenses).Tables["T_AppUserLicenses"].Rows[0];
				// The flags are read back as 1 because Convert.ToInt32 turns true into 1.
				Assert.Equal(new[] { 1, 3, 1, 2 }, new[] { "m_5", "m_6", "m_7", "m_8" }.Select(c => Convert.ToInt32(licence[c])));
			});
		}

		/// <summary>
		/// The rights a login leaves on the application's role: one right object and the rights the
		/// role holds in it (the tables CPermissionController reads)
		/// </summary>
		private static ExDataSet Rights(string AObjectKey, string ARightKey)
		{
			// The object table holds one row, the object key with code 1. The rights table ties
			// one right key to that object through m_rightobj_code 1.
			ExDataTable objects = new ExDataTable(TRightObjectTableV1.TableName);
			objects.Columns.Add(TRightObjectTableV1.Key, typeof(string));
			objects.Columns.Add("m_rightobj_code", typeof(long));
			objects.Rows.Add(AObjectKey, 1L);
			ExDataTable rights = new ExDataTable(TRightListTableV1.TableName);
			rights.Columns.Add("m_rightobj_code", typeof(long));
			rights.Columns.Add(TRightListTableV1.Key, typeof(string));
			rights.Rows.Add(1L, ARightKey);
			ExDataSet set = new ExDataSet();
			set.Tables.Add(objects);
			set.Tables.Add(rights);
			return set;
		}

		[Fact]
		public void OrganManager_HidesTheTabsTheRoleHasNoRightFor()
		{
			// No server is started: the test only needs the client role and the rights set on it.
			Part007App app = new Part007App(ServerStartTests.FreePort());
			IUserInfo user = ((CClientAppRole)app.Role.AppRole).FindLocalUser();
			user.LoginName = "ann";
			((CClientAppRole)app.Role.AppRole).SetRightObject(Rights("r_organ_manager", "p_query_list"));
			using (frmOrganManager form = new frmOrganManager(app.ManagerPlatform.LocalBrandManager, new COrganMangerPlatform(app.Role.AppRole)))
			{
				Infragistics.Win.UltraWinTabControl.UltraTabStripControl tabs = Field<Infragistics.Win.UltraWinTabControl.UltraTabStripControl>(form, "PropertyTab");
				Assert.True(tabs.Tabs["tpOrganManager"].Visible);
				foreach (string hidden in new[] { "tpRoleDefine", "tpPermission", "tpOrganKind", "tpBrandManager" })
				{
					Assert.False(tabs.Tabs[hidden].Visible);
				}
			}
		}

		[Fact]
		public void OrganManager_ShowsItsFirstTabsView_OnOpening()
		{
			WithServer(port =>
			{
				Part007App app = new Part007App(port);
				COrganMangerPlatform platform = new COrganMangerPlatform(app.AppRole);
				// With admin logged in, the first tab shows the role view in the work area.
				platform.LocalUserInfo.LoginName = "admin";
				frmOrganManager manager = new frmOrganManager(app.ManagerPlatform.LocalBrandManager, platform);
				Open(manager, () =>
				{
					manager.UpdateView();
					Infragistics.Win.UltraWinTabControl.UltraTab first = Field<Infragistics.Win.UltraWinTabControl.UltraTabStripControl>(manager, "PropertyTab").SelectedTab;
					Assert.Equal("tpRoleDefine", first.Key);
					Assert.IsType<frmRoleManagerView>(first.Tag);
					// The shared work area holds exactly one control, the view of the selected
					// tab.
					Assert.Single(Field<Panel>(manager, "m_MainWorkArea").Controls);
				});
			});
		}

		/// <summary>
		/// Shows a view the way its ShowView implies (its work area in a host window's panel), runs
		/// AInit on it, then closes it
		/// </summary>
		internal static void Open(TalbeRex.CBaseView AView, Action AInit = null)
		{
			// The host form is disposed by the using block. The view is disposed after it, once
			// CloseView has taken it out of the panel.
			using (Form host = new Form())
			{
				Panel area = new Panel();
				host.Controls.Add(area);
				AView.ShowView(area);
				if (AInit != null)
				{
					AInit();
				}
				// Showing the host and running DoEvents lets pending window messages be handled
				// before the view is closed.
				host.Show();
				Application.DoEvents();
				AView.CloseView(area);
			}
			AView.Dispose();
		}

		internal static void Open(Form ADialog)
		{
			// Show, not ShowDialog, so the test goes on without a dialog blocking it.
			ADialog.Show();
			Application.DoEvents();
			ADialog.Close();
			ADialog.Dispose();
		}

		[Fact]
		public void Views_OpenOverThePlatform_AsTheirConstructorsImply()
		{
			WithServer(port =>
			{
				Part007App app = new Part007App(port);
				COrganMangerPlatform platform = new COrganMangerPlatform(app.Role.AppRole);
				platform.LocalUserInfo.LoginName = "admin";
				CAppDefine product = Product(platform, "Tool");
				COrganDefine organ = Organ(platform);
				CUserDefine user = organ.CreateUserDefine();
				user.LoginName = "ann";
				Assert.True(organ.SaveUser());

				frmOrganManager manager = new frmOrganManager(app.ManagerPlatform.LocalBrandManager, platform);
				Open(manager, () =>
				{
					// each tab opens its view in the shared work area (the brand tab opens a modal dialog)
					Infragistics.Win.UltraWinTabControl.UltraTabStripControl tabs = Field<Infragistics.Win.UltraWinTabControl.UltraTabStripControl>(manager, "PropertyTab");
					// tpBrandManager is left out of this list; every other tab must carry its view
					// in Tag once it is selected.
					foreach (string key in new[] { "tpOrganManager", "tpRoleDefine", "tpPermission", "tpOrganKind" })
					{
						tabs.SelectedTab = tabs.Tabs[key];
						Assert.NotNull(tabs.Tabs[key].Tag);
					}
				});
				frmOrganDefine define = new frmOrganDefine(platform);
				Open(define);
				frmOrganGeneralInfo general = new frmOrganGeneralInfo(platform);
				Open(general, () => general.InitView(organ, MaintenanceFlag.Browser));
				frmDeptDefine depts = new frmDeptDefine(platform);
				Open(depts, () => depts.InitView(organ));
				frmPostDefineView posts = new frmPostDefineView(platform);
				Open(posts, () => posts.InitView(organ));
				frmEmployeeDefineView employees = new frmEmployeeDefineView(platform);
				Open(employees, () => employees.InitView(organ));
				frmOrganAppProductView products = new frmOrganAppProductView(platform);
				Open(products, () => products.InitView(organ));
				frmOrganBrandView brands = new frmOrganBrandView(platform);
				Open(brands, () => brands.InitView(organ));
				frmOrganRoleView roles = new frmOrganRoleView(platform);
				Open(roles, () => roles.InitView(organ));
				frmUserManagerView users = new frmUserManagerView(platform, platform.AppDefineManager);
				Open(users, () => users.InitView(organ));
				frmOrganKindView kinds = new frmOrganKindView(platform);
				Open(kinds, () => kinds.InitView());
				frmRoleManagerView roleManager = new frmRoleManagerView(platform);
				Open(roleManager, () => roleManager.InitView());
				Open(new frmPermissionManager(platform));
				Open(new frmUserProperty(platform));
				Open(new frmUserAppProductProperty(platform));
				Open(new frmRoleProperty(platform));
				Open(new frmUserSettings(platform, platform.AppDefineManager));
				Open(new frmAppProductSelect(platform));
				Open(new frmBrandSelect(platform));
				Open(new frmRoleSelectList(platform));
				Open(new frmChangePsw(user));
			});
		}

		[Fact]
		public void OrganGeneralInfo_ShowsTheOrgansKind_AndGivesANewOrganTheKindItShows()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				foreach (string name in new[] { "Factory", "Shop" })
				{
					platform.OrganKindManager.CreateOrganKind().Name = name;
				}
				Assert.True(platform.OrganKindManager.BatchSave());
				COrganKindList kinds = null;
				platform.OrganKindManager.QueryOrganKind(ref kinds);
				COrganDefine organ = Organ(platform);
				// The organ is given the Shop kind and saved before the view shows it.
				organ.KindCode = kinds.Cast<COrganKindDefine>().Single(k => k.Name == "Shop").KindCode;
				Assert.True(platform.OrganManager.BatchSave());
				frmOrganGeneralInfo general = new frmOrganGeneralInfo(platform);
				Open(general, () =>
				{
					ComboBox kind = Field<ComboBox>(general, "m_cboOrganKind");
					general.InitView(organ, MaintenanceFlag.Browser);
					Assert.Equal("Shop", kind.Text);
					// Add (frmOrganDefine.AddOrgan) in the view that showed the organ
					COrganDefine added = platform.OrganManager.CreateOrgan(string.Empty);
					// Shown in Append mode in the same view, the new organ's KindCode matches the
					// kind the combo box displays.
					general.InitView(added, MaintenanceFlag.Append);
					Assert.Equal(kind.Text, kinds.Cast<COrganKindDefine>().Single(k => k.KindCode == added.KindCode).Name);
				});
			});
		}

		[Fact]
		public void DeptDefine_EditAndSaveOnTheRoot_AddsNoDepartment()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				COrganDefine organ = Organ(platform);
				organ.CreateDepartment(string.Empty).Name = "Sales";
				Assert.True(organ.SaveDepartment());
				frmDeptDefine depts = new frmDeptDefine(platform);
				Open(depts, () =>
				{
					// the tree opens on its root
					depts.InitView(organ);
					// The edit and save buttons are clicked while the tree's root is selected.
					Field<ToolStripButton>(depts, "m_btnEditByDept").PerformClick();
					Field<ToolStripButton>(depts, "m_btnSaveByDeptDefine").PerformClick();
				});
				// Only the Sales department is stored afterwards.
				Assert.Equal(new[] { "Sales" }, Platform(port).OrganManager.FindObject(organ.OrganCode).QueryDepartmentList().Cast<CDepartmentDefine>().Select(d => d.Name));
			});
		}

		/// <summary>
		/// Writes AText into ACol of row 2 while row 1 is the active row (the change the grid raises
		/// for a row the user has left), and gives the column's texts sorted
		/// </summary>
		private static string[] EditTheRowLeft(FlexCell.Grid AGrid, int ACol, string AText)
		{
			// Row 1 is made the active row before row 2 is written, so the change is raised for a
			// row the user has left.
			AGrid.Cell(1, ACol).SetFocus();
			AGrid.Cell(2, ACol).Text = AText;
			// The texts of rows 1 to Rows - 1 are returned in ordinal order, ready to compare with
			// the records' names.
			return Enumerable.Range(1, AGrid.Rows - 1).Select(r => AGrid.Cell(r, ACol).Text).OrderBy(n => n, StringComparer.Ordinal).ToArray();
		}

		[Fact]
		public void Views_WriteAChangedCell_IntoTheRecordOfItsRow()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				COrganDefine organ = Organ(platform);
				foreach (string name in new[] { "Ann", "Cy" })
				{
					organ.CreateEmployee().Name = name;
					organ.CreatePostDefine().Name = name;
					platform.OrganKindManager.CreateOrganKind().Name = name;
				}
				Assert.True(organ.SaveEmployeeDefine());
				Assert.True(organ.SavePostDefine());
				Assert.True(platform.OrganKindManager.BatchSave());
				frmEmployeeDefineView employees = new frmEmployeeDefineView(platform);
				Open(employees, () =>
				{
					employees.InitView(organ);
					// Column 5 of the employee grid holds the name: the shown names must equal the
					// names in the employee records.
					Assert.Equal(EditTheRowLeft(Field<FlexCell.Grid>(employees, "m_dgvEmployeeDefine"), 5, "Bea"),
						organ.QueryEmployeeList().Cast<CEmployeeDefine>().Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal));
				});
				frmPostDefineView posts = new frmPostDefineView(platform);
				Open(posts, () =>
				{
					posts.InitView(organ);
					Assert.Equal(EditTheRowLeft(Field<FlexCell.Grid>(posts, "m_dgvPostDefine"), 5, "Bea"),
						organ.QueryPostDefineList().Cast<CPostDefine>().Select(p => p.Name).OrderBy(n => n, StringComparer.Ordinal));
				});
				frmOrganKindView kinds = new frmOrganKindView(platform);
				Open(kinds, () =>
				{
					kinds.InitView();
					// In the kind grid the name is in column 4; the names are compared with a
					// fresh query of the kind manager.
					string[] shown = EditTheRowLeft(Field<FlexCell.Grid>(kinds, "m_dgvOrganKindDefine"), 4, "Bea");
					COrganKindList list = null;
					platform.OrganKindManager.QueryOrganKind(ref list);
					Assert.Equal(shown, list.Cast<COrganKindDefine>().Select(k => k.Name).OrderBy(n => n, StringComparer.Ordinal));
				});
			});
		}

		[Fact]
		public void UserView_AFullNameEdited_IsSavedByApply_AndShownInTheListAfterOK()
		{
			WithServer(port =>
			{
				COrganMangerPlatform platform = Platform(port);
				COrganDefine organ = Organ(platform);
				CUserDefine user = organ.CreateUserDefine();
				user.LoginName = "ann";
				user.UserFullname = "Ann";
				Assert.True(organ.SaveUser());
				int opened = 0;
				Timer timer = Part017Tests.Drive<frmUserProperty>(form =>
				{
					// the first edit is applied and the dialog cancelled; the second is closed with OK
					opened++;
					// The first opening applies its edit and is then cancelled; the second is
					// closed with OK.
					Field<TextBox>(form, "txtUserFullName").Text = opened == 1 ? "Ann Li" : "Ann Wu";
					Field<Button>(form, opened == 1 ? "m_btnApp" : "m_btnOk").PerformClick();
					if (opened == 1)
					{
						Field<Button>(form, "m_btnCancel").PerformClick();
					}
					return opened == 2;
				});
				frmUserManagerView users = new frmUserManagerView(platform, platform.AppDefineManager);
				ListView list = Field<ListView>(users, "UserListView");
				Open(users, () =>
				{
					users.InitView(organ);
					// the user picked in the shown list
					list.FindForm().Show();
					list.Items[0].Selected = true;
					// the list's menu for a user
					ContextMenuStrip menu = (ContextMenuStrip)typeof(frmUserManagerView).GetMethod("EditUserContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(users, null);
					ToolStripItem modify = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "修改用户");
					modify.PerformClick();
					// Even though the dialog was cancelled, a new platform reads the name saved by
					// Apply.
					Assert.Equal("Ann Li", Platform(port).OrganManager.FindObject(organ.OrganCode).QueryUserDefineList().Cast<CUserDefine>().Single().UserFullname);
					modify.PerformClick();
					// After OK, the selected list item shows the new full name.
					Assert.Equal("Ann Wu", list.Items[0].Text);
				});
				timer.Dispose();
			});
		}
	}
}
