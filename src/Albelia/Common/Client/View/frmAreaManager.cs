/*
 * A form that edits areas and the cities under each area in two FlexCell grids: areas on the left,
 * and on the right the cities of whichever area row is active. Rows are filled from AreaManager
 * and from each area's city list, and hidden ID columns let the code map a grid row back to its
 * object. Edits are copied from cells into those objects, area cells as they change and city cells
 * as they are left. Changes are written by the Save button or by answering Yes when leaving an
 * area row with pending changes. Two pieces of shared state gate this flow: m_IsLoaded controls
 * whether the area list reloads and whether leaving a row prompts, and m_AreaControl suppresses
 * write-back while the code fills the grid.
 */
namespace Albelia.Common.Client.View
{
    using System;
    using System.Windows.Forms;
    using FlexCell;
    using quaveTia.Common;
    using quaveTia.Common.Client;
    using TalbeRex;

    public partial class frmAreaManager : CBaseView
    {
        private CToolApplication m_Application;
        /// <summary>
        /// False means the next LoadAreaList call rebuilds the area grid, and it also stops
        /// m_dgvArea_LeaveRow from prompting. It starts false and is set true at the end of each
        /// load.
        /// </summary>
        bool m_IsLoaded;

        /// <summary>
        /// InitializeComponent must run first so the grids exist. The two update-control fields are
        /// initialized before this body runs, so the grid setup can open and close updates on them.
        /// No data is loaded here; that waits for ShowView or UpdateView.
        /// </summary>
        public frmAreaManager(CToolApplication AToolApp)
            : base()
        {
            InitializeComponent();
            m_Application = AToolApp;
            InitAreaGridView();
            InitCityGridView();
        }

        #region 属性

        protected CToolApplication AccountApplication
        {
            get { return m_Application; }
        }

        protected CAreaManager AreaManager
        {
            get
            {
                // This is looked up through the platform on every access rather than cached.
                return AccountApplication.ManagerPlatform.AreaManager;
            }
        }

        protected CAccountManagerPlatform ManagerPlatform
        {
            get { return AccountApplication.ManagerPlatform; }
        }

        #endregion

        #region 公有方法

        /// <summary>
        /// 更新视图
        /// </summary>
        public override void UpdateView()
        {
            // Clearing the flag is what makes LoadAreaList rebuild the grid. Without it, the
            // Refresh would have no visible effect.
            m_IsLoaded = false;
            AreaManager.Refresh();
            LoadAreaList();
        }

        public override void ShowView(Panel APanel)
        {
            // Moves the designer's work-area panel into the host's panel instead of showing the
            // form itself.
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = DockStyle.Fill;
            // This only loads on the first showing or after the flag was cleared. Showing the view
            // again keeps the current grid, including unsaved edits.
            LoadAreaList();
        }

        #endregion

        #region 过程方法

        private void InitAreaGridView()
        {
            try
            {
                m_AreaControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvArea);
                // Row 0 is the header, which leaves 200 data rows.
                m_dgvArea.Rows = 201;
                // Column 0 gets no header text and is only given a width of 15. Data goes in the
                // named columns.
                m_dgvArea.Cols = 7;

                m_dgvArea.Cell(0, (int)EAreaColName.SN).Text = CCommonOperation.LanguageConvert("序号");
                m_dgvArea.Cell(0, (int)EAreaColName.Name).Text = CCommonOperation.LanguageConvert("名称");
                m_dgvArea.Cell(0, (int)EAreaColName.Remark).Text = CCommonOperation.LanguageConvert("备注");
                // The hidden ID columns take their header text from the definition constants and
                // are not passed through LanguageConvert.
                m_dgvArea.Cell(0, (int)EAreaColName.RID).Text = TAreaDefine.RID;
                m_dgvArea.Cell(0, (int)EAreaColName.AreaID).Text = TAreaDefine.AreaID;
                m_dgvArea.Cell(0, (int)EAreaColName.CountryID).Text = TAreaDefine.CountryID;

                m_dgvArea.Column((int)EAreaColName.SN).Visible = true;
                m_dgvArea.Column((int)EAreaColName.Name).Visible = true;
                m_dgvArea.Column((int)EAreaColName.Remark).Visible = true;

                // RID stays in the grid while hidden, because GetAreaDefine and the delete handler
                // read it to find the area object for a row.
                m_dgvArea.Column((int)EAreaColName.RID).Visible = false;
                m_dgvArea.Column((int)EAreaColName.CountryID).Visible = false;
                m_dgvArea.Column((int)EAreaColName.AreaID).Visible = false;

                m_dgvArea.Column(0).Width = 15;
                m_dgvArea.Column((int)EAreaColName.SN).Width = 30;
                m_dgvArea.Column((int)EAreaColName.CountryID).Width = 30;
                m_dgvArea.Column((int)EAreaColName.Name).Width = 180;
                m_dgvArea.Column((int)EAreaColName.Remark).Width = 110;
                m_dgvArea.Column((int)EAreaColName.AreaID).Width = 60;
                m_dgvArea.Column((int)EAreaColName.RID).Width = 10;
            }
            finally
            {
                m_dgvArea.AutoRedraw = true;
                m_dgvArea.Refresh();
                m_AreaControl.EndUpdate();
            }
        }

        private void InitCityGridView()
        {
            try
            {
                
                m_CityControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvCity);
                // Same layout as the area grid: a header row plus 200 data rows.
                m_dgvCity.Rows = 201;
                m_dgvCity.Cols = 9;

                m_dgvCity.Cell(0, (int)ECityColName.SN).Text = CCommonOperation.LanguageConvert("序号");
                m_dgvCity.Cell(0, (int)ECityColName.Name).Text = CCommonOperation.LanguageConvert("名称");
                m_dgvCity.Cell(0, (int)ECityColName.ZoneCode).Text = CCommonOperation.LanguageConvert("区号");
                m_dgvCity.Cell(0, (int)ECityColName.Postalcode).Text = CCommonOperation.LanguageConvert("邮编");
                m_dgvCity.Cell(0, (int)ECityColName.Remark).Text = CCommonOperation.LanguageConvert("备注");
                m_dgvCity.Cell(0, (int)ECityColName.RID).Text = TCityDefine.RID;
                m_dgvCity.Cell(0, (int)ECityColName.AreaID).Text = TCityDefine.AreaID;
                m_dgvCity.Cell(0, (int)ECityColName.CityID).Text = TCityDefine.CityID;

                m_dgvCity.Column((int)ECityColName.SN).Visible = true;
                m_dgvCity.Column((int)ECityColName.Name).Visible = true;
                m_dgvCity.Column((int)ECityColName.ZoneCode).Visible = true;
                m_dgvCity.Column((int)ECityColName.Postalcode).Visible = true;
                m_dgvCity.Column((int)ECityColName.Remark).Visible = true;

                // RID is hidden but required: an empty RID cell is how m_dgvCity_EditRow
                // recognises a row that has no city object yet.
                m_dgvCity.Column((int)ECityColName.RID).Visible = false;
                m_dgvCity.Column((int)ECityColName.AreaID).Visible = false;
                m_dgvCity.Column((int)ECityColName.CityID).Visible = false;

                m_dgvCity.Column(0).Width = 15;
                m_dgvCity.Column((int)ECityColName.SN).Width = 30;
                m_dgvCity.Column((int)ECityColName.Name).Width = 180;
                m_dgvCity.Column((int)ECityColName.ZoneCode).Width = 80;
                m_dgvCity.Column((int)ECityColName.Postalcode).Width = 110;
                m_dgvCity.Column((int)ECityColName.Remark).Width = 110;
                m_dgvCity.Column((int)ECityColName.RID).Width = 10;
                m_dgvCity.Column((int)ECityColName.AreaID).Width = 10;
                m_dgvCity.Column((int)ECityColName.CityID).Width = 10;
            }
            finally
            {
                m_dgvCity.AutoRedraw = true;
                m_dgvCity.Refresh();
                m_CityControl.EndUpdate();
            }
        }

        /// <summary>
        /// 加载区域
        /// </summary>
        private void LoadAreaList()
        {
            if (!m_IsLoaded)
            {
                CAreaDefine AreaDefine = null;
                try
                {
                    // The update is held open so m_dgvArea_CellChange does not copy the values
                    // written below back into the objects.
                    m_AreaControl.BeginUpdate();
                    m_dgvArea.AutoRedraw = false;
                    CGridHelper.ClearGrid(m_dgvArea);
                    AreaManager.Load();
                    // Grid rows are one ahead of list positions because row 0 is the header. For
                    // example, the third area, at index 2, lands in row 3.
                    for (int index = 1; index <= AreaManager.Count; index++)
                    {
                        AreaDefine = AreaManager[index - 1];
                        SetAreaGridValue(index, AreaDefine);
                    }
                    // Makes row 1 the active row, so the lookup in the finally block resolves the
                    // first area.
                    m_dgvArea.Cell(1, 0).SetFocus();
                }
                finally
                {
                    // This is set in finally, so a failed load still counts as loaded. ShowView
                    // will not retry it, and row-leave prompts resume.
                    m_IsLoaded = true;
                    m_dgvArea.AutoRedraw = true;
                    m_dgvArea.Refresh();
                    m_AreaControl.EndUpdate();
                    // Shows the cities of the active area row. If no area is resolved, the city
                    // grid keeps its previous contents.
                    AreaDefine = GetAreaDefine();
                    if (AreaDefine != null)
                    {
                        LoadCityList(AreaDefine);
                    }
                }
            }
        }

        /// <summary>
        /// 设置区域列表值
        /// </summary>
        /// <param name="Row">行</param>
        /// <param name="Area">区划</param>
        private void SetAreaGridValue(int Row, CAreaDefine Area)
        {
            // Columns are filled by the enum's column numbers, so these writes must match the
            // layout set up in InitAreaGridView.
            m_dgvArea.Cell(Row, (int)EAreaColName.RID).Text = Area.RID.ToString();
            m_dgvArea.Cell(Row, (int)EAreaColName.SN).Text = Area.SN.ToString();
            m_dgvArea.Cell(Row, (int)EAreaColName.AreaID).Text = Area.AreaID.ToString();
            m_dgvArea.Cell(Row, (int)EAreaColName.CountryID).Text = Area.CountryID.ToString();
            m_dgvArea.Cell(Row, (int)EAreaColName.Name).Text = Area.Name.ToString();
            m_dgvArea.Cell(Row, (int)EAreaColName.Remark).Text = Area.Remark.ToString();
        }

        /// <summary>
        /// 加载城市
        /// </summary>
        /// <param name="Area">区域</param>
        private void LoadCityList(CAreaDefine Area)
        {
            try
            {
                m_CityControl.BeginUpdate();
                m_dgvCity.AutoRedraw = false;
                CGridHelper.ClearGrid(m_dgvCity);
                CCityDefine ACityDefine;
                // Cities come from the area object, not from a separate manager. Row n shows the
                // city at position n-1, and GetCityDefine relies on that mapping.
                CCityList AList = Area.GetCityList();
                for (int index = 1; index <= AList.Count; index++)
                {
                    ACityDefine = AList[index - 1];
                    SetCityGridValue(index, ACityDefine);
                }
                // Resets the city selection to the first data row after every reload.
                m_dgvCity.Cell(1, 0).SetFocus();
            }
            finally
            {
                m_dgvCity.AutoRedraw = true;
                m_dgvCity.Refresh();
                m_CityControl.EndUpdate();
            }
        }

        /// <summary>
        /// 设置城市的grid的值
        /// </summary>
        /// <param name="Row">行</param>
        /// <param name="ACityDefine">城市</param>
        private void SetCityGridValue(int Row, CCityDefine ACityDefine)
        {
            m_dgvCity.Cell(Row, (int)ECityColName.RID).Text = ACityDefine.RID.ToString();
            m_dgvCity.Cell(Row, (int)ECityColName.SN).Text = ACityDefine.SN.ToString();
            m_dgvCity.Cell(Row, (int)ECityColName.AreaID).Text = ACityDefine.AreaID.ToString();
            m_dgvCity.Cell(Row, (int)ECityColName.CityID).Text = ACityDefine.CityID.ToString();
            m_dgvCity.Cell(Row, (int)ECityColName.Name).Text = ACityDefine.Name;
            m_dgvCity.Cell(Row, (int)ECityColName.ZoneCode).Text = ACityDefine.ZoneCode;
            m_dgvCity.Cell(Row, (int)ECityColName.Postalcode).Text = ACityDefine.PostalCode;
            m_dgvCity.Cell(Row, (int)ECityColName.Remark).Text = ACityDefine.Remark;
        }

        /// <summary>
        /// 获取当前行的区域
        /// </summary>
        /// <returns>区域</returns>
        private CAreaDefine GetAreaDefine()
        {
            CAreaDefine Result = null;
            // The area is found through the hidden RID text of the active row. Empty or
            // non-numeric text leaves LongID at 0, and callers must handle a null result.
            string AID = m_dgvArea.Cell(m_dgvArea.ActiveCell.Row, (int)EAreaColName.RID).Text;
            long LongID = 0;
            long.TryParse(AID, out LongID);
            Result = AreaManager.GetAreaByID(LongID);
            return Result;
        }

        /// <summary>
        /// 获取当前的城市
        /// </summary>
        /// <returns>城市</returns>
        private CCityDefine GetCityDefine()
        {
            CCityDefine Result = null;
            // The city is chosen by position in the active area, not by its RID. For example,
            // active row 3 maps to Area[2]. This holds only while the grid rows follow the area's
            // list order.
            int index = m_dgvCity.ActiveCell.Row - 1;
            CAreaDefine Area = GetAreaDefine();
            if (Area != null)
            {
                Result = Area[index];
            }
            return Result;
        }

        /// <summary>
        /// 设置区域编辑状态的值
        /// </summary>
        /// <param name="Row">行</param>
        /// <param name="Col">列</param>
        private void SetAreaEditValue(int Row, int Col)
        {
            // Only the AreaID, Name and Remark columns are copied back. Edits to SN, RID or
            // CountryID cells are ignored.
            CAreaDefine Area = GetAreaDefine();
            if (Area != null)
            {
                string StringValue = string.Empty;
                int IntValue = 0;
                switch (Col)
                {
                    case (int)EAreaColName.AreaID:
                        StringValue = m_dgvArea.Cell(Row, Col).Text;
                        // A failed parse leaves IntValue at 0, so text such as "abc" sets AreaID
                        // to 0 if it was not already 0.
                        int.TryParse(StringValue, out IntValue);
                        if (IntValue != Area.AreaID)
                        {
                            Area.AreaID = IntValue;
                        }
                        break;
                    case (int)EAreaColName.Name:
                        StringValue = m_dgvArea.Cell(Row, Col).Text;
                        // The property is assigned only when SameText reports a difference, so
                        // unchanged text never touches the object.
                        if (!CCommonOperation.SameText(StringValue, Area.Name))
                        {
                            Area.Name = StringValue;
                        }
                        break;
                    case (int)EAreaColName.Remark:
                        StringValue = m_dgvArea.Cell(Row, Col).Text;
                        if (!CCommonOperation.SameText(StringValue, Area.Remark))
                        {
                            Area.Remark = StringValue;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 设置城市编辑状态的值
        /// </summary>
        /// <param name="Row">行</param>
        /// <param name="Col">列</param>
        private void SetCityEditValue(int Row, int Col)
        {
            // The target city is taken from the grid's active row, while the text is read from
            // Row. The two must refer to the same row for the value to reach the right city.
            CCityDefine City = GetCityDefine();
            if (City != null)
            {
                string StringValue = string.Empty;
                int IntValue = 0;
                switch (Col)
                {
                    case (int)ECityColName.AreaID:
                        StringValue = m_dgvCity.Cell(Row, Col).Text;
                        // As in the area grid, unparsable text becomes 0.
                        int.TryParse(StringValue, out IntValue);
                        if (IntValue != City.AreaID)
                        {
                            City.AreaID = IntValue;
                        }
                        break;
                    case (int)ECityColName.CityID:
                        StringValue = m_dgvCity.Cell(Row, Col).Text;
                        int.TryParse(StringValue, out IntValue);
                        if (IntValue != City.CityID)
                        {
                            City.CityID = IntValue;
                        }
                        break;
                    case (int)ECityColName.Name:
                        StringValue = m_dgvCity.Cell(Row, Col).Text;
                        if (!CCommonOperation.SameText(StringValue, City.Name))
                        {
                            City.Name = StringValue;
                        }
                        break;
                    case (int)ECityColName.ZoneCode:
                        StringValue = m_dgvCity.Cell(Row, Col).Text;
                        if (!CCommonOperation.SameText(StringValue, City.ZoneCode))
                        {
                            City.ZoneCode = StringValue;
                        }
                        break;
                    case (int)ECityColName.Postalcode:
                        StringValue = m_dgvCity.Cell(Row, Col).Text;
                        if (!CCommonOperation.SameText(StringValue, City.PostalCode))
                        {
                            City.PostalCode = StringValue;
                        }
                        break;
                    case (int)ECityColName.Remark:
                        StringValue = m_dgvCity.Cell(Row, Col).Text;
                        if (!CCommonOperation.SameText(StringValue, City.Remark))
                        {
                            City.Remark = StringValue;
                        }
                        break;
                }
            }
        }

        private void Save()
        {
            // Writes pending changes through the area manager. The grid is not reloaded, and
            // m_IsLoaded stays as it is.
            AreaManager.BatchSave();
        }

        /// <summary>
        /// 取消编辑
        /// </summary>
        private void CancelAreaEdit()
        {
            // Without clearing the flag, LoadAreaList would return at once and the grid would keep
            // the discarded values.
            m_IsLoaded = false;
            AreaManager.CancelEdit();
            LoadAreaList();
        }

        /// <summary>
        /// 取消编辑
        /// </summary>
        private void CancelCityEdit()
        {
            CAreaDefine AreaDefine = GetAreaDefine();
            if (AreaDefine != null)
            {
                // The active cell is recorded before the reload, because LoadCityList moves focus
                // to row 1.
                int ARow = m_dgvCity.ActiveCell.Row;
                int ACol = m_dgvCity.ActiveCell.Col;
                // Only this area's pending changes are discarded. Other areas keep theirs.
                AreaDefine.CancelEdit();                
                LoadCityList(AreaDefine);
                m_dgvCity.Cell(ARow, ACol).SetFocus();
            }
        }

        #endregion

        #region 事件方法

        #region m_dgvArea

        private void m_dgvArea_EnterRow(object Sender, Grid.EnterRowEventArgs e)
        {
            // Each time a different area row is entered, the city grid is rebuilt for it.
            ClickArea();
        }

        /// <summary>
        /// 区域点击
        /// </summary>
        private void ClickArea()
        {
            CAreaDefine Area = GetAreaDefine();
            if (Area != null)
            {
                LoadCityList(Area);
            }
            else
            {
                // A row without a resolvable area, such as a blank row, gets an empty city grid
                // instead of keeping the previous area's cities.
                CGridHelper.ClearGrid(m_dgvCity);
                m_dgvCity.AutoRedraw = true;
                m_dgvCity.Refresh();
            }
        }

        private void m_dgvArea_EditRow(object Sender, Grid.EditRowEventArgs e)
        {
            int ARow = e.Row;
            // An empty RID marks a row that is not yet backed by an object. The first edit in such
            // a row creates the area, and its IDs are written into the hidden cells so later
            // lookups find it.
            if (CCommonOperation.StringEquals(m_dgvArea.Cell(ARow, (int)EAreaColName.RID).Text, string.Empty))
            {
                CAreaDefine Area = AreaManager.Create();
                m_dgvArea.Cell(ARow, (int)EAreaColName.RID).Text = Area.RID.ToString();
                m_dgvArea.Cell(ARow, (int)EAreaColName.SN).Text = Area.SN.ToString();
                m_dgvArea.Cell(ARow, (int)EAreaColName.CountryID).Text = Area.CountryID.ToString();
                m_dgvArea.Cell(ARow, (int)EAreaColName.AreaID).Text = Area.AreaID.ToString();
                // The new area's cities are shown, replacing the previous area's list.
                LoadCityList(Area);
            }
        }
        #endregion

        #region m_dgvCity
        private void m_dgvCity_EditRow(object Sender, Grid.EditRowEventArgs e)
        {
            int ARow = e.Row;
            if (CCommonOperation.StringEquals(m_dgvCity.Cell(ARow, (int)ECityColName.RID).Text, string.Empty))
            {
                // A city can only be created under a resolvable area. Otherwise the row stays
                // unbacked and its edits are not copied anywhere.
                CAreaDefine Area = GetAreaDefine();
                if (Area != null)
                {
                    CCityDefine City = Area.AddCity();
                    m_dgvCity.Cell(ARow, (int)ECityColName.RID).Text = City.RID.ToString();
                    m_dgvCity.Cell(ARow, (int)ECityColName.SN).Text = City.SN.ToString();
                    m_dgvCity.Cell(ARow, (int)ECityColName.AreaID).Text = City.AreaID.ToString();
                    m_dgvCity.Cell(ARow, (int)ECityColName.CityID).Text = City.CityID.ToString();
                }
            }
        }
        #endregion

        #region m_dgvArea

        private void m_dgvArea_LeaveRow(object Sender, Grid.LeaveRowEventArgs e)
        {
            // During loads and reloads the flag is false, so the focus moves LoadAreaList makes do
            // not raise the save prompt.
            if (m_IsLoaded)
            {
                if (AreaManager.IsModified)
                {
                    DialogResult a = System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("是否保存已修改的数据？"),
                        CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (a == DialogResult.Yes)
                    {
                        Save();
                    }
                    else
                    {
                        // Answering No discards every pending area change and rebuilds the whole
                        // grid, which moves focus back to row 1.
                        CancelAreaEdit();
                    }
                }
            }
        }
        #endregion

        #region m_dgvCity

        private void m_dgvCity_LeaveCell(object Sender, Grid.LeaveCellEventArgs e)
        {
            // The open editor is committed first, so the cell text holds the typed value before it
            // is read.
            m_dgvCity.EndCurrentEdit();
            SetCityEditValue(e.Row, e.Col);
        }

        private void m_dgvCity_LeaveRow(object Sender, Grid.LeaveRowEventArgs e)
        {
            m_dgvCity.EndCurrentEdit();
            // The row being left is taken from the active cell, not from the event arguments.
            SetCityEditValue(m_dgvCity.ActiveCell.Row, m_dgvCity.ActiveCell.Col);
        }

        #endregion

        private void m_tbSave_Click(object sender, EventArgs e)
        {
            //先保存区域
            m_dgvArea.EndCurrentEdit();
            // Save can be clicked while a cell is still being edited. Committing and copying each
            // grid's active cell here catches a value that neither CellChange nor LeaveCell has
            // delivered yet.
            SetAreaEditValue(m_dgvArea.ActiveCell.Row, m_dgvArea.ActiveCell.Col);
            m_dgvCity.EndCurrentEdit();
            SetCityEditValue(m_dgvCity.ActiveCell.Row, m_dgvCity.ActiveCell.Col);
            // One BatchSave call follows both copies, so the last edits in either grid go into the
            // same save.
            Save();
        }

        private void m_tbRefreshArea_Click(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void m_tbAreaDelete_Click(object sender, EventArgs e)
        {
            CAreaDefine Area = null;
            // Area deletion asks for confirmation. City deletion below does not.
            if (System.Windows.Forms.MessageBox.Show(GetLocalString("是否删除区域？"), GetLocalString("系统提示"),
                  MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    m_AreaControl.BeginUpdate();
                    m_dgvArea.AutoRedraw = false;
                    // Each selected row is looked up by its RID, and rows whose RID gives no area
                    // are skipped in the manager. DeleteByRow still removes all selected rows from
                    // the grid.
                    for (int index = m_dgvArea.Selection.FirstRow; index <= m_dgvArea.Selection.LastRow; index++)
                    {
                        long AreaRID = 0;
                        long.TryParse(m_dgvArea.Cell(index, (int)EAreaColName.RID).Text, out AreaRID);
                        Area = AreaManager.GetAreaByID(AreaRID);
                        if (Area != null)
                        {
                            AreaManager.Delete(Area);
                        }
                    }
                    m_dgvArea.Selection.DeleteByRow();
                    // After rows are removed, the city grid is reloaded for whichever area row is
                    // now active.
                    Area = GetAreaDefine();
                    if (Area != null)
                    {
                        LoadCityList(Area);
                    }
                }
                finally
                {
                    m_dgvArea.AutoRedraw = true;
                    m_dgvArea.Refresh();
                    m_AreaControl.EndUpdate();
                }
            }
        }

        private void m_tbAreaCancel_Click(object sender, EventArgs e)
        {
            CancelAreaEdit();
        }

        private void m_tbRefreshCity_Click(object sender, EventArgs e)
        {
            CAreaDefine AreaDefine = GetAreaDefine();
            if (AreaDefine != null)
            {
                // Rebuilds the city grid from the area object. Typed values already copied into
                // the objects stay as they are.
                LoadCityList(AreaDefine);
            }
        }

        private void m_tbDeleteCity_Click(object sender, EventArgs e)
        {
            m_dgvCity.AutoRedraw = false;
            try
            {
                CAreaDefine AreaDefine = GetAreaDefine();
                if (AreaDefine != null)
                {
                    CCityDefine City = null;
                    // Cities are removed by position, so the loop runs from last to first. A
                    // removal that shifts later positions then cannot change positions still to be
                    // visited. For example, rows 2–4 delete positions 3, 2 and 1 in that order.
                    for (int index = m_dgvCity.Selection.LastRow; index >= m_dgvCity.Selection.FirstRow; index--)
                    {
                        City = AreaDefine[index - 1];
                        if (City != null)
                        {
                            AreaDefine.DeleteCity(City);
                        }
                    }
                    // Grid rows are removed only when an area was resolved. With no area, the
                    // selection stays on screen.
                    m_dgvCity.Selection.DeleteByRow();
                }
            }
            finally
            {
                m_dgvCity.AutoRedraw = true;
                m_dgvCity.Refresh();
            }
        }

        private void m_tbCancelCityEdit_Click(object sender, EventArgs e)
        {
            CancelCityEdit();
            // After the cancel, the city grid is rebuilt again from the area row active now. This
            // also sends the city focus back to row 1.
            ClickArea();
        }

        #endregion

        /// <summary>
        /// The area grid copies each change to its object as soon as the cell changes, but not the
        /// cells the code writes while it holds m_AreaControl. The city grid waits until the cell
        /// or row is left.
        /// </summary>
        private void m_dgvArea_CellChange(object Sender, Grid.CellChangeEventArgs e)
        {
            if (!m_AreaControl.IsUpdating)
            {
                // Commits the editor so the cell text is final before SetAreaEditValue reads it.
                m_dgvArea.EndCurrentEdit();
                SetAreaEditValue(e.Row, e.Col);
            }
        }

        /// <summary>
        /// IsUpdating is true between BeginUpdate and EndUpdate. m_dgvArea_CellChange checks it so
        /// grid fills done by the code are not written back into the objects.
        /// </summary>
        private quaveTia.Common.Client.CUpdateControl m_AreaControl = new quaveTia.Common.Client.CUpdateControl();
        
        /// <summary>
        /// Paired with the city grid's setup and loading in the same way as m_AreaControl is with
        /// the area grid's.
        /// </summary>
        private quaveTia.Common.Client.CUpdateControl m_CityControl = new quaveTia.Common.Client.CUpdateControl();

    }
}
