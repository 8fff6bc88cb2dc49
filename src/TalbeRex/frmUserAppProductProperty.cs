/*
 * Edits which brands a user's application product has activated, shown one per grid row with flags
 * for selection, local pricing, pricing detail and debug. The constructor lays out the grid
 * columns once. ShowDialog then clears the grid and brand list, fills column 7's drop-down from
 * the organisation's brands, loads the product's ActivateBrand bytes into rows and shows the form
 * modally. Grid edits, drop-down picks and toolbar buttons change only the grid until Save
 * serialises the rows back into ActivateBrand. m_GridBrandUpdateCtrl is the shared guard: code
 * that writes cells in bulk brackets itself with it, and the event handlers do nothing while it
 * reports updating.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.Common;
using Albelia.Common.Client.View;
using System.Data;
using Albelia.Common.Client;
namespace TalbeRex
{
    // 机构用户操作权限属性
    public partial class frmUserAppProductProperty : CBaseDialog
    {
        /// <summary>
        /// Supplies the brand and application managers through the properties below, so it must be
        /// set before any of them is read.
        /// </summary>
        private COrganMangerPlatform m_OrganManagerPlatform; // 机构管理信息平台对象
        /// <summary>
        /// Product being edited; set by ShowDialog and used as the source for Cancel and the target
        /// for Save.
        /// </summary>
        private CUserAppProduct m_UserAppProduct;            // 用户应用产品
        /// <summary>
        /// Set by ShowDialog; LoadBrandList reads its brand list, and Save does nothing while it is
        /// null.
        /// </summary>
        private COrganDefine m_OrganDefine;                  // 机构定义
        private bool m_IsLoadedBrand;                            // 是否加载厂牌数据标志

        /// <summary>
        /// Update guard: while IsUpdating is true, ComboClick and CellChange skip their work, so
        /// cell writes made by code do not re-run the handlers.
        /// </summary>
        private quaveTia.Common.Client.CUpdateControl m_GridBrandUpdateCtrl = new quaveTia.Common.Client.CUpdateControl();
        /// <summary>
        /// Holds brands in the same order as the items of column 7's drop-down, so a drop-down
        /// SelectedIndex indexes straight into this list.
        /// </summary>
        private CBrandDefineList m_BrandList = new CBrandDefineList();

        protected COrganMangerPlatform OrganManagerPlatform
        { get { return m_OrganManagerPlatform; } }


        protected CAppDefineManager AppProductManager
        {
            get { return m_OrganManagerPlatform.AppDefineManager; }
        }


        /// <summary>
        /// Reached through the OrganManagerPlatform property; used to resolve brand IDs to brand
        /// definitions when filling the drop-down and the rows.
        /// </summary>
        protected CBrandManager BrandManager
        {
            get { return OrganManagerPlatform.BrandManager; }
        }

        protected COrganDefine OrganDefine
        {
            get { return m_OrganDefine; }
        }


        /// <summary>
        /// The platform is stored before InitializeComponent and InitUserBrandView, which build the
        /// grid and its column layout once; per-call data is loaded later by ShowDialog.
        /// </summary>
        public frmUserAppProductProperty(COrganMangerPlatform AOrganManagerPlatform)
        {
            m_OrganManagerPlatform = AOrganManagerPlatform;
            InitializeComponent();
            InitUserBrandView();
        }

        /// <summary>
        /// Lays out a header-only grid of nine columns: 1 sequence number, 2 hidden RID, 3
        /// selected, 4 local pricing, 5 pricing detail, 6 debug, 7 brand name drop-down and 8 brand
        /// ID. Header texts pass through LanguageConvert, and column 0 gets no title, only a width.
        /// </summary>
        private void InitUserBrandView()
        {
            m_GridBrandUpdateCtrl.BeginUpdate();
            try
            {
                CAppHelper.SetGridColor(m_dgvBrands);
                m_dgvBrands.Rows = 1;
                m_dgvBrands.Cols = 9;
                m_dgvBrands.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
                m_dgvBrands.Cell(0, 3).Text = CCommonOperation.LanguageConvert("选用");
                m_dgvBrands.Cell(0, 4).Text = CCommonOperation.LanguageConvert("本地计价");
                m_dgvBrands.Cell(0, 5).Text = CCommonOperation.LanguageConvert("显示计价明细");
                m_dgvBrands.Cell(0, 6).Text = CCommonOperation.LanguageConvert("调试厂牌");
                m_dgvBrands.Cell(0, 7).Text = CCommonOperation.LanguageConvert("厂牌名称");
                m_dgvBrands.Cell(0, 8).Text = CCommonOperation.LanguageConvert("厂牌ID");
                m_dgvBrands.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");

                m_dgvBrands.Column(7).CellType = FlexCell.CellTypeEnum.ComboBox;
                m_dgvBrands.Column(3).CellType = FlexCell.CellTypeEnum.CheckBox;
                m_dgvBrands.Column(6).CellType = FlexCell.CellTypeEnum.CheckBox;
                m_dgvBrands.Column(4).CellType = FlexCell.CellTypeEnum.CheckBox;
                m_dgvBrands.Column(5).CellType = FlexCell.CellTypeEnum.CheckBox;

                m_dgvBrands.Column(1).Visible = true;
                m_dgvBrands.Column(3).Visible = true;
                m_dgvBrands.Column(8).Visible = true;
                m_dgvBrands.Column(7).Visible = true;
                m_dgvBrands.Column(4).Visible = true;
                m_dgvBrands.Column(5).Visible = true;
                m_dgvBrands.Column(6).Visible = true;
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
            }
            finally
            {
                // Redraw is turned back on and the guard closed even if a column setting throws.
                m_dgvBrands.AutoRedraw = true;
                m_dgvBrands.Refresh();
                m_GridBrandUpdateCtrl.EndAllUpdate();
            }

        }


        /// <summary>
        /// Resets state between dialog openings: it empties m_BrandList so LoadBrandList does not
        /// append to the previous organisation's brands, and cuts the grid back to its header row.
        /// </summary>
        private void Init()
        {

            try
            {
                if (m_BrandList != null)
                {
                    m_BrandList.Clear();
                }

                m_GridBrandUpdateCtrl.BeginUpdate();
                m_dgvBrands.AutoRedraw = false;
                Albelia.Common.Client.View.CGridHelper.ClearGrid(m_dgvBrands);
                m_dgvBrands.Rows = 1;
            }
            finally
            {
                m_dgvBrands.AutoRedraw = true;
                m_dgvBrands.Refresh();
                m_GridBrandUpdateCtrl.EndUpdate();
            }

        }


        /// <summary>
        /// Returns true only when the form closes with DialogResult.OK, which the Exit button sets.
        /// Init must run first so the brand list and drop-down start empty, and the drop-down items
        /// are then added in m_BrandList order so their indexes line up.
        /// </summary>
        public bool ShowDialog(COrganDefine AOrganDefine, CUserAppProduct AUserAuthorizedProduct)
        {
            bool _result = false;
            Init();

            m_OrganDefine = AOrganDefine;
            m_UserAppProduct = AUserAuthorizedProduct;
            try
            {
                m_GridBrandUpdateCtrl.BeginUpdate();

                // Column 7 is the only ComboBox column, so this is the brand-name drop-down; if it
                // is null, neither it nor m_BrandList is filled.
                FlexCell.ComboBox _comb = m_dgvBrands.ComboBox(7);
                if (_comb != null)
                {
                    _comb.Items.Clear();
                    CBrandDefineList _brandlist = LoadBrandList();
                    if (_brandlist != null && _brandlist.Count > 0)
                    {
                        foreach (CBrandDefine _item in _brandlist)
                        {
                            _comb.Items.Add(_item.Name_CN);
                        }
                    }
                }
            }
            finally
            {
                m_GridBrandUpdateCtrl.EndUpdate();
                // Rows are loaded after the guard closes, and LoadUserProductBrand opens the guard
                // again for its own writes.
                LoadUserProductBrand(AUserAuthorizedProduct);
            }

            _result = base.ShowDialog() == DialogResult.OK;
            return _result;
        }


        // 获取机构厂牌列表
        private CBrandDefineList LoadBrandList()
        {
            if (m_BrandList == null)
            {
                m_BrandList = new CBrandDefineList();
            }

            // Each organisation brand ID is resolved through BrandManager, and IDs it cannot
            // resolve are skipped. For example, with three organisation brands of which one is
            // unknown, the list ends with two entries and the drop-down with two items.
            COrganBrandList _organbrandlist = OrganDefine.QueryBrandList();
            if (_organbrandlist != null && _organbrandlist.Count > 0)
            {
                CBrandDefine _branddefine = null;

                foreach (COrganBrand _item in _organbrandlist)
                {
                    if (BrandManager != null)
                    {
                        _branddefine = BrandManager.QueryBrand(_item.BrandID);
                        if (_branddefine != null)
                        {
                            m_BrandList.Add(_branddefine);
                        }
                    }
                }
            }

            return m_BrandList;
        }




        // 取得用户应用产品
        private void LoadUserProductBrand(CUserAppProduct AUserAppProduct)
        {

            // A null product leaves the grid as it was. Otherwise the grid is cleared, and each
            // row of the table decoded from ActivateBrand becomes grid row 1, 2 and so on in turn.
            // Rows grows by one each time, so a three-row table ends with Rows at 4, counting the
            // header.
            if (AUserAppProduct != null)
            {

                try
                {
                    m_GridBrandUpdateCtrl.BeginUpdate();
                    m_dgvBrands.AutoRedraw = false;
                    CGridHelper.ClearGrid(m_dgvBrands);

                    byte[] _brand = AUserAppProduct.ActivateBrand;
                    if (_brand != null)
                    {
                        ExDataTable _table = ExDataTable.SetData(_brand);
                        if (_table != null && _table.Rows.Count > 0)
                        {
                           
                            int _rowIndex = 0;
                            foreach (DataRow _item in _table.Rows)
                            {
                                _rowIndex++;
                                
                                
                                // Row 0 is the header, so the grid needs one more row than the
                                // data index.
                                m_dgvBrands.Rows = _rowIndex + 1;
                                SetAppBrandGridValue(_rowIndex, _item);
                            }
                        }
                    }
                }
                finally
                {
                    m_dgvBrands.AutoRedraw = true;
                    m_dgvBrands.Refresh();
                    m_GridBrandUpdateCtrl.EndUpdate();
                }
            }
        }


        /// <summary>
        /// Fills a row from a brand picked in the drop-down. The row becomes selected and its
        /// pricing, detail and debug flags are reset to false, replacing whatever the row held.
        /// </summary>
        private void SetAppBrandGridValue(int AGridRowIndex,
                                           CBrandDefine ABrandDefine)
        {

            m_dgvBrands.Cell(AGridRowIndex, 1).Text = AGridRowIndex.ToString();
            m_dgvBrands.Cell(AGridRowIndex, 8).Text = ABrandDefine.BrandID;

            m_dgvBrands.Cell(AGridRowIndex, 7).Text = ABrandDefine.Name_CN;
            
            m_dgvBrands.Cell(AGridRowIndex, 3).Text = true.ToString();
            m_dgvBrands.Cell(AGridRowIndex, 4).Text = false.ToString();
            m_dgvBrands.Cell(AGridRowIndex, 5).Text = false.ToString();
            m_dgvBrands.Cell(AGridRowIndex, 6).Text = false.ToString();
        }

        /// <summary>
        /// Fills a row from a saved record, reading the same five column names that GetDefaultBrand
        /// writes. The name is looked up through BrandManager by ID; if no brand is found, the ID
        /// is still shown but the name cell is left untouched.
        /// </summary>
        private void SetAppBrandGridValue(int AGridRowIndex,
                                            System.Data.DataRow ARow)
        {

            m_dgvBrands.Cell(AGridRowIndex, 1).Text = AGridRowIndex.ToString();
            string _brandId = ARow["m_brand_id"].ToString();
            m_dgvBrands.Cell(AGridRowIndex, 8).Text = _brandId;

            CBrandDefine _brand = BrandManager.QueryBrand(_brandId);
            if (_brand != null)
            {
                m_dgvBrands.Cell(AGridRowIndex, 7).Text = _brand.Name_CN;
            }
            m_dgvBrands.Cell(AGridRowIndex, 3).Text = ExConvert.ToBoolean(ARow["m_is_activate"]).ToString();
            m_dgvBrands.Cell(AGridRowIndex, 4).Text = ExConvert.ToBoolean(ARow["m_is_calculatebylocal"]).ToString();
            m_dgvBrands.Cell(AGridRowIndex, 5).Text = ExConvert.ToBoolean(ARow["m_display_detail"]).ToString();
            m_dgvBrands.Cell(AGridRowIndex, 6).Text = ExConvert.ToBoolean(ARow["m_is_debug"]).ToString();

        }
        /// <summary>
        /// Rebuilds the record table from grid rows 1 to Rows-1 and returns its Vdata bytes. Save
        /// stores these bytes in ActivateBrand, and LoadUserProductBrand decodes them again.
        /// </summary>
        private byte[] GetDefaultBrand()
        {
            byte[] _result = null;

            ExDataTable _table = new ExDataTable();

            _table.Columns.Add("m_brand_id", typeof(String));
            _table.Columns.Add("m_is_activate", typeof(Boolean));
            _table.Columns.Add("m_is_calculatebylocal", typeof(Boolean));
            _table.Columns.Add("m_display_detail", typeof(Boolean));
            _table.Columns.Add("m_is_debug", typeof(Boolean));
            string _strBrandid;
            for (int _i = 1; _i < m_dgvBrands.Rows; _i++)
            {
                _strBrandid = m_dgvBrands.Cell(_i, 8).Text;

                bool _bActive = false;
                // Rows without a brand ID, such as a blank row added by New with no brand picked,
                // are dropped. With Rows at 4 and row 2 blank, the table gets two records.
                if (!string.IsNullOrEmpty(_strBrandid))
                {
                    DataRow _row = _table.NewRow();
                    _row["m_brand_id"] = _strBrandid;


                    // From here on _strBrandid is reused to hold each flag cell's text, which
                    // ToBool turns into the stored value.
                    _strBrandid = m_dgvBrands.Cell(_i, 3).Text;
                    _bActive = CCommonOperation.ToBool(_strBrandid);
                    _row["m_is_activate"] = _bActive;

                    _strBrandid = m_dgvBrands.Cell(_i, 4).Text;
                    _bActive = CCommonOperation.ToBool(_strBrandid);
                    _row["m_is_calculatebylocal"] = _bActive;

                    _strBrandid = m_dgvBrands.Cell(_i, 5).Text;
                    _bActive = CCommonOperation.ToBool(_strBrandid);
                    _row["m_display_detail"] = _bActive;

                    _strBrandid = m_dgvBrands.Cell(_i, 6).Text;
                    _bActive = CCommonOperation.ToBool(_strBrandid);
                    _row["m_is_debug"] = _bActive;

                    _table.Rows.Add(_row);
                }
            }
            _table.AcceptChanges();
            _result = _table.Vdata;
            return _result;
        }


        /// <summary>
        /// Does nothing while the guard is up. A pick in column 7 copies the brand at the
        /// drop-down's SelectedIndex in m_BrandList into the active row, relying on the two keeping
        /// the same order.
        /// </summary>
        private void m_dgvBrands_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
            if (!m_GridBrandUpdateCtrl.IsUpdating)
            {
                int _Arow = m_dgvBrands.ActiveCell.Row;
                int _ACol = m_dgvBrands.ActiveCell.Col;
                if (_ACol == 7)
                {
                    FlexCell.ComboBox _CB = m_dgvBrands.ComboBox(_ACol);
                    if (_CB != null)
                    {
                        CBrandDefine _Item = m_BrandList[_CB.SelectedIndex];
                        SetAppBrandGridValue(_Arow, _Item);
                    }
                }
            }
        }

        private void m_dgvBrands_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            // Unchecking Selected on a row also clears that row's debug, detail and local pricing
            // flags; checking it changes nothing else. These cell writes are bracketed by the
            // guard so they are not handled as user edits.
            if (e.Col == 3)
            {
                if (!m_GridBrandUpdateCtrl.IsUpdating)
                {
                    string _strText = m_dgvBrands.Cell(e.Row, e.Col).Text;
                    bool _bChecked = CCommonOperation.ToBool(_strText);
                    if (!_bChecked)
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

        }




        /// <summary>
        /// Closes the dialog with OK whether or not Save was clicked; grid edits are not written
        /// back here.
        /// </summary>
        private void m_btnExit_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Writes the current rows into the product's ActivateBrand, and does nothing unless both
        /// the organisation and the product are set.
        /// </summary>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            if (OrganDefine != null && m_UserAppProduct !=null)
            {
                m_UserAppProduct.ActivateBrand = GetDefaultBrand();
            }
        }

        private void m_btnNewByBrand_Click(object sender, EventArgs e)
        {
            // Adds a blank row, which Save keeps only once a brand has been picked in it.
            m_dgvBrands.Rows = m_dgvBrands.Rows + 1;
        }

        private void m_btnDeleteByBrand_Click(object sender, EventArgs e)
        {
            // Removes the row that holds the active cell.
            m_dgvBrands.Row(m_dgvBrands.ActiveCell.Row).Delete();
        }

        /// <summary>
        /// Reloads the rows from the product's ActivateBrand, discarding any edits made since the
        /// last Save or since the dialog opened.
        /// </summary>
        private void m_btnCancelByBrand_Click(object sender, EventArgs e)
        {
            LoadUserProductBrand(m_UserAppProduct);
        }
    }
}
