/*
 * Dialog that fetches a brand list from a remote server through the CAccountBrandManager passed to
 * its constructor and shows it in a FlexCell grid. On creation it fills in a default server and
 * port and lays out the grid's header row and columns. The test button asks the manager to test
 * the typed server; the execute button fetches the list and, when rows come back, writes them to
 * grid rows starting at 1. Enter moves focus from server to port to the test button.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 远程厂牌获取窗口
    /// </summary>
    public partial class frmRemoteBrandManager : Form
    {
        /// <summary>
        /// 状态，标识是否已经加载数据
        /// </summary>
        private bool m_IsLoaded;
        /// <summary>
        /// 得到账号管理器
        /// </summary>
        protected CAccountBrandManager AccountBrandManager
        {
            get { return m_AccountBrandManager; }
        }

        /// <summary>
        /// 厂牌管理器
        /// </summary>
        private CAccountBrandManager m_AccountBrandManager;

        /// <summary>
        /// InitializeComponent must run before InitView, which writes to the combo box, text box
        /// and grid it creates.
        /// </summary>
        public frmRemoteBrandManager(CAccountBrandManager AccountBrandManager)
        {
            InitializeComponent();

            m_AccountBrandManager = AccountBrandManager;
            this.InitView();
        }

        /// <summary>
        /// 初始化厂牌清单表格显示
        /// </summary>
        private void InitView()
        {
            this.Text = CCommonOperation.LanguageConvert("从远程服务器获取厂牌清单");
            // The combo box is reset to one default host and selected, so m_cboServer.Text, read
            // by GetRemoteServerInfo, starts out as that host; the user may still type another
            // one.
            m_cboServer.Items.Clear();
            m_cboServer.Items.Add("brands.example");
            m_cboServer.SelectedIndex = 0;
            m_txtPort.Text = "5052";
            InitBrandGridView();
        }
        /// <summary>
        /// 初始化厂牌定义表格
        /// </summary>
        private void InitBrandGridView()
        {
            CAppHelper.SetGridColor(m_dgvBrand);

            // Row 0 is the header row and column 0 is a narrow leading column, so each
            // EBrandColName value used here is a column index that must stay below Cols, 6.
            m_dgvBrand.Rows = 50;
            m_dgvBrand.Cols = 6;
            m_dgvBrand.Cell(0, (int)EBrandColName.SN).Text = CCommonOperation.LanguageConvert("序号");
            m_dgvBrand.Cell(0, (int)EBrandColName.BrandID).Text = CCommonOperation.LanguageConvert("厂牌ID");
            m_dgvBrand.Cell(0, (int)EBrandColName.Name_En).Text = CCommonOperation.LanguageConvert("英文名称");
            m_dgvBrand.Cell(0, (int)EBrandColName.Name_Cn).Text = CCommonOperation.LanguageConvert("中文名称");
            m_dgvBrand.Cell(0, (int)EBrandColName.RID).Text = "m_id";

            m_dgvBrand.Column((int)EBrandColName.SN).Visible = true;
            m_dgvBrand.Column((int)EBrandColName.Name_Cn).Visible = true;
            m_dgvBrand.Column((int)EBrandColName.Name_En).Visible = true;
            // The RID column is kept but hidden; LoadBrand never fills it.
            m_dgvBrand.Column((int)EBrandColName.RID).Visible = false;
            m_dgvBrand.Column((int)EBrandColName.BrandID).Visible = true;

            m_dgvBrand.Column(0).Width = 15;
            m_dgvBrand.Column((int)EBrandColName.SN).Width = 30;
            m_dgvBrand.Column((int)EBrandColName.BrandID).Width = 260;
            m_dgvBrand.Column((int)EBrandColName.Name_Cn).Width = 180;
            m_dgvBrand.Column((int)EBrandColName.Name_En).Width = 110;
            m_dgvBrand.Column((int)EBrandColName.RID).Width = 10;
        }
        /// <summary>
        /// 创建临时厂牌表格
        /// </summary>
        /// <param name="ATable"></param>
        private void LoadBrand(ExDataTable ATable)
        {
            int vRowIndex = 1;
            // The caller's table gains an m_sn column if it lacks one, so the table passed in is
            // changed, not copied.
            if (!ATable.Columns.Contains("m_sn"))
            {
                ATable.Columns.Add("m_sn", typeof(Int64));
            }

            CGridHelper.ClearGrid(m_dgvBrand);//清除原有数据
            try
            {
                foreach (DataRow vRow in ATable.Rows)
                {
                    // Each row gets an m_sn from ATable.GetNewID before display, and grid rows
                    // follow table order: the first data row goes to grid row 1, the second to row
                    // 2.
                    vRow["m_sn"] = ATable.GetNewID("m_sn");
                    this.SetGridCellValue(vRowIndex, vRow);
                    vRowIndex++;
                }
            }
            finally
            {
                // Runs even if a row throws, for example on a missing brand column, so the grid is
                // redrawn and refreshed with whatever rows were written.
                m_dgvBrand.AutoRedraw = true;
                m_dgvBrand.Refresh();
            }
        }
        /// <summary>
        /// 设置Grid值
        /// </summary>
        /// <param name="ARowIndex"></param>
        /// <param name="ARow"></param>
        private void SetGridCellValue(int ARowIndex, DataRow ARow)
        {
            // Columns m_sn, m_brand_id, m_brand_name and m_name_en must exist in the row; a
            // missing one makes the DataRow indexer throw.
            m_dgvBrand.Cell(ARowIndex, (int)EBrandColName.SN).Text = ExConvert.ToInt64(ARow["m_sn"]).ToString();
            m_dgvBrand.Cell(ARowIndex, (int)EBrandColName.BrandID).Text = ARow["m_brand_id"].ToString();
            m_dgvBrand.Cell(ARowIndex, (int)EBrandColName.Name_Cn).Text = ARow["m_brand_name"].ToString();
            m_dgvBrand.Cell(ARowIndex, (int)EBrandColName.Name_En).Text = ARow["m_name_en"].ToString();
        }

        /// <summary>
        /// 得到远程服务连接信息
        /// </summary>
        /// <returns></returns>
        private CRemoteServerInfo GetRemoteServerInfo()
        {
            CRemoteServerInfo vInfo = new CRemoteServerInfo();
            // The host comes from the combo box text and the port stays a string with no parsing
            // or range check; the protocol is always http.
            vInfo.IP = m_cboServer.Text;
            vInfo.Port = m_txtPort.Text;
            vInfo.Protocol = "http";
            return vInfo;
        }

        /// <summary>
        /// 测试网络连接测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnTest_Click(object sender, EventArgs e)
        {
            CRemoteServerInfo vServerInfo = this.GetRemoteServerInfo();
            if (AccountBrandManager.TestServer(vServerInfo))
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("测试服务器成功！"), 
                    CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("测试服务器失败！"), 
                    CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 确认使用，关闭对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            CRemoteServerInfo vServerInfo = this.GetRemoteServerInfo();
            // Both host and port must be non-empty before any remote call; a wrong or unreachable
            // server only shows up as an empty or null result below.
            if (!string.IsNullOrEmpty(vServerInfo.IP) && !string.IsNullOrEmpty(vServerInfo.Port))
            {
                ExDataTable vBrandTable = this.GetRemoteBrandList(vServerInfo);
                // A null table and a table with zero rows are both reported as failure, and the
                // grid keeps its previous contents; on success the message is shown before the
                // grid is reloaded, and the form stays open.
                if (vBrandTable != null && vBrandTable.Rows.Count > 0)
                {
                    MessageBox.Show(CCommonOperation.LanguageConvert("获取远程厂牌清单成功！"), 
                        CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.LoadBrand(vBrandTable);
                }
                else
                {
                    MessageBox.Show(CCommonOperation.LanguageConvert("获取远程厂牌清单失败！"),
                        CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("远程服务器信息不正确！"), 
                    CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 关闭对话框，退出本窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form; nothing else in this form sets it.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 得到远程厂牌清单列表
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <returns></returns>
        internal ExDataTable GetRemoteBrandList(CRemoteServerInfo AServerInfo)
        {
            return this.AccountBrandManager.GetRemoteBrandList(AServerInfo);
        }
        private void m_txtServer_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void m_txtPort_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so only a plain Enter moves focus on.
            if (e.KeyData == Keys.Enter)
            {
                m_btnTest.Focus();
            }
        }

        private void m_cboServer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                m_txtPort.Focus();
            }
        }
    }
}
