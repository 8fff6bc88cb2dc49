/*
 * Tests the server-side managers for organs, departments, posts, employees, roles, rights, users,
 * applications, online users and local accounts against a fresh Access database. Each test
 * instance creates its own temporary .mdb file and runs the schema script on it. It then resolves
 * the server role and server user once, and Service<T> initialises every manager over that same
 * connection, so rows one manager writes are visible to the next. Table and Row build the
 * serialised client tables the managers take, and Changes nests them into the change packages used
 * by BatchSave. Column reads one column back as sorted strings, so assertions do not depend on row
 * order. Dispose closes the connection before it deletes the file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Albelia.Common;
using Albelia.Common.Services;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;
using quaveTia.Services;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The constructor hands this type to CServerCommonUnit, which reads the application name,
	/// server type and platform from these attributes to build the role and the server user; the
	/// class needs no members.
	/// </summary>
	[CApplication(AppName = "Part023Server", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.BizPlatform)]
	public class Part023Server
	{
	}

	/// <summary>
	/// The 023 server services, each initialised as the server does it (its role and server user)
	/// over one database built from start/Server/schema.sql.
	/// </summary>
	public class Part023Tests : IDisposable
	{
		/// <summary>
		/// The GUID in the name gives each test instance a database of its own, so no test sees
		/// another test's rows.
		/// </summary>
		private readonly string m_File = Path.Combine(Path.GetTempPath(), "part023_" + Guid.NewGuid().ToString("N") + ".mdb");
		/// <summary>
		/// One connection shared by every manager that Service&lt;T&gt; creates during a test.
		/// </summary>
		private readonly AccessDataAccess m_Data;
		private readonly IUserInfo m_User;
		/// <summary>
		/// Filled through the out argument of GetServerUserInfo, then passed to each manager's
		/// InitService together with m_User.
		/// </summary>
		private readonly ISysConfigRole m_Role;

		public Part023Tests()
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = m_File;
			m_Data = new AccessDataAccess(info, new CHelperContainer());
			// The schema can only run on a file that exists, so a failed create fails the test
			// here rather than at the first query.
			Assert.True(m_Data.CreateDataBase(m_File));
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test binaries' folder until a folder holds the schema script.
			// Trimming the trailing '/' matters: GetDirectoryName("/a/b/bin/") returns "/a/b/bin",
			// but GetDirectoryName("/a/b/bin") returns "/a/b". If no ancestor holds the file, dir
			// eventually becomes null and Path.Combine throws.
			while (!File.Exists(Path.Combine(dir, "start/Server/schema.sql")))
			{
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			}
			long affected;
			// The whole script goes through one Execute call, and the test expects that call to
			// return 1.
			Assert.Equal(1, m_Data.Execute(File.ReadAllText(Path.Combine(dir, "start/Server/schema.sql")), out affected));
			IAppRole role = CServerCommonUnit.GetAppRole(typeof(Part023Server));
			m_User = CServerCommonUnit.GetServerUserInfo(role, typeof(Part023Server), "", out m_Role);
		}

		public void Dispose()
		{
			m_Data.Dispose();
			File.Delete(m_File);
		}

		/// <summary>
		/// Each call builds a new manager, but all of them share m_User, m_Role and m_Data, so one
		/// test's managers work on a single database.
		/// </summary>
		private T Service<T>() where T : CBaseManager, new()
		{
			T service = new T();
			service.InitService(m_User, m_Role, m_Data);
			return service;
		}

		/// <summary>A client table: the named columns (string unless a value says otherwise) and rows.</summary>
		private static ExDataTable Table(string AName, string AColumns, params object[][] ARows)
		{
			// Each column takes its type from the first non-null value in that position across all
			// rows, and from string when every value is null or there are no rows. For example,
			// Table("T", "m_rid,m_name", Row(-1L, null)) gives m_rid as Int64 and m_name as
			// string.
			ExDataTable table = new ExDataTable(AName);
			string[] columns = AColumns.Split(',');
			for (int i = 0; i < columns.Length; i++)
			{
				// The lambda captures i, but FirstOrDefault runs it before the loop moves on, so
				// each column reads its own position.
				object sample = ARows.Select(r => r[i]).FirstOrDefault(v => v != null);
				table.Columns.Add(columns[i], sample == null ? typeof(string) : sample.GetType());
			}
			foreach (object[] row in ARows)
			{
				// Each row array must have one value per column, in the order the names were
				// given.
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
			// A null package gives an empty array, and DBNull values become empty strings. Sorting
			// lets the tests compare against fixed arrays whatever order the server returns.
			return AData == null ? new string[0] : ExDataTable.SetData(AData).Rows.Cast<DataRow>().Select(r => r[AName].ToString()).OrderBy(v => v).ToArray();
		}

		/// <summary>
		/// A change package as the client managers send it (CBaseManagerTemplateEx.GetChanges): m_1 the
		/// rows' delta, m_2 one (name, package) row per child manager.
		/// </summary>
		private static ExDataTable Changes(ExDataTable ARows, params ExDataTable[] AChildren)
		{
			// The sample row types m_2 as byte[] rather than string, and Clear then drops that
			// row, so only the children added below remain.
			ExDataTable children = Table("", "m_1,m_2", Row("", new byte[0]));
			children.Clear();
			foreach (ExDataTable child in AChildren)
			{
				// One row per child package: its table name in m_1 and its serialised bytes in
				// m_2.
				children.Rows.Add(child.TableName, child.Vdata);
			}
			// The outer package holds exactly one row: the Delta of the given table, plus the
			// serialised children table.
			return Table(ARows.TableName, "m_1,m_2", Row(ARows.Delta, children.Vdata));
		}

		private static ExDataTable None(string ATableName)
		{
			// A package with an empty rows table and no children. It fills a child slot the
			// receiving manager expects but the test leaves unused.
			return Changes(Table(ATableName, "m_rid"));
		}

		[Fact]
		public void Organs_GetCodesUnderTheirParent_AndKindsAreKeptApart()
		{
			COrganSP organs = Service<COrganSP>();
			byte[] sys = null;
			// The organ code is null, so Add assigns it. Add writes the assigned codes back
			// through the ref argument, into the m_ID column the next line reads.
			byte[] data = Table("T_Organ", "m_rid,m_organ_code,m_parent_code,m_name", Row(-1L, null, "", "Head")).Vdata;
			Assert.True(organs.Add(ref data, ref sys));
			Assert.Equal(new[] { "001" }, Column(data, "m_ID"));
			data = Table("T_Organ", "m_rid,m_organ_code,m_parent_code,m_name", Row(-1L, null, "001", "Branch"), Row(-2L, null, "", "Other")).Vdata;
			Assert.True(organs.Add(ref data, ref sys));
			// Codes grow per level: the child of "001" becomes "001001", and the second root
			// becomes "002".
			Assert.Equal(new[] { "001001", "002" }, Column(data, "m_ID"));
			// The child query for "001" returns the organ itself as well as its child.
			Assert.Equal(new[] { "Branch", "Head" }, Column(organs.QueryChildOrgan("001", ref sys), "m_name"));
			Assert.Equal(new[] { "Branch" }, Column(organs.QueryOrgan("001001", ref sys), "m_name"));

			COrganKindSP kinds = Service<COrganKindSP>();
			data = Table("T_OrganKindDefine", "m_rid,m_kind_code,m_name", Row(-1L, null, "Factory")).Vdata;
			Assert.True(kinds.Add(ref data, ref sys));
			// Kind codes take two digits ("01"), and the package returned also carries the new RID
			// in m_NewRID.
			Assert.Equal(new[] { "01" }, Column(data, "m_ID"));
			Assert.Equal(new[] { "1" }, Column(data, "m_NewRID"));
			Assert.Equal(new[] { "01" }, Column(kinds.Load(ref sys), "m_kind_code"));
		}

		[Fact]
		public void Departments_Posts_AndEmployees_AreLinkedThroughTheirRelations()
		{
			byte[] sys = null;
			CDeptDefineSP depts = Service<CDeptDefineSP>();
			byte[] data = Table("T_Department", "m_rid,m_organ_code,m_parent_code,m_department_code,m_name", Row(-1L, "001", "", null, "Sales")).Vdata;
			Assert.True(depts.Add(ref data, ref sys));
			// Department codes, like root organ codes, start at "001".
			Assert.Equal(new[] { "001" }, Column(depts.Select("001", ref sys), "m_department_code"));

			CPostDefineSP posts = Service<CPostDefineSP>();
			data = Table("T_PostDefine", "m_rid,m_organ_code,m_post_code,m_name", Row(-1L, "001", null, "Clerk")).Vdata;
			Assert.True(posts.Add(ref data, ref sys));
			Assert.Equal(new[] { "1" }, Column(data, "m_ID"));
			// Select returns the post added here together with a post named "default" that the
			// test never added.
			Assert.Equal(new[] { "Clerk", "default" }, Column(posts.Select("001", ref sys), "m_name"));

			CEmployeeSP employees = Service<CEmployeeSP>();
			data = Table("T_Employee", "m_rid,m_organ_code,m_department_code,m_post_code,m_employee_code,m_name", Row(-1L, "001", "001", "1", null, "Ann")).Vdata;
			Assert.True(employees.Add(ref data, ref sys));
			// Employee codes take four digits.
			Assert.Equal(new[] { "0001" }, Column(data, "m_ID"));

			CDeptPostSP deptPosts = Service<CDeptPostSP>();
			data = Table("T_DepartmentPost", "m_organ_code,m_department_code,m_post_code", Row("001", "001", "1")).Vdata;
			Assert.True(deptPosts.Add(ref data, ref sys));
			Assert.Equal(new[] { "1" }, Column(deptPosts.QueryPostByDept("001", "001", ref sys), "m_post_code"));
			byte[] link = Table("T_DepartmentEmployeeRelation", "m_organ_code,m_department_code,m_post_code,m_employee_code", Row("001", "001", "1", "0001")).Vdata;
			// Linking the employee to the department's post is what makes QueryEmployeeByPost and
			// QueryDeptByEmployee return it, and RemoveEmployee undoes it.
			Assert.True(deptPosts.AddEmployee(link, ref sys));
			Assert.Equal(new[] { "Ann" }, Column(deptPosts.QueryEmployeeByPost("001", "001", "1", ref sys), "m_name"));
			Assert.Equal(new[] { "001" }, Column(Service<CPostEmployeeRelationSP>().QueryDeptByEmployee("001", "0001", ref sys), "m_department_code"));
			Assert.True(deptPosts.RemoveEmployee(link, ref sys));
			Assert.Empty(Column(Service<CPostEmployeeRelationSP>().QueryDeptByEmployee("001", "0001", ref sys), "m_department_code"));

			// The department's roles and its posts' roles come as children of a department batch.
			data = Changes(Table(TDepartmentDefine.TableName, "m_rid"),
				Changes(Table(TDepartmentPostDefine.TableName, "m_rid"), None(TDepartmentEmployeeRelationDefine.TableName),
					Changes(Table(TRolePostRelationDefine.TableName, "m_rid,m_organ_code,m_department_code,m_post_code,m_role_code", Row(-1L, "001", "001", "1", "7")))),
				Changes(Table(TRoleDeptRelationDefine.TableName, "m_rid,m_organ_code,m_department_code,m_role_code", Row(-1L, "001", "001", "7")))).Vdata;
			// The department and post tables in the package are empty, so the batch only inserts
			// the two role relations nested under them.
			Assert.True(depts.BatchSave(ref data, ref sys));
			Assert.Equal(new[] { "7" }, Column(Service<CRoleDeptRelationSP>().QueryRoleByDept("001", "001", ref sys), "m_role_code"));
			Assert.Equal(new[] { "7" }, Column(Service<CRoleDeptPostRelationSP>().QueryRoleByDeptPost("001", "001", "1", ref sys), "m_role_code"));
		}

		[Fact]
		public void EmployeesOfAPost_AreThoseLinkedToIt_EachOnce()
		{
			byte[] sys = null;
			byte[] data = Table("T_Employee", "m_rid,m_organ_code,m_department_code,m_post_code,m_employee_code,m_name",
				Row(-1L, "001", "001", "1", null, "Ann"), Row(-2L, "001", "001", "1", null, "Bob"), Row(-3L, "001", "001", "1", null, "Cy")).Vdata;
			Assert.True(Service<CEmployeeSP>().Add(ref data, ref sys));
			Assert.Equal(new[] { "0001", "0002", "0003" }, Column(data, "m_ID"));
			CDeptPostSP deptPosts = Service<CDeptPostSP>();
			// Ann and Bob are linked to the post; Cy holds it in his own row only
			byte[] links = Table("T_DepartmentEmployeeRelation", "m_organ_code,m_department_code,m_post_code,m_employee_code", Row("001", "001", "1", "0001"), Row("001", "001", "1", "0002")).Vdata;
			Assert.True(deptPosts.AddEmployee(links, ref sys));
			// Cy has the post in his own employee row but no relation row, so neither query
			// returns him. Each linked employee comes back once.
			Assert.Equal(new[] { "Ann", "Bob" }, Column(deptPosts.QueryEmployeeByPost("001", "001", "1", ref sys), "m_name"));
			Assert.Equal(new[] { "Ann", "Bob" }, Column(deptPosts.QueryEmployeeByDept("001", "001", ref sys), "m_name"));
		}

		[Fact]
		public void PostsAndDepartments_LoadTheirOwnTables_AndANewOrgansPostsGetItsDefaultPost()
		{
			byte[] sys = null;
			// the posts of an organ added in the same batch name it by its row's RID
			ExDataTable noDepts = Changes(Table(TDepartmentDefine.TableName, "m_rid"),
				Changes(Table(TDepartmentPostDefine.TableName, "m_rid"), None(TDepartmentEmployeeRelationDefine.TableName), None(TRolePostRelationDefine.TableName)),
				None(TRoleDeptRelationDefine.TableName));
			// The post row's organ code "-1" matches the organ row's m_rid of -1L, which ties the
			// post to the organ the same batch inserts. After the save that organ is "001", and
			// Select("001") finds the post there.
			byte[] data = Changes(Table(TOrganDefine.TableName, "m_rid,m_organ_code,m_parent_code,m_name", Row(-1L, null, "", "Head")), noDepts,
				Changes(Table(TPostDefine.TableName, "m_rid,m_organ_code,m_post_code,m_name", Row(-1L, "-1", null, "Clerk"))),
				None(TOrganRoleRelation.TableName), None(TOrganAppProductRelation.TableName), None(TOrganBrandRelation.TableName)).Vdata;
			Assert.True(Service<COrganSP>().BatchSave(ref data, ref sys));
			CPostDefineSP posts = Service<CPostDefineSP>();
			Assert.Equal(new[] { "Clerk", "default" }, Column(posts.Select("001", ref sys), "m_name"));
			// Load returns the post table itself, which holds the added post and the "default"
			// one.
			Assert.Equal(new[] { "Clerk", "default" }, Column(posts.Load(ref sys), "m_name"));

			CDeptDefineSP depts = Service<CDeptDefineSP>();
			data = Table("T_Department", "m_rid,m_organ_code,m_parent_code,m_department_code,m_name", Row(-1L, "001", "", null, "Sales")).Vdata;
			Assert.True(depts.Add(ref data, ref sys));
			// Load on departments returns only department rows.
			Assert.Equal(new[] { "Sales" }, Column(depts.Load(ref sys), "m_name"));
		}

		[Fact]
		public void Roles_Groups_AndRightObjects_AreSavedInBatches_AndFoundThroughTheirRelations()
		{
			byte[] sys = null;
			CRoleDBManager roles = Service<CRoleDBManager>();
			byte[] data = Changes(Table(TRoleTable.TableName, "m_rid,m_app_id,m_role_code,m_name", Row(-1L, "app", null, "Clerk"))).Vdata;
			Assert.True(roles.BatchSave(ref data, ref sys));
			// BatchSave assigns the null role code, and the first role gets "1".
			Assert.Equal(new[] { "1" }, Column(roles.Load(ref sys), "m_role_code"));

			CUserGroupDBManager groups = Service<CUserGroupDBManager>();
			// The group code is given as 0L, yet the manager reports 1 in m_ID. Later calls use 1
			// as the group's code.
			data = Table(TUserGroup.TableName, "m_rid,m_organ_code,m_usergroup_code,m_name", Row(-1L, "001", 0L, "Desk")).Vdata;
			Assert.True(groups.Add(ref data, ref sys));
			Assert.Equal(new[] { "1" }, Column(data, "m_ID"));
			Assert.True(groups.AddUser(Table("", "m_organ_code,m_usergroup_code,m_account_code", Row("001", 1L, "A1")).Vdata, ref sys));
			Assert.True(groups.AddRole(Table("", "m_organ_code,m_usergroup_code,m_role_code", Row("001", 1L, "1")).Vdata, ref sys));
			Assert.Equal(new[] { "A1" }, Column(Service<CGroupUserRelationDBManager>().QueryUserByUserGroup("001", 1, ref sys), "m_account_code"));
			Assert.Equal(new[] { "1" }, Column(Service<CGroupRoleRelationDBManager>().QueryRoleByUserGroup("001", 1, ref sys), "m_role_code"));
			Assert.Equal(new[] { "1" }, Column(groups.QueryGroupByRole("001", 1, ref sys), "m_usergroup_code"));

			// A role's rights objects, each with the rights the role holds in it, come as children of a role batch.
			data = Changes(Table(TRoleTable.TableName, "m_rid"), None(TUserRoleRelationTable.TableName),
				Changes(Table(TRoleRightsRelationTable.TableName, "m_rid,m_role_code,m_rightobj_code", Row(-1L, "1", "1")),
					Changes(Table(TRoleRightList.TableName, "m_rid,m_role_code,m_rightobj_code,m_right_code", Row(-1L, "1", "1", "1"), Row(-2L, "2", "1", "2"))))).Vdata;
			Assert.True(roles.BatchSave(ref data, ref sys));
			// The second rights row belongs to role "2", so asking for role 1 and object 1 returns
			// right "1" only.
			Assert.Equal(new[] { "1" }, Column(Service<CRoleRightDBManager>().QueryRoleRight(1, 1, ref sys), "m_right_code"));
			ExDataSet roleRights = ExDataSet.SetData(Service<CRoleRightRelationDBManager>().QueryRightObjectByRole(1, ref sys));
			Assert.Equal("1", roleRights.Tables[TRoleRightsRelationTable.TableName].Rows[0]["m_rightobj_code"].ToString());

			CRightObjectDBManager objects = Service<CRightObjectDBManager>();
			data = Changes(Table(TRightObjectTable.TableName, "m_rid,m_app_id,m_platform_type,m_rightobject_code,m_key,m_name", Row(-1L, "app", 1, 0L, "r_order", "Orders"))).Vdata;
			Assert.True(objects.BatchSave(ref data, ref sys));
			// AcceptChanges leaves the row unchanged, so the outer package carries no right-object
			// changes, and only the nested right list is applied.
			ExDataTable noObjects = Table(TRightObjectTable.TableName, "m_rid", Row(0L));
			noObjects.AcceptChanges();
			// The right list names object code "1", the code the previous BatchSave gave the
			// "r_order" object.
			data = Changes(noObjects, Changes(Table(TRightListTable.TableName, "m_rid,m_rightobject_code,m_right_code,m_key,m_name", Row(-1L, "1", 0L, "read", "Read")))).Vdata;
			Assert.True(objects.BatchSave(ref data, ref sys));
			ExDataSet set = ExDataSet.SetData(objects.QueryRightObject(1, "app", ref sys));
			Assert.Equal("r_order", set.Tables[TRightObjectTable.TableName].Rows[0]["m_key"]);
			Assert.Equal(new[] { "read" }, Column(Service<CRightDBManager>().QueryRightByObject(1, ref sys), "m_key"));
		}

		[Fact]
		public void OrganProducts_Brands_AndRoles_AreSavedWithTheOrgan_AndTheBrandListIsServed()
		{
			byte[] sys = null;
			// The role is saved first so that QueryRoleByOrgan can join its name into m_role_name.
			byte[] data = Changes(Table(TRoleTable.TableName, "m_rid,m_app_id,m_role_code,m_name", Row(-1L, "app", null, "Clerk"))).Vdata;
			Assert.True(Service<CRoleDBManager>().BatchSave(ref data, ref sys));
			COrganSP organs = Service<COrganSP>();
			ExDataTable depts = Changes(Table(TDepartmentDefine.TableName, "m_rid"),
				Changes(Table(TDepartmentPostDefine.TableName, "m_rid"), None(TDepartmentEmployeeRelationDefine.TableName), None(TRolePostRelationDefine.TableName)),
				None(TRoleDeptRelationDefine.TableName));
			data = Changes(Table(TOrganDefine.TableName, "m_rid,m_organ_code,m_parent_code,m_name", Row(-1L, null, "", "Head")),
				depts, None(TPostDefine.TableName),
				Changes(Table(TOrganRoleRelation.TableName, "m_rid,m_organ_code,m_role_code", Row(-1L, "001", "1"))),
				Changes(Table(TOrganAppProductRelation.TableName, "m_rid,m_organ_code,m_app_id", Row(-1L, "001", "app"))),
				Changes(Table(TOrganBrandRelation.TableName, "m_rid,m_organ_code,m_brand_id", Row(-1L, "001", "B1")))).Vdata;
			Assert.True(organs.BatchSave(ref data, ref sys));
			Assert.Equal(new[] { "Head" }, Column(organs.QueryOrgan("001", ref sys), "m_name"));
			COrganAppProductRelationSP products = Service<COrganAppProductRelationSP>();
			Assert.Equal(new[] { "app" }, Column(products.QueryAppProductByOrgan("001", ref sys), "m_app_id"));
			Assert.Equal(new[] { "001" }, Column(products.QueryOrganByAppProduct("app", ref sys), "m_organ_code"));
			Assert.Equal(new[] { "B1" }, Column(Service<COrganBrandRelationSP>().QueryBrandByOrgan("001", ref sys), "m_brand_id"));
			ExDataTable roles = ExDataTable.SetData(Service<COrganRoleRelationSP>().QueryRoleByOrgan("001", ref sys));
			Assert.Equal("Clerk", roles.Rows[0]["m_role_name"]);
			Assert.Equal("Head", roles.Rows[0]["m_organ_name"]);

			long affected;
			// Nothing in this test writes T_BrandList through a manager, so the row goes in by SQL
			// before QueryBrandList reads it.
			Assert.Equal(1, m_Data.Execute("insert into T_BrandList (m_brand_id, m_brand_name) values ('B1', 'Oak')", out affected));
			Assert.Equal(new[] { "Oak" }, Column(Service<CBrandQueryServiceSP>().QueryBrandList(ref sys), "m_brand_name"));
		}

		[Fact]
		public void Users_AreAddedWithTheirRolesAndProducts_AndChangeTheirPasswordOnlyWithTheOldOne()
		{
			byte[] sys = null;
			SecurityHelper security = new CHelperContainer().SecurityManager;
			// The stored password is the MD5 form of "old". ChangePsw is sent EncryptString forms,
			// and the sequence below shows it matches them against this value.
			string stored = security.EncryStringByMD5("old", EncodeMode.UTF8Code);
			byte[] data = Changes(Table(TRoleTable.TableName, "m_rid,m_app_id,m_role_code,m_name", Row(-1L, "app", null, "Clerk"))).Vdata;
			Assert.True(Service<CRoleDBManager>().BatchSave(ref data, ref sys));
			CUserDBManager users = Service<CUserDBManager>();
			string columns = "m_rid,m_organ_code,m_login_name,m_password,m_account_code,m_user_id,m_catalog_id";
			data = Changes(Table(TUserInfoTable.TableName, columns, Row(-1L, "001", "ann", stored, null, null, null)),
				Changes(Table(TUserRoleRelationTable.TableName, "m_rid,m_organ_code,m_role_code,m_userrole_id,m_account_code", Row(-1L, "001", "1", 0, null))),
				Changes(Table(TUserAppProductTable.TableName, "m_rid,m_organ_code,m_user_app_id,m_user_id,m_app_id", Row(-1L, "001", null, null, "app")))).Vdata;
			Assert.True(users.BatchSave(ref data, ref sys));
			ExDataTable added = ExDataTable.SetData(users.Select("001", ref sys));
			Assert.Equal("0001", added.Rows[0]["m_account_code"]);
			string userID = added.Rows[0]["m_user_id"].ToString();
			Assert.Equal(new[] { "1" }, Column(Service<CUserRoleRelationDBManager>().QueryRoleByUser("001", "0001", ref sys), "m_role_code"));
			Assert.Equal(new[] { "app" }, Column(Service<CUserAppProductSP>().Select("001", userID, ref sys), "m_app_id"));

			// A second user under a login name already taken is refused.
			data = Changes(Table(TUserInfoTable.TableName, columns, Row(-1L, "001", "ann", stored, null, null, null))).Vdata;
			// The result is not asserted. The check below counts login names instead, and exactly
			// one "ann" row must remain.
			users.BatchSave(ref data, ref sys);
			Assert.Single(Column(users.Select("001", ref sys), "m_login_name"));

			Func<string, string, bool> change = (AOld, ANew) =>
			{
				// A fresh sys per request keeps one call's return data out of the next call.
				byte[] request = Table("", "m_account_code,m_old_psw,m_new_psw", Row("0001", security.EncryptString(AOld), security.EncryptString(ANew))).Vdata;
				byte[] changeSys = null;
				return users.ChangePsw(request, ref changeSys);
			};
			// The wrong old password is refused. Once "old" has become "new", "old" no longer
			// works, and "new" does.
			Assert.False(change("wrong", "new"));
			Assert.True(change("old", "new"));
			Assert.False(change("old", "newer"));
			Assert.True(change("new", "newer"));
		}

		[Fact]
		public void ChangePassword_ByLoginName_WritesTheNewPassword()
		{
			byte[] sys = null;
			CUserDBManager users = Service<CUserDBManager>();
			// Here the password is stored as given, and ChangePassword looks the user up by login
			// name and writes the new value, also as given.
			byte[] data = Changes(Table(TUserInfoTable.TableName, "m_rid,m_organ_code,m_login_name,m_password,m_account_code,m_user_id,m_catalog_id", Row(-1L, "001", "bea", "old", null, null, null))).Vdata;
			Assert.True(users.BatchSave(ref data, ref sys));
			CDataWrapHelper request = new CDataWrapHelper();
			request.Add(TUserInfoTable.LoginName, "bea");
			request.Add(TUserInfoTable.UserPassword, "new");
			Assert.True(users.ChangePassword(request.UserData, ref sys));
			Assert.Equal(new[] { "new" }, Column(users.Select("001", ref sys), "m_password"));
		}

		[Fact]
		public void Applications_AreSavedWithTheirModules_AndKeepTheirLicences()
		{
			byte[] sys = null;
			CAppDefineDBManager apps = Service<CAppDefineDBManager>();
			// The application row's code is null, and the module row's m_app_id of "-1" matches
			// the application row's m_rid of -1L, the same way posts name a new organ.
			byte[] data = Changes(Table(TAppDefineTable.TableName, "m_rid,m_app_id,m_name_cn,m_name_en,m_hasmodule,m_group_policy", Row(-1L, null, "Tool", "Tool", true, new byte[] { 1 })),
				Changes(Table("T_Base_ModuleDefine", "m_rid,m_app_id,m_name_cn,m_name_en,m_summarize,m_hascheck,m_isauthorize", Row(-1L, "-1", "", "Print", "", false, true)))).Vdata;
			Assert.True(apps.SaveAppDefine(ref data, ref sys));
			// Single also asserts that exactly one application was saved.
			string appID = Column(apps.Load(ref sys), "m_app_id").Single();
			ExDataTable modules = ExDataTable.SetData(apps.QueryModuleList(appID, ref sys));
			Assert.Equal("Print", modules.Rows[0]["m_name_cn"]);
			Assert.Equal(true, Convert.ToBoolean(modules.Rows[0]["m_isauthorize"]));
			// The module list from the application manager and from the module manager give the
			// same module id.
			Assert.Equal(modules.Rows[0]["m_module_id"], ExDataTable.SetData(Service<CAppModuleDefineDBManager>().Select(appID, ref sys)).Rows[0]["m_module_id"]);

			Assert.True(apps.SaveLicenses(appID, new byte[] { 7, 8 }, ref sys));
			// SaveLicenses stores the bytes as given in m_attach, and Load returns them unchanged.
			Assert.Equal(new byte[] { 7, 8 }, ExDataTable.SetData(apps.Load(ref sys)).Rows[0]["m_attach"]);
		}

		[Fact]
		public void OnlineUsers_AreHeldToTheLicensedCount_PerLoginServerKind()
		{
			// The application's licence as SaveLicenses stores it: remote logins (m_7 on) limited to
			// one (m_8), LAN logins (m_5 on) limited to two (m_6).
			ExDataTable licence = Table("T_AppUserLicenses", "m_3,m_4,m_5,m_6,m_7,m_8,m_13,m_14,m_15,m_16", Row(false, false, true, 2, true, 1, false, false, false, false));
			ExDataSet attach = new ExDataSet();
			attach.Tables.Add(licence);
			IDataParameter[] fields;
			// The application row is inserted directly, carrying the licence set in m_attach, so
			// the online-user manager can read its limits.
			m_Data.CreateDBParameters(2, out fields);
			fields[0].ParameterName = "m_app_id";
			fields[0].Value = "app";
			fields[1].ParameterName = "m_attach";
			fields[1].Value = attach.Vdata;
			Assert.Equal(1, m_Data.Insert(TAppDefineTable.TableName, fields));
			long affected;
			// Only this server is listed in T_Base_ServerDefine, and it is marked as a login
			// server of kind 0.
			Assert.Equal(1, m_Data.Execute("insert into T_Base_ServerDefine (m_ip, m_is_login_server, m_server_kind) values ('10.0.0.1:3401', 1, 0)", out affected));

			COnlineUserManager online = Service<COnlineUserManager>();
			Func<string, string, string, bool> register = (ALogin, AIP, AServer) =>
			{
				byte[] login = Table("T_Login", "m_account_code,m_login_name,m_host_name,m_ip,m_net_address,m_app_id,m_app_name,m_machineid,m_server_ip,m_name_cn",
					Row("A" + ALogin, ALogin, "host", AIP, "", "app", "Tool", "M1", AServer, "Tool")).Vdata;
				byte[] sys = null;
				return online.RegistOnlineUser(login, ref sys);
			};
			// On the unlisted server one login fits: ann may register again from the same address,
			// but ann from another address, and then bob, are refused.
			Assert.True(register("ann", "192.168.0.2", "tcp://127.0.0.1:3401"));
			Assert.True(register("ann", "192.168.0.2", "tcp://127.0.0.1:3401"));
			Assert.False(register("ann", "192.168.0.3", "tcp://127.0.0.1:3401"));
			Assert.False(register("bob", "192.168.0.4", "tcp://127.0.0.1:3401"));
			// On the listed server two logins fit, bob and cid, and dan is refused.
			Assert.True(register("bob", "192.168.0.4", "tcp://10.0.0.1:3401"));
			Assert.True(register("cid", "192.168.0.6", "tcp://10.0.0.1:3401"));
			Assert.False(register("dan", "192.168.0.7", "tcp://10.0.0.1:3401"));

			byte[] annLogin = Table("T_Login", "m_account_code,m_login_name,m_host_name,m_ip,m_net_address,m_app_id,m_app_name,m_machineid,m_server_ip,m_name_cn",
				Row("Aann", "ann", "host", "192.168.0.2", "", "app", "Tool", "M1", "tcp://127.0.0.1:3401", "Tool")).Vdata;
			byte[] onlineSys = null;
			Assert.True(online.IsUserOnline(annLogin, ref onlineSys));
			// Passing 0 returns every registered user across both servers.
			Assert.Equal(new[] { "ann", "bob", "cid" }, Column(online.GetOnlineUser(0, ref onlineSys), "m_login_name"));
			Assert.True(online.UnRegisterOnlineUser(annLogin, ref onlineSys));
			Assert.False(online.IsUserOnline(annLogin, ref onlineSys));
			// Unregistering ann frees the unlisted server's single place, so eve fits.
			Assert.True(register("eve", "192.168.0.8", "tcp://127.0.0.1:3401"));
			// The count does not hold back "admin", even though eve already takes the only place
			// on that server.
			Assert.True(register("admin", "192.168.0.5", "tcp://127.0.0.1:3401"));
		}

		[Fact]
		public void LocalSingleUserLogin_AsTheCodeHasIt_AndUserManagementFromTheSystemOptions()
		{
			CLocalAccountsManager local = Service<CLocalAccountsManager>();
			DataTable table;
			byte[] serverInfo, errorData, aes;
			// Login succeeds on a null argument and returns no table and no key.
			Assert.True(local.Login(null, out table, out serverInfo, out errorData, out aes));
			Assert.Null(table);
			Assert.Null(aes);
			Assert.False(local.IsSupportUserManager());

			byte[] sys = null;
			// With no row in T_System_Optional, user management is off. The inserted flag turns it
			// on.
			Assert.False(local.IsSupportUserManager(ref sys));
			long affected;
			Assert.Equal(1, m_Data.Execute("insert into T_System_Optional (m_is_managerbyuser) values (1)", out affected));
			Assert.True(local.IsSupportUserManager(ref sys));
		}

		[Fact]
		public void OrganKinds_RemoveAndSave_TouchTheKindTable_NotThePosts()
		{
			byte[] sys = null;
			byte[] data = Table("T_PostDefine", "m_rid,m_organ_code,m_post_code,m_name", Row(-1L, "001", null, "Clerk")).Vdata;
			// A post is added first, so that the last assertion can show the kind operations leave
			// posts alone.
			Assert.True(Service<CPostDefineSP>().Add(ref data, ref sys));
			COrganKindSP kinds = Service<COrganKindSP>();
			data = Table("T_OrganKindDefine", "m_rid,m_kind_code,m_name", Row(-1L, null, "Factory"), Row(-2L, null, "Shop")).Vdata;
			Assert.True(kinds.Add(ref data, ref sys));

			ExDataTable saved = ExDataTable.SetData(kinds.Load(ref sys));
			// AcceptChanges clears the added state, so the Delta below carries only the rename of
			// the second kind, "Shop".
			saved.AcceptChanges();
			saved.Rows[1]["m_name"] = "Store";
			Assert.True(kinds.Save(saved.Delta, ref sys));
			// Removing RID 1 deletes "Factory", the first kind added, and only the renamed kind
			// remains.
			Assert.True(kinds.Remove(Table("T_OrganKindDefine", "m_rid", Row(1L)).Vdata, ref sys));
			Assert.Equal(new[] { "Store" }, Column(kinds.Load(ref sys), "m_name"));
			Assert.Equal(new[] { "Clerk", "default" }, Column(Service<CPostDefineSP>().Select("001", ref sys), "m_name"));
		}
	}
}
