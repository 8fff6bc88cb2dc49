/*
 * Prepares and fills the FlexCell grids used by the manager's screens. The Init…GridView methods
 * set font, print layout, colors, size, captions and column visibility. LoadDataPublishList takes
 * the publish table from the application's offline publish controller and writes the rows whose
 * DBName matches into the grid; ReLoadDataPublishList makes that controller reread its file first.
 * SetSubscribeServer writes a server list into the subscribe grid with every box unchecked, and
 * GetActivateSubscribeServer reads the checked rows back as http server entries. Row 0 of each
 * grid holds captions, so data starts at row 1.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using FlexCell;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data;

using Albelia;
using TalbeRex.Manager;

namespace TalbeRex
{
    /// <summary>
    /// Keeps the application object to reach its controllers, and registers its prompt texts when
    /// constructed.
    /// </summary>
    public class CInnerCommonUnit : CBaseManagerEx
    {
        private CDBManagerApplication m_DBApp = null;

        public CInnerCommonUnit(CDBManagerApplication ADBApplication)
        {
            this.m_DBApp = ADBApplication;
            // Registers the message texts keyed by the message defines.
            this.Initialize();
        }

        /// <summary>
        /// 重新加载发布数据文件
        /// </summary>
        /// <param name="AGrid"></param>
        public void ReLoadDataPublishList(Grid AGrid, string AOPName)
        {
            // The controller rereads its data file before the list is loaded, so the grid is
            // filled from that fresh read rather than from what was read before.
            m_DBApp.OfflineDataPublishTaskController.ReLoadDataFile();
            this.LoadDataPublishList(AGrid, AOPName);
        }

        /// <summary>
        /// 根据操作需求读取列表数据
        /// </summary>
        /// <param name="AGrid"></param>
        /// <param name="APublishDataName"></param>
        public void LoadDataPublishList(Grid AGrid, string APublishDataName) 
        {
            try
            {
                // Clear empties rows 1 and below and keeps the caption row. It leaves AutoRedraw
                // off, and the code below turns it back on.
                Clear(AGrid);
                AGrid.AutoRedraw = false;

                ExDataTable DataList = m_DBApp.OfflineDataPublishTaskController.LoadDataFile();

                // Counts only matching rows, so matches fill consecutive grid rows from 1 with no
                // gaps. For example, table rows with DBName A, B, A and a requested name of A fill
                // grid rows 1 and 2.
                int Row = 0;
                string DBName;
                foreach (DataRow tmpRow in DataList.Rows)
                {
                    DBName = tmpRow[TPublishTable.DBName].ToString();
                    if (CCommonOperation.StringEquals(DBName, APublishDataName))
                    {
                        Row = Row + 1;
                        this.SetPublishGridValue(AGrid, Row, tmpRow);
                    }
                }

                // Focus goes to row 1, column 0 even when no row matched and the grid stays empty.
                AGrid.Cell(1, 0).SetFocus();
                AGrid.AutoRedraw = true;
                AGrid.Refresh();
            }
            finally
            {
                // Runs even when loading throws, so the grid is marked loaded and redraw is back
                // on instead of left frozen.
                this.m_IsLoaded = true;
                AGrid.AutoRedraw = true;
            }
        }

        /// <summary>
        /// Writes one publish table row into grid row Row, one cell per EPublishGridCol column.
        /// </summary>
        private void SetPublishGridValue(Grid AGrid, int Row, DataRow ARow)
        {
            // Unlike the subscribe grid, the SN text comes from GetSn on the row's owning table,
            // not from the grid row number. The cast requires the row to belong to an ExDataTable.
            AGrid.Cell(Row, (int)EPublishGridCol.SN).Text = ((ExDataTable)ARow.Table).GetSn(TPublishTable.SN).ToString();
            AGrid.Cell(Row, (int)EPublishGridCol.DBName).Text = ARow[TPublishTable.DBName].ToString();
            AGrid.Cell(Row, (int)EPublishGridCol.DBDisplayName).Text = ARow[TPublishTable.DBDisplayName].ToString();
            AGrid.Cell(Row, (int)EPublishGridCol.BrandID).Text = ARow[TPublishTable.BrandID].ToString();
            AGrid.Cell(Row, (int)EPublishGridCol.BrandName).Text = ARow[TPublishTable.BrandName].ToString();
            AGrid.Cell(Row, (int)EPublishGridCol.Version).Text = ARow[TPublishTable.Version].ToString();
            AGrid.Cell(Row, (int)EPublishGridCol.Size).Text = ARow[TPublishTable.Size].ToString();
            AGrid.Cell(Row, (int)EPublishGridCol.CreateDate).Text = ARow[TPublishTable.CreateDate].ToString();
        }

        /// <summary>
        /// 加载服务器列表
        /// </summary>
        /// <param name="AGrid"></param>
        public void SetSubscribeServer(Grid AGrid, List<CRemoteServerInfo> AList)
        {
            Clear(AGrid);
            AGrid.AutoRedraw = false;

            int Row = 0;

            foreach (CRemoteServerInfo tmpSvrrInfo in AList)
            {
                Row = Row + 1;

                this.SetSubscribeServerGridValue(AGrid, Row, tmpSvrrInfo);
            }

            AGrid.Cell(1, 0).SetFocus();
            AGrid.AutoRedraw = true;
            AGrid.Refresh();
        }

        private void SetSubscribeServerGridValue(Grid AGrid, int Row, CRemoteServerInfo AServerInfo)
        {
            AGrid.Cell(Row, (int)ESubscribeServerGridCol.ID).Text = AServerInfo.ID.ToString();
            // The SN column shows the 1-based grid row number, so the first server shows 1.
            AGrid.Cell(Row, (int)ESubscribeServerGridCol.SN).Text = Row.ToString();
            AGrid.Cell(Row, (int)ESubscribeServerGridCol.HostName).Text = AServerInfo.IP;
            AGrid.Cell(Row, (int)ESubscribeServerGridCol.Port).Text = AServerInfo.Port;
            // Every server starts unchecked. The text "false" is what CCommonOperation.ToBool
            // reads back in GetActivateSubscribeServer until the user ticks the box.
            AGrid.Cell(Row, (int)ESubscribeServerGridCol.IsSubscribe).Text = "false";
        }
        
        /// <summary>
        /// Starts at row 1 to skip the caption row. Rows that are unchecked, or that have an empty
        /// host or port, give null and are left out, so blank rows at the end of the grid are
        /// ignored.
        /// </summary>
        public List<CRemoteServerInfo> GetActivateSubscribeServer(Grid AGrid)
        {
            List<CRemoteServerInfo> ServerList = new List<CRemoteServerInfo>();

            for (int i = 1; i < AGrid.Rows; i++)
            {
                CRemoteServerInfo tmpServerInfo = this.GetActivateSubscribeServer(AGrid, i);

                if (tmpServerInfo != null)
                {
                    ServerList.Add(tmpServerInfo);
                }
            }

            return ServerList;
        }

        public CRemoteServerInfo GetActivateSubscribeServer(Grid AGrid, int Row)
        {
            CRemoteServerInfo ServerInfo = null;

            int tmpRow = Row;
            bool IsSubscribe = CCommonOperation.ToBool(AGrid.Cell(tmpRow, (int)ESubscribeServerGridCol.IsSubscribe).Text);
            string tmpIDVal = AGrid.Cell(tmpRow, (int)ESubscribeServerGridCol.ID).Text;
            int tmpID = 0;
            // If the ID cell is blank or not a number, TryParse fails and sets tmpID to 0, so the
            // server entry gets ID 0.
            int.TryParse(tmpIDVal, out tmpID);
            string tmpHostNameVal = AGrid.Cell(tmpRow, (int)ESubscribeServerGridCol.HostName).Text;
            string tmpPortVal = AGrid.Cell(tmpRow, (int)ESubscribeServerGridCol.Port).Text;

            // All three conditions must hold: the box is checked and both host and port are
            // non-empty. Otherwise the method returns null.
            if (IsSubscribe && !string.IsNullOrEmpty(tmpHostNameVal) && !string.IsNullOrEmpty(tmpPortVal))
            {
                ServerInfo = new CRemoteServerInfo();
                ServerInfo.ID = tmpID;
                // The grid does not store a protocol, so every server read back is given "http".
                ServerInfo.Protocol = "http";
                ServerInfo.IP = tmpHostNameVal;
                ServerInfo.Port = tmpPortVal;
            }

            return ServerInfo;
        }
              
        public static string GetPublishDataFilePath()
        {
            // Resolved against the application's base directory, not the current working
            // directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PublishData\\AlbeliaDataPublish.dat");
        }

        public static string GetPublishSchemaDataFilePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PublishData\\DBSchema.sch");
        }

        /// <summary>
        /// The range runs from row 1, column 0 to the last row and column, so the caption row
        /// survives. AutoRedraw stays off after this call, and callers must turn it back on.
        /// </summary>
        public static void Clear(Grid AGrid)
        {
            AGrid.AutoRedraw = false;
            AGrid.Range(1, 0, AGrid.Rows - 1, AGrid.Cols - 1).ClearAll();
            AGrid.Refresh();
        }

        /// <summary>
        /// Sets the shared color scheme that all three Init…GridView methods apply.
        /// </summary>
        public static void SetGridColor(Grid AGrid)
        {
            AGrid.BackColorFixedSel = Color.FromArgb(110, 180, 230);

            AGrid.BackColorBkg = Color.FromArgb(90, 158, 214);
            AGrid.BackColor1 = Color.FromArgb(231, 235, 247);
            AGrid.BackColor2 = Color.FromArgb(239, 243, 255);
            AGrid.CellBorderColorFixed = Color.Black;
            AGrid.GridColor = Color.FromArgb(148, 190, 231);
        }

        private void Initialize()
        {
            //注册提示信息
            this.RegisterMessage(CMessageDefine.SystemPrompt, "系统提示");
            this.RegisterMessage(CErrorMessageDefine.Error_NullData, "不能提交空数据！");
            this.RegisterMessage(CErrorMessageDefine.Error_NoSelectBrand, "必须选择厂牌！");
            this.RegisterMessage(CErrorMessageDefine.Error_NoSelectDB, "必须选择数据库！");
        }

        public List<string> SearchSQLServer()
        {
            return new List<string>();
        }

        /// <summary>
        /// The publish grid has 20 rows, row 0 for captions, and 9 columns, so each EPublishGridCol
        /// value used here must be below 9. DBName and BrandID are hidden but still filled by
        /// SetPublishGridValue.
        /// </summary>
        public void InitOffLineGridView(Grid AGrid) 
        {
            AGrid.DefaultFont = new Font("Arial", 9, FontStyle.Regular);
            AGrid.PageSetup.TopMargin = 1.5f;
            AGrid.PageSetup.CenterHorizontally = true;
            AGrid.PageSetup.PrintGridLines = true;
            AGrid.PageSetup.PrintFixedRow = true;
            AGrid.ExtendLastCol = true;
            AGrid.DisplayRowArrow = true;

            SetGridColor(AGrid);

            AGrid.Rows = 20;
            AGrid.Cols = 9;

            AGrid.Cell(0, (int)EPublishGridCol.SN).Text = CCommonOperation.LanguageConvert("序号");
            AGrid.Cell(0, (int)EPublishGridCol.DBName).Text = CCommonOperation.LanguageConvert(TPublishTable.DBName);
            AGrid.Cell(0, (int)EPublishGridCol.BrandID).Text = CCommonOperation.LanguageConvert(TPublishTable.BrandID);
            AGrid.Cell(0, (int)EPublishGridCol.DBDisplayName).Text = CCommonOperation.LanguageConvert("数据名称");
            AGrid.Cell(0, (int)EPublishGridCol.BrandName).Text = CCommonOperation.LanguageConvert("厂牌名称");
            AGrid.Cell(0, (int)EPublishGridCol.Version).Text = CCommonOperation.LanguageConvert("版本");
            AGrid.Cell(0, (int)EPublishGridCol.Size).Text = CCommonOperation.LanguageConvert("长度");
            AGrid.Cell(0, (int)EPublishGridCol.CreateDate).Text = CCommonOperation.LanguageConvert("日期");

            AGrid.Column((int)EPublishGridCol.SN).Visible = true;
            AGrid.Column((int)EPublishGridCol.DBName).Visible = false;
            AGrid.Column((int)EPublishGridCol.BrandID).Visible = false;
            AGrid.Column((int)EPublishGridCol.DBDisplayName).Visible = true;
            AGrid.Column((int)EPublishGridCol.BrandName).Visible = true;
            AGrid.Column((int)EPublishGridCol.Version).Visible = true;
            AGrid.Column((int)EPublishGridCol.Size).Visible = true;
            AGrid.Column((int)EPublishGridCol.CreateDate).Visible = true;
            // Column 0 is the row-header column; it carries the row arrow turned on above.
            AGrid.Column(0).Width = 15;
            AGrid.Column((int)EPublishGridCol.SN).Width = 30;
            AGrid.Column((int)EPublishGridCol.DBName).Width = 10;
            AGrid.Column((int)EPublishGridCol.BrandID).Width = 10;
            AGrid.Column((int)EPublishGridCol.DBDisplayName).Width = 100;
            AGrid.Column((int)EPublishGridCol.BrandName).Width = 100;
            AGrid.Column((int)EPublishGridCol.Version).Width = 40;
            AGrid.Column((int)EPublishGridCol.Size).Width = 80;
            AGrid.Column((int)EPublishGridCol.CreateDate).Width = 40;
        }
        
        /// <summary>
        /// Same layout steps as the publish grid, but with 7 columns, all shown, and whole-row
        /// selection.
        /// </summary>
        public void InitSchemaGridView(Grid AGrid)
        {
            AGrid.DefaultFont = new Font("Arial", 9, FontStyle.Regular);
            AGrid.PageSetup.TopMargin = 1.5f;
            AGrid.PageSetup.CenterHorizontally = true;
            AGrid.PageSetup.PrintGridLines = true;
            AGrid.PageSetup.PrintFixedRow = true;
            AGrid.ExtendLastCol = true;
            AGrid.SelectionMode = SelectionModeEnum.ByRow;

            SetGridColor(AGrid);

            AGrid.Rows = 20;
            AGrid.Cols = 7;

            AGrid.Cell(0, (int)ESchemaGridCol.SN).Text = CCommonOperation.LanguageConvert("序号");
            AGrid.Cell(0, (int)ESchemaGridCol.DBName).Text = CCommonOperation.LanguageConvert("数据名称");
            AGrid.Cell(0, (int)ESchemaGridCol.DBDisplayName).Text = CCommonOperation.LanguageConvert("数据显示名称");
            AGrid.Cell(0, (int)ESchemaGridCol.Version).Text = CCommonOperation.LanguageConvert("版本");
            AGrid.Cell(0, (int)ESchemaGridCol.Size).Text = CCommonOperation.LanguageConvert("长度");
            AGrid.Cell(0, (int)ESchemaGridCol.CreateDate).Text = CCommonOperation.LanguageConvert("日期");

            AGrid.Column((int)ESchemaGridCol.SN).Visible = true;
            AGrid.Column((int)ESchemaGridCol.DBName).Visible = true;
            AGrid.Column((int)ESchemaGridCol.DBDisplayName).Visible = true;
            AGrid.Column((int)ESchemaGridCol.Version).Visible = true;
            AGrid.Column((int)ESchemaGridCol.Size).Visible = true;
            AGrid.Column((int)ESchemaGridCol.CreateDate).Visible = true;
            AGrid.Column(0).Width = 15;
            AGrid.Column((int)ESchemaGridCol.SN).Width = 30;
            AGrid.Column((int)ESchemaGridCol.DBName).Width = 100;
            AGrid.Column((int)ESchemaGridCol.DBDisplayName).Width = 100;
            AGrid.Column((int)ESchemaGridCol.Version).Width = 40;
            AGrid.Column((int)ESchemaGridCol.Size).Width = 80;
            AGrid.Column((int)ESchemaGridCol.CreateDate).Width = 40;
        }

        /// <summary>
        /// The subscribe grid has 25 rows, row 0 for captions, and 6 columns.
        /// </summary>
        public void InitSubscribeServerGridView(Grid AGrid)
        {
            AGrid.DefaultFont = new Font("Arial", 9, FontStyle.Regular);
            AGrid.PageSetup.TopMargin = 1.5f;
            AGrid.PageSetup.CenterHorizontally = true;
            AGrid.PageSetup.PrintGridLines = true;
            AGrid.PageSetup.PrintFixedRow = true;
            AGrid.ExtendLastCol = true;
            AGrid.DisplayRowArrow = true;

            SetGridColor(AGrid);

            AGrid.Rows = 25;
            AGrid.Cols = 6;

            AGrid.Cell(0, (int)ESubscribeServerGridCol.ID).Text = CCommonOperation.LanguageConvert("ID");
            AGrid.Cell(0, (int)ESubscribeServerGridCol.SN).Text = CCommonOperation.LanguageConvert("序号");
            AGrid.Cell(0, (int)ESubscribeServerGridCol.HostName).Text = CCommonOperation.LanguageConvert("主机名");
            AGrid.Cell(0, (int)ESubscribeServerGridCol.Port).Text = CCommonOperation.LanguageConvert("端口");
            AGrid.Cell(0, (int)ESubscribeServerGridCol.IsSubscribe).Text = CCommonOperation.LanguageConvert("订阅");

            // The IsSubscribe column shows a check box whose text is read back as the subscribe
            // flag.
            AGrid.Column((int)ESubscribeServerGridCol.Port).CellType = CellTypeEnum.TextBox;
            AGrid.Column((int)ESubscribeServerGridCol.IsSubscribe).CellType = CellTypeEnum.CheckBoxTextDisplay; 

            // The ID column is hidden, but its text is still read back as the server ID in
            // GetActivateSubscribeServer.
            AGrid.Column((int)ESubscribeServerGridCol.ID).Visible = false;
            AGrid.Column((int)ESubscribeServerGridCol.SN).Visible = true;
            AGrid.Column((int)ESubscribeServerGridCol.HostName).Visible = true;
            AGrid.Column((int)ESubscribeServerGridCol.Port).Visible = true;
            AGrid.Column((int)ESubscribeServerGridCol.IsSubscribe).Visible = true;

            AGrid.Column(0).Width = 15;
            AGrid.Column((int)ESubscribeServerGridCol.ID).Width = 10;
            AGrid.Column((int)ESubscribeServerGridCol.SN).Width = 30;
            AGrid.Column((int)ESubscribeServerGridCol.HostName).Width = 300;
            AGrid.Column((int)ESubscribeServerGridCol.Port).Width = 80;
            AGrid.Column((int)ESubscribeServerGridCol.IsSubscribe).Width = 40;
        }
    }
}
