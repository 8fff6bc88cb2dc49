/*
 * Prices the T_Part rows of a design through CLocalBrandPriceManager and returns them serialized.
 * PartPartitionV2 takes a whole data set and reports errors as a serialized error object.
 * PartPartitionV3 takes a bare T_Part table and reports through the system data that
 * BeginTransactSystemData and EndTransactSystemData bracket. Both hand the table to PriceParts,
 * which first adds any price columns the table lacks and then prices each row by its own brand.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Services;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 配置拆分服务 (IPartitionServices): prices the parts of a design (T_Part rows, their
    /// properties packed in m_properties) with the brand's price data, each row by 001's
    /// CLocalBrandPriceManager, and hands the rows back with their price columns filled.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartitionDBManager : CBaseDBManager, IPartitionServices, IService
    {
        /// <summary>The price columns a priced T_Part row carries.</summary>
        private static readonly object[,] PriceColumns = {
            { PartFieldDefine.Acreage, typeof(double) }, { PartFieldDefine.Volume, typeof(double) },
            { PartFieldDefine.Weight, typeof(double) }, { PartFieldDefine.Amount, typeof(double) },
            { PartFieldDefine.Price, typeof(double) }, { PartFieldDefine.Money, typeof(double) },
            { PartFieldDefine.CaiPrice, typeof(double) }, { PartFieldDefine.HasOwnPrice, typeof(bool) },
            { PartFieldDefine.ProcessMode, typeof(string) }, { PartFieldDefine.PriceUnit, typeof(string) } };

        public CPartitionDBManager()
            : base()
        {
        }

        /// <summary>Prices every row of the table under the user's account.</summary>
        private void PriceParts(DataTable AParts, ref CErrorMsg AErrorObj)
        {
            // Missing columns are added with the type paired with them in PriceColumns, so the
            // price manager can write every price value into any row. Existing columns keep their
            // type.
            for (int i = 0; i < PriceColumns.GetLength(0); i++)
            {
                if (!AParts.Columns.Contains((string)PriceColumns[i, 0]))
                {
                    AParts.Columns.Add((string)PriceColumns[i, 0], (Type)PriceColumns[i, 1]);
                }
            }
            // Without user info, the account code is empty rather than null.
            string lAccountCode = m_UserInfo == null ? string.Empty : m_UserInfo.AccountCode;
            foreach (DataRow lRow in AParts.Rows)
            {
                // A foreach variable cannot be passed by ref, so the row is passed through a local
                // copy of its reference.
                DataRow lPart = lRow;
                // A new price manager is made for each row from that row's brand, so one table may
                // mix brands.
                CLocalBrandPriceManager lPrices = new CLocalBrandPriceManager(m_SysConfigRole, lRow[PartFieldDefine.BrandID].ToString(), DataSvc);
                lPrices.CalculatePartPrice(lAccountCode, ref lPart, ref AErrorObj);
            }
        }

        /// <summary>A design's data set: its T_Part table priced.</summary>
        public byte[] PartPartitionV2(byte[] AVdata, ref byte[] APassport, out byte[] AErrorObj)
        {
            byte[] lResult = null;
            CErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                ExDataSet lDesign = ExDataSet.SetData(AVdata);
                // With no T_Part table, the data set is not returned at all and the result stays
                // null.
                if (lDesign != null && lDesign.Tables.Contains(PartFieldDefine.TableName))
                {
                    PriceParts(lDesign.Tables[PartFieldDefine.TableName], ref lErrorObj);
                    lResult = lDesign.Vdata;
                }
            }
            catch (Exception e)
            {
                IErrorMsg lError = lErrorObj;
                ErrorTransact(e, ref lError);
            }
            // The error object is serialized whether pricing succeeded or threw.
            AErrorObj = CCommonOperation.SerializeErrorObj(lErrorObj);
            return lResult;
        }

        /// <summary>The parts (a T_Part table) priced.</summary>
        public byte[] PartPartitionV3(byte[] AVdata, ref byte[] ASysData)
        {
            byte[] lResult = null;
            CErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable lParts = ExDataTable.SetData(AVdata);
                if (lParts != null)
                {
                    PriceParts(lParts, ref lErrorObj);
                    lResult = lParts.Vdata;
                }
            }
            catch (Exception e)
            {
                IErrorMsg lError = lErrorObj;
                ErrorTransact(e, ref lError);
            }
            finally
            {
                // This runs in finally, so ASysData carries the error state back even when pricing
                // throws.
                ASysData = EndTransactSystemData(lErrorObj);
            }
            return lResult;
        }
    }
}
