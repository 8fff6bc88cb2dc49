/*
 * Modal picker that lists brands fetched from the first remote part server in a grid and writes
 * the chosen brand ID back to the caller. The constructor builds the grid and loads the data at
 * once, so the list is filled before ShowDialog is called. Choosing a row, by the OK button or a
 * double-click, copies column 3 of the active row into the caller's brand info and closes the
 * dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using FlexCell;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Utility;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using quaveTia.Client.Common;


namespace Albelia.PartPlatform.Client.Application
{
    public partial class frmBrandSelect : Form
    {
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        private IAppRole m_AppRole;
        /// <summary>
        /// The caller's brand info handed in by ShowDialog(ref); the OK and double-click handlers
        /// write the selected ID into it.
        /// </summary>
        private SBrandInfo m_BrandInfo;

        private CRemoteBrandInfoManager m_BrandInfoManager;

        public frmBrandSelect(ISysConfigRole ASysConfigRole)
        {
            m_AppRole = ASysConfigRole.AppRole;

            // InitializeComponent must run before InitView and LoadBrand, which both use the grid,
            // and the brand manager must exist before LoadBrand queries through it.
            InitializeComponent();
            m_BrandInfoManager = new CRemoteBrandInfoManager(ASysConfigRole);
            InitView();
            LoadBrand();
        }

        protected CRemoteServerInfo FindRemotePartServer()
        { 
            CRemoteServerInfo vResult = null;

            // Takes the first server the app role lists, and an empty list yields null; the cast
            // throws if the role does not implement IServerList.
            List<CRemoteServerInfo> vList = ((IServerList)m_AppRole).FindRemotePartServer();

            if (vList.Count > 0)
            {
                vResult = vList[0];
            }

            return vResult;
        }

        protected CRemoteServerInfo FindLocalPartServer()
        {
            CRemoteServerInfo vResult = null;

            List<CRemoteServerInfo> vList = ((IServerList)m_AppRole).FindLocalPartServer();

            if (vList.Count > 0)
            {
                vResult = vList[0];
            }

            return vResult;
        }


        internal DialogResult ShowDialog(ref SBrandInfo AObj)
        {
            m_BrandInfo = AObj;

            DialogResult vResult = this.ShowDialog();

            // The active row's brand ID is copied into AObj on every return, whatever the dialog
            // result, so callers tell a confirmation from a cancel only by vResult.
            AObj.BrandID = m_dgvBrand.Cell(m_dgvBrand.ActiveCell.Row, 3).Text;
            return vResult;
        }

        ExDataTable m_BrandTable;

        private void InitView()
        {
            this.Text = CCommonOperation.LanguageConvert("厂牌选择");
            InitBrandGridView();
        }

        private void InitBrandGridView()
        {
            SetGridColor(m_dgvBrand);
            // Column layout: 0 is the fixed column, 1 the serial number, 2 a hidden m_id column, 3
            // the brand ID that is read back on selection, 4 the English name and 5 the Chinese
            // name; row 0 holds the headers.
            m_dgvBrand.Rows = 10;
            m_dgvBrand.Cols = 6;

            m_dgvBrand.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            m_dgvBrand.Cell(0, 3).Text = CCommonOperation.LanguageConvert("厂牌ID");
            m_dgvBrand.Cell(0, 4).Text = CCommonOperation.LanguageConvert("英文名称");
            m_dgvBrand.Cell(0, 5).Text = CCommonOperation.LanguageConvert("中文名称");

            m_dgvBrand.Cell(0, 2).Text = "m_id";

            m_dgvBrand.Column(1).Visible = true;
            m_dgvBrand.Column(5).Visible = true;
            m_dgvBrand.Column(4).Visible = true;
            m_dgvBrand.Column(2).Visible = false;
            m_dgvBrand.Column(3).Visible = true;



            m_dgvBrand.Column(0).Width = 15;
            m_dgvBrand.Column(1).Width = 30;
            m_dgvBrand.Column(3).Width = 260;
            m_dgvBrand.Column(5).Width = 180;
            m_dgvBrand.Column(4).Width = 110;
            m_dgvBrand.Column(2).Width = 10;

        }

        private void LoadBrand()
        {
            int vRowIndex = 1;

            m_BrandTable = m_BrandInfoManager.QueryRemoteBrandList(GetRemoteServerInfo());

            if (m_BrandTable != null)
            {
                // The serial column is added when the queried table lacks it, so each row can be
                // numbered before display.
                if (!m_BrandTable.Columns.Contains("m_sn"))
                {
                    m_BrandTable.Columns.Add("m_sn", typeof(long));
                }

                Clear(m_dgvBrand);
                // One extra row holds the header: 4 brands give Rows = 5, with data in rows 1 to
                // 4, which matches vRowIndex starting at 1.
                m_dgvBrand.Rows = m_BrandTable.Rows.Count + 1;


                try
                {
                    foreach (DataRow vRow in m_BrandTable.Rows)
                    {
                        vRow["m_sn"] = m_BrandTable.GetNewID("m_sn");//每次添加都需要获得新的自增字段值

                        SetGridCellValue(vRowIndex, vRow);
                        vRowIndex++;
                    }

                }
                finally
                {
                    // Clear turned redraw off; the finally block turns it back on and focuses the
                    // first data row even when filling a row throws.
                    m_dgvBrand.AutoRedraw = true;
                    m_dgvBrand.Refresh();
                    m_dgvBrand.Cell(1, 1).SetFocus();
                }
            }
        }

        private void SetGridCellValue(int ARowIndex, DataRow ARow)
        {

            // These column numbers must match the headers set in InitBrandGridView and the column
            // 3 read in the selection handlers.
            m_dgvBrand.Cell(ARowIndex, 1).Text = ExConvert.ToInt64(ARow["m_sn"]).ToString();
            m_dgvBrand.Cell(ARowIndex, 3).Text = ARow["m_brand_id"].ToString();
            m_dgvBrand.Cell(ARowIndex, 5).Text = ARow["m_brand_name"].ToString();
            m_dgvBrand.Cell(ARowIndex, 4).Text = ARow["m_name_en"].ToString();
        }

        private CRemoteServerInfo GetRemoteServerInfo()
        {
            CRemoteServerInfo vResult = null;

            vResult = FindRemotePartServer();

            return vResult;
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            this.m_BrandInfo.BrandID = m_dgvBrand.Cell(m_dgvBrand.ActiveCell.Row, 3).Text;
            this.DialogResult = DialogResult.OK;
        }

        internal Row GetRow(Grid AGrid)
        {
            int nRow = AGrid.ActiveCell.Row;
            return AGrid.Row(nRow);
        }

        internal void Clear(Grid AGrid)
        {
            AGrid.AutoRedraw = false;
            // Clears rows 1 to Rows-1 across all columns and keeps header row 0; redraw stays off
            // until the caller turns it back on.
            AGrid.Range(1, 0, AGrid.Rows - 1, AGrid.Cols - 1).ClearAll();
            AGrid.Refresh();
        }

        internal void SetGridColor(Grid AGrid)
        {
            AGrid.DefaultFont = new Font("Arial", 9f, FontStyle.Regular);
            AGrid.PageSetup.TopMargin = 1.5f;
            AGrid.PageSetup.CenterHorizontally = true;
            AGrid.PageSetup.PrintGridLines = true;
            AGrid.PageSetup.PrintFixedRow = true;
            AGrid.ExtendLastCol = true;
            AGrid.DisplayRowArrow = true;
            AGrid.BackColorFixedSel = Color.FromArgb(110, 180, 230);
            AGrid.BackColorBkg = Color.FromArgb(90, 158, 214);
            AGrid.BackColor1 = Color.FromArgb(231, 235, 247);
            AGrid.BackColor2 = Color.FromArgb(239, 243, 255);
            AGrid.CellBorderColorFixed = Color.Black;
            AGrid.GridColor = Color.FromArgb(148, 190, 231);

        }

        private void m_dgvBrand_DoubleClick(object Sender, EventArgs e)
        {
            // Has the same effect as the OK button, so a double-click selects a brand and closes
            // the dialog in one step.
            this.m_BrandInfo.BrandID = m_dgvBrand.Cell(m_dgvBrand.ActiveCell.Row, 3).Text;
            this.DialogResult = DialogResult.OK;
        }
    }
}
