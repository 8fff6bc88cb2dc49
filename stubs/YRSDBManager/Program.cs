// Stand-in for YRSDBManager.exe, the business platform's database manager: an outside program, not in
// the sources. 026 CBizPlatform.CheckBizDB starts it with the argument MILETEC from the Bin folder when
// the business platform's folder holds neither Data\YRSDB.mdb nor a backup of it, waits for it, and
// then opens that file. With that argument it creates the file (an Access file: the data stand-in's
// SQLite) in <BizPlatform Path>\Data, holding the business tables the platform's services read there
// (the 029/014 services its sp\BizPlatform.spf names, over DBInfo 1 when they run locally), as
// start/Server/schema.sql, copied beside it, defines them.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Albelia.Common.AppServices;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace YRSDBManager
{
	public static class CYRSDBManager
	{
		private static readonly string[] Tables = { "T_Project", "T_PartDocument", "T_PartDocument_Area", "T_Customer",
			"T_Part", "T_Part_Component", "T_Part_ProcessMode", "T_Part_Property", "T_Order", "T_NewQuotePriceBill",
			"T_QuotePriceDetail", "T_AreaQuotePrice", "T_ProcessAnalyseFile" };

		/// <summary>0: the database created; 1: it could not be; 2: not started by the platform.</summary>
		public static int Main(string[] AArgs)
		{
			if (AArgs.Length != 1 || AArgs[0] != "MILETEC")
			{
				Console.WriteLine("Usage: YRSDBManager.exe MILETEC");
				return 2;
			}
			string file = Path.Combine(new DranoMexPathConfigHelper().GetBizPlatFormPath(), "Data", "YRSDB.mdb");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = file;
			using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
			{
				if (File.Exists(file) || !data.CreateDataBase(file))
				{
					Console.WriteLine("{0} was not created.", file);
					return 1;
				}
				StringBuilder sql = new StringBuilder();
				string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
				foreach (Match table in Regex.Matches(schema, @"CREATE TABLE IF NOT EXISTS (\w+) \(.*?\n\);", RegexOptions.Singleline))
				{
					if (Array.IndexOf(Tables, table.Groups[1].Value) >= 0)
					{
						sql.AppendLine(table.Value);
					}
				}
				long affected;
				data.Execute(sql.ToString(), out affected);
			}
			return 0;
		}
	}
}
