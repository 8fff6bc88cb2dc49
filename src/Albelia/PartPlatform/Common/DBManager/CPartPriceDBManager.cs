/*
 * Stores and reads a brand's price data through DataSvc: price parts, their grade prices and size
 * adjustments, and the price grades of materials. It also reads the part define sorts and defines
 * used to pick parts. The public methods are built on a few private helpers. AddRows inserts each
 * row of a serialized table and writes the new m_rid back into it. SaveRows updates each row found
 * by its key columns. Delete and Query run a filter whose ? placeholders are bound in order from
 * Params. Fields and Columns keep only the columns the target table has, so extra client columns
 * are not written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 部件价格服务 (IPartPriceServices): a brand's price parts (T_Price_ComponentPrice), their
    /// grade prices (T_PricePart_PriceGrade) and size adjustments (T_Price_AdjustSize_Detail), the
    /// price grades of its materials (T_Model_Material) and, to pick parts by, its part define
    /// sorts and defines. Rows come and go as ExDataTable data; new rows get their m_rid back.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartPriceDBManager : CBaseDBManager, IPartPriceServices, IService
    {
        /// <summary>
        /// These are the table names used in the SQL below. RID is the identity column that added
        /// rows get back, and most updates and deletes are keyed on it.
        /// </summary>
        private const string PriceGrade = PartPriceGradeFieldDefine.TableName;
        private const string AdjustSize = PartAdjustSizeFieldDefine.TableName;
        private const string PricePart = PartPriceFieldDefine.TableName;
        private const string Material = MaterialFieldDefine.TableName;
        private const string RID = "m_rid";

        public CPartPriceDBManager()
            : base()
        {
        }

        #region 私有方法
        /// <summary>The columns ATableName has.</summary>
        private DataColumnCollection Columns(string ATableName)
        {
            // The 1 = 0 filter returns no rows, so only the schema is read. Fields calls this once
            // for each row it builds.
            DataTable lTable = null;
            DataSvc.GetDataTable(string.Format("select * from {0} where 1 = 0", ATableName), ref lTable);
            return lTable.Columns;
        }

        /// <summary>The row's values for the columns the table has, the key columns left out.</summary>
        private IDataParameter[] Fields(string ATableName, DataRow ARow, params string[] AKeys)
        {
            // A column is kept only if both the row and the table have it and it is not a key. For
            // example, a row with m_rid, m_grade and a client-only column yields just m_grade when
            // m_rid is the key.
            DataColumnCollection lColumns = Columns(ATableName);
            List<IDataParameter> lFields = new List<IDataParameter>();
            foreach (DataColumn lColumn in ARow.Table.Columns)
            {
                if (lColumns.Contains(lColumn.ColumnName) && Array.IndexOf(AKeys, lColumn.ColumnName) < 0)
                {
                    IDataParameter[] lField = null;
                    // Each parameter is made by DataSvc and named after the column it sets.
                    DataSvc.CreateDBParameters(1, out lField);
                    lField[0].ParameterName = lColumn.ColumnName;
                    lField[0].Value = ARow[lColumn];
                    lFields.Add(lField[0]);
                }
            }
            return lFields.ToArray();
        }

        /// <summary>
        /// Builds unnamed parameters in the order given, so they bind to a filter's ? placeholders
        /// from left to right. The filters below list their values in the same order as their
        /// placeholders.
        /// </summary>
        private IDataParameter[] Params(params object[] AValues)
        {
            IDataParameter[] lParams = null;
            DataSvc.CreateDBParameters(AValues.Length, out lParams);
            for (int i = 0; i < AValues.Length; i++)
            {
                lParams[i].Value = AValues[i];
            }
            return lParams;
        }

        /// <summary>Adds each row; the rows come back with their new m_rid.</summary>
        private bool AddRows(string ATableName, ref byte[] AVdata, ref CErrorMsg AErrorObj)
        {
            bool lResult = true;
            IErrorMsg lErrorObj = AErrorObj;
            try
            {
                ExDataTable lTable = ExDataTable.SetData(AVdata);
                // A table sent without m_rid still gets the column, so the new identities can be
                // written back into it.
                if (!lTable.Columns.Contains(RID))
                {
                    lTable.Columns.Add(RID, typeof(long));
                }
                foreach (DataRow lRow in lTable.Rows)
                {
                    // m_rid is left out of the inserted fields so the database assigns it. One
                    // failed insert clears lResult, but the loop goes on with the remaining rows.
                    lResult &= DataSvc.Insert(ATableName, Fields(ATableName, lRow, RID), ref lErrorObj) > 0;
                    // The identity is read right after this row's insert, before the next row is
                    // inserted.
                    lRow[RID] = DataSvc.GetIdentity(EDatabaseName.MSACCESS, ATableName);
                }
                // AcceptChanges marks the rows unchanged, so the returned data carries the new
                // m_rid values as current values, not as pending edits.
                lTable.AcceptChanges();
                AVdata = lTable.Vdata;
            }
            catch (Exception e)
            {
                lResult = false;
                ErrorTransact(e, ref lErrorObj);
            }
            // Returns false if any insert touched no row or the error object reports a failure.
            return lResult && lErrorObj.IsOK;
        }

        /// <summary>Saves each row over the row of its key columns.</summary>
        private bool SaveRows(string ATableName, byte[] AVdata, ref CErrorMsg AErrorObj, params string[] AKeys)
        {
            bool lResult = true;
            IErrorMsg lErrorObj = AErrorObj;
            try
            {
                // With AKeys m_brand_id and m_material_id, the filter becomes (m_brand_id = ?) and
                // (m_material_id = ?), bound to that row's two values. Key columns are left out of
                // the updated fields, so they never change.
                foreach (DataRow lRow in ExDataTable.SetData(AVdata).Rows)
                {
                    List<object> lKeys = new List<object>();
                    List<string> lFilter = new List<string>();
                    foreach (string lKey in AKeys)
                    {
                        lKeys.Add(lRow[lKey]);
                        lFilter.Add(string.Format("({0} = ?)", lKey));
                    }
                    // A row whose keys match nothing updates zero rows and clears lResult. The
                    // other rows are still saved.
                    lResult &= DataSvc.Update(ATableName, string.Join(" and ", lFilter), Fields(ATableName, lRow, AKeys), Params(lKeys.ToArray()), ref lErrorObj) > 0;
                }
            }
            catch (Exception e)
            {
                lResult = false;
                ErrorTransact(e, ref lErrorObj);
            }
            return lResult && lErrorObj.IsOK;
        }

        private bool Delete(string ATableName, string AFilter, ref CErrorMsg AErrorObj, params object[] AValues)
        {
            IErrorMsg lErrorObj = AErrorObj;
            bool lResult = false;
            try
            {
                // Returns true only if at least one row was removed, so a delete that matches
                // nothing reports false. An exception goes to the error object and also gives
                // false.
                lResult = DataSvc.Delete(ATableName, AFilter, Params(AValues), ref lErrorObj) > 0;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref lErrorObj);
            }
            return lResult;
        }

        private byte[] Query(string ATableName, string AFilter, ref CErrorMsg AErrorObj, params object[] AValues)
        {
            IErrorMsg lErrorObj = AErrorObj;
            byte[] lResult = null;
            try
            {
                ExDataTable lTable = null;
                // The filter may carry an order by clause after its conditions, as the queries
                // below pass it.
                DataSvc.Select(ATableName, "*", AFilter, out lTable, Params(AValues), ref lErrorObj);
                if (lTable != null)
                {
                    // The result is null when the select yields no table or throws; otherwise it
                    // is the serialized rows, named after the source table.
                    lTable.TableName = ATableName;
                    lResult = lTable.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref lErrorObj);
            }
            return lResult;
        }
        #endregion

        #region 价格分等相关服务
        public bool AddPriceGrade(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return AddRows(PriceGrade, ref AVdata, ref AErrorObj);
        }

        public bool UpdatePriceGrade(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // Grade rows are matched by m_rid alone.
            return SaveRows(PriceGrade, AVdata, ref AErrorObj, RID);
        }

        public byte[] QueryPriceGrade(String ABrandID, string APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // Grades come back in ascending m_grade order.
            return Query(PriceGrade, "(m_brand_id = ?) and (m_pricepart_id = ?) order by m_grade", ref AErrorObj, ABrandID, APartID);
        }

        public bool DeletePriceGrade(String ABrandID, String APartID, Byte AGrade, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return Delete(PriceGrade, "(m_brand_id = ?) and (m_pricepart_id = ?) and (m_grade = ?)", ref AErrorObj, ABrandID, APartID, AGrade);
        }

        public bool DeleteAllPriceGrade(String ABrandID, String APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // Removes every grade of the part, and returns false when the part has none.
            return Delete(PriceGrade, "(m_brand_id = ?) and (m_pricepart_id = ?)", ref AErrorObj, ABrandID, APartID);
        }
        #endregion

        #region 尺寸调整相关服务
        public bool AddAdjustSize(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return AddRows(AdjustSize, ref AVdata, ref AErrorObj);
        }

        public bool UpdateAdjustSize(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return SaveRows(AdjustSize, AVdata, ref AErrorObj, RID);
        }

        public byte[] QueryAdjustSize(String ABrandID, string APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // Adjustments come back in m_size_sn order.
            return Query(AdjustSize, "(m_brand_id = ?) and (m_pricepart_id = ?) order by m_size_sn", ref AErrorObj, ABrandID, APartID);
        }

        public bool DeleteAdjustSize(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            bool lResult = true;
            foreach (DataRow lRow in ExDataTable.SetData(AVdata).Rows)
            {
                // Each row is deleted by its m_rid alone. One row that matches nothing makes the
                // whole result false, and an empty table gives true.
                lResult &= Delete(AdjustSize, "(m_rid = ?)", ref AErrorObj, lRow[RID]);
            }
            return lResult;
        }
        #endregion

        #region 部件价格维护相关服务
        public byte[] QueryPricePartList(String ABrandID, string ASortId, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return Query(PricePart, "(m_brand_id = ?) and (m_sort_id = ?)", ref AErrorObj, ABrandID, ASortId);
        }

        public bool AddPricePart(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return AddRows(PricePart, ref AVdata, ref AErrorObj);
        }

        public bool UpdatePricePart(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return SaveRows(PricePart, AVdata, ref AErrorObj, RID);
        }

        /// <summary>Deletes the price parts with their grade prices and size adjustments.</summary>
        public bool DeletePricePart(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            bool lResult = true;
            foreach (DataRow lRow in ExDataTable.SetData(AVdata).Rows)
            {
                DataTable lPart = null;
                // The brand and m_component_id are read before the part row is deleted, since
                // afterwards no row is left to read them from. They then key the grade and size
                // rows as m_pricepart_id.
                DataSvc.Select(PricePart, "m_brand_id, m_component_id", "(m_rid = ?)", out lPart, Params(lRow[RID]));
                lResult &= Delete(PricePart, "(m_rid = ?)", ref AErrorObj, lRow[RID]);
                if (lPart != null && lPart.Rows.Count > 0)
                {
                    // These two deletes do not change the result, so a part with no grades or
                    // adjustments still counts as deleted.
                    DeleteAllPriceGrade(lPart.Rows[0][0].ToString(), lPart.Rows[0][1].ToString(), AUserInfo, ref AErrorObj);
                    Delete(AdjustSize, "(m_brand_id = ?) and (m_pricepart_id = ?)", ref AErrorObj, lPart.Rows[0][0], lPart.Rows[0][1]);
                }
            }
            return lResult;
        }
        #endregion

        #region 部件分类相关服务
        public byte[] QueryPartDefineSort(String ABrandID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // Rows with m_rec_state 1 are left out, and sorts come back in m_minorIndex order.
            return Query(PartDefineSortFieldDefine.TableName, "(m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1)) order by m_minorIndex", ref AErrorObj, ABrandID);
        }

        public byte[] QueryPartDefineBySort(string ABrandID, string ASortID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return Query(PartDefineFieldDefine.TableName, "(m_brand_id = ?) and (m_sort_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))", ref AErrorObj, ABrandID, ASortID);
        }
        #endregion

        #region 材质价格相关服务
        public byte[] QueryModelMaterial(String ABrandID, string AMaterialColorID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // Only live materials of the given colour are returned.
            return Query(Material, "(m_brand_id = ?) and (m_color_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))", ref AErrorObj, ABrandID, AMaterialColorID);
        }

        /// <summary>Saves the price grades of the material rows (by brand and material ID).</summary>
        public bool AddMaterialPrice(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // Rows are matched by brand and material ID rather than by m_rid. Only existing
            // material rows are updated, and nothing is inserted.
            return SaveRows(Material, AVdata, ref AErrorObj, MaterialFieldDefine.BrandID, MaterialFieldDefine.MaterialID);
        }

        public bool DeleteModelMaterial(String ABrandID, string AMaterialId, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            return Delete(Material, "(m_brand_id = ?) and (m_material_id = ?)", ref AErrorObj, ABrandID, AMaterialId);
        }
        #endregion
    }
}
