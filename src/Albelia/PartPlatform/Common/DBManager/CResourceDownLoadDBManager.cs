using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 资源下载服务 (IResourceDownLoadServices): packs what a client needs to use one part define
    /// (its define row, structure, shapes with their parameters and rules) or one material colour
    /// (its row, materials and sort) into one data set. A client whose copy is as new as the
    /// server's (ATimestamp not below the row's m_time) gets no package. The answer is the
    /// CheckBrandPackageInfoResult the check came to.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CResourceDownLoadDBManager : CBaseDBManager, IResourceDownLoadServices, IService
    {
        private const string Live = "((m_rec_state is null) or (m_rec_state <> 1))";

        public CResourceDownLoadDBManager()
            : base()
        {
        }

        /// <summary>The live rows of ATableName whose AKeyField is AKey, within the brand, added to APackage.</summary>
        private ExDataTable Pack(ExDataSet APackage, string ATableName, string AKeyField, object AKey, string ABrandID)
        {
            IDataParameter[] lParams = null;
            DataSvc.CreateDBParameters(2, out lParams);
            lParams[0].Value = AKey;
            lParams[1].Value = ABrandID;
            ExDataTable lTable = null;
            DataSvc.Select(ATableName, "*", string.Format("({0} = ?) and (m_brand_id = ?) and {1}", AKeyField, Live), out lTable, lParams, ref m_ErrorObj);
            if (lTable != null)
            {
                lTable.TableName = ATableName;
                if (APackage.Tables.Contains(ATableName))
                {
                    APackage.Tables[ATableName].Merge(lTable);
                }
                else
                {
                    APackage.Tables.Add(lTable);
                }
            }
            return lTable;
        }

        /// <summary>Whether the client's copy (its timestamp) is older than the row's.</summary>
        private CheckBrandPackageInfoResult Check(ExDataTable ARow, long ATimestamp)
        {
            if (ARow == null || ARow.Rows.Count == 0)
                return CheckBrandPackageInfoResult.NotFound;
            // m_time: a row version, or a timestamp's bytes (as 002's packers read it)
            object lTime = ARow.Rows[0]["m_time"];
            long lVersion = lTime is byte[] ? CCommonOperation.GetRowVersion((byte[])lTime) : ExConvert.ToInt64(lTime);
            return lVersion <= ATimestamp ? CheckBrandPackageInfoResult.ClientIsNewest : CheckBrandPackageInfoResult.Old;
        }

        public string PackByPartDefineInfoV1(ref byte[] APassport, String APartDefineID, string ABrandID, long ATimestamp, out byte[] APackData)
        {
            APackData = null;
            CheckBrandPackageInfoResult lResult = CheckBrandPackageInfoResult.QueryError;
            try
            {
                ExDataSet lPackage = new ExDataSet();
                lResult = Check(Pack(lPackage, "T_Model_PartDefine", "m_partdefine_id", APartDefineID, ABrandID), ATimestamp);
                if (lResult == CheckBrandPackageInfoResult.Old)
                {
                    Pack(lPackage, "T_Model_PartStruct", "m_parentdefine_id", APartDefineID, ABrandID);
                    ExDataTable lShapes = Pack(lPackage, "T_PartDefine_ShapeDefine", "m_partdefine_id", APartDefineID, ABrandID);
                    foreach (DataRow lShape in lShapes.Rows)
                    {
                        Pack(lPackage, "T_PartDefine_ShapeDefine_ParamDefine", "m_shape_id", lShape["m_shape_id"], ABrandID);
                    }
                    ExDataTable lRules = Pack(lPackage, "T_Expert_Rule", "m_partDefine_id", APartDefineID, ABrandID);
                    foreach (DataRow lRule in lRules.Rows)
                    {
                        Pack(lPackage, "T_Expert_RuleFact", "m_rule_id", lRule["m_id"], ABrandID);
                    }
                    APackData = lPackage.Vdata;
                }
            }
            catch (Exception e)
            {
                lResult = CheckBrandPackageInfoResult.QueryError;
                ErrorTransact(e, ref m_ErrorObj);
            }
            return lResult.ToString();
        }

        public string PackByMaterialColorInfoV1(ref byte[] APassport, String AMaterialColorCode, string ABrandID, long ATimestamp, out byte[] APackData)
        {
            APackData = null;
            CheckBrandPackageInfoResult lResult = CheckBrandPackageInfoResult.QueryError;
            try
            {
                ExDataSet lPackage = new ExDataSet();
                ExDataTable lColor = Pack(lPackage, "T_Model_MaterialColor", "m_code", AMaterialColorCode, ABrandID);
                lResult = Check(lColor, ATimestamp);
                if (lResult == CheckBrandPackageInfoResult.Old)
                {
                    Pack(lPackage, "T_Model_Material", "m_color_id", lColor.Rows[0]["m_materialcolor_id"], ABrandID);
                    Pack(lPackage, "T_Model_MaterialColorSort", "m_sort_id", lColor.Rows[0]["m_sort_id"], ABrandID);
                    APackData = lPackage.Vdata;
                }
            }
            catch (Exception e)
            {
                lResult = CheckBrandPackageInfoResult.QueryError;
                ErrorTransact(e, ref m_ErrorObj);
            }
            return lResult.ToString();
        }
    }
}
