/*
 * Carries the pricing inputs for one part: scalar values plus two price tables, one keyed by size
 * and colour and one by colour. Assigning either table normalises it. A null or column-less value
 * is replaced by an empty table with the expected schema; otherwise the size table is cleaned and
 * rebuilt with one row per distinct size and colour, and the colour table loses its unusable rows
 * in place. Init restores the scalar fields and leaves both tables null, but keeps the three
 * Calculate strings.
 */
namespace Albelia.PartPlatform.Services
{
    using System.Data;
    using System.Collections.Generic;
    using System;
    using quaveTia.Common;
    using quaveTia.Common.Data;

    /// <summary>
    /// 价格映射类
    /// </summary>
    [Serializable]
    public class CPriceParamsEntity
    {
        #region private Fileds

        private double m_Weight;
        private byte m_PriceGrade;
        private long m_CalculateModeID;
        private long m_AdjustSizeModeID;
        private bool m_IsAdjustSize;
        private double m_Price;
        private int m_PriceCarry;
        private double m_MinCount = 0;
        private double m_SingleAmount;
        private double m_SingleWeight;
        private double m_SingleBulk;
        private string m_ProcessMode = string.Empty; 
        private string m_CalculateUnit = string.Empty;
        private string m_UnitExpressions = string.Empty;
        private string m_BrandID = string.Empty;
        private string m_PartdefineID = string.Empty;
        private string m_Code = string.Empty;
        private bool m_HasOwnPrice = false;
        private string m_Calculate1 = string.Empty;
        private string m_Calculate2 = string.Empty;
        private string m_Calculate3 = string.Empty;
        private double m_Acreage;

        /// <summary>
        /// Null until assigned or after Init; once assigned through the setter, it is never null.
        /// </summary>
        private ExDataTable m_SizePriceList;
        private ExDataTable m_ColorPriceList;

        #endregion

        #region public properites

        /// <summary>
        /// 品牌ID
        /// </summary>
        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }

        /// <summary>
        /// 构件定义ID
        /// </summary>
        public string PartdefineID
        {
            get { return m_PartdefineID; }
            set { m_PartdefineID = value; }
        }

        /// <summary>
        /// 构件编码
        /// </summary>
        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }

        internal double Weight
        {
            get { return m_Weight; }
            set { m_Weight = value; }
        }

        internal byte PriceGrade
        {
            get { return m_PriceGrade; }
            set { m_PriceGrade = value; }
        }

        internal long CalculateModeID
        {
            get { return m_CalculateModeID; }
            set { m_CalculateModeID = value; }
        }

        /// <summary>
        /// 工艺ID
        /// </summary>
        public long AdjustSizeModeID
        {
            get { return m_AdjustSizeModeID; }
            set { m_AdjustSizeModeID = value; }
        }

        /// <summary>
        /// 加工方式
        /// </summary>
        public string ProcessMode
        {
            get { return m_ProcessMode; }
            set { m_ProcessMode = value; }
        }

        internal string CalculateUnit
        {
            get { return m_CalculateUnit; }
            set { m_CalculateUnit = value; }
        }

        internal bool IsAdjustSize
        {
            get { return m_IsAdjustSize; }
            set { m_IsAdjustSize = value; }
        }

        internal string UnitExpressions
        {
            get { return m_UnitExpressions; }
            set { m_UnitExpressions = value; }
        }

        internal double Price
        {
            get { return m_Price; }
            set { m_Price = value; }
        }

        internal double MinCount
        {
            get { return m_MinCount; }
            set { m_MinCount = value; }
        }

        internal int Pricecarry
        {
            get { return m_PriceCarry; }
            set { m_PriceCarry = value; }
        }

        internal double SingleAmount
        {
            get { return m_SingleAmount; }
            set { m_SingleAmount = value; }
        }

        internal double Acreage
        {
            get { return m_Acreage; }
            set { m_Acreage = value; }
        }

        internal double SingleWeight
        {
            get { return m_SingleWeight; }
            set { m_SingleWeight = value; }
        }

        internal double SingleBulk
        {
            get { return m_SingleBulk; }
            set { m_SingleBulk = value; }
        }

        public string Calculate1
        {
            get { return m_Calculate1; }
            set { m_Calculate1 = value; }
        }

        public string Calculate2
        {
            get { return m_Calculate2; }
            set { m_Calculate2 = value; }
        }

        public string Calculate3
        {
            get { return m_Calculate3; }
            set { m_Calculate3 = value; }
        }

        /// <summary>
        /// 是否有自己的价格.
        /// </summary>
        public bool HasOwnPrice
        {
            get { return this.m_HasOwnPrice; }
            set { this.m_HasOwnPrice = value; }
        }

        /// <summary>
        /// 价格列表
        /// </summary>
        public ExDataTable SizePriceList
        {
            get { return m_SizePriceList; }
            set
            {
                // Null and column-less tables both become an empty table with the size schema, so
                // after any assignment the getter returns a usable table.
                if (value == null)
                {
                    m_SizePriceList = CreateSizePrcieList();
                    return;
                }

                m_SizePriceList = value;

                if (m_SizePriceList == null || m_SizePriceList.Columns.Count == 0)
                {
                    m_SizePriceList = CreateSizePrcieList();
                    return;
                }

                // The field is passed by ref and replaced with the cleaned table. A table with
                // columns but no rows is kept exactly as given, because TransactSizePrice acts
                // only when there are rows.
                TransactSizePrice(ref m_SizePriceList);
            }
        }

        /// <summary>
        /// 颜色价格列表
        /// </summary>
        public ExDataTable ColorPriceList
        {
            get { return m_ColorPriceList; }
            set
            {
                if (value == null)
                {
                    m_ColorPriceList = CreateColorPrcieList();
                    return;
                }

                m_ColorPriceList = value;

                if (m_ColorPriceList == null || m_ColorPriceList.Columns.Count == 0)
                {
                    m_ColorPriceList = CreateColorPrcieList();
                    return;
                }

                // Unlike the size table, the colour table stays the same object, with bad rows
                // deleted and changes accepted.
                TransactColorPrice(ref m_ColorPriceList);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Dropping rows whose three sizes are all zero and writing 0 or an empty string into
        /// zero-valued cells and null colours, it builds a new table keeping only the first row of
        /// each colour and size combination. For example, rows (600, 400, 18, "W", 10) and (600,
        /// 400, 18, "W", 12) leave one row, whichever the sorted view lists first.
        /// </summary>
        private void TransactSizePrice(ref ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                int i;
                List<DataRow> idRows = new List<DataRow>();

                foreach (DataRow dr in ATable.Rows)
                {
                    if (ExConvert.ToDouble(dr["m_d1"]) == 0 &&
                        ExConvert.ToDouble(dr["m_d2"]) == 0 &&
                        ExConvert.ToDouble(dr["m_d3"]) == 0)
                    {
                        // Rows are only collected here and are deleted after the loop, because
                        // deleting during the foreach would change the Rows collection being
                        // enumerated.
                        idRows.Add(dr);
                    }
                    else if (ExConvert.ToDouble(dr["m_d1"]) == 0)
                    {
                        dr["m_d1"] = 0;
                    }
                    else if (ExConvert.ToDouble(dr["m_d2"]) == 0)
                    {
                        dr["m_d2"] = 0;
                    }
                    else if (ExConvert.ToDouble(dr["m_d3"]) == 0)
                    {
                        dr["m_d3"] = 0;
                    }
                    else if (ExConvert.ToDouble(dr["m_price"]) == 0)
                    {
                        dr["m_price"] = 0;
                    }
                    else if (Convert.IsDBNull(dr["m_color_code"]))
                    {
                        dr["m_color_code"] = string.Empty;
                    }
                }

                DataRow curRow;
                for (i = 0; i < idRows.Count; i++)
                {
                    // Delete removes rows that are still Added and marks the others Deleted, which
                    // keeps them in Rows. The next loop skips those rows, since reading a deleted
                    // row's values throws.
                    idRows[i].Delete();
                }

                foreach (DataRow dr in ATable.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (ExConvert.ToDouble(dr["m_d1"]) == 0)
                    {
                        dr["m_d1"] = 0;
                    }
                    if (ExConvert.ToDouble(dr["m_d2"]) == 0)
                    {
                        dr["m_d2"] = 0;
                    }
                    if (ExConvert.ToDouble(dr["m_d3"]) == 0)
                    {
                        dr["m_d3"] = 0;
                    }
                    if (Convert.IsDBNull(dr["m_color_code"]))
                    {
                        dr["m_color_code"] = string.Empty;
                    }
                    if (ExConvert.ToDouble(dr["m_price"]) == 0)
                    {
                        dr["m_price"] = 0;
                    }
                }
                
                // The kept rows are collected in a fresh table with the size schema; m_rid and
                // m_sn are not copied and stay null.
                ExDataTable lvTemp = CreateSizePrcieList();

                double lvD1, lvD2, lvD3;
                string lvMaterialCode = string.Empty;

                // The default view hides deleted rows and orders the rest by the four key columns,
                // so rows are visited in ascending size and colour order.
                ATable.DefaultView.Sort = string.Format("{0},{1},{2},{3} asc", "m_d1", "m_d2", "m_d3", "m_color_code");

                string lvExpression;
                DataRow[] lvFindDataRows;
                DataRow lvNewRow;

                foreach (DataRowView dv in ATable.DefaultView)
                {
                    curRow = dv.Row;

                    lvD1 = ExConvert.ToDouble(curRow["m_d1"]);

                    lvD2 = ExConvert.ToDouble(curRow["m_d2"]);

                    lvD3 = ExConvert.ToDouble(curRow["m_d3"]);

                    ExConvert.ToDouble(curRow["m_price"]);

                    curRow["m_code"].ToString();

                    lvMaterialCode = curRow["m_color_code"].ToString();

                    // Single quotes in the colour code are doubled so that the value stays a valid
                    // string literal in the Select filter.
                    lvExpression = string.Format("({0} = '{1}') and ({2} = {3}) and ({4} = {5}) and ({6} = {7})",
                        "m_color_code", lvMaterialCode.Replace("'", "''"),
                        "m_d1", lvD1.ToString(),
                        "m_d2", lvD2.ToString(),
                        "m_d3", lvD3.ToString()
                        );

                    lvFindDataRows = lvTemp.Select(lvExpression);

                    // A row is copied only when no row with the same colour and sizes is in the
                    // new table yet, so the first one visited wins, together with its code and
                    // price.
                    if (lvFindDataRows.Length == 0)
                    {
                        lvNewRow = lvTemp.NewRow();

                        lvTemp.Rows.Add(lvNewRow);

                        lvNewRow["m_code"] = curRow["m_code"].ToString();
                        lvNewRow["m_d1"] = curRow["m_d1"];
                        lvNewRow["m_d2"] = curRow["m_d2"];
                        lvNewRow["m_d3"] = curRow["m_d3"];
                        lvNewRow["m_color_code"] = curRow["m_color_code"].ToString();
                        lvNewRow["m_price"] = curRow["m_price"];
                    }
                }
                lvTemp.AcceptChanges();
                // Assigning through ref replaces the caller's field with the new table, while the
                // table passed in keeps the deletions and zeroed values made above.
                ATable = lvTemp;
            }
        }

        private void TransactColorPrice(ref ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                int i;
                List<DataRow> idRows = new List<DataRow>();
                foreach (DataRow dr in ATable.Rows)
                {
                    // Rows with a zero price or an empty colour code are removed; all other rows
                    // are kept unchanged.
                    if (ExConvert.ToDecimal(dr["m_price"]) == 0)
                    {
                        idRows.Add(dr);
                    }
                    else if (string.IsNullOrEmpty(dr["m_color_code"].ToString()))
                    {
                        idRows.Add(dr);
                    }
                }

                for (i = 0; i < idRows.Count; i++)
                {
                    idRows[i].Delete();
                }

                // Accepting changes makes the deletions final, so deleted rows leave the Rows
                // collection; it also commits any other pending edits.
                ATable.AcceptChanges();
            }
        }

        /// <summary>
        /// 创建构件价格表结构
        /// </summary>
        /// <returns></returns>
        private ExDataTable CreateSizePrcieList()
        {
            ExDataTable retDataTable = new ExDataTable();

            retDataTable.Columns.Add("m_rid", typeof(long));
            retDataTable.Columns.Add("m_sn", typeof(long));
            retDataTable.Columns.Add("m_code", typeof(string));
            retDataTable.Columns.Add("m_d1", typeof(double));
            retDataTable.Columns.Add("m_d2", typeof(double));
            retDataTable.Columns.Add("m_d3", typeof(double));
            retDataTable.Columns.Add("m_color_code", typeof(string));
            retDataTable.Columns.Add("m_price", typeof(double));
            return retDataTable;
        }

        /// <summary>
        /// 创建构件颜色价格表
        /// </summary>
        /// <returns></returns>
        private ExDataTable CreateColorPrcieList()
        {
            ExDataTable retDataTable = new ExDataTable();

            retDataTable.Columns.Add("m_rid", typeof(long));
            retDataTable.Columns.Add("m_sn", typeof(long));
            retDataTable.Columns.Add("m_color_code", typeof(string));
            retDataTable.Columns.Add("m_price", typeof(double));
            // Only the colour table is given a TableName; the size table has none.
            retDataTable.TableName = "T_Component_ColorPrice";
            return retDataTable;
        }

        #endregion

        /// <summary>
        /// Resets the entity for reuse. The tables are set to null directly, bypassing the setters,
        /// so after Init both getters return null rather than empty tables. Calculate1, Calculate2
        /// and Calculate3 keep their values.
        /// </summary>
        internal void Init()
        {
            this.m_SizePriceList = null;
            this.m_ColorPriceList = null;
            this.m_Acreage = 0;
            this.m_BrandID = string.Empty;
            this.m_PartdefineID = string.Empty;
            this.m_Code = string.Empty;
            this.m_Weight = 0;
            this.m_PriceGrade = 0;
            this.m_CalculateModeID = 0;
            this.m_AdjustSizeModeID = 0;
            this.m_CalculateUnit = string.Empty;
            this.m_IsAdjustSize = false;
            // These two defaults differ from the field initializers: the unit expression becomes
            // "1" instead of empty, and the minimum count becomes 1 instead of 0.
            this.m_UnitExpressions = "1";
            this.m_Price = 0;
            this.m_PriceCarry = 0;
            this.m_MinCount = 1;
            this.m_SingleAmount = 0;
            this.m_SingleWeight = 0;
            this.m_SingleBulk = 0;
            this.m_ProcessMode = string.Empty; 
            this.m_HasOwnPrice = false;
        }
    }
}
