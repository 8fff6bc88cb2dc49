/*
 * Shows the employees of one selected organization definition in a FlexCell grid and lets the user
 * add, delete, edit name and remark, cancel, refresh and save them. The host calls InitView with
 * an organization definition; the grid is then filled from QueryEmployeeList, one employee per
 * row. Each row keeps the employee RID in hidden column 2, and every lookup maps a row back to its
 * employee by calling FindEmployee with that RID. Grid rebuilds are bracketed by m_EmployeeControl
 * so that the CellChange handler, which copies cell text into the employee, ignores cells written
 * by the code itself. Saving and rolling back are handed to the organization definition.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Albelia.Common.Client.View;

namespace TalbeRex
{
    /// <summary>
    /// 员工分类视图
    /// </summary>
    public class frmEmployeeDefineView : CBaseView
    {
        private System.ComponentModel.IContainer components = null;
        //当前用户选择的组织定义
        private COrganDefine m_OrganDefine = null;
        //更新控制，控制Grid的刷新，不需要每次修改值都刷新
        private quaveTia.Common.Client.CUpdateControl m_EmployeeControl = new quaveTia.Common.Client.CUpdateControl();
        //是否装载员工
        private bool m_IsLoadedEmployee = false;

        public frmEmployeeDefineView(COrganMangerPlatform AOrganManagerPlatform): base()
        {
            m_OrganManagerPlatform = AOrganManagerPlatform;

            // InitializeComponent has to run first, because InitEmployeeDefineGridView works on
            // m_dgvEmployeeDefine, which is created there.
            InitializeComponent();
            InitEmployeeDefineGridView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 装载数据到视图
        /// </summary>
        /// <param name="AOrganDefine"></param>
        public void InitView(COrganDefine AOrganDefine)
        {
            m_OrganDefine = AOrganDefine;
            // The grid is rebuilt at once for the new definition; with a null definition it keeps
            // only its header row.
            LoadEmployeeDefine();
        }
        #region 员工分类

        /// <summary>
        /// 初始化员工分类定义视图
        /// </summary>
        private void InitEmployeeDefineGridView()
        {
            try
            {
                m_EmployeeControl.BeginUpdate();

                Albelia.Common.Client.View.CAppHelper.SetGridColor(m_dgvEmployeeDefine);
                // Rows = 1 keeps only header row 0. Cols = 7 gives columns 0 to 6; column 0 gets a
                // width but no header text.
                m_dgvEmployeeDefine.Rows = 1;
                m_dgvEmployeeDefine.Cols = 7;
                // Column 2 holds the RID. It is hidden below, but GetEmployeeDefine reads it back
                // as the key for every row.
                m_dgvEmployeeDefine.Cell(0, 2).Text = Albelia.Common.CBaseOrganDefine.RID;
                m_dgvEmployeeDefine.Cell(0, 1).Text = quaveTia.Common.CCommonOperation.LanguageConvert("序号");
                m_dgvEmployeeDefine.Cell(0, 3).Text =  Albelia.Common.CBaseOrganDefine.OrganCode;  
                m_dgvEmployeeDefine.Cell(0, 4).Text = Albelia.Common.TEmployeeDefine.EmployeeCode;  
                m_dgvEmployeeDefine.Cell(0, 5).Text = quaveTia.Common.CCommonOperation.LanguageConvert("名称");
                m_dgvEmployeeDefine.Cell(0, 6).Text = quaveTia.Common.CCommonOperation.LanguageConvert("备注");

                // Only the serial number, name and remark columns stay visible; the RID,
                // organization code and employee code columns are hidden.
                m_dgvEmployeeDefine.Column(2).Visible = false;
                m_dgvEmployeeDefine.Column(1).Visible = true;
                m_dgvEmployeeDefine.Column(3).Visible = false;
                m_dgvEmployeeDefine.Column(4).Visible = false;
                m_dgvEmployeeDefine.Column(5).Visible = true;
                m_dgvEmployeeDefine.Column(6).Visible = true;

                m_dgvEmployeeDefine.Column(0).Width = 15;
                m_dgvEmployeeDefine.Column(2).Width = 10;
                m_dgvEmployeeDefine.Column(1).Width = 30;                           
                m_dgvEmployeeDefine.Column(3).Width = 180;
                m_dgvEmployeeDefine.Column(4).Width = 30;
                m_dgvEmployeeDefine.Column(5).Width = 180;
                m_dgvEmployeeDefine.Column(6).Width = 110; 
            }
            finally
            {
                // This runs in finally, so redraw comes back on and the update bracket is closed
                // even if the setup throws.
                m_dgvEmployeeDefine.AutoRedraw = true;
                m_dgvEmployeeDefine.Refresh();
                m_EmployeeControl.EndUpdate();   
            }
        }

        /// <summary>
        /// 装入所有员工
        /// </summary>
        private void LoadEmployeeDefine()
        {
            try
            {
                m_EmployeeControl.BeginUpdate();
                // Cutting the grid back to one row drops every data row from an earlier load
                // before the rows are rebuilt.
                m_dgvEmployeeDefine.Rows = 1;
                m_dgvEmployeeDefine.AutoRedraw = false; 
                Albelia.Common.Client.View.CGridHelper.ClearGrid(m_dgvEmployeeDefine);
                if (OrganDefine != null)
                {
                    CEmployeeList lEmployeeList = OrganDefine.QueryEmployeeList();
                    if ((lEmployeeList != null) && (lEmployeeList.Count > 0))
                    {
                        CEmployeeDefine lEmployeeDefine = null;
                        // Counting starts at 1 because row 0 is the header, so employee i-1 goes
                        // into grid row i. With 3 employees, Rows grows from 1 to 4 and rows 1 to
                        // 3 are filled.
                        for (int i = 1; i <= lEmployeeList.Count; i++)
                        {
                            lEmployeeDefine = lEmployeeList[i - 1];
                            // The row is added before the values are written, so that row i exists
                            // when its cells are set.
                            m_dgvEmployeeDefine.Rows++;
                            SetEmployeeDefineGridValue(i, lEmployeeDefine);
                        }
                    }
                }
            }
            finally
            {
                m_dgvEmployeeDefine.AutoRedraw = true;
                m_dgvEmployeeDefine.Refresh();
                m_EmployeeControl.EndUpdate();   
            }
        }

        /// <summary>
        /// 设置员工分类视图上的数据行数据
        /// </summary>
        /// <param name="Row">行位置</param>
        /// <param name="AEmployeeDefine">行数据对象</param>
        private void SetEmployeeDefineGridValue(int Row, CEmployeeDefine AEmployeeDefine)
        {
            // A null list entry leaves its row blank; a later lookup on that row parses empty text
            // and searches for RID 0.
            if (AEmployeeDefine != null)
            {
                m_dgvEmployeeDefine.Cell(Row, 2).Text = AEmployeeDefine.RID.ToString();
                m_dgvEmployeeDefine.Cell(Row, 1).Text = AEmployeeDefine.SN.ToString();
                m_dgvEmployeeDefine.Cell(Row, 3).Text = AEmployeeDefine.OrganCode.ToString();
                m_dgvEmployeeDefine.Cell(Row, 4).Text = AEmployeeDefine.EmployeeCode.ToString();
                m_dgvEmployeeDefine.Cell(Row, 5).Text = AEmployeeDefine.Name.ToString();
                m_dgvEmployeeDefine.Cell(Row, 6).Text = AEmployeeDefine.Remark.ToString();
            }
        }

        /// <summary>
        /// 获取员工分类定义
        /// </summary>
        /// <returns></returns>
        private CEmployeeDefine GetEmployeeDefine()
        {
            // Resolves the employee for the grid's active-cell row.
            return GetEmployeeDefine(m_dgvEmployeeDefine.ActiveCell.Row);
        }

        /// <summary>
        /// 获取指定行的员工分类定义
        /// </summary>
        /// <param name="Row">行位置</param>
        /// <returns></returns>
        private CEmployeeDefine GetEmployeeDefine(int Row)
        {
            CEmployeeDefine rEmployeeDefine = null;
            string v = m_dgvEmployeeDefine.Cell(Row, 2).Text;
            Int64 vlRID = 0;
            // If the cell text is not a number, TryParse leaves vlRID at 0 and the lookup is made
            // with 0.
            Int64.TryParse(v, out vlRID);
            if (OrganDefine != null)
            {
                rEmployeeDefine = OrganDefine.FindEmployee(vlRID);
            }
            return rEmployeeDefine;
        }
        protected COrganMangerPlatform OrganManagerPlatform { get { return m_OrganManagerPlatform; } }

        /// <summary>
        /// 添加员工
        /// </summary>
        private void AddEmployeeDefine()
        {
            try
            {
                m_EmployeeControl.BeginUpdate();
                m_dgvEmployeeDefine.AutoRedraw = false; 
                if (OrganDefine != null)
                {
                    // The new employee comes from the organization definition. Only its RID and
                    // serial number go into the new last row; name and remark stay empty until the
                    // user types them.
                    CEmployeeDefine lEmployeeDefine = OrganDefine.CreateEmployee();
                    if (lEmployeeDefine != null)
                    {
                        m_dgvEmployeeDefine.Rows++;
                        // After the increment, Rows - 1 is the index of the new row. For example,
                        // with 3 data rows Rows becomes 5 and the new row is 4.
                        int vlRow = m_dgvEmployeeDefine.Rows - 1;
                        m_dgvEmployeeDefine.Cell(vlRow, 2).Text = lEmployeeDefine.RID.ToString();
                        m_dgvEmployeeDefine.Cell(vlRow, 1).Text = lEmployeeDefine.SN.ToString();
                    }
                }
            }
            finally
            {
                m_dgvEmployeeDefine.AutoRedraw = true;
                m_dgvEmployeeDefine.Refresh();
                m_EmployeeControl.EndAllUpdate();
            }
        }

        /// <summary>
        /// 设置员工分类定义可编辑的数据
        /// </summary>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        private void SetEmployeeDefineEditValue(int Row, int Col)
        {
            // Only column 5 (Name) and column 6 (Remark) are written back; edits in any other
            // column are ignored. Each property is set only when SameText reports that the text
            // differs.
            CEmployeeDefine lEmployeeDefine = GetEmployeeDefine(Row);
            if (lEmployeeDefine != null)
            {
                string v = string.Empty;
                switch (Col)
                {
                    case 5:
                        v = m_dgvEmployeeDefine.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.SameText(v, lEmployeeDefine.Name))
                        {
                            lEmployeeDefine.Name = v;
                        }
                        break;
                    case 6:
                        v = m_dgvEmployeeDefine.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.SameText(v, lEmployeeDefine.Remark))
                        {
                            lEmployeeDefine.Remark = v;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 保存所有员工
        /// </summary>
        private void SaveEmployeeDefine()
        {
            // With no organization definition nothing is saved and no message is shown. The
            // message appears only when SaveEmployeeDefine returns false.
            if ((OrganDefine != null) && (!OrganDefine.SaveEmployeeDefine()))
            {
                ShowSystemMessage("保存失败！");
            }
        }
        
        /// <summary>
        /// 刷新员工
        /// </summary>
        private void RefreshEmployee()
        {
            // After the flag is reset, the grid is rebuilt from the organization definition's
            // current employee list.
            m_IsLoadedEmployee = false;
            LoadEmployeeDefine();
        }
        #endregion
        private FlexCell.Grid m_dgvEmployeeDefine;
        private System.Windows.Forms.ToolStripButton m_btnDelete;
        private System.Windows.Forms.ToolStripButton m_btnSave;
        private System.Windows.Forms.ToolStripButton m_btnNew;
        private System.Windows.Forms.ToolStripButton m_btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnCancel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private COrganMangerPlatform m_OrganManagerPlatform;
        /// <summary>
        /// 获取用户选择的组织分类定义
        /// </summary>
        public TalbeRex.COrganDefine OrganDefine
        {
            get { return m_OrganDefine; }
        }

        /// <summary>
        /// 删除员工分类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnDelete_Click(object sender, EventArgs e)
        {
            // Answering No leaves both the model and the grid untouched.
            if (MessageBox.Show("是否删除员工定义?", GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    m_EmployeeControl.BeginUpdate();
                    m_dgvEmployeeDefine.AutoRedraw = false; 
                    CEmployeeDefine lEmployeeDefine = null;

                    // Walks the selected rows inclusively and removes each row's employee from the
                    // model by its RID. This must happen before DeleteByRow, because after that
                    // the RID cells those lookups read are gone.
                    for (int i = m_dgvEmployeeDefine.Selection.FirstRow; i <= m_dgvEmployeeDefine.Selection.LastRow; i++)
                    {
                        lEmployeeDefine = GetEmployeeDefine(i);
                        if (OrganDefine != null && lEmployeeDefine != null)
                        {
                            OrganDefine.DeleteEmployee(lEmployeeDefine);
                        }
                    }

                    // Removes the selected grid rows only after their employees have been deleted
                    // from the model.
                    m_dgvEmployeeDefine.Selection.DeleteByRow();
                }
                finally
                {
                    m_dgvEmployeeDefine.AutoRedraw = true;
                    m_dgvEmployeeDefine.Refresh();
                    m_EmployeeControl.EndUpdate();   
                }
            }
        }

        /// <summary>
        /// 增加员工
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnNew_Click(object sender, EventArgs e)
        {
            AddEmployeeDefine();
        }

        /// <summary>
        /// 刷新所有内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshEmployee();
        }

        /// <summary>
        /// 取消修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            if (OrganDefine != null)
            {
                // The organization definition rolls back pending employee edits first; the grid is
                // then reloaded so it shows the restored data.
                OrganDefine.CancelEmployeeEdit();
                RefreshEmployee();
            }
        }

        /// <summary>
        /// 保存所有数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            // EndCurrentEdit pushes any text still in the cell editor into the cell. The active
            // cell is then written back explicitly, so an edit in progress when Save is clicked is
            // included in the save.
            m_dgvEmployeeDefine.EndCurrentEdit();
            SetEmployeeDefineEditValue(m_dgvEmployeeDefine.ActiveCell.Row, m_dgvEmployeeDefine.ActiveCell.Col);
            SaveEmployeeDefine();
        }

        private void m_dgvEmployeeDefine_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            // Cell changes made inside an update bracket are skipped. For user edits, the editor
            // is committed before the cell text is copied into the employee.
            if (!m_EmployeeControl.IsUpdating)
            {
                m_dgvEmployeeDefine.EndCurrentEdit();
                SetEmployeeDefineEditValue(e.Row, e.Col);
            }
        }

        /// <summary>
        /// Designer layout: the toolbar holds refresh, new, delete, cancel and save in that order;
        /// the grid is anchored on all four sides so it resizes with the work area; each button's
        /// Click and the grid's CellChange are wired to their handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEmployeeDefineView));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNew = new System.Windows.Forms.ToolStripButton();
            this.m_btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancel = new System.Windows.Forms.ToolStripButton();
            this.m_btnSave = new System.Windows.Forms.ToolStripButton();
            this.m_dgvEmployeeDefine = new FlexCell.Grid();
            this.m_WorkArea.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.toolStrip1);
            this.m_WorkArea.Controls.Add(this.m_dgvEmployeeDefine);
            this.m_WorkArea.Size = new System.Drawing.Size(606, 504);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefresh,
            this.toolStripSeparator1,
            this.m_btnNew,
            this.m_btnDelete,
            this.toolStripSeparator2,
            this.m_btnCancel,
            this.m_btnSave});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(606, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefresh.Image")));
            this.m_btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefresh.Text = "刷新";
            this.m_btnRefresh.Click += new System.EventHandler(this.m_btnRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNew
            // 
            this.m_btnNew.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNew.Image")));
            this.m_btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNew.Name = "m_btnNew";
            this.m_btnNew.Size = new System.Drawing.Size(49, 22);
            this.m_btnNew.Text = "新增";
            this.m_btnNew.Click += new System.EventHandler(this.m_btnNew_Click);
            // 
            // m_btnDelete
            // 
            this.m_btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDelete.Image")));
            this.m_btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDelete.Name = "m_btnDelete";
            this.m_btnDelete.Size = new System.Drawing.Size(49, 22);
            this.m_btnDelete.Text = "删除";
            this.m_btnDelete.Click += new System.EventHandler(this.m_btnDelete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancel.Text = "取消";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnSave
            // 
            this.m_btnSave.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSave.Image")));
            this.m_btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(49, 22);
            this.m_btnSave.Text = "保存";
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // m_dgvEmployeeDefine
            // 
            this.m_dgvEmployeeDefine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgvEmployeeDefine.BorderStyle = FlexCell.BorderStyleEnum.FixedSingle;
            this.m_dgvEmployeeDefine.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvEmployeeDefine.CheckedImage")));
            this.m_dgvEmployeeDefine.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvEmployeeDefine.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvEmployeeDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvEmployeeDefine.Location = new System.Drawing.Point(3, 28);
            this.m_dgvEmployeeDefine.Name = "m_dgvEmployeeDefine";
            this.m_dgvEmployeeDefine.Size = new System.Drawing.Size(600, 470);
            this.m_dgvEmployeeDefine.TabIndex = 2;
            this.m_dgvEmployeeDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvEmployeeDefine.UncheckedImage")));
            this.m_dgvEmployeeDefine.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvEmployeeDefine_CellChange);
            // 
            // frmEmployeeDefineView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 504);
            this.Name = "frmEmployeeDefineView";
            this.Text = "frmEmployeeDefineView";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
