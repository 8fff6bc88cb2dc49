/*
 * Reads the web catalogue together with each entry's request parameters. Both public queries go
 * through QueryCatalog. QueryCatalog applies the same condition twice: once to the catalogue and
 * once inside a subquery that selects the parameters of the matching entries. It then packs both
 * tables into one data set.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
	/// <summary>
	/// Web目录服务 (017 CRemoteMessageService, CWebCatalogWorkThread): the web catalogue
	/// (T_WebCatalog) with each entry's request parameters (T_RequestWebParams), as one data set
	/// </summary>
	public class CWebCatalogDBManager : CAccountTableDBManager, IWebCatalogQueryService
	{
		public CWebCatalogDBManager()
			: base(TWebCatalog.TableName, null, 0, null)
		{
		}

		private byte[] QueryCatalog(string ACondition, ref byte[] ASysData, params object[] AValues)
		{
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable catalog = QueryTable(string.Format("select * from {0} where {1} order by m_rid", Name, ACondition), ref AErrorObj, AValues);
				// AValues is passed again because the condition's placeholders reappear inside the
				// subquery; with the URLKey condition, the one key fills the single placeholder in
				// each query.
				ExDataTable parameters = QueryTable(string.Format("select * from {0} where {1} in (select {2} from {3} where {4}) order by m_rid",
					TRequestWebParams.TableName, TRequestWebParams.CatalogID, TWebCatalog.CatalogID, Name, ACondition), ref AErrorObj, AValues);
				if (parameters != null)
				{
					parameters.TableName = TRequestWebParams.TableName;
				}
				return DataSetOf(catalog, parameters);
			});
		}

		public byte[] Load(ref byte[] ASysData)
		{
			return QueryCatalog("1 = 1", ref ASysData);
		}

		public byte[] GetWebCatalog(string AKey, ref byte[] ASysData)
		{
			return QueryCatalog(string.Format("{0} = ?", TWebCatalog.URLKey), ref ASysData, AKey);
		}
	}
}
