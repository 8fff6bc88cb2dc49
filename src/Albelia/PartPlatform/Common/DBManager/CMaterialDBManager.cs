/*
 * Stores and reads a brand's materials in the material table, where each row is keyed by brand and
 * material ID and tied to a colour. Reads go through Query, which always puts the brand condition
 * and its parameter first, and QueryOne, which keeps the first hit. Writes build their nine column
 * values in EntityFields. Add, Remove and Save count a positive affected result as success and
 * pass exceptions to ErrorTransact. UpdateCleintMaterialByDataTable merges a client table row by
 * row, trying Save first and falling back to Add.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 材料服务 (IMaterialService): the materials of a brand's material colours, kept in
    /// T_Model_Material (m_material_id the material's ID, m_color_id its colour).
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CMaterialDBManager : CBaseDBManager, IMaterialService, IService
    {
        /// <summary>
        /// Every query, insert, update and delete below targets this one table.
        /// </summary>
        private const string TableName = MaterialFieldDefine.TableName;

        public CMaterialDBManager()
            : base()
        {
        }

        #region 私有方法
        /// <summary>
        /// The text fields use ToString, so a DBNull cell becomes an empty string rather than null.
        /// </summary>
        private static CMaterialEntity RowToEntity(DataRow ARow)
        {
            CMaterialEntity lEntity = new CMaterialEntity();
            lEntity.ID = ARow[MaterialFieldDefine.MaterialID].ToString();
            lEntity.ColorID = ARow[MaterialFieldDefine.ColorID].ToString();
            lEntity.Code = ARow[MaterialFieldDefine.Code].ToString();
            lEntity.Name = ARow[MaterialFieldDefine.Name].ToString();
            lEntity.Weight = ExConvert.ToDouble(ARow[MaterialFieldDefine.Singleweight]);
            lEntity.PriceLevel = ExConvert.ToInt32(ARow[MaterialFieldDefine.PriceGrade]);
            // Thickness and price are read only when the row's table has those columns, so
            // narrower tables map with 0; the other six columns must be present or the row indexer
            // throws.
            lEntity.Thick = ARow.Table.Columns.Contains("m_thick") ? ExConvert.ToDouble(ARow["m_thick"]) : 0;
            lEntity.Price = ARow.Table.Columns.Contains("m_price") ? ExConvert.ToDouble(ARow["m_price"]) : 0;
            return lEntity;
        }

        /// <summary>The material's fields, the brand's and its colour's.</summary>
        private IDataParameter[] EntityFields(string AColorID, CMaterialEntity AMaterial)
        {
            IDataParameter[] lFields = null;
            // Asks for exactly nine parameters, one per row of lValues.
            DataSvc.CreateDBParameters(9, out lFields);
            // Brand comes from the manager's m_BrandID and colour from AColorID, not from the
            // entity's own ColorID.
            object[,] lValues = {
                { MaterialFieldDefine.BrandID, m_BrandID }, { MaterialFieldDefine.ColorID, AColorID },
                { MaterialFieldDefine.MaterialID, AMaterial.ID }, { MaterialFieldDefine.Code, AMaterial.Code },
                { MaterialFieldDefine.Name, AMaterial.Name }, { MaterialFieldDefine.Singleweight, AMaterial.Weight },
                { MaterialFieldDefine.PriceGrade, AMaterial.PriceLevel }, { "m_thick", AMaterial.Thick }, { "m_price", AMaterial.Price } };
            // Parameter i takes row i's name and value, so the nine requested and the nine rows
            // must stay equal.
            for (int i = 0; i < lFields.Length; i++)
            {
                lFields[i].ParameterName = (string)lValues[i, 0];
                // A null value, such as a material with no Code, is sent as an empty string.
                lFields[i].Value = lValues[i, 1] ?? string.Empty;
            }
            return lFields;
        }

        /// <summary>The brand's materials that match AFilter (its parameters after the brand's).</summary>
        private CMaterialEntity[] Query(string AFilter, ref IErrorMsg AErrorObj, params object[] AValues)
        {
            List<CMaterialEntity> lResult = new List<CMaterialEntity>();
            IDataParameter[] lParams = null;
            // One parameter more than AValues, because slot 0 always holds the brand ID; the
            // parameters get no names, so they fill the ? marks by position.
            DataSvc.CreateDBParameters(AValues.Length + 1, out lParams);
            lParams[0].Value = m_BrandID;
            for (int i = 0; i < AValues.Length; i++)
            {
                // AValues must be listed in the order their ? marks appear in AFilter.
                lParams[i + 1].Value = AValues[i];
            }
            DataTable lTable = null;
            // The filter reads "(brand = ?) and " followed by AFilter; errors go into AErrorObj,
            // and exceptions are not caught here.
            DataSvc.Select(TableName, "*", string.Format("({0} = ?) and {1}", MaterialFieldDefine.BrandID, AFilter), out lTable, lParams, ref AErrorObj);
            // No table gives an empty array, never null.
            if (lTable != null)
            {
                foreach (DataRow lRow in lTable.Rows)
                {
                    lResult.Add(RowToEntity(lRow));
                }
            }
            return lResult.ToArray();
        }

        private CMaterialEntity QueryOne(string AFilter, ref IErrorMsg AErrorObj, params object[] AValues)
        {
            CMaterialEntity[] lList = Query(AFilter, ref AErrorObj, AValues);
            // When several rows match, the first row returned wins; no match gives null.
            return lList.Length > 0 ? lList[0] : null;
        }
        #endregion

        #region IMaterialService
        /// <summary>
        /// Adds the material under the colour; a material without an ID gets a new one.
        /// </summary>
        public bool Add(string AColorID, CMaterialEntity AMaterial, ref IErrorMsg AErrorObj)
        {
            bool lResult = false;
            try
            {
                // A null or empty ID is replaced by a new GUID string written into the caller's
                // entity, so the caller sees the stored ID.
                if (string.IsNullOrEmpty(AMaterial.ID))
                {
                    AMaterial.ID = Guid.NewGuid().ToString();
                }
                // The entity's colour is overwritten with the colour it is added under.
                AMaterial.ColorID = AColorID;
                lResult = DataSvc.Insert(TableName, EntityFields(AColorID, AMaterial), ref AErrorObj) > 0;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }
            return lResult;
        }

        public bool Remove(CMaterialEntity AMaterial, ref IErrorMsg AErrorObj)
        {
            bool lResult = false;
            try
            {
                IDataParameter[] lParams = null;
                DataSvc.CreateDBParameters(2, out lParams);
                lParams[0].Value = m_BrandID;
                lParams[1].Value = AMaterial.ID;
                // The row is chosen by brand and material ID only; a zero count, such as for an ID
                // of another brand, gives false.
                lResult = DataSvc.Delete(TableName, string.Format("({0} = ?) and ({1} = ?)", MaterialFieldDefine.BrandID, MaterialFieldDefine.MaterialID), lParams, ref AErrorObj) > 0;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }
            return lResult;
        }

        public bool Save(CMaterialEntity AMaterial, ref IErrorMsg AErrorObj)
        {
            bool lResult = false;
            try
            {
                IDataParameter[] lParams = null;
                DataSvc.CreateDBParameters(2, out lParams);
                lParams[0].Value = m_BrandID;
                lParams[1].Value = AMaterial.ID;
                // The update writes the entity's own ColorID, so Save can move a material to
                // another colour. When no row matches it returns false, which the merge below
                // reads as a row still to be added.
                lResult = DataSvc.Update(TableName, string.Format("({0} = ?) and ({1} = ?)", MaterialFieldDefine.BrandID, MaterialFieldDefine.MaterialID),
                    EntityFields(AMaterial.ColorID, AMaterial), lParams, ref AErrorObj) > 0;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }
            return lResult;
        }

        public CMaterialEntity GetMaterial(CMaterialColorEntity AColor, string AID, ref IErrorMsg AErrorObj)
        {
            // The parameters become brand, AColor.ID, AID, filling "(brand = ?) and (color = ?)
            // and (material = ?)" in that order.
            return QueryOne(string.Format("({0} = ?) and ({1} = ?)", MaterialFieldDefine.ColorID, MaterialFieldDefine.MaterialID), ref AErrorObj, AColor.ID, AID);
        }

        public CMaterialEntity[] GetMaterialList(CMaterialColorEntity AColor, ref IErrorMsg AErrorObj)
        {
            return Query(string.Format("({0} = ?)", MaterialFieldDefine.ColorID), ref AErrorObj, AColor.ID);
        }

        public CMaterialEntity GetMaterialByID(string AID, ref CErrorMsg AErrorObj)
        {
            // A ref argument must match the parameter type exactly, so the caller's CErrorMsg is
            // held in an IErrorMsg local that starts as the same object.
            IErrorMsg lErrorObj = AErrorObj;
            return QueryOne(string.Format("({0} = ?)", MaterialFieldDefine.MaterialID), ref lErrorObj, AID);
        }

        public CMaterialEntity GetMaterialByCode(string AMaterialCode, ref CErrorMsg AErrorObj)
        {
            IErrorMsg lErrorObj = AErrorObj;
            // If several of the brand's materials share the code, the first row returned is the
            // result.
            return QueryOne(string.Format("({0} = ?)", MaterialFieldDefine.Code), ref lErrorObj, AMaterialCode);
        }

        /// <summary>
        /// Takes a client's material rows: each is saved over the row of its ID, or added.
        /// </summary>
        public bool UpdateCleintMaterialByDataTable(ExDataTable AMateiralDataTable)
        {
            bool lResult = true;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            // Every row is processed even after one fails; a row missing a mapped column throws
            // out of the loop, since no try surrounds it.
            foreach (DataRow lRow in AMateiralDataTable.Rows)
            {
                CMaterialEntity lEntity = RowToEntity(lRow);
                // Add runs only when Save returns false. Example: row A already stored saves, so
                // Add is skipped. Row B has an empty ID, so Save matches no row, and Add then
                // gives B a GUID and inserts it. The result stays true.
                lResult &= Save(lEntity, ref lErrorObj) || Add(lEntity.ColorID, lEntity, ref lErrorObj);
            }
            // The result also needs the error object to report OK, so a row that recovered through
            // Add still fails the call if its failed Save left an error behind.
            return lResult && lErrorObj.IsOK;
        }
        #endregion
    }
}
