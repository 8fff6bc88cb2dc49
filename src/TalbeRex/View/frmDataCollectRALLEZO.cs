/*
 * Brand data-collection form built on frmDataCollect. The parameterised constructor stores the
 * helper, database manager and operation name, fixes the data source to index 1 and disables the
 * server, login and database-name controls. When the brand combo box opens with that source
 * selected, it reads T_Manufacturer through a data service built from GetDBInfo. It then binds a
 * list to m_bsBrand that has an "all" row (code "all") first and the fetched rows after it. If the
 * table is missing, an error box is shown instead.
 */
using System.ComponentModel;
using System;
using System.Windows.Forms;
using quaveTia.Common;
using System.Data;
using quaveTia.Common.Data;

namespace TalbeRex.View
{
    public class frmDataCollectRALLEZO : frmDataCollect
    {
        private IContainer components;

        public frmDataCollectRALLEZO()
        {
            InitializeComponent();
        }

        public frmDataCollectRALLEZO(CInnerCommonUnit AppHelper, CDBManagerApplication ADBApplication, string AOPName)
            : this()
        {
            m_DBApp = ADBApplication;

            m_OPName = AOPName;

            m_AppHelper = AppHelper;

            InitView();

            // Index 1 is the only source for which the drop-down handler loads brands.
            m_cboDataSource.SelectedIndex = 1;

            m_cboSQLServers.Enabled = false;

            m_txtUserName.Enabled = false;
            m_txtPassWord.Enabled = false;
            m_cboDBName.Enabled = false;
        }

        private void m_cboBrandList_DropDown(object sender, EventArgs e)
        {
            // For any other source the drop-down does nothing and the list keeps what it held.
            if (m_cboDataSource.SelectedIndex == 1)
            {
                string vSQL = string.Format("select * from {0} ", "T_Manufacturer");
                CDBInfo vDBInfo = GetDBInfo();
                // A null connection info silently skips the reload.
                if (vDBInfo != null)
                {
                    if (m_BrandList != null)
                        m_BrandList.Clear();

                    IDataAccess vDataAccess = GetDataSvc(vDBInfo);
                    if (vDataAccess.Exists("T_Manufacturer") == true)
                    {
                        ExDataTable vTable = null;
                        // If the query returns no rows, m_BrandList has already been cleared above
                        // and is not rebound.
                        if (vDataAccess.GetDataTable(vSQL, ref vTable) > 0)
                        {
                            // The clone is emptied so the "all" row is added first and the merged
                            // rows follow it; AcceptChanges then marks every row unchanged.
                            m_BrandList = vTable.CustomClone();
                            m_BrandList.Clear();
                            DataRow vAll = m_BrandList.NewRow();
                            vAll["m_Name"] = CCommonOperation.LanguageConvert("所有厂牌");
                            vAll["m_Code"] = "all";
                            m_BrandList.Rows.Add(vAll);
                            m_BrandList.Merge(vTable);
                            m_BrandList.AcceptChanges();

                            m_bsBrand.DataSource = m_BrandList;
                            m_cboBrandList.DisplayMember = "m_Name";

                            // Index 0 is the "all" row, so each drop-down resets the choice to all
                            // brands.
                            m_cboBrandList.SelectedIndex = 0;

                        }
                    }
                    else
                    {
                        MessageBox.Show("指定的数据库不存在厂牌！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #region Windows 窗体设计器生成的代码



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cboBrandList
            // 
            this.m_cboBrandList.DropDown += new System.EventHandler(this.m_cboBrandList_DropDown);
            // 
            // frmDataCollectRALLEZO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(463, 489);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmDataCollectRALLEZO";
            this.Text = "RALLEZO 厂牌数据收集";
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
