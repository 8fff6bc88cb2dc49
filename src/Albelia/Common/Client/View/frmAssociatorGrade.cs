/*
 * Edits a list of associator grades in the left grid and, for the grade on the active row, that
 * grade's modules in the right grid, keeping grid cells and the objects held by m_ManagerPlatform
 * in step. Grid row N shows the item at index N-1 of its list, row 0 being the header, and hidden
 * columns carry the RID and IDs that edits are matched against. Data goes from the managers into
 * the grids through LoadGradeList and LoadGradeModuleList, and back from cells to objects when a
 * cell or row is left, through SetGradeEditValue and SetGradeModuleEditValue. m_IsLoaded turns
 * LoadGradeList into a no-op once the grades are shown, and m_IsModuleLoaded stops module rows
 * being created while the module grid is refilled. Saving goes through the grade manager's
 * BatchSave, and cancelling drops edits and refills the affected grid.
 */
using quaveTia.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TalbeRex;

namespace Albelia.Common.Client.View
{
    public partial class frmAssociatorGrade : TalbeRex.CBaseView
    {
        private CToolApplication m_Application;
        /// <summary>
        /// Source of the managers this view reads and writes: AssociatorGradeManager for grades and
        /// AppDefineManager for applications and their modules.
        /// </summary>
        private CAccountManagerPlatform m_ManagerPlatform;
        #region 变量

        /// <summary>
        /// True once LoadGradeList has filled the grade grid; while true LoadGradeList returns at
        /// once, so UpdateView and CancelAssociatorEdit clear it first to force a refill. It also
        /// gates the save prompt in m_dgvAssGrade_LeaveRow and the module drop-down fill.
        /// </summary>
        private bool m_IsLoaded = false;
        /// <summary>
        /// Set false at the start and true at the end of each LoadGradeModuleList call that gets a
        /// non-null grade.
        /// </summary>
        private bool m_IsModuleLoaded = false;
        #endregion

        #region 构造函数

        public frmAssociatorGrade(CToolApplication AToolApp)
        {
            // Init must run after m_ManagerPlatform is set, because InitGradeModuleView loads
            // AppDefineManager through it to fill the application drop-down.
            InitializeComponent();
            m_Application = AToolApp;
            m_ManagerPlatform = AToolApp.ManagerPlatform;
            Init();
        }

        #endregion

        #region 基础方法

        /// <summary>
        /// Forces a full reload: m_IsLoaded is cleared so LoadGradeList does not skip, and
        /// SetReLoad is called on the grade manager before LoadGradeList calls its Load.
        /// </summary>
        public override void UpdateView()
        {
            m_IsLoaded = false;
            m_ManagerPlatform.AssociatorGradeManager.SetReLoad();
            LoadGradeList();
        }

        /// <summary>
        /// Moves the work area panel, with both grids, into the host's panel and fills it; since
        /// LoadGradeList checks m_IsLoaded, showing the view again keeps the current grid content
        /// and any unsaved edits instead of reloading.
        /// </summary>
        public override void ShowView(System.Windows.Forms.Panel APanel)
        {
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            LoadGradeList();
        }

        #endregion

        #region 初化化会员等级

        /// <summary>
        /// Sets up the columns of both grids once; the grids get their data later from
        /// LoadGradeList.
        /// </summary>
        private void Init()
        {
            InitAssGradeDefineView();
            InitGradeModuleView();
        }

        /// <summary>
        /// Grade grid layout: column 1 SN, hidden column 2 RID and hidden column 3 GradeID, column
        /// 4 the numeric Code, 5 Name and 6 IsGeneral as a check box. SetGradeGridValue,
        /// SetGradeEditValue and the event handlers all address cells by these numbers, so moving a
        /// column means changing each of them.
        /// </summary>
        private void InitAssGradeDefineView()
        {
            //设置表头格式
            m_dgvAssGrade.DefaultFont = new Font("Arial", 9, FontStyle.Regular);
            m_dgvAssGrade.PageSetup.TopMargin = 1.5f;
            m_dgvAssGrade.PageSetup.CenterHorizontally = true;
            m_dgvAssGrade.PageSetup.PrintGridLines = true;
            m_dgvAssGrade.PageSetup.PrintFixedRow = true;
            m_dgvAssGrade.ExtendLastCol = true;
            m_dgvAssGrade.DisplayRowArrow = true;

            CAppHelper.SetGridColor(m_dgvAssGrade);

            // One header row plus 200 data rows; LoadGradeList writes grade I-1 into row I, so the
            // grid has rows for up to 200 grades.
            m_dgvAssGrade.Rows = 201;
            m_dgvAssGrade.Cols = 7;

            m_dgvAssGrade.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            m_dgvAssGrade.Cell(0, 4).Text = CCommonOperation.LanguageConvert("级别");
            m_dgvAssGrade.Cell(0, 5).Text = CCommonOperation.LanguageConvert("名称");
            m_dgvAssGrade.Cell(0, 6).Text = CCommonOperation.LanguageConvert("是否免费");

            //隐藏列
            m_dgvAssGrade.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            m_dgvAssGrade.Cell(0, 3).Text = CCommonOperation.LanguageConvert("m_grade_id");

            //设置列的数据格式
            m_dgvAssGrade.Column(4).Mask = FlexCell.MaskEnum.Number;
            // Column 4 accepts only numbers through its mask, and rejected input raises MaskError,
            // handled in m_dgvAssGrade_MaskError; column 6 becomes a check box whose text
            // SetGradeEditValue turns back into a bool with ToBool.
            m_dgvAssGrade.Column(6).CellType = FlexCell.CellTypeEnum.CheckBox;

            //设置列的可见属性
            m_dgvAssGrade.Column(1).Visible = true;
            m_dgvAssGrade.Column(4).Visible = true;
            m_dgvAssGrade.Column(5).Visible = true;
            m_dgvAssGrade.Column(6).Visible = true;

            //设置列为隐藏
            m_dgvAssGrade.Column(2).Visible = false;
            m_dgvAssGrade.Column(3).Visible = false;

            //设置列的宽度
            m_dgvAssGrade.Column(0).Width = 15;
            m_dgvAssGrade.Column(1).Width = 30;
            m_dgvAssGrade.Column(3).Width = 30;
            m_dgvAssGrade.Column(5).Width = 110;
            m_dgvAssGrade.Column(4).Width = 110;
            m_dgvAssGrade.Column(6).Width = 60;

            m_dgvAssGrade.Column(2).Width = 10;
        }

        /// <summary>
        /// Module grid layout: column 1 SN, hidden columns 2 RID, 3 AppID, 4 ModuleID and 5
        /// GradeID, column 6 the application name as a drop-down, hidden column 7 the English
        /// module name, 8 the module name and 9 the summary.
        /// </summary>
        private void InitGradeModuleView()
        {
            //设置表头格式
            m_dgvGradeModule.DefaultFont = new Font("Arial", 9, FontStyle.Regular);
            m_dgvGradeModule.PageSetup.TopMargin = 1.5f;
            m_dgvGradeModule.PageSetup.CenterHorizontally = true;
            m_dgvGradeModule.PageSetup.PrintGridLines = true;
            m_dgvGradeModule.PageSetup.PrintFixedRow = true;
            m_dgvGradeModule.ExtendLastCol = true;
            m_dgvGradeModule.DisplayRowArrow = true;

            CAppHelper.SetGridColor(m_dgvGradeModule);

            m_dgvGradeModule.Rows = 201;
            m_dgvGradeModule.Cols = 10;

            m_dgvGradeModule.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            m_dgvGradeModule.Cell(0, 6).Text = CCommonOperation.LanguageConvert("应用系统");
            m_dgvGradeModule.Cell(0, 7).Text = CCommonOperation.LanguageConvert("模块英文名");
            m_dgvGradeModule.Cell(0, 8).Text = CCommonOperation.LanguageConvert("模块中文名");
            m_dgvGradeModule.Cell(0, 9).Text = CCommonOperation.LanguageConvert("模块描述");

            //隐藏列
            m_dgvGradeModule.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            m_dgvGradeModule.Cell(0, 3).Text = CCommonOperation.LanguageConvert("AppID");
            m_dgvGradeModule.Cell(0, 4).Text = CCommonOperation.LanguageConvert("ModuleID");
            m_dgvGradeModule.Cell(0, 5).Text = CCommonOperation.LanguageConvert("GradeID");

            //设置列的数据格式
            m_dgvGradeModule.Column(6).CellType = FlexCell.CellTypeEnum.ComboBox;

            // Column 9 stays locked between loads; LoadGradeModuleList, m_dgvAssGrade_EnterRow and
            // m_tbAppDelete_Click unlock it before ClearGrid and lock it again afterwards.
            m_dgvGradeModule.Column(9).Locked = true;

            //设置列的可见属性
            m_dgvGradeModule.Column(1).Visible = true;
            m_dgvGradeModule.Column(6).Visible = true;
            m_dgvGradeModule.Column(7).Visible = false;
            m_dgvGradeModule.Column(8).Visible = true;
            m_dgvGradeModule.Column(9).Visible = true;
            //设置列为隐藏
            m_dgvGradeModule.Column(2).Visible = false;
            m_dgvGradeModule.Column(3).Visible = false;
            m_dgvGradeModule.Column(4).Visible = false;
            m_dgvGradeModule.Column(5).Visible = false;

            //设置列的宽度
            m_dgvGradeModule.Column(0).Width = 15;
            m_dgvGradeModule.Column(1).Width = 30;
            m_dgvGradeModule.Column(6).Width = 200;
            m_dgvGradeModule.Column(7).Width = 150;
            m_dgvGradeModule.Column(8).Width = 180;
            m_dgvGradeModule.Column(9).Width = 230;
            m_dgvGradeModule.Column(2).Width = 10;
            m_dgvGradeModule.Column(3).Width = 10;
            m_dgvGradeModule.Column(4).Width = 10;
            m_dgvGradeModule.Column(5).Width = 10;

            // Application names are added in the order AppDefineManager enumerates them;
            // SetAppComboxSelectIndex and m_dgvGradeModule_ComboClick treat a position in this
            // list as an index into AppDefineManager.
            FlexCell.ComboBox ACombox = m_dgvGradeModule.ComboBox(6);
            // Loaded once here at construction; UpdateView and the refresh button do not rebuild
            // this drop-down.
            m_ManagerPlatform.AppDefineManager.Load();
            foreach (CAppDefine iter in m_ManagerPlatform.AppDefineManager)
            {
                ACombox.Items.Add(iter.NameCN);
            }
        }

        #endregion

        #region 加载列表

        /// <summary>
        /// Clears the grade grid with redraw off, loads the manager, writes grade I-1 into row I,
        /// makes row 1 active and shows that grade's modules. Example: with three grades rows 1 to
        /// 3 are filled, row 1 becomes active, GetAssGrade returns index 0 and its modules fill the
        /// right grid.
        /// </summary>
        private void LoadGradeList()
        {
            if (!m_IsLoaded)
            {
                m_dgvAssGrade.AutoRedraw = false;

                CGridHelper.ClearGrid(m_dgvAssGrade);

                m_ManagerPlatform.AssociatorGradeManager.Load();

                CAssociatorGrade AssGrade;
                for (int I = 1; I <= m_ManagerPlatform.AssociatorGradeManager.Count; I++)
                {
                    AssGrade = m_ManagerPlatform.AssociatorGradeManager[I - 1];
                    SetGradeGridValue(I, AssGrade);
                }

                // Making row 1 active is what lets GetAssGrade below return the first grade; with
                // no grades index 0 fails the Count check, the result is null and
                // LoadGradeModuleList leaves the module grid as it was.
                m_dgvAssGrade.Cell(1, 0).SetFocus();

                m_dgvAssGrade.AutoRedraw = true;
                m_dgvAssGrade.Refresh();

                AssGrade = GetAssGrade();
                LoadGradeModuleList(AssGrade);

                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// Writes one grade into row Row, including the hidden RID and GradeID that the edit
        /// handlers compare against; IsGeneral is stored as its bool text, which SetGradeEditValue
        /// reads back with ToBool.
        /// </summary>
        private void SetGradeGridValue(int Row, CAssociatorGrade AssGrade)
        {
            m_dgvAssGrade.Cell(Row, 1).Text = AssGrade.SN.ToString();
            m_dgvAssGrade.Cell(Row, 4).Text = AssGrade.Code.ToString();
            m_dgvAssGrade.Cell(Row, 5).Text = AssGrade.Name;
            m_dgvAssGrade.Cell(Row, 2).Text = AssGrade.RID.ToString();
            m_dgvAssGrade.Cell(Row, 3).Text = AssGrade.GradeID.ToString();
            m_dgvAssGrade.Cell(Row, 6).Text = AssGrade.IsGeneral.ToString();
        }

        private void LoadGradeModuleList(CAssociatorGrade AssGrade)
        {
            if (AssGrade != null)
            {
                m_IsModuleLoaded = false;
                m_dgvGradeModule.AutoRedraw = false;

                m_dgvGradeModule.Column(9).Locked = false;
                CGridHelper.ClearGrid(m_dgvGradeModule);

                CGradeModuleList List = AssGrade.GetModuleList();
                if (List.Count > 0)
                {
                    for (int I = 1; I <= List.Count; I++)
                    {
                        CGradeModule GradeModule = List[I - 1];
                        SetGradeModGridValue(I, GradeModule);
                    }
                }
                m_dgvGradeModule.AutoRedraw = true;
                m_dgvGradeModule.Refresh();
                m_dgvGradeModule.Column(9).Locked = true;

                m_IsModuleLoaded = true;
            }
        }

        /// <summary>
        /// Selects the application's IndexOf position in AppDefineManager, the same position at
        /// which InitGradeModuleView added its name.
        /// </summary>
        private void SetAppComboxSelectIndex(CAppDefine AppDefine)
        {
            FlexCell.ComboBox ACombox = m_dgvGradeModule.ComboBox(6);
            ACombox.SelectedIndex = m_ManagerPlatform.AppDefineManager.IndexOf(AppDefine);
        }

        private void SetModuleComboxSelectIndex(FlexCell.ComboBox ACombox, CGradeModule AGradeModule)
        {
            CAssociatorGrade AssGrade = GetAssGrade();
            if (AssGrade != null)
            {
                ACombox.SelectedIndex = AssGrade.IndexOf(AGradeModule);
            }
        }

        /// <summary>
        /// A module whose AppID matches no application gets no text in its row.
        /// </summary>
        private void SetGradeModGridValue(int RowIndex, CGradeModule GradeModule)
        {
            CAppDefine AppDefine = m_ManagerPlatform.AppDefineManager.QueryAppDefineByID(GradeModule.AppID);
            if (AppDefine != null)
            {
                SetAppComboxSelectIndex(AppDefine);
                if (AppDefine != null)
                {
                    // Column 8 becomes a drop-down cell by cell, so only rows filled with a module
                    // get one; its items come from m_dgvGradeModule_ComboDropDown, which fills
                    // ComboBox(0) when column 8 opens.
                    m_dgvGradeModule.Cell(RowIndex, 8).CellType = FlexCell.CellTypeEnum.ComboBox;
                    m_dgvGradeModule.Cell(RowIndex, 1).Text = GradeModule.SN.ToString();
                    m_dgvGradeModule.Cell(RowIndex, 6).Text = AppDefine.NameCN;
                    m_dgvGradeModule.Cell(RowIndex, 8).Text = GradeModule.ModuleName;
                    m_dgvGradeModule.Cell(RowIndex, 9).Text = GradeModule.Summarize;
                    m_dgvGradeModule.Cell(RowIndex, 2).Text = GradeModule.RID.ToString();
                    m_dgvGradeModule.Cell(RowIndex, 5).Text = GradeModule.GradeID.ToString();
                    m_dgvGradeModule.Cell(RowIndex, 3).Text = GradeModule.AppID;
                    m_dgvGradeModule.Cell(RowIndex, 4).Text = GradeModule.ModuleID;
                }
            }
        }

        #endregion

        #region 获得内部数据对象的方法

        /// <summary>
        /// Maps the active grade row to the manager: row N gives index N-1, and the header row or a
        /// row past the last grade gives null. Example: with 4 grades, row 5 gives index 4, which
        /// fails Index &lt; Count, so null.
        /// </summary>
        private CAssociatorGrade GetAssGrade()
        {
            CAssociatorGrade Result = null;

            int Index = m_dgvAssGrade.ActiveCell.Row - 1;
            if ((Index >= 0) && (Index < m_ManagerPlatform.AssociatorGradeManager.Count))
            {
                Result = m_ManagerPlatform.AssociatorGradeManager[Index];
            }

            return Result;
        }

        /// <summary>
        /// Same row-to-index mapping for the module grid, applied to the grade on the active grade
        /// row; null when no grade is active or the active module row has no module.
        /// </summary>
        private CGradeModule GetGradeModule()
        {
            CGradeModule Result = null;

            CAssociatorGrade AssGrade = GetAssGrade();
            if (AssGrade != null)
            {
                int Index = m_dgvGradeModule.ActiveCell.Row - 1;
                if ((Index >= 0) && (Index < AssGrade.Count))
                {
                    Result = AssGrade[Index];
                }
            }

            return Result;
        }

        /// <summary>
        /// Reads the hidden AppID of the active module row rather than the visible name, so it
        /// follows the last application written there by m_dgvGradeModule_ComboClick.
        /// </summary>
        private CAppDefine GetAppDefine()
        {
            CAppDefine Result = null;
            string AppID = m_dgvGradeModule.Cell(m_dgvGradeModule.ActiveCell.Row, 3).Text;
            Result = m_ManagerPlatform.AppDefineManager.QueryAppDefineByID(AppID);
            return Result;
        }

        #endregion

        #region 设置模块列表的方法

        /// <summary>
        /// Replaces the drop-down's items with NameCN of each module of the application in GetList
        /// order; m_dgvGradeModule_ComboClick then reads a SelectedIndex of this list as an index
        /// into AppDefine.
        /// </summary>
        private void SetGradeModuleCombox(FlexCell.ComboBox ACombox,CAppDefine AppDefine)
        {
            CAppModuleList ModuleList = AppDefine.GetList();
            ACombox.Items.Clear();
            foreach (CAppModule iter in ModuleList)
            {
                ACombox.Items.Add(iter.NameCN);
            }
        }
        #endregion

        #region 编辑相关的方法

        /// <summary>
        /// Copies one edited grade cell back into the grade on the active row, chosen by column:
        /// hidden column 3, Code, Name and IsGeneral; other columns are ignored. Each property is
        /// assigned only when the cell text differs from it.
        /// </summary>
        private void SetGradeEditValue(int Row,int Col)
        {
            CAssociatorGrade AssGrade = GetAssGrade();
            if (AssGrade != null)
            {
                string Code = string.Empty;
                int nCode = 0;
                bool IsGeneral = false;
                switch (Col)
                {
                    case 3:
                        Code = m_dgvAssGrade.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(Code, AssGrade.GradeID))
                        {
                            AssGrade.GradeID = Code;
                        }
                        break;
                    case 4:
                        Code = m_dgvAssGrade.Cell(Row, Col).Text;
                        // TryParse leaves nCode at 0 on failure, so an empty cell sets Code to 0
                        // unless it already is 0, while "15" sets 15.
                        int.TryParse(Code, out nCode);
                        if (nCode != AssGrade.Code)
                        {
                            AssGrade.Code = nCode;
                        }
                        break;
                    case 5:
                        Code = m_dgvAssGrade.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(Code, AssGrade.Name))
                        {
                            AssGrade.Name = Code;
                        }
                        break;
                    case 6:
                        Code = m_dgvAssGrade.Cell(Row, Col).Text;
                        IsGeneral = CCommonOperation.ToBool(Code);
                        if (IsGeneral != AssGrade.IsGeneral)
                        {
                            AssGrade.IsGeneral = IsGeneral;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Copies a module edit back from the hidden ID columns, not from the visible text: the
        /// application column (6) takes AppID from column 3 and the module column (8) takes
        /// ModuleID from column 4, both written there by m_dgvGradeModule_ComboClick. Column 7 and
        /// other columns change nothing.
        /// </summary>
        private void SetGradeModuleEditValue(int Row,int Col)
        {
            CGradeModule GradeModule = GetGradeModule();
            if (GradeModule != null)
            {
                string ModuleName = string.Empty;
                switch (Col)
                {
                    case 6:
                        ModuleName = m_dgvGradeModule.Cell(Row, 3).Text;
                        if (!CCommonOperation.StringEquals(ModuleName, GradeModule.AppID))
                        {
                            GradeModule.AppID = ModuleName;
                        }
                        break;
                    case 7:
                        break;
                    case 8:
                        ModuleName = m_dgvGradeModule.Cell(Row, 4).Text;
                        if (!CCommonOperation.StringEquals(ModuleName, GradeModule.ModuleID))
                        {
                            GradeModule.ModuleID = ModuleName;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Only the grade manager's BatchSave is called, both from the save button and from the
        /// prompt in m_dgvAssGrade_LeaveRow.
        /// </summary>
        private void Save()
        {
            m_ManagerPlatform.AssociatorGradeManager.BatchSave();
        }

        /// <summary>
        /// Drops the grade manager's pending edits and rebuilds the grade grid; clearing m_IsLoaded
        /// first is what makes LoadGradeList refill instead of returning. After the reload row 1 is
        /// active again.
        /// </summary>
        private void CancelAssociatorEdit()
        {
            int Row = m_dgvAssGrade.ActiveCell.Row;
            int Col = m_dgvAssGrade.ActiveCell.Col;
            m_IsLoaded = false;
            m_ManagerPlatform.AssociatorGradeManager.CancelEdit();
            LoadGradeList();
        }

        /// <summary>
        /// Cancels edits of the active grade only, refills its module grid and puts focus back on
        /// the cell that was active. Example: with the cursor on row 3 column 8, focus returns to
        /// row 3 column 8 after the refill.
        /// </summary>
        private void CancelGradeModuleEdit()
        {
            CAssociatorGrade AssGrade = GetAssGrade();
            if (AssGrade != null)
            {
                int Row = m_dgvGradeModule.ActiveCell.Row;
                int Col = m_dgvGradeModule.ActiveCell.Col;
                AssGrade.CancelEdit();
                LoadGradeModuleList(AssGrade);
                m_dgvGradeModule.Cell(Row, Col).SetFocus();
            }
        }
        #endregion

        #region 窗体事件

        private void m_dgvAssGrade_Click(object Sender, EventArgs e)
        {
               
        }

        /// <summary>
        /// Runs when an item is picked in a module drop-down. In the application column the picked
        /// position indexes AppDefineManager; if it names another application than hidden column 3,
        /// the module gets the new AppID, its name and summary are blanked and column 3 is updated.
        /// In the module column the picked position indexes the modules of the row's application
        /// and fills the hidden English name, hidden ModuleID and summary.
        /// </summary>
        private void m_dgvGradeModule_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
            int RowIndex = m_dgvGradeModule.ActiveCell.Row;
            int ColIndex = m_dgvGradeModule.ActiveCell.Col;
            if (m_dgvGradeModule.ActiveCell.Col == 6)
            {
                FlexCell.ComboBox AppCombox = m_dgvGradeModule.ComboBox(6);
                CAppDefine AppDefine = m_ManagerPlatform.AppDefineManager[AppCombox.SelectedIndex];
                if (AppDefine != null)
                {
                    if (!CCommonOperation.StringEquals(m_dgvGradeModule.Cell(RowIndex, 3).Text, AppDefine.AppID))
                    {
                        CGradeModule GradeModule = GetGradeModule();
                        if (GradeModule != null)
                        {
                            GradeModule.AppID = AppDefine.AppID;
                            GradeModule.ModuleName = string.Empty;
                            GradeModule.Summarize = string.Empty;
                            m_dgvGradeModule.Cell(RowIndex, 8).Text = GradeModule.ModuleName;
                            m_dgvGradeModule.Cell(RowIndex, 9).Text = GradeModule.Summarize;
                        }
                        // Written even when the row has no module object, so GetAppDefine and the
                        // next module drop-down use the newly chosen application.
                        m_dgvGradeModule.Cell(RowIndex, 3).Text = AppDefine.AppID;
                    }
                }
            }
            else if (m_dgvGradeModule.ActiveCell.Col == 8)
            {
                FlexCell.ComboBox AppModuleCombox = m_dgvGradeModule.ComboBox(0);
                CAppDefine AppDefine = GetAppDefine();
                if (AppDefine != null)
                {
                    CAppModule AppModule = AppDefine[AppModuleCombox.SelectedIndex];
                    if (AppModule != null)
                    {
                        m_dgvGradeModule.Cell(RowIndex, 7).Text = AppModule.NameEN;
                        m_dgvGradeModule.Cell(RowIndex, 4).Text = AppModule.ModuleID;
                        m_dgvGradeModule.Cell(RowIndex, 9).Text = AppModule.Summarize;
                    }
                }
            }
            // Commits the drop-down choice into the cell at once, so the text is in place when
            // LeaveCell or LeaveRow copies it.
            m_dgvGradeModule.EndCurrentEdit();
        }

        /// <summary>
        /// A row with an empty RID cell (column 2) counts as new and gets a fresh module from
        /// the active grade. While m_IsModuleLoaded is false this does nothing, so EditRow raised
        /// during a reload never creates modules.
        /// </summary>
        private void m_dgvGradeModule_EditRow(object Sender, FlexCell.Grid.EditRowEventArgs e)
        {
            if (m_IsModuleLoaded)
            {
                int RowIndex = m_dgvGradeModule.ActiveCell.Row;

                if (m_dgvGradeModule.Cell(RowIndex, 2).Text.Equals(string.Empty))
                {
                    CAppDefine AppDefine = GetAppDefine();
                    CAssociatorGrade AssGrade = GetAssGrade();
                    if (AssGrade != null)
                    {
                        CGradeModule GradeModule = AssGrade.CreateGradeModule();
                        m_dgvGradeModule.Cell(RowIndex, 2).Text = GradeModule.RID.ToString();
                        m_dgvGradeModule.Cell(RowIndex, 1).Text = GradeModule.SN.ToString();
                        m_dgvGradeModule.Cell(RowIndex, 5).Text = GradeModule.GradeID.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// EndCurrentEdit first so the text being typed is in the cell before it is copied; the row
        /// passed is the row being left, while the column is taken from the active cell.
        /// </summary>
        private void m_dgvGradeModule_LeaveRow(object Sender, FlexCell.Grid.LeaveRowEventArgs e)
        {
            m_dgvGradeModule.EndCurrentEdit();
            SetGradeModuleEditValue(e.Row, m_dgvGradeModule.ActiveCell.Col);
        }

        /// <summary>
        /// Same commit-then-copy as on leaving a row, for the cell just left.
        /// </summary>
        private void m_dgvGradeModule_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
            m_dgvGradeModule.EndCurrentEdit();
            SetGradeModuleEditValue(e.Row, e.Col);  
        }

        private void m_dgvGradeModule_KeyDown(object Sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Before the module column's list opens, rebuilds the shared cell drop-down from the
        /// modules of the row's application, found through hidden column 3, so the list shows that
        /// application's modules. Does nothing while m_IsLoaded is false or when the row's
        /// application is not found.
        /// </summary>
        private void m_dgvGradeModule_ComboDropDown(object Sender, FlexCell.Grid.ComboDropDownEventArgs e)
        {
            if ((m_IsLoaded) && (e.Col == 8))
            {
                CAppDefine AppDefine = GetAppDefine();
                if (AppDefine != null)
                {
                    FlexCell.ComboBox AppCombox = m_dgvGradeModule.ComboBox(0);
                    SetGradeModuleCombox(AppCombox, AppDefine);
                    CGradeModule GradeModule = GetGradeModule();
                    if (GradeModule != null)
                    {
                        CAssociatorGrade AssGrade = GetAssGrade();                        
                        if (AssGrade != null)
                        {
                            AppCombox.SelectedIndex = AssGrade.IndexOf(GradeModule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A grade row with an empty RID cell counts as new: editing it creates a grade in the
        /// manager and writes its RID, SN, GradeID and IsGeneral into the row, so the RID cell is
        /// no longer empty and further edits on that row create nothing.
        /// </summary>
        private void m_dgvAssGrade_EditRow(object Sender, FlexCell.Grid.EditRowEventArgs e)
        {
            int RowIndex = e.Row;
            if (CCommonOperation.StringEquals(m_dgvAssGrade.Cell(RowIndex, 2).Text, string.Empty))
            {
                CAssociatorGrade AssGrade = m_ManagerPlatform.AssociatorGradeManager.Create();
                m_dgvAssGrade.Cell(RowIndex, 2).Text = AssGrade.RID.ToString();
                m_dgvAssGrade.Cell(RowIndex, 1).Text = AssGrade.SN.ToString();
                m_dgvAssGrade.Cell(RowIndex, 3).Text = AssGrade.GradeID.ToString();
                m_dgvAssGrade.Cell(RowIndex, 6).Text = AssGrade.IsGeneral.ToString();
            }
        }

        /// <summary>
        /// Commits the open edit before SetGradeEditValue reads the cell, so the grade gets the
        /// text just typed.
        /// </summary>
        private void m_dgvAssGrade_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
            m_dgvAssGrade.EndCurrentEdit();
            SetGradeEditValue(e.Row, e.Col);  
        }

        private void m_dgvAssGrade_KeyDown(object Sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Raised when typed text is rejected by a mask; only column 4 shows the warning.
        /// </summary>
        private void m_dgvAssGrade_MaskError(object Sender, FlexCell.Grid.MaskErrorEventArgs e)
        {
            if (e.Col == 4)
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("级别只能输入数字。"), CCommonOperation.LanguageConvert("系统"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Entering a grade row shows that grade's modules; on a row with no grade the module grid
        /// is cleared, with the same unlock, clear and lock of column 9 as in LoadGradeModuleList.
        /// </summary>
        private void m_dgvAssGrade_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
        {
            CAssociatorGrade AssGrade = GetAssGrade();
            if (AssGrade != null)
            {
                LoadGradeModuleList(AssGrade);
            }
            else
            {
                m_dgvGradeModule.Column(9).Locked = false;
                CGridHelper.ClearGrid(m_dgvGradeModule);
                m_dgvGradeModule.AutoRedraw = true;
                m_dgvGradeModule.Refresh();
                m_dgvGradeModule.Column(9).Locked = true;
            }
        }

        /// <summary>
        /// Leaving a grade row with unsaved grade changes asks Yes or No: Yes saves through
        /// BatchSave, No cancels the pending edits and reloads the grade list, which makes row 1
        /// active again. Before the first load completes no prompt appears.
        /// </summary>
        private void m_dgvAssGrade_LeaveRow(object Sender, FlexCell.Grid.LeaveRowEventArgs e)
        {
            if (m_IsLoaded && m_ManagerPlatform.AssociatorGradeManager.IsModified)
            {
                DialogResult Result = MessageBox.Show(CCommonOperation.LanguageConvert("是否保存已修改的数据？"), CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (Result == DialogResult.Yes)
                {
                    Save();
                }
                else
                {
                    CancelAssociatorEdit();
                }
            }
        }

        private void m_tbAppCancel_Click(object sender, EventArgs e)
        {
            CancelAssociatorEdit();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            CancelGradeModuleEdit();
        }

        /// <summary>
        /// A cell still open for editing has not raised LeaveCell yet, so each grid's active cell
        /// is committed and copied into its object before BatchSave; without this the last typed
        /// value would be missing from the save.
        /// </summary>
        private void m_tbAppSave_Click(object sender, EventArgs e)
        {
            m_dgvAssGrade.EndCurrentEdit();
            SetGradeEditValue(m_dgvAssGrade.ActiveCell.Row, m_dgvAssGrade.ActiveCell.Col);
            m_dgvGradeModule.EndCurrentEdit();
            SetGradeModuleEditValue(m_dgvGradeModule.ActiveCell.Row, m_dgvGradeModule.ActiveCell.Col);
            Save();
        }

        /// <summary>
        /// Deletes the grades on the selected rows, then the rows, and refills the module grid for
        /// whichever grade is now active. Redraw is turned back on in finally even if a delete
        /// throws.
        /// </summary>
        private void m_tbAppDelete_Click(object sender, EventArgs e)
        {
            m_dgvAssGrade.AutoRedraw = false;
            try
            {
                CAssociatorGrade AssGrade = null;
                // Walks the selection from its last row upward, so where Delete removes an item
                // from the manager's list, the lower indexes still to be visited stay valid.
                // Example: rows 2 to 4 delete indexes 3, 2 and 1 in that order. The Index check
                // skips the header row and rows past the last grade.
                for (int I = m_dgvAssGrade.Selection.LastRow; I >= m_dgvAssGrade.Selection.FirstRow; I--)
                {
                    int Index = I - 1;
                    if ((Index >= 0) && (Index < m_ManagerPlatform.AssociatorGradeManager.Count))
                    {
                        AssGrade = m_ManagerPlatform.AssociatorGradeManager[Index];
                        m_ManagerPlatform.AssociatorGradeManager.Delete(AssGrade);
                    }
                }

                // Removes the selected rows from the grid too, keeping grid rows and manager
                // indexes aligned when Delete has taken the grades out of the list.
                m_dgvAssGrade.Selection.DeleteByRow();

                m_dgvGradeModule.Column(9).Locked = false;
                CGridHelper.ClearGrid(m_dgvGradeModule);
                m_dgvGradeModule.AutoRedraw = true;
                m_dgvGradeModule.Column(9).Locked = true;
                m_dgvGradeModule.Refresh();

                AssGrade = GetAssGrade();
                if (AssGrade != null)
                {
                    LoadGradeModuleList(AssGrade);
                }
            }
            finally
            {
                m_dgvAssGrade.AutoRedraw = true;
                m_dgvAssGrade.Refresh();
            }
        }

        /// <summary>
        /// Deletes the selected module rows of the active grade, again from the last selected row
        /// upward so remaining indexes stay valid, then removes those rows from the grid; without
        /// an active grade nothing is deleted.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            m_dgvGradeModule.AutoRedraw = false;
            try
            {
                CAssociatorGrade AssGrade = GetAssGrade();
                if (AssGrade != null)
                {
                    CGradeModule GradeModule = null;
                    for (int I = m_dgvGradeModule.Selection.LastRow; I >= m_dgvGradeModule.Selection.FirstRow; I--)
                    {
                        int Index = I - 1;
                        GradeModule = ((Index >= 0) && (Index < AssGrade.Count)) ? AssGrade[Index] : null;
                        if (GradeModule != null)
                        {
                            AssGrade.DeleteModule(GradeModule);
                        }
                    }
                    m_dgvGradeModule.Selection.DeleteByRow();
                }
            }
            finally
            {
                m_dgvGradeModule.AutoRedraw = true;
                m_dgvGradeModule.Refresh();
            }
        }

        /// <summary>
        /// Refresh button: rebuilds both grids from the managers through UpdateView.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            UpdateView();
        }
        #endregion
    }
}
