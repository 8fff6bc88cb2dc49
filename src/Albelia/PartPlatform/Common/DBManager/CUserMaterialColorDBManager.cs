/*
 * Reads and writes the T_User_MaterialColor rows of one account through DataSvc. Each public
 * method builds its SQL parameters, runs one select, insert or update per row, and serialises the
 * error object from GetErrorObj into AErrorData before it returns. GetAccount turns the passport
 * into an account code, and Fields builds the five column values that every insert and save
 * writes. ToTimeStamp turns the stored tick count into the m_time bytes a query returns. Add and
 * Save go row by row over a deserialised table and report true only when every row wrote something
 * and the error object is OK; Delete flags matching rows instead of removing them.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 用户材质颜色服务 (IUserMaterialColorService): the material colours an account keeps for its
    /// own brand, in T_User_MaterialColor. The account is the passport's (T_Passport m_accounts);
    /// with no passport every account's colours are answered. Rows go out with m_time, the row
    /// version as the 8 bytes CCommonOperation.GetRowVersion reads (what IUserBrandService's
    /// SyncMaterialColor takes).
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CUserMaterialColorDBManager : CBaseDBManager, IUserMaterialColorService, IService
    {
        private const string TableName = "T_User_MaterialColor";

        public CUserMaterialColorDBManager()
            : base()
        {
        }

        /// <summary>
        /// Returns m_accounts from the first row of the deserialised passport. It returns an empty
        /// string when the passport is null, deserialises to null, has no rows or lacks that
        /// column. That empty string is what makes QueryUserMaterialColor answer every account's
        /// colours.
        /// </summary>
        private static string GetAccount(byte[] APassport)
        {
            ExDataTable lPassport = APassport == null ? null : ExDataTable.SetData(APassport);
            return lPassport != null && lPassport.Rows.Count > 0 && lPassport.Columns.Contains("m_accounts")
                ? lPassport.Rows[0]["m_accounts"].ToString() : string.Empty;
        }

        /// <summary>
        /// Turns a row version into 8 bytes, most significant first. BitConverter gives the
        /// machine's byte order, so on a little-endian machine the bytes are reversed: 258 (0x0102)
        /// becomes 00 00 00 00 00 00 01 02.
        /// </summary>
        private static byte[] ToTimeStamp(long ARowVersion)
        {
            byte[] lResult = BitConverter.GetBytes(ARowVersion);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(lResult);
            }
            return lResult;
        }

        /// <summary>
        /// Builds the insert and update parameters in a fixed order, which the writes to index 0
        /// and index 4 below depend on. A column missing from ARow's table is written as an empty
        /// string.
        /// </summary>
        private IDataParameter[] Fields(DataRow ARow, string AAccount)
        {
            IDataParameter[] lFields = null;
            DataSvc.CreateDBParameters(5, out lFields);
            string[] lNames = { "m_account_code", "m_brand_id", "m_color_id", "m_color_code", "m_row_version" };
            for (int i = 0; i < lNames.Length; i++)
            {
                lFields[i].ParameterName = lNames[i];
                lFields[i].Value = ARow.Table.Columns.Contains(lNames[i]) ? ARow[lNames[i]] : string.Empty;
            }
            // A row's own non-empty m_account_code is kept. Only a missing or empty one takes the
            // passport's account, which can itself be empty.
            if (ARow.Table.Columns.Contains("m_account_code") == false || string.IsNullOrEmpty(ARow["m_account_code"].ToString()))
            {
                lFields[0].Value = AAccount;
            }
            // Whatever the row carried, the row version is replaced by the current local tick
            // count, so each insert or save gives the row a new version.
            lFields[4].Value = DateTime.Now.Ticks;
            return lFields;
        }

        public byte[] QueryUserMaterialColor(ref byte[] APassport, out byte[] AErrorData)
        {
            byte[] lResult = null;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                string lAccount = GetAccount(APassport);
                IDataParameter[] lParams = null;
                DataSvc.CreateDBParameters(1, out lParams);
                lParams[0].Value = lAccount;
                ExDataTable lTable = null;
                // Skips rows whose m_rec_state is 1 but keeps rows where it is null, and matches
                // the account only when one was found: with an empty account, ? = '' holds for
                // every row. The two placeholders are bound in order, so the account goes in
                // twice, the second time as a separate parameter from Clone.
                DataSvc.Select(TableName, "*", "((m_rec_state is null) or (m_rec_state <> 1)) and ((? = '') or (m_account_code = ?))", out lTable,
                    new IDataParameter[] { lParams[0], Clone(lParams[0]) }, ref lErrorObj);
                // A null table leaves the result null, though AErrorData still carries the error
                // object.
                if (lTable != null)
                {
                    lTable.TableName = TableName;
                    // m_time is added after the select and filled for each row from m_row_version.
                    // AcceptChanges then commits those values so the rows go out unchanged rather
                    // than modified.
                    lTable.Columns.Add("m_time", typeof(byte[]));
                    foreach (DataRow lRow in lTable.Rows)
                    {
                        lRow["m_time"] = ToTimeStamp(ExConvert.ToInt64(lRow["m_row_version"]));
                    }
                    lTable.AcceptChanges();
                    lResult = lTable.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref lErrorObj);
            }
            AErrorData = CCommonOperation.SerializeErrorObj(lErrorObj);
            return lResult;
        }

        /// <summary>
        /// Makes a new DataSvc parameter and copies only AParam's value across; its name is not
        /// set.
        /// </summary>
        private IDataParameter Clone(IDataParameter AParam)
        {
            IDataParameter[] lParams = null;
            DataSvc.CreateDBParameters(1, out lParams);
            lParams[0].Value = AParam.Value;
            return lParams[0];
        }

        /// <summary>Adds the colours of AColorData (a T_User_MaterialColor table) under the account.</summary>
        public bool Add(ref byte[] APassport, byte[] AColorData, out byte[] AErrorData)
        {
            bool lResult = true;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                string lAccount = GetAccount(APassport);
                foreach (DataRow lRow in ExDataTable.SetData(AColorData).Rows)
                {
                    // &= does not short-circuit, so a row whose insert affects nothing turns the
                    // result false while the rows after it are still inserted. An exception stops
                    // the loop at that row.
                    lResult &= DataSvc.Insert(TableName, Fields(lRow, lAccount), ref lErrorObj) > 0;
                }
            }
            catch (Exception e)
            {
                lResult = false;
                ErrorTransact(e, ref lErrorObj);
            }
            AErrorData = CCommonOperation.SerializeErrorObj(lErrorObj);
            // An empty table inserts nothing and returns true as long as the error object is OK.
            return lResult && lErrorObj.IsOK;
        }

        /// <summary>Marks the brand's colour deleted (m_rec_state 1), as the publish tables keep deletes.</summary>
        public bool Delete(ref byte[] APassport, string ABrandID, string AColorID, out byte[] AErrorData)
        {
            bool lResult = false;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                IDataParameter[] lFields = null;
                DataSvc.CreateDBParameters(2, out lFields);
                lFields[0].ParameterName = "m_rec_state";
                lFields[0].Value = CBaseEntity.RecStatusDelete;
                lFields[1].ParameterName = "m_row_version";
                lFields[1].Value = DateTime.Now.Ticks;
                IDataParameter[] lParams = null;
                DataSvc.CreateDBParameters(2, out lParams);
                lParams[0].Value = ABrandID;
                lParams[1].Value = AColorID;
                // Matches on brand and colour ID alone, and flags every matching row with
                // RecStatusDelete and a fresh row version. The result is true when at least one
                // row changed; unlike Add and Save, it does not check IsOK.
                lResult = DataSvc.Update(TableName, "(m_brand_id = ?) and (m_color_id = ?)", lFields, lParams, ref lErrorObj) > 0;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref lErrorObj);
            }
            AErrorData = CCommonOperation.SerializeErrorObj(lErrorObj);
            return lResult;
        }

        /// <summary>Saves the colours of AColorData over the rows of their brand and colour.</summary>
        public bool Save(ref byte[] APassport, byte[] AColorData, out byte[] AErrorData)
        {
            bool lResult = true;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                string lAccount = GetAccount(APassport);
                foreach (DataRow lRow in ExDataTable.SetData(AColorData).Rows)
                {
                    IDataParameter[] lParams = null;
                    DataSvc.CreateDBParameters(2, out lParams);
                    // A table without m_brand_id or m_color_id throws here, which the catch turns
                    // into false.
                    lParams[0].Value = lRow["m_brand_id"];
                    lParams[1].Value = lRow["m_color_id"];
                    // A row with no matching brand and colour affects nothing and turns the result
                    // false, because Save never inserts.
                    lResult &= DataSvc.Update(TableName, "(m_brand_id = ?) and (m_color_id = ?)", Fields(lRow, lAccount), lParams, ref lErrorObj) > 0;
                }
            }
            catch (Exception e)
            {
                lResult = false;
                ErrorTransact(e, ref lErrorObj);
            }
            AErrorData = CCommonOperation.SerializeErrorObj(lErrorObj);
            return lResult && lErrorObj.IsOK;
        }
    }
}
