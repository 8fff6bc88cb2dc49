/*
 * Installs price data from serialized ExDataSet bytes into the local database, building on the
 * subscribe-controller base class. The first ExecCommit hands the whole payload to a lazily
 * created CPriceDataInstallManager, then writes each row's price grade onto the matching
 * T_Model_MaterialColor record. The brand-scoped ExecCommit handles T_Model_MaterialColor and
 * T_Base_Sequence first with delete-then-insert helpers and removes them from the set. For every
 * remaining non-empty table it then deletes the old rows and inserts the new ones. The sequence
 * helpers work only with entity IDs 80 to 85, which the constructor registers in m_PriceSequence.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Services;

using Albelia.PartPlatform;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    public class CPriceInstallService : CBaseSubscribeController, IPriceInstallService
    {

        /// <summary>
        /// Created on first use by GetPriceDataSubscribeManager and reused for the life of this
        /// service instance.
        /// </summary>
        private CPriceDataInstallManager m_PriceDataSubscribeManager;

        /// <summary>
        /// The sequence map must be filled here because SavePriceSequenceTable looks up every
        /// incoming entity ID in it.
        /// </summary>
        public CPriceInstallService()
        {
            CreateSequenceList();
        }

        /// <summary>
        /// Lazily builds the install manager and initializes it with the base class's
        /// m_SysConfigRole and m_DataSvc. Those fields must already be set on the first call,
        /// because later calls return the same instance without initializing it again.
        /// </summary>
        protected CPriceDataInstallManager GetPriceDataSubscribeManager()
        {
            if (m_PriceDataSubscribeManager == null)
            {
                m_PriceDataSubscribeManager = new CPriceDataInstallManager();
                m_PriceDataSubscribeManager.InitService(m_SysConfigRole,m_DataSvc);
            }
            return m_PriceDataSubscribeManager;
        }

        /// <summary>
        /// Maps an incoming m_entityID to the ID that is written to T_Base_Sequence; any key not
        /// present makes the indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<int , int > m_PriceSequence = new Dictionary<int,int>();

        /// <summary>
        /// Registers IDs 80 to 85, each mapped to itself. Add throws on a duplicate key, so this
        /// can run only once per instance, which the constructor guarantees.
        /// </summary>
        private void CreateSequenceList()
        {
            m_PriceSequence.Add(80, 80);
            m_PriceSequence.Add(81, 81);
            m_PriceSequence.Add(82, 82);
            m_PriceSequence.Add(83, 83);
            m_PriceSequence.Add(84, 84);
            m_PriceSequence.Add(85, 85);
        }


        /// <summary>
        /// Replaces a brand's T_Model_MaterialColor rows with the rows of ATable. An empty table
        /// does nothing at all.
        /// </summary>
        private void SaveColorPriceGrade(ExDataTable ATable)
        {
            if (ATable.Rows.Count > 0)
            {
                // The brand is read from the first row only, so every row is assumed to belong to
                // the same brand; old rows of any other brand ID in the table are not deleted.
                string brandsID = ATable.Rows[0]["m_brand_id"].ToString();
                // The delete must report at least one removed row. A brand with no existing rows
                // therefore raises the error below instead of inserting anything.
                if (DeleteColorPriceGrade(brandsID))
                {
                    foreach (DataRow LRow in ATable.Rows)
                    {
                        // GetInsertFields builds the parameters from the row; a null or empty
                        // result skips that row without stopping the loop.
                        IDataParameter[] ParamArray = DataSvc.GetInsertFields("T_Model_MaterialColor", LRow);
                        if ((ParamArray != null) && (ParamArray.Length>0))
                        {
                            // The first insert that reports zero or fewer rows ends the loop. Rows
                            // after it are not written and no error is raised, while the old rows
                            // are already gone.
                            if (DataSvc.Insert("T_Model_MaterialColor", ParamArray) <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException(GetLocalString("删除旧数据失败！"));
                }
            }
        }


        /// <summary>
        /// Same delete-then-insert pattern as the overload above, but it targets T_ColorPriceGrade
        /// and proceeds only when CheckColorPriceGradeSchema succeeds and the table has rows.
        /// </summary>
        private void SaveColorPriceGrade_old(ExDataTable ATable)
        {
            if (CheckColorPriceGradeSchema() && ATable.Rows.Count > 0)
            {
                string brandsID = ATable.Rows[0]["m_brand_id"].ToString();
                if (DeleteColorPriceGrade(brandsID))
                {
                    // Renaming the column makes each incoming m_id get inserted as m_sync_id, not
                    // into m_id, which the schema check declares as the identity primary key.
                    ATable.Columns["m_id"].ColumnName = "m_sync_id";
                    foreach (DataRow LRow in ATable.Rows)
                    {
                        IDataParameter[] ParamArray = DataSvc.GetInsertFields("T_ColorPriceGrade", LRow);
                        if ((ParamArray != null) && (ParamArray.Length>0))
                        {
                            if (DataSvc.Insert("T_ColorPriceGrade", ParamArray) <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException(GetLocalString("删除旧数据失败！"));
                }
            }
        }

        /// <summary>
        /// Builds the filter "m_brand_id = ?" with one parameter. For example, brand "B1" deletes
        /// every T_Model_MaterialColor row whose m_brand_id is "B1".
        /// </summary>
        private bool DeleteColorPriceGrade(string ABrandID)
        {
            bool Rlt = false;
            string WhereClause = String.Format("{0} = ?", "m_brand_id");
            IDataParameter[] ArrayPamram = null;
            DataSvc.CreateDBParameters(1, out ArrayPamram);
            ArrayPamram[0].Value = ABrandID;
            // Succeeds only when the delete count is above zero; a failed or empty delete both
            // return false.
            Rlt = DataSvc.Delete("T_Model_MaterialColor", WhereClause, ArrayPamram) > 0;
            return Rlt;
        }

        /// <summary>
        /// Describes T_ColorPriceGrade in memory, one schema row per column, and asks
        /// DataSvc.CheckTableSchemaBySync to check the database against it. It returns whatever
        /// that call reports.
        /// </summary>
        private bool CheckColorPriceGradeSchema()
        {
            bool Rlt = false;
            //表结构
            ExDataTable LSchemaTable = DataSvc.GetDBSchemaTable();
            //M_ID
            DataRow LRow = LSchemaTable.NewRow();
            // Each schema row gives the owning table, column name, primary-key and identity flags,
            // SQL type, type size, length and XsWidth. m_id is the only column marked as primary
            // key and identity.
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_id";
            LRow[SchemaTableFieldDefine.PrimaryKey] = "true";
            LRow[SchemaTableFieldDefine.IsIdentity] = "true";
            LRow[SchemaTableFieldDefine.Type] = "decimal";
            LRow[SchemaTableFieldDefine.TypeSize] = 9;
            LRow[SchemaTableFieldDefine.Length] = 18;
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LSchemaTable.Rows.Add(LRow);
            //M_BrandsID
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            LRow[SchemaTableFieldDefine.PrimaryKey] = "false";
            LRow[SchemaTableFieldDefine.IsIdentity] = "false";
            LRow[SchemaTableFieldDefine.Type] = "varchar";
            LRow[SchemaTableFieldDefine.TypeSize] = 50;
            LRow[SchemaTableFieldDefine.Length] = 50;
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LSchemaTable.Rows.Add(LRow);
            //m_materialcolor_id
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_materialcolor_id";
            LRow[SchemaTableFieldDefine.PrimaryKey] = "false";
            LRow[SchemaTableFieldDefine.IsIdentity] = "false";
            LRow[SchemaTableFieldDefine.Type] = "varchar";
            LRow[SchemaTableFieldDefine.TypeSize] = 50;
            LRow[SchemaTableFieldDefine.Length] = 50;
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LSchemaTable.Rows.Add(LRow);
            //M_Code
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_code";
            LRow[SchemaTableFieldDefine.PrimaryKey] = "false";
            LRow[SchemaTableFieldDefine.IsIdentity] = "false";
            LRow[SchemaTableFieldDefine.Type] = "varchar";
            LRow[SchemaTableFieldDefine.TypeSize] = 50;
            LRow[SchemaTableFieldDefine.Length] = 50;
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LSchemaTable.Rows.Add(LRow);
            //m_pricegrade
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_pricegrade";
            LRow[SchemaTableFieldDefine.PrimaryKey] = "false";
            LRow[SchemaTableFieldDefine.IsIdentity] = "false";
            LRow[SchemaTableFieldDefine.Type] = "tinyint";
            LRow[SchemaTableFieldDefine.TypeSize] = 1;
            LRow[SchemaTableFieldDefine.Length] = 3;
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LSchemaTable.Rows.Add(LRow);
            //M_REC_STATE
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_rec_state";
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LRow[SchemaTableFieldDefine.PrimaryKey] = "False";
            LRow[SchemaTableFieldDefine.Type] = "tinyint";
            LRow[SchemaTableFieldDefine.TypeSize] = 1;
            LRow[SchemaTableFieldDefine.Length] = 0;
            LRow[SchemaTableFieldDefine.IsIdentity] = "False";
            LSchemaTable.Rows.Add(LRow);

            //M_Sync_ID
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_sync_id";
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LRow[SchemaTableFieldDefine.PrimaryKey] = "False";
            LRow[SchemaTableFieldDefine.Type] = "bigint";
            LRow[SchemaTableFieldDefine.TypeSize] = 4;
            LRow[SchemaTableFieldDefine.Length] = 0;
            LRow[SchemaTableFieldDefine.IsIdentity] = "False";
            LSchemaTable.Rows.Add(LRow);

            //M_Row_Version
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_row_version";
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LRow[SchemaTableFieldDefine.PrimaryKey] = "False";
            LRow[SchemaTableFieldDefine.Type] = "bigint";
            LRow[SchemaTableFieldDefine.TypeSize] = 4;
            LRow[SchemaTableFieldDefine.Length] = 0;
            LRow[SchemaTableFieldDefine.IsIdentity] = "False";
            LSchemaTable.Rows.Add(LRow);
            //time
            LRow = LSchemaTable.NewRow();
            LRow[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
            LRow[SchemaTableFieldDefine.FieldName] = "m_time";
            LRow[SchemaTableFieldDefine.XsWidth] = 0;
            LRow[SchemaTableFieldDefine.PrimaryKey] = "False";
            LRow[SchemaTableFieldDefine.Type] = "timestamp";
            LRow[SchemaTableFieldDefine.TypeSize] = 4;
            LRow[SchemaTableFieldDefine.Length] = 0;
            LRow[SchemaTableFieldDefine.IsIdentity] = "False";
            LSchemaTable.Rows.Add(LRow);

            // The table name and the accepted state are set before the custom properties are
            // attached and the table is handed to the schema check.
            LSchemaTable.TableName = "T_ColorPriceGrade";
            LSchemaTable.AcceptChanges();

            //增加“DataSource”自定义属性
            byte[] Adatasource = BitConverter.GetBytes(6);
            // "DataSource" is stored as the bytes of the integer 6, and "PK" as the bytes of the
            // key column name, because the properties take byte arrays.
            LSchemaTable.AddProperty("DataSource", Adatasource);
            //增加“PK”自定义属性
            String PKString = "m_id";
            LSchemaTable.AddProperty("PK", StringHelper.ToByteArray(PKString));

            Rlt = DataSvc.CheckTableSchemaBySync(LSchemaTable);
            return Rlt;

        }

        /// <summary>
        /// Applies price grades from a serialized set. If the set has no T_ColorPriceGrade table,
        /// nothing happens.
        /// </summary>
        private void SaveColorPriceGrade(byte[] AData)
        {
            ExDataSet LDataSet = ExDataSet.SetData(AData);
            if (LDataSet.Tables.Contains("T_ColorPriceGrade"))
            {
                ExDataTable LTable = (ExDataTable)(LDataSet.Tables["T_ColorPriceGrade"]);
                //保存材质颜色价格等级到数据库: each grade goes onto the brand's material colour row
                foreach (DataRow LRow in LTable.Rows)
                {
                    IDataParameter[] LValues = null;
                    IDataParameter[] LParams = null;
                    // Builds the SET part: one parameter that writes m_pricegrade as a 32-bit
                    // integer converted from the incoming value.
                    DataSvc.CreateDBParameters(1, out LValues);
                    LValues[0].ParameterName = "m_pricegrade";
                    LValues[0].DbType = DbType.Int32;
                    LValues[0].Value = ExConvert.ToInt32(LRow["m_pricegrade"]);
                    // Builds the WHERE part: two positional parameters for brand and material
                    // colour, in the same order as the placeholders in the clause below.
                    DataSvc.CreateDBParameters(2, out LParams);
                    LParams[0].Value = LRow["m_brand_id"].ToString();
                    LParams[1].Value = LRow["m_materialcolor_id"].ToString();
                    // For example, a row with brand "B1", colour "C7" and grade 3 sets
                    // m_pricegrade to 3 on the T_Model_MaterialColor rows matching both IDs. The
                    // result of Update is not checked.
                    DataSvc.Update("T_Model_MaterialColor", String.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_materialcolor_id"), LValues, LParams);
                }
            }
        }

        /// <summary>
        /// Replaces the stored sequences for entity IDs 80 to 85 with the rows of ATable. An empty
        /// table does nothing.
        /// </summary>
        private void SavePriceSequenceTable(ExDataTable ATable)
        {
            if (ATable.Rows.Count > 0)
            {
                // As with the colour rows, at least one old sequence row must be deleted, or the
                // error below is raised and nothing is inserted.
                if (DeletePriceSequence())
                {                    
                    foreach (DataRow LRow in ATable.Rows)
                    {
                        int LEntityID = ExConvert.ToInt32(LRow["m_entityID"]);

                        // For example, entity ID 83 maps to 83 and is written back unchanged. An
                        // ID such as 90 throws here, after the old rows are deleted and the
                        // earlier rows inserted.
                        int LConfirmSequence = m_PriceSequence[LEntityID];
                        LRow["m_entityID"] = LConfirmSequence;

                        IDataParameter[] ParamArray = DataSvc.GetInsertFields("T_Base_Sequence", LRow);
                        if ((ParamArray != null) && (ParamArray.Length > 0))
                        {
                            if (DataSvc.Insert("T_Base_Sequence", ParamArray) <= 0)
                            {
                                // The first failed insert ends the loop without raising an error,
                                // leaving the remaining sequence rows unwritten.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException(GetLocalString("删除Sequence旧数据失败！"));
                }
            }
        }

        /// <summary>
        /// Deletes the T_Base_Sequence rows whose m_entityID is any of 80 to 85, using six OR-ed
        /// positional placeholders.
        /// </summary>
        private bool DeletePriceSequence()
        {
            bool Rlt = false;
            StringBuilder WhereBuilder = new StringBuilder();
            WhereBuilder.Append("(m_entityID = ?) or ");
            WhereBuilder.Append("(m_entityID = ?) or ");
            WhereBuilder.Append("(m_entityID = ?) or ");
            WhereBuilder.Append("(m_entityID = ?) or ");
            WhereBuilder.Append("(m_entityID = ?) or ");
            WhereBuilder.Append("(m_entityID = ?) ");

            IDataParameter[] ArrayPamram = null;
            // The six parameter values must stay in the same order and number as the six
            // placeholders built above.
            DataSvc.CreateDBParameters(6, out ArrayPamram);
            ArrayPamram[0].Value = 80;
            ArrayPamram[1].Value = 81;
            ArrayPamram[2].Value = 82;
            ArrayPamram[3].Value = 83;
            ArrayPamram[4].Value = 84;
            ArrayPamram[5].Value = 85;
            // Returns true only if at least one row was removed.
            Rlt = DataSvc.Delete("T_Base_Sequence", WhereBuilder.ToString(), ArrayPamram) > 0;
            return Rlt;
        }

        /// <summary>
        /// The manager applies the general data first and may fill ARequestTableData. The grade
        /// updates then run against T_Model_MaterialColor, so they assume its rows already exist.
        /// </summary>
        public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte [] ASysData)
        {
            CPriceDataInstallManager LPriceDataManager = GetPriceDataSubscribeManager();
            LPriceDataManager.UpdateLocalData(AData, ref ARequestTableData);

            SaveColorPriceGrade(AData);
        }

        /// <summary>
        /// 同步品牌数据：按表删除该品牌的旧数据后批量添加。
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AData"></param>
        /// <param name="ARequestTableData"></param>
        /// <param name="ASysData"></param>
        public void ExecCommit(string ABrandID, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // A null set or one with no tables leaves the database untouched.
            ExDataSet LDataSet = ExDataSet.SetData(AData);
            if (LDataSet != null && LDataSet.Tables.Count > 0)
            {
                //同步特殊表
                if (LDataSet.Tables.Contains("T_Model_MaterialColor"))
                {
                    ExDataTable ATable = (ExDataTable)(LDataSet.Tables["T_Model_MaterialColor"]);
                    ATable.TableName = "T_Model_MaterialColor";

                    //只有套餐的“T_Model_MaterialColor”中含有这些字段，这些字段表中没有，需要删除（实际上导出的时候就不应该带着这些字段过来）
                    ATable.Columns.Remove("m_color_rgb");
                    // Remove throws ArgumentException if one of these columns is missing, so the
                    // incoming table must contain all five.
                    ATable.Columns.Remove("m_colorfile");
                    ATable.Columns.Remove("m_materialcolor");
                    ATable.Columns.Remove("m_name");
                    ATable.Columns.Remove("m_texturebitmap");

                    // The special tables are taken out of the set after saving, so the general
                    // loop below does not delete and insert them a second time.
                    SaveColorPriceGrade(ATable);
                    LDataSet.Tables.Remove("T_Model_MaterialColor");
                }
                // Sequence rows are remapped and saved by their own helper rather than by the
                // brand-based delete used for general tables.
                if (LDataSet.Tables.Contains("T_Base_Sequence"))
                {
                    ExDataTable LTable = (ExDataTable)(LDataSet.Tables["T_Base_Sequence"]);
                    SavePriceSequenceTable(LTable);
                    LDataSet.Tables.Remove("T_Base_Sequence");
                }
                //同步一般表
                foreach (System.Data.DataTable LItem in LDataSet.Tables)
                {
                    // Empty tables are skipped entirely, so their existing database rows are kept.
                    if (LItem != null && LItem.Rows.Count > 0)
                    {
                        //删除表
                        if (CBrandDataSyncHelper.IsWithoutBrandID(LItem.TableName))
                        {
                            // Tables that CBrandDataSyncHelper flags as having no brand ID are
                            // deleted with no filter. All other tables are deleted only for
                            // ABrandID.
                            DeleteData(LItem.TableName);
                        }
                        else
                        {
                            DeleteData(ABrandID, LItem.TableName);
                        }

                        //批量新增

                        foreach (DataRow LRow in LItem.Rows)
                        {
                            // Unlike the special tables, inserts here are not checked. A row that
                            // fails does not stop the loop, and a null parameter array only skips
                            // that row.
                            IDataParameter[] LParams = DataSvc.GetInsertFields(LItem.TableName, LRow);
                            if (LParams != null)
                            {
                                DataSvc.Insert(LItem.TableName, LParams);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passing an empty brand ID makes the two-argument overload send no where clause and no
        /// parameters.
        /// </summary>
        private void DeleteData(string ATableName)
        {
            DeleteData("", ATableName);
        }

        /// <summary>
        /// With a non-empty brand ID the delete is limited to rows where m_brand_id equals it. With
        /// null or empty, an empty where clause and null parameters go to DataSvc.Delete.
        /// </summary>
        private void DeleteData(string ABrandID, string ATableName)
        {
            string LWhereClause = string.Empty;
            IDataParameter[] LParams = null;
            if (!string.IsNullOrEmpty(ABrandID))
            {
                LWhereClause = String.Format("{0} = ?", "m_brand_id");
                DataSvc.CreateDBParameters(1, out LParams);
                LParams[0].Value = ABrandID;
            }
            DataSvc.Delete(ATableName, LWhereClause, LParams);
        }

        /// <summary>
        /// 获取最后更新时间信息
        /// </summary>
        /// <param name="ARequestTableData"></param>
        /// <param name="ASysData"></param>
        public void GetPublishTableLastTime(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // Passes the brand and the request buffer to the base class's local last-time lookup,
            // which may replace ARequestTableData. ASysData is not touched here.
            base.GetLocalTableLastTime(ABrandID,ref ARequestTableData);
        }

        /// <summary>
        /// The overload without a brand uses the base lookup that takes no brand ID.
        /// </summary>
        public void GetPublishTableLastTime(ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            base.GetLocalTableLastTime(ref ARequestTableData);
        }

    }
}
