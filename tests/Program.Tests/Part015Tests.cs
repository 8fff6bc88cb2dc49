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
using quaveTia.Services;
using Xunit;

namespace Program.Tests
{
	[CApplication(AppName = "Part015Server", AppType = EAppType.Server)]
	[CPlatform(EPlatformType.PartPlatform)]
	public class Part015Server
	{
	}

	/// <summary>
	/// The 015 part platform services, each initialised as the server does it (its role and server
	/// user) over one database built from start/Server/schema.sql; the brand, where a client hands
	/// one on (028's proxies call InitService(user, brand, data)), through InitService(user, brand).
	/// </summary>
	public class Part015Tests : IDisposable
	{
		private readonly string m_File = Path.Combine(Path.GetTempPath(), "part015_" + Guid.NewGuid().ToString("N") + ".mdb");
		private readonly AccessDataAccess m_Data;
		private readonly IUserInfo m_User;
		private readonly ISysConfigRole m_Role;

		public Part015Tests()
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = m_File;
			m_Data = new AccessDataAccess(info, new CHelperContainer());
			Assert.True(m_Data.CreateDataBase(m_File));
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "start/Server/schema.sql")))
			{
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			}
			long affected;
			Assert.Equal(1, m_Data.Execute(File.ReadAllText(Path.Combine(dir, "start/Server/schema.sql")), out affected));
			IAppRole role = CServerCommonUnit.GetAppRole(typeof(Part015Server));
			m_User = CServerCommonUnit.GetServerUserInfo(role, typeof(Part015Server), "", out m_Role);
		}

		public void Dispose()
		{
			m_Data.Dispose();
			File.Delete(m_File);
		}

		private T Service<T>(string ABrandID = null) where T : CBaseManager, new()
		{
			T service = new T();
			service.InitService(m_User, m_Role, m_Data);
			if (ABrandID != null)
			{
				service.InitService(m_User, ABrandID);
			}
			return service;
		}

		private void Sql(string ASql)
		{
			long affected;
			Assert.Equal(1, m_Data.Execute(ASql, out affected));
		}

		/// <summary>A client table: the named columns (string unless a value says otherwise) and rows.</summary>
		private static ExDataTable Table(string AName, string AColumns, params object[][] ARows)
		{
			ExDataTable table = new ExDataTable(AName);
			string[] columns = AColumns.Split(',');
			for (int i = 0; i < columns.Length; i++)
			{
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
			return AValues;
		}

		private static string[] Column(DataTable ATable, string AName)
		{
			return ATable == null ? new string[0] : ATable.Rows.Cast<DataRow>().Select(r => r[AName].ToString()).OrderBy(v => v).ToArray();
		}

		private static string[] Column(byte[] AData, string AName)
		{
			return Column(AData == null ? null : ExDataTable.SetData(AData), AName);
		}

		[Fact]
		public void Brands_AreAddedListedQueriedAndCopied()
		{
			CBrandManagerDBManager brands = Service<CBrandManagerDBManager>();
			byte[] passport = null;
			byte[] error;
			byte[] sys = null;
			Assert.True(brands.Add(ref passport, Table("T_BrandList", "m_brand_id,m_name_en,m_brand_name,m_is_beforehandload", Row("B1", "Oak", "Oak line", false)).Vdata, out error));
			Assert.Equal(new[] { "Oak line" }, Column(brands.GetBrandInfo(ref passport, out error), "m_brand_name"));
			// Publishing records the brand's version and, per published table, its last row version.
			Sql("insert into T_Partition_PublishTable (m_tablename, m_is_publish) values ('T_Model_PartDefine', 1)");
			Sql("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_ComponentPrice', 1)");
			Sql("insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name, m_time) values ('B1', 'P1', 'Door', 7)");
			byte[] version;
			Assert.True(brands.BrandPublish("B1", out version, ref sys));
			Assert.Equal(1, brands.GetBrandVersion("B1", ref sys));

			// A copy takes the rows of each table T_BrandCopyTable marks, and lists the new brand.
			Sql("insert into T_BrandCopyTable (m_name, m_iscopy) values ('T_Model_PartDefine', 1)");
			Assert.True(Service<CBrandCopyDBManager>().CopyBrand("B1", "B2", ref sys));
			DataTable copied = null;
			m_Data.GetDataTable("select m_name from T_Model_PartDefine where m_brand_id = 'B2'", ref copied);
			Assert.Equal(new[] { "Door" }, Column(copied, "m_name"));
			Assert.Equal(new[] { "B1", "B2" }, Column(brands.GetBrandInfo(ref passport, out error), "m_brand_id"));
		}
	}
}
