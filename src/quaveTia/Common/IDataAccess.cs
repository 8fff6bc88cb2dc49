/*
 * Declares a data access service over one catalog and connection string. It covers starting and
 * stopping the service, transactions, and table reads and writes built from a table name, field
 * list, condition text and parameters. It also runs raw SQL and stored procedures, looks up
 * identities and sequences, and checks schemas and databases. Most operations come in pairs: one
 * overload reports into a ref IErrorMsg held by the caller, and the other does not. Because it is
 * IDisposable, whoever creates an instance owns its lifetime.
 */
using System;
using System.Data;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
	/// <summary>
	/// 数据访问服务
	/// </summary>
	public interface IDataAccess : IDisposable
	{
		string AppName { get; set; }

		string Catalog { get; set; }

		string ConnectionString { get; set; }

		/// <summary>
		/// There is no setter; the create methods of IDataSvcManager take the EDatabaseName
		/// instead.
		/// </summary>
		EDatabaseName CurrDataBase { get; }

		bool Activated { get; }

		bool HasLog { get; set; }

		bool StartService();

		bool StartService(ref IErrorMsg p_ErrorObj);

		bool StopService();

		bool StopService(ref IErrorMsg p_ErrorObj);

		/// <summary>
		/// Within this interface, a transaction is ended only through CommitAndReserveService or
		/// CancelTrans.
		/// </summary>
		long BeginTrans();

		long BeginTrans(ref IErrorMsg AErrorObj);

		long CommitAndReserveService();

		long CommitAndReserveService(ref IErrorMsg AErrorObj);

		void CancelTrans();

		void CancelTrans(ref IErrorMsg p_ErrorObj);

		/// <summary>
		/// Returns p_Count parameter objects through the out array, in the IDataParameter[] shape
		/// that the calls below take.
		/// </summary>
		long CreateDBParameters(int p_Count, out IDataParameter[] p_DataParameters);

		/// <summary>
		/// The four Select overloads differ only in whether they return a DataTable or an
		/// ExDataTable and whether they take an error list.
		/// </summary>
		long Select(string ATableName, string AFieldNameList, string AConditionExpression, out DataTable p_dtbResult, IDataParameter[] AParams);

		long Select(string ATableName, string AFieldNameList, string AConditionExpression, out DataTable p_dtbResult, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj);

		long Select(string ATableName, string AFieldNameList, string AConditionExpression, out ExDataTable p_dtbResult, IDataParameter[] AParams);

		long Select(string ATableName, string AFieldNameList, string AConditionExpression, out ExDataTable p_dtbResult, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj);

		long Insert(string ATableName, IDataParameter[] AFields);

		long Insert(string ATableName, IDataParameter[] AFields, ref IErrorMsg p_ErrorObj);

		/// <summary>
		/// AFields and AParams are separate arrays, one for the columns written and one for the
		/// condition.
		/// </summary>
		long Update(string ATableName, string AConditionExpression, IDataParameter[] AFields, IDataParameter[] AParams);

		long Update(string ATableName, string AConditionExpression, IDataParameter[] AFields, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj);

		long Delete(string ATableName, string AConditionExpression, IDataParameter[] AParams);

		long Delete(string ATableName, string AConditionExpression, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj);

		/// <summary>
		/// The error list comes before the params array because C# requires a params parameter to
		/// be last.
		/// </summary>
		long Execute(string ASQLCommand, out long ARecordsAffected, params IDataParameter[] AParams);

		long Execute(string ASQLCommand, out long ARecordsAffected, ref IErrorMsg AErrorObj, params IDataParameter[] AParams);

		/// <summary>
		/// The table is passed by ref, so the caller must assign it before the call. Select and
		/// GetDataTable_SP use out tables, which need no prior value.
		/// </summary>
		long GetDataTable(string strSQLCommand, ref DataTable dtbResult, params IDataParameter[] p_Params);

		long GetDataTable(string strSQLCommand, ref DataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params);

		long GetDataTable(string strSQLCommand, ref ExDataTable dtbResult, params IDataParameter[] p_Params);

		long GetDataTable(string strSQLCommand, ref ExDataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params);

		long GetDataTable_SP(string AStoreProcessName, out DataTable dtbResult, params IDataParameter[] p_Params);

		long GetDataTable_SP(string AStoreProcessName, out DataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params);

		long GetDataTable_SP(string AStoreProcessName, out ExDataTable dtbResult, params IDataParameter[] p_Params);

		long GetDataTable_SP(string AStoreProcessName, out ExDataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params);

		/// <summary>
		/// Uses SCOPE_IDENTITY when no scope is passed; each Identity_Scope alias is equal to one
		/// of its three base values.
		/// </summary>
		long GetIdentity(EDatabaseName p_DataBaseType, string p_strTableName, Identity_Scope p_Identity_Scope = Identity_Scope.SCOPE_IDENTITY);

		IDataParameter[] GetInsertFields(string ATableName, DataRow ARow);

		/// <summary>
		/// When omitted, the parent code is empty, the width is 0 and the type is
		/// DBFieldDataType.String.
		/// </summary>
		string MakeSequence(long p_lngm_entityID, string p_strm_parentCode = "", int p_lngWidth = 0, DBFieldDataType p_DataType = DBFieldDataType.String);

		bool GetSpecifyTableSchemaInfo(string ATableName, out ExDataTable AdtbResult);

		bool GetSpecifyTableSchemaInfo(string ATableName, out ExDataTable AdtbResult, ref IErrorMsg AErrorObj);

		bool CheckTableSchema(ExDataTable ASourceSchema);

		bool CheckTableSchemaBySync(ExDataTable ASourceSchema);

		bool CheckTableSchemaBySync(ExDataTable ASourceSchema, ref IErrorMsg AErrorObj);

		bool GetUserTables(out ExDataTable ATables);

		bool GetUserTables(out ExDataTable ATables, ref IErrorMsg AErrorObj);

		bool GetDbInfo(out ExDataSet ADBSchemaDataSet);

		bool GetDbInfo(out ExDataSet ADBSchemaDataSet, ref IErrorMsg AErrorObj);

		ExDataTable GetDBSchemaTable();

		bool CheckDataBaseAndCreate(string ADataCatalog);

		bool CheckDataBaseAndCreate(string ADataCatalog, ref IErrorMsg AErrorObj);

		/// <summary>
		/// There is no IErrorMsg overload, so a failure shows only through the bool.
		/// </summary>
		bool CompressDB(EDBCompressFlag AOPFlag);

		// 010: the database manager checks databases, tables and their schemas
		bool CheckDataBase(string ADataCatalog);

		bool CheckDataBase(string ADataCatalog, ref IErrorMsg AErrorObj);

		bool CheckTableSchema(ExDataTable ASourceSchema, ref IErrorMsg AErrorObj);

		/// <summary>
		/// Reports only a bool; the overload below adds the error list.
		/// </summary>
		bool Exists(string ATableName);

		bool Exists(string ATableName, ref IErrorMsg AErrorObj);
	}
}
