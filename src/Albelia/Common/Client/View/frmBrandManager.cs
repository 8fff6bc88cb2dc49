/*
 * Edits per-app brand settings in a FlexCell grid and hands them back as serialized bytes.
 * Initialize stores the manager platform, the saved settings bytes and the save callback, then
 * InitAppBrandView lays out nine grid columns and, when the app definition is found,
 * LoadAppBrandList fills the brand-name combo from the platform brand list and writes the saved
 * rows into the grid. User edits arrive through ComboClick, which copies a picked brand into the
 * row, and CellChange, which clears dependent flags when a brand is deselected. Save rebuilds a
 * table from the grid and passes its bytes to the callback. m_GridBrandUpdateCtrl stays open
 * during programmatic fills so both handlers ignore them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Client.Common;
using TalbeRex;
using Flexcell = FlexCell;
using quaveTia.Common.Data;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// App厂牌配置表
    /// </summary>
    public class frmBrandManager : CBaseView, IGroupPolicyEditor
    {
        #region const
        #endregion

        #region 控件

        private System.ComponentModel.IContainer components;
        private Flexcell.Grid m_dgvBrands;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.ToolStripButton m_tbCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton m_tbSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton m_btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnNew;

        #endregion
          
        #region 成员变量

        /// <summary>
        /// Set in Initialize; only its ManagerPlatform is read in this form.
        /// </summary>
        private CToolApplication m_Application;

        /// <summary>
        /// App
        /// </summary>
        private CAccountApp m_AccountApp;

        /// <summary>
        /// Taken from the application in Initialize; the app definition and the brand list are read
        /// through it, so Initialize must run before either loader.
        /// </summary>
        private CAccountManagerPlatform m_ManagerPlatform;

        /// <summary>
        /// Cleared at the start of LoadAppBrandList and set again in its finally block, so it is
        /// true after every load attempt, including one that throws.
        /// </summary>
        private bool m_IsLoadedBrand = false;

        /// <summary>
        /// Platform brand list keyed on m_brand_id; its row order matches the items of the column 7
        /// combo, which ComboClick relies on to map SelectedIndex back to a row.
        /// </summary>
        private DataTable m_TempBrandTable;

        /// <summary>
        /// While an update is open, ComboClick and CellChange do nothing, so grid writes made by
        /// the loaders and by CellChange itself are not handled as user edits.
        /// </summary>
        private CUpdateControl m_GridBrandUpdateCtrl = new CUpdateControl();

        private CAppHelper m_AppHelper;

        /// <summary>
        /// Serialized brand settings passed to Initialize; the grid is filled from them only when
        /// this is not null.
        /// </summary>
        private byte[] m_Data;

          /// <summary>
        /// 保存原则
        /// </summary>
        private SaveGroupPolicyBackcall OnSaveBrandEvent;

        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBrandManager));
            this.m_dgvBrands = new Flexcell.Grid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNew = new System.Windows.Forms.ToolStripButton();
            this.m_btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_WorkArea.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.m_dgvBrands);
            this.m_WorkArea.Controls.Add(this.toolStrip1);
            this.m_WorkArea.Size = new System.Drawing.Size(822, 560);
            // 
            // m_dgvBrands
            // 
            this.m_dgvBrands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvBrands.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrands.CheckedImage")));
            this.m_dgvBrands.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrands.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvBrands.Location = new System.Drawing.Point(3, 34);
            this.m_dgvBrands.Name = "m_dgvBrands";
            this.m_dgvBrands.Size = new System.Drawing.Size(814, 526);
            this.m_dgvBrands.TabIndex = 69;
            this.m_dgvBrands.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrands.UncheckedImage")));
            this.m_dgvBrands.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvBrands_ComboClick);
            this.m_dgvBrands.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvBrands_CellChange);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tbCancel,
            this.toolStripSeparator1,
            this.m_btnNew,
            this.m_btnDelete,
            this.toolStripSeparator2,
            this.m_tbSave,
            this.toolStripSeparator5});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(822, 25);
            this.toolStrip1.TabIndex = 68;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tbCancel
            // 
            this.m_tbCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_tbCancel.Image")));
            this.m_tbCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbCancel.Name = "m_tbCancel";
            this.m_tbCancel.Size = new System.Drawing.Size(49, 22);
            this.m_tbCancel.Text = "取消";
            this.m_tbCancel.Click += new System.EventHandler(this.m_tbCancel_Click);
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
            // m_tbSave
            // 
            this.m_tbSave.Image = ((System.Drawing.Image)(resources.GetObject("m_tbSave.Image")));
            this.m_tbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbSave.Name = "m_tbSave";
            this.m_tbSave.Size = new System.Drawing.Size(49, 22);
            this.m_tbSave.Text = "保存";
            this.m_tbSave.Click += new System.EventHandler(this.m_tbSave_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // frmBrandManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(822, 560);
            this.Name = "frmBrandManager";
            this.Text = "frmBrandManager";
            this.Shown += new System.EventHandler(this.frmBrandManager_Shown);
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public frmBrandManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The account app's AppID later selects the app definition in InitAppBrandView.
        /// </summary>
        public frmBrandManager(CAppHelper AppHelper, CAccountApp AccountApp)
            : this()
        {
            m_AppHelper = AppHelper;
            m_AccountApp = AccountApp;
        }

        /// <summary>
        /// Grid layout used by every other method: row 0 holds headers, column 1 the row number,
        /// column 2 a hidden RID, columns 3 to 6 check boxes for activate, local pricing, price
        /// detail and debug, column 7 the brand-name combo and column 8 the brand ID.
        /// </summary>
        private void InitAppBrandView()
        { 
            m_GridBrandUpdateCtrl.BeginUpdate();

            try
            {
                m_dgvBrands.AutoRedraw = false;

                m_dgvBrands.DefaultFont = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                m_dgvBrands.PageSetup.TopMargin = 1.5F;
                m_dgvBrands.PageSetup.CenterHorizontally = true;
                m_dgvBrands.PageSetup.PrintGridLines = true;
                m_dgvBrands.PageSetup.PrintFixedRow = true;

                m_dgvBrands.ExtendLastCol = false;
                m_dgvBrands.DisplayRowArrow = true;

                CAppHelper.SetGridColor(m_dgvBrands);

                // One row leaves only the header; LoadAppBrandList grows the grid to fit the saved
                // rows.
                m_dgvBrands.Rows = 1;
                m_dgvBrands.Cols = 9;

                m_dgvBrands.Cell(0, 1).Text = quaveTia.Common.CCommonOperation.LanguageConvert("序号");
                m_dgvBrands.Cell(0, 3).Text = quaveTia.Common.CCommonOperation.LanguageConvert("选用");
                m_dgvBrands.Cell(0, 4).Text = quaveTia.Common.CCommonOperation.LanguageConvert("本地计价");
                m_dgvBrands.Cell(0, 5).Text = quaveTia.Common.CCommonOperation.LanguageConvert("显示计价明细");
                m_dgvBrands.Cell(0, 6).Text = quaveTia.Common.CCommonOperation.LanguageConvert("调试厂牌");
                m_dgvBrands.Cell(0, 7).Text = quaveTia.Common.CCommonOperation.LanguageConvert("厂牌名称");
                m_dgvBrands.Cell(0, 8).Text = quaveTia.Common.CCommonOperation.LanguageConvert("厂牌ID");
                m_dgvBrands.Cell(0, 2).Text = quaveTia.Common.CCommonOperation.LanguageConvert("RID");

                m_dgvBrands.Column(7).CellType = Flexcell.CellTypeEnum.ComboBox;
                m_dgvBrands.Column(3).CellType = Flexcell.CellTypeEnum.CheckBox;
                m_dgvBrands.Column(6).CellType = Flexcell.CellTypeEnum.CheckBox;
                m_dgvBrands.Column(4).CellType = Flexcell.CellTypeEnum.CheckBox;
                m_dgvBrands.Column(5).CellType = Flexcell.CellTypeEnum.CheckBox;

                m_dgvBrands.Column(1).Visible = true; 
                m_dgvBrands.Column(3).Visible = true;
                m_dgvBrands.Column(8).Visible = true; 
                m_dgvBrands.Column(7).Visible = true;
                m_dgvBrands.Column(4).Visible = true;
                m_dgvBrands.Column(5).Visible = true;
                m_dgvBrands.Column(6).Visible = true;
                
                // Column 2 is hidden and no method in this form writes to it.
                m_dgvBrands.Column(2).Visible = false; 

                m_dgvBrands.Column(0).Width = 15;
                m_dgvBrands.Column(1).Width = 30;
                m_dgvBrands.Column(3).Width = 40;
                m_dgvBrands.Column(4).Width = 80;
                m_dgvBrands.Column(5).Width = 80;
                m_dgvBrands.Column(6).Width = 80;
                m_dgvBrands.Column(8).Width = 260;
                m_dgvBrands.Column(7).Width = 200;
                m_dgvBrands.Column(2).Width = 15;

                // When no definition matches the account app's ID, the grid keeps only its header
                // row.
                CAppDefine _appDefine = m_ManagerPlatform.AppDefineManager.QueryAppDefineByID(m_AccountApp.AppID);
                if (_appDefine != null)
                {
                    LoadAppBrandList(_appDefine);
                }
            }
            finally
            {
                // Runs even if loading throws, so redraw comes back on and the update guard is
                // released.
                m_dgvBrands.AutoRedraw = true;
                m_dgvBrands.Refresh();

                m_GridBrandUpdateCtrl.EndAllUpdate();
            }
        }

        /// <summary>
        /// AppDefine only gates the call; the brand list comes from the platform and the grid rows
        /// from m_Data. This opens its own update inside the one held by InitAppBrandView.
        /// </summary>
        private void LoadAppBrandList(CAppDefine AppDefine)
        {      
            m_IsLoadedBrand = false;

            m_GridBrandUpdateCtrl.BeginUpdate();
            m_dgvBrands.AutoRedraw = false;

            try
            {
                m_TempBrandTable = m_ManagerPlatform.AccountBrandManager.GetBrandList();
                // Keying on m_brand_id lets SetAppBrandGridValue look up a brand name with
                // Rows.Find.
                m_TempBrandTable.PrimaryKey = new DataColumn[] { m_TempBrandTable.Columns["m_brand_id"] };
                // Flag columns are added when missing so ComboClick can set m_is_activate on a
                // brand row and SetAppBrandGridValue can read all the flags from it.
                if (!m_TempBrandTable.Columns.Contains("m_is_activate"))
                    m_TempBrandTable.Columns.Add("m_is_activate", typeof(bool));
                if (!m_TempBrandTable.Columns.Contains("m_is_calculatebylocal"))
                    m_TempBrandTable.Columns.Add("m_is_calculatebylocal", typeof(bool));
                if (!m_TempBrandTable.Columns.Contains("m_display_detail"))
                    m_TempBrandTable.Columns.Add("m_display_detail", typeof(bool));
 
                CGridHelper.ClearGrid(m_dgvBrands);

                // Items are added in table row order, so combo index N stands for brand row N.
                FlexCell.ComboBox _comboBox = m_dgvBrands.ComboBox(7);
                if (_comboBox != null)
                {
                    for (int index = 0; index < m_TempBrandTable.Rows.Count; index++)
                    {
                        DataRow _drBrand = m_TempBrandTable.Rows[index];
                        string _brandName = _drBrand["m_brand_name"].ToString();
                        _comboBox.Items.Add(_brandName);
                    }
                }

                if (m_Data != null)
                {
                    ExDataTable _exTable = ExDataTable.SetData(m_Data);
                    if (_exTable != null && _exTable.Rows.Count > 0)
                    {
                        // One grid row per saved row plus the header: 3 saved brands give Rows =
                        // 4, filled as rows 1 to 3 under header row 0.
                        m_dgvBrands.Rows = _exTable.Rows.Count + 1;

                        // Added when missing because SetAppBrandGridValue reads m_is_debug from
                        // every row it writes.
                        if (!_exTable.Columns.Contains("m_is_debug"))
                            _exTable.Columns.Add("m_is_debug", typeof(bool));

                        SetDefaultBrandGridValue(_exTable);
                    }
                }
            }
            finally
            {
                m_dgvBrands.AutoRedraw = true;
                m_dgvBrands.Refresh();

                m_IsLoadedBrand = true;
                m_dgvBrands.Focus();

                m_GridBrandUpdateCtrl.EndAllUpdate();
            }
        }

        /// <summary>
        /// Writes one settings row into grid row AGridRowIndex: the row number in column 1, the
        /// brand ID in column 8, the name found in the brand list in column 7 (left as it was when
        /// the ID is not found), and the four flags as Boolean text in columns 3 to 6. Both saved
        /// rows and brand-list rows pass through here, so ARow needs m_brand_id and all four flag
        /// columns.
        /// </summary>
        private void SetAppBrandGridValue(int AGridRowIndex, DataRow ARow)
        {
            m_dgvBrands.Cell(AGridRowIndex, 1).Text = AGridRowIndex.ToString();

            string _brandID = ARow["m_brand_id"].ToString();
            m_dgvBrands.Cell(AGridRowIndex, 8).Text = _brandID;

            DataRow _drBrand = m_TempBrandTable.Rows.Find(_brandID);
            if (_drBrand != null)
            {
                m_dgvBrands.Cell(AGridRowIndex, 7).Text = _drBrand["m_brand_name"].ToString(); 
            }
            
            m_dgvBrands.Cell(AGridRowIndex, 3).Text = ExConvert.ToBoolean(ARow["m_is_activate"]).ToString(); 
            m_dgvBrands.Cell(AGridRowIndex, 4).Text = ExConvert.ToBoolean(ARow["m_is_calculatebylocal"]).ToString();
            m_dgvBrands.Cell(AGridRowIndex, 5).Text = ExConvert.ToBoolean(ARow["m_display_detail"]).ToString();
            m_dgvBrands.Cell(AGridRowIndex, 6).Text = ExConvert.ToBoolean(ARow["m_is_debug"]).ToString();
        }

        /// <summary>
        /// Clears the grid and writes table row i to grid row i + 1; the caller must have set Rows
        /// large enough beforehand.
        /// </summary>
        private void SetDefaultBrandGridValue(ExDataTable ATable)
        {
            CGridHelper.ClearGrid(m_dgvBrands);

            if (ATable != null && ATable.Rows.Count > 0)
            {
                for (int index = 0; index < ATable.Rows.Count; index++)
                {
                    DataRow _row = ATable.Rows[index];
                    this.SetAppBrandGridValue(index + 1, _row);
                }
            }
        }

        /// <summary>
        /// When the user picks a brand in column 7, the combo's selected index picks the same row
        /// of m_TempBrandTable; that brand row is marked activated in the table and copied into the
        /// current grid row, replacing its ID, name and flags.
        /// </summary>
        private void m_dgvBrands_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
            if (!m_GridBrandUpdateCtrl.IsUpdating)
            {
                int _currRow = m_dgvBrands.ActiveCell.Row;
                int _currCol = m_dgvBrands.ActiveCell.Col;
                if (_currCol == 7)
                {
                    FlexCell.ComboBox _comboBox = m_dgvBrands.ComboBox(_currCol);
                    DataRow _drBrand = m_TempBrandTable.Rows[_comboBox.SelectedIndex];
                    _drBrand["m_is_activate"] = true; //同时自动将选用设置为True
                    this.SetAppBrandGridValue(_currRow, _drBrand);  
                }
            }
        }

        /// <summary>
        /// Must be called before the form is used: it stores the platform, the saved bytes and the
        /// save callback, then builds and fills the grid.
        /// </summary>
        public void Initialize(CToolApplication Application, byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall)
        {
            m_Application = Application;
            m_Data = AData;
            m_ManagerPlatform = Application.ManagerPlatform;
            //事件注册
            OnSaveBrandEvent = ASaveGroupPolicyBackcall;   
 
            this.InitAppBrandView();
        }

        /// <summary>
        /// The callback receives bytes rebuilt from the grid's cell text; m_Data is not updated by
        /// saving.
        /// </summary>
        private void m_tbSave_Click(object sender, EventArgs e)
        { 
            //1.获取厂牌参数
            byte[] _brandBytes = this.GetDefaultBrand();
            //2.保存表格数据 
            OnSaveBrandEvent(_brandBytes);
        }

        /// <summary>
        /// 获取厂牌保存参数
        /// </summary>
        private byte[] GetDefaultBrand()
        {
            // Builds a table with the same column names SetAppBrandGridValue reads, so the
            // returned bytes have the layout Initialize reads back as saved data.
            byte[] _data = null; 
            ExDataTable _exTable = new ExDataTable();
            _exTable.Columns.Add("m_brand_id", typeof(string));
            _exTable.Columns.Add("m_is_activate", typeof(bool));
            _exTable.Columns.Add("m_is_calculatebylocal", typeof(bool));
            _exTable.Columns.Add("m_display_detail", typeof(bool));
            _exTable.Columns.Add("m_is_debug", typeof(bool));
            // The loop variable indexes grid rows, starting at 1 to skip header row 0; rows whose
            // brand ID in column 8 is empty, such as ones just added with New, are left out.
            for (int col = 1; col < m_dgvBrands.Rows; col++)
            {
                string _value = m_dgvBrands.Cell(col, 8).Text;  
                bool _bValue = false;
                if (!string.IsNullOrEmpty(_value))
                {
                    DataRow _drNew = _exTable.NewRow();
                    _drNew["m_brand_id"] = _value;
                    // Columns 3 to 6 are read in turn, each check-box text converted to a bool,
                    // reusing _value and _bValue.
                    _value = m_dgvBrands.Cell(col, 3).Text;
                    _bValue = CCommonOperation.ToBool(_value);
                    _drNew["m_is_activate"] = _bValue;
                    _value = m_dgvBrands.Cell(col, 4).Text;
                    _bValue = CCommonOperation.ToBool(_value);
                    _drNew["m_is_calculatebylocal"] = _bValue;
                    _value = m_dgvBrands.Cell(col, 5).Text;
                    _bValue = CCommonOperation.ToBool(_value);
                    _drNew["m_display_detail"] = _bValue;
                    _value = m_dgvBrands.Cell(col, 6).Text;
                    _bValue = CCommonOperation.ToBool(_value);
                    _drNew["m_is_debug"] = _bValue;
                    _exTable.Rows.Add(_drNew);
                }
            }
            // Marks the added rows unchanged before the table is serialized through Vdata.
            _exTable.AcceptChanges();
            _data = _exTable.Vdata;
            return _data;
        }

        /// <summary>
        /// Deletes the grid row holding the active cell; the change reaches the saved data only
        /// when Save rebuilds it from the grid.
        /// </summary>
        private void m_btnDelete_Click(object sender, EventArgs e)
        {
            m_dgvBrands.Row(m_dgvBrands.ActiveCell.Row).Delete();
        }

        /// <summary>
        /// Appends one empty row; it is saved only once a brand is picked, since that fills column
        /// 8 with an ID.
        /// </summary>
        private void m_btnNew_Click(object sender, EventArgs e)
        { 
            m_dgvBrands.Rows = m_dgvBrands.Rows +1;
        }

        /// <summary>
        /// Unchecking activate in column 3 also clears debug, price detail and local pricing in
        /// columns 6, 5 and 4 of that row; checking it changes nothing else. The clearing writes
        /// run inside an update, so this handler and ComboClick ignore them.
        /// </summary>
        private void m_dgvBrands_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        { 
            if (e.Col == 3 && !m_GridBrandUpdateCtrl.IsUpdating)
            {
                string _currValue = m_dgvBrands.Cell(e.Row, e.Col).Text;
                bool _bValue = CCommonOperation.ToBool(_currValue); 
                if (!_bValue)
                {
                    m_GridBrandUpdateCtrl.BeginUpdate();
                    try
                    {
                        m_dgvBrands.AutoRedraw = false;

                        m_dgvBrands.Cell(e.Row, 6).Text = false.ToString();
                        m_dgvBrands.Cell(e.Row, 5).Text = false.ToString();
                        m_dgvBrands.Cell(e.Row, 4).Text = false.ToString();
                    }
                    finally
                    {
                        m_dgvBrands.AutoRedraw = true;
                        m_dgvBrands.Refresh();

                        m_GridBrandUpdateCtrl.EndAllUpdate();
                    }
                }  
            } 
        } 

        private void frmBrandManager_Shown(object sender, EventArgs e)
        { 
            this.Refresh();
        }

        #region IGroupPolicyEditor 成员

        public void Initialize(byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        private void m_tbCancel_Click(object sender, EventArgs e)
        {

        }
    }
}
