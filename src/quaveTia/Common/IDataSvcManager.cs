/*
 * Declares how data access services are looked up by app name and catalog, created as plain or
 * private services from a connection string and database kind, and added. Every call reports into
 * a ref IErrorMsg.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 数据服务管理
	/// </summary>
	public interface IDataSvcManager
	{
		IDataAccess GetDataSvc(string AAppName, string ACatalog, ref IErrorMsg AErrorObj);

		IDataAccess CreateDataSvc(string AAppName, string ACatalog, string AConnectionString, EDatabaseName ACurrDataBase, bool AIsReadOnly, ref IErrorMsg AErrorObj);

		IDataAccess CreatePrivateDataSvc(string AAppName, string ACatalog, string AConnectionString, EDatabaseName ACurrDataBase, bool AIsReadOnly, ref IErrorMsg AErrorObj);

		void Add(IDataAccess ADataSvc, ref IErrorMsg AErrorObj);
	}
}
