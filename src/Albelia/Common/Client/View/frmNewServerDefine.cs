/*
 * Drives a three-tab editor for server configuration held by the account manager platform: areas
 * with their main and secondary servers, server definitions with the business types activated on
 * each, and the business-type catalogue. The data lives in the area, server and business-type
 * managers reached through AccountApplication. Each grid row points back to its model object
 * through a hidden RID cell, and every lookup reads the grid's active row. Edits reach the model
 * through the CellChange and ComboClick handlers; Save buttons call BatchSave, and Cancel buttons
 * discard pending changes through the model's cancel methods before rebuilding the grid. Loading
 * cascades from area to main server to secondary server, and from server definition to its
 * business types, with per-grid CUpdateControl guards keeping programmatic fills from being echoed
 * back as edits and loaded flags making each tab fill only once until refreshed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using FlexCell;
using TalbeRex;

namespace Albelia.Common.Client.View {
    public partial class frmNewServerDefine : CBaseView {
        /// <summary>
        /// The constructor builds all six grids at once. Their data is loaded lazily, tab by tab,
        /// through the Load methods.
        /// </summary>
        public frmNewServerDefine(CToolApplication AToolApp) {
            // Creates the tab pages, grids and tool strips and wires their events. Every Init
            // method below configures grids that exist only after this call, and the tab control
            // is placed into m_WorkArea, which ShowView later moves into the host panel.
            InitializeComponent();
            // The application passed in is the single root for every manager used on this form;
            // the AreaManager, ServerManager and BizTypeManager properties all read through it on
            // each access.
            m_Application               = AToolApp;
            m_ManagerPlatform           = AToolApp.ManagerPlatform;
            // Init must run after m_Application is set. InitActivateBizTypeGridView reads
            // BizTypeManager, which goes through AccountApplication, and would hit a null
            // reference if the field were still empty.
            this.Init();
        }

        /// <summary>
        /// Backs AccountApplication. It is assigned only in the constructor, so all three managers
        /// always come from the same application's platform for the life of the form.
        /// </summary>
        private CToolApplication m_Application;
        private CAccountManagerPlatform m_ManagerPlatform;

        /// <summary>
        /// One helper instance serves every grid. It supplies display names for server type,
        /// platform type and server kind codes when rows are filled, fills the matching combo
        /// lists, and maps a combo SelectedIndex back to a code in the ComboClick handlers.
        /// </summary>
        private CAppHelper m_AppHelper  = new CAppHelper();
        /// <summary>
        /// Guards m_dgvBusinessType; its CellChange and ComboClick handlers test IsUpdating on this
        /// object and do nothing while it is set.
        /// </summary>
        private CUpdateControl m_BizTypeControl = new CUpdateControl();
        /// <summary>
        /// There is one CUpdateControl per grid. BeginUpdate marks the grid as being filled in
        /// code, so its CellChange, ComboClick and row-selection handlers skip their work. Each
        /// BeginUpdate is closed in a finally block.
        /// </summary>
        private CUpdateControl m_ServerDefineControl = new CUpdateControl();
        /// <summary>
        /// Guards m_dgvActivateBizType, the list of business types activated for the selected
        /// server definition.
        /// </summary>
        private CUpdateControl m_ServerBizTypeControl = new CUpdateControl();
        /// <summary>
        /// Guards m_dgvArea during InitAreaGridView and LoadAreaList.
        /// </summary>
        private CUpdateControl m_AreaControl = new CUpdateControl();
        /// <summary>
        /// Guards m_dgvMainServer. SelectAreaServerByArea does nothing while it is set, so a reload
        /// of the main-server grid cannot start while that grid is already being filled or edited
        /// in code.
        /// </summary>
        private CUpdateControl m_MainServerControl = new CUpdateControl();
        /// <summary>
        /// Guards m_dgvChildServer. SelectAreaServer skips its clear-and-reload while this is set.
        /// </summary>
        private CUpdateControl m_ChildServerControl = new CUpdateControl();

        /// <summary>
        /// Each flag is true once its grid has been filled, so switching tabs does not reload it.
        /// Refresh, cancel and UpdateView clear the flags.
        /// </summary>
        private Boolean m_IsLoadedArea;
        private Boolean m_IsLoadedMainServer;
        private Boolean m_IsLoadedChildServer;
        private Boolean m_IsLoadedActivateBizType;
        /// <summary>
        /// Tested by LoadServerDefine. It is cleared by RefreshServerDefine, which both the Refresh
        /// and Cancel buttons of the server tab reach, and by UpdateView.
        /// </summary>
        private Boolean m_IsLoadedServerDefine;
        /// <summary>
        /// Tested by LoadBizTypeDefine. It is cleared by RefreshBizType, reached from the Refresh
        /// and Cancel buttons of the business-type tab, and by UpdateView.
        /// </summary>
        private Boolean m_IsLoadedBizType;

        /// <summary>
        /// Root accessor for the platform. The manager properties below chain through it, so each
        /// access returns whatever manager the application's platform holds at that moment instead
        /// of a reference kept by this form.
        /// </summary>
        protected CToolApplication AccountApplication {
            get { return m_Application; }
        }

        /// <summary>
        /// The platform is resolved through AccountApplication on every access, not taken from the
        /// m_ManagerPlatform field.
        /// </summary>
        protected CAccountManagerPlatform ManagerPlatform {
            get { return AccountApplication.ManagerPlatform; }
        }

        /// <summary>
        /// Areas, each holding its main-server relations. GetAreaByAreaID finds an area by the
        /// AreaID shown in the grid, and Load, Refresh and BatchSave are driven from the
        /// server-deploy tab.
        /// </summary>
        protected CAreaManager AreaManager {
            get { return AccountApplication.ManagerPlatform.AreaManager; }
        }

        /// <summary>
        /// Server definitions, read by position when the grid is filled and searched by RID for
        /// every edit, combo pick and delete on the server-definition tab.
        /// </summary>
        protected CServerManager ServerManager {
            get { return AccountApplication.ManagerPlatform.ServerManager; }
        }

        /// <summary>
        /// Business-type definitions. Their enumeration order fills the activation combo, and the
        /// indexer resolves a picked combo index, so both must see the same sequence; the third tab
        /// also edits this manager directly.
        /// </summary>
        protected CBizTypeManager BizTypeManager {
            get { return AccountApplication.ManagerPlatform.BizTypeManager; }
        }

        #region 初始化
        /// <summary>
        /// Only layouts are configured here; no grid receives data rows. Each call touches its own
        /// grid and guard alone, and InitActivateBizTypeGridView is the only one that reads manager
        /// data, for its combo items.
        /// </summary>
        private void Init() {
            this.InitAreaGridView();
            this.InitMainServerGridView();
            this.InitChildServerGridView();
            this.InitServerDefineGridView();
            this.InitActivateBizTypeGridView();
            this.InitBizTypeDefineGridView();
        }

        private void InitAreaGridView() {
            try {
                // BeginUpdate sits inside try, so the EndUpdate in finally runs even if any later
                // column setting throws, and the guard is never left open.
                m_AreaControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvArea);
                // Rows = 1 leaves only the header row; LoadAreaList grows the grid one row per
                // area.
                m_dgvArea.Rows = 1;
                // Six columns means indices 0 to 5, so every EAreaColName value used below must be
                // under 6, or Cell and Column would address a column the grid does not have.
                m_dgvArea.Cols = 6;
                // Row 0 is the header and column 0 the row-header strip. Hidden columns 2 to 4
                // carry RID, CountryID and AreaID for lookups; GetAreaDefine reads column 4.
                m_dgvArea.Cell(0, (int)EAreaColName.SN).Text = "序号".LanguageConvert();
                m_dgvArea.Cell(0, (int)EAreaColName.Name).Text = "名称".LanguageConvert();
                // The hidden columns are headed with TAreaDefine field names and skip
                // LanguageConvert, unlike the visible SN and Name headers.
                m_dgvArea.Cell(0, (int)EAreaColName.RID).Text = TAreaDefine.RID;
                m_dgvArea.Cell(0, (int)EAreaColName.AreaID).Text = TAreaDefine.AreaID;
                m_dgvArea.Cell(0, (int)EAreaColName.CountryID).Text = TAreaDefine.CountryID;
                m_dgvArea.Column((int)EAreaColName.SN).Visible = true;
                m_dgvArea.Column((int)EAreaColName.Name).Visible = true;
                m_dgvArea.Column((int)EAreaColName.RID).Visible = false;
                m_dgvArea.Column((int)EAreaColName.CountryID).Visible = false;
                m_dgvArea.Column((int)EAreaColName.AreaID).Visible = false;

                // Column 0 is the row-header strip, not one of the EAreaColName columns, so its
                // width is set by plain index.
                m_dgvArea.Column(0).Width = 15;
                m_dgvArea.Column((int)EAreaColName.SN).Width = 30;
                m_dgvArea.Column((int)EAreaColName.CountryID).Width = 30;
                m_dgvArea.Column((int)EAreaColName.Name).Width = 180;
                m_dgvArea.Column((int)EAreaColName.AreaID).Width = 60;
                m_dgvArea.Column((int)EAreaColName.RID).Width = 10;
            }
            finally {
                // This method never turns AutoRedraw off, but forcing it on and refreshing still
                // makes the grid repaint once with its new headers, visibility and widths.
                m_dgvArea.AutoRedraw = true;
                m_dgvArea.Refresh();
                m_AreaControl.EndUpdate();
            }


        }

        /// <summary>
        /// Builds the columns for the main servers of the active area. SetAreaServerGridVaule fills
        /// them, and GetAreaServer reads their RID cell to find the relation under the active area.
        /// </summary>
        private void InitMainServerGridView() {
            try {
                m_MainServerControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvMainServer);
                m_dgvMainServer.Rows = 1;
                // This is the same 18-column layout as the secondary-server grid. Hidden column 2
                // carries the RID that GetAreaServer reads.
                m_dgvMainServer.Cols = 18;
                // Headers are set even for hidden columns, some with raw identifiers such as RID
                // and Type; users only see the headers of the columns made visible below.
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.RID).Text = "RID".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.SN).Text = "序号".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.ServeID).Text = "ServeID".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.Type).Text = "Type".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.PlatformType).Text = "PlatformType".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.IsLoginServer).Text = "帐号服务器".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.ServerKey).Text = "关键字".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.IsDefault).Text = "默认帐号服务器".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.IP).Text = "IP".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.Protocol).Text = "协议".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.Port).Text = "服务端口".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.URL).Text = "URL".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.TypeName).Text = "服务器类型".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.PlatformTypeName).Text = "平台类型".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.Description).Text = "描述".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.ServerKind).Text = "ServerKind".LanguageConvert();
                m_dgvMainServer.Cell(0, (int)EServerDefineColName.ServerKindName).Text = "服务器性质".LanguageConvert();
                // IP edits through a combo cell and IsDefault through a checkbox.
                // SetAreaServerGridVaule writes IsDefault as Boolean text, True or False, for that
                // checkbox to show.
                m_dgvMainServer.Column((int)EServerDefineColName.IP).CellType = CellTypeEnum.ComboBox;
                m_dgvMainServer.Column((int)EServerDefineColName.IsDefault).CellType = CellTypeEnum.CheckBox;
                m_dgvMainServer.Column((int)EServerDefineColName.SN).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.ServeID).Visible = false;
                m_dgvMainServer.Column((int)EServerDefineColName.Type).Visible = false;
                m_dgvMainServer.Column((int)EServerDefineColName.ServerKey).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.IsDefault).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.PlatformType).Visible = false;
                m_dgvMainServer.Column((int)EServerDefineColName.TypeName).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.IsLoginServer).Visible = false;
                m_dgvMainServer.Column((int)EServerDefineColName.IP).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.Protocol).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.Port).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.URL).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.Description).Visible = true;
                m_dgvMainServer.Column((int)EServerDefineColName.RID).Visible = false;
                m_dgvMainServer.Column((int)EServerDefineColName.PlatformTypeName).Visible = true;
                // ServerKind and its name stay hidden in this grid, and SetAreaServerGridVaule
                // never fills either of them.
                m_dgvMainServer.Column((int)EServerDefineColName.ServerKind).Visible = false;
                m_dgvMainServer.Column((int)EServerDefineColName.ServerKindName).Visible = false;
                m_dgvMainServer.Column(0).Width = 15;
                m_dgvMainServer.Column((int)EServerDefineColName.SN).Width = 30;
                m_dgvMainServer.Column((int)EServerDefineColName.ServeID).Width = 10;
                m_dgvMainServer.Column((int)EServerDefineColName.Type).Width = 10;
                m_dgvMainServer.Column((int)EServerDefineColName.PlatformType).Width = 10;
                m_dgvMainServer.Column((int)EServerDefineColName.TypeName).Width = 80;
                m_dgvMainServer.Column((int)EServerDefineColName.PlatformTypeName).Width = 80;
                m_dgvMainServer.Column((int)EServerDefineColName.IsLoginServer).Width = 80;
                m_dgvMainServer.Column((int)EServerDefineColName.IsDefault).Width = 80;
                m_dgvMainServer.Column((int)EServerDefineColName.IP).Width = 100;
                m_dgvMainServer.Column((int)EServerDefineColName.ServerKey).Width = 100;
                m_dgvMainServer.Column((int)EServerDefineColName.Protocol).Width = 60;
                m_dgvMainServer.Column((int)EServerDefineColName.Port).Width = 80;
                m_dgvMainServer.Column((int)EServerDefineColName.URL).Width = 300;
                m_dgvMainServer.Column((int)EServerDefineColName.Description).Width = 200;
                m_dgvMainServer.Column((int)EServerDefineColName.RID).Width = 10;
            }
            finally {
                m_MainServerControl.EndUpdate();
            }
        }

        /// <summary>
        /// Builds the same layout as the main-server grid, column for column, so
        /// SetChildServerGridVaule can use the same EServerDefineColName indices as
        /// SetAreaServerGridVaule.
        /// </summary>
        private void InitChildServerGridView() {
            try {
                m_ChildServerControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvChildServer);
                m_dgvChildServer.Rows = 1;
                // Hidden column 2 holds the RID that GetChildServer reads for each row.
                m_dgvChildServer.Cols = 18;
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.RID).Text = "RID".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.SN).Text = "序号".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.ServeID).Text = "ServeID".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.Type).Text = "Type".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.PlatformType).Text = "PlatformType".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.IsLoginServer).Text = "帐号服务器".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.IP).Text = "IP".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.Protocol).Text = "协议".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.Port).Text = "服务端口".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.URL).Text = "URL".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.TypeName).Text = "服务器类型".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.PlatformTypeName).Text = "平台类型".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.Description).Text = "描述".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.ServerKey).Text = "关键字".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.IsDefault).Text = "默认帐号服务器".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.ServerKind).Text = "ServerKind".LanguageConvert();
                m_dgvChildServer.Cell(0, (int)EServerDefineColName.ServerKindName).Text = "服务器性质".LanguageConvert();

                m_dgvChildServer.Column((int)EServerDefineColName.IP).CellType = CellTypeEnum.ComboBox;
                m_dgvChildServer.Column((int)EServerDefineColName.IsDefault).CellType = CellTypeEnum.CheckBox;
                m_dgvChildServer.Column((int)EServerDefineColName.SN).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.ServeID).Visible = false;
                m_dgvChildServer.Column((int)EServerDefineColName.Type).Visible = false;
                m_dgvChildServer.Column((int)EServerDefineColName.PlatformType).Visible = false;
                m_dgvChildServer.Column((int)EServerDefineColName.TypeName).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.IsLoginServer).Visible = false;
                m_dgvChildServer.Column((int)EServerDefineColName.IsDefault).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.ServerKey).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.IP).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.Protocol).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.Port).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.URL).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.Description).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.RID).Visible = false;
                m_dgvChildServer.Column((int)EServerDefineColName.PlatformTypeName).Visible = true;
                m_dgvChildServer.Column((int)EServerDefineColName.ServerKind).Visible = false;
                m_dgvChildServer.Column((int)EServerDefineColName.ServerKindName).Visible = false;
                m_dgvChildServer.Column(0).Width = 15;
                m_dgvChildServer.Column((int)EServerDefineColName.SN).Width = 30;
                m_dgvChildServer.Column((int)EServerDefineColName.ServeID).Width = 10;
                m_dgvChildServer.Column((int)EServerDefineColName.Type).Width = 10;
                m_dgvChildServer.Column((int)EServerDefineColName.PlatformType).Width = 10;
                m_dgvChildServer.Column((int)EServerDefineColName.TypeName).Width = 80;
                m_dgvChildServer.Column((int)EServerDefineColName.PlatformTypeName).Width = 80;
                m_dgvChildServer.Column((int)EServerDefineColName.IsLoginServer).Width = 80;
                m_dgvChildServer.Column((int)EServerDefineColName.IsDefault).Width = 80;
                m_dgvChildServer.Column((int)EServerDefineColName.ServerKey).Width = 100;
                m_dgvChildServer.Column((int)EServerDefineColName.IP).Width = 100;
                m_dgvChildServer.Column((int)EServerDefineColName.Protocol).Width = 60;
                m_dgvChildServer.Column((int)EServerDefineColName.Port).Width = 80;
                m_dgvChildServer.Column((int)EServerDefineColName.URL).Width = 300;
                m_dgvChildServer.Column((int)EServerDefineColName.Description).Width = 200;
                m_dgvChildServer.Column((int)EServerDefineColName.RID).Width = 10;
            }
            finally {
                m_ChildServerControl.EndUpdate();
            }

        }

        /// <summary>
        /// Unlike the two deploy grids, this one adds a Remark column and makes the type, platform
        /// type and kind names editable combos, since server definitions are created and edited on
        /// this grid.
        /// </summary>
        private void InitServerDefineGridView() {
            try {
                m_ServerDefineControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvServerDefine);
                m_dgvServerDefine.Rows = 1;
                // The layout has 19 columns. Index 0 is the row header, 1 the serial number, 2 the
                // hidden RID that every lookup reads, and 3 to 6 hidden codes.
                m_dgvServerDefine.Cols = 19;
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.RID).Text = "RID".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.SN).Text = "序号".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.ServeID).Text = "ServeID".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.ServerKey).Text = "关键字".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.IsLoginServer).Text = "帐号服务器".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.Type).Text = "Type".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.PlatformType).Text = "PlatformType".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.ServerKind).Text = "ServerKind".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.ServerKindName).Text = "服务器性质".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.IsDefault).Text = "默认服务器".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.IP).Text = "IP".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.Protocol).Text = "协议".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.Port).Text = "服务端口".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.URL).Text = "URL".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.TypeName).Text = "服务器类型".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.PlatformTypeName).Text = "平台类型".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.Description).Text = "描述".LanguageConvert();
                m_dgvServerDefine.Cell(0, (int)EServerDefineColName.Remark).Text = "备注".LanguageConvert();

                // Both checkbox columns carry Boolean text: SetServerDefineGridValue writes True
                // or False, and SetServerDefineEditValue turns the text back into the flag with
                // ToBool.
                m_dgvServerDefine.Column((int)EServerDefineColName.IsLoginServer).CellType = CellTypeEnum.CheckBox;
                m_dgvServerDefine.Column((int)EServerDefineColName.IsDefault).CellType = CellTypeEnum.CheckBox;
                // Picks in these three name combos go through m_dgvServerDefine_ComboClick rather
                // than CellChange; that handler writes the matching code into the model and into
                // the hidden code column.
                m_dgvServerDefine.Column((int)EServerDefineColName.TypeName).CellType = CellTypeEnum.ComboBox;
                m_dgvServerDefine.Column((int)EServerDefineColName.PlatformTypeName).CellType = CellTypeEnum.ComboBox;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServerKindName).CellType = CellTypeEnum.ComboBox;
                m_dgvServerDefine.Column((int)EServerDefineColName.SN).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServeID).Visible = false;
                m_dgvServerDefine.Column((int)EServerDefineColName.Type).Visible = false;
                m_dgvServerDefine.Column((int)EServerDefineColName.PlatformType).Visible = false;
                m_dgvServerDefine.Column((int)EServerDefineColName.TypeName).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServerKey).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.IsDefault).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.IsLoginServer).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.IP).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.Protocol).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.Port).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.URL).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.Description).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.Remark).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.RID).Visible = false;
                m_dgvServerDefine.Column((int)EServerDefineColName.PlatformTypeName).Visible = true;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServerKind).Visible = false;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServerKindName).Visible = true;
                m_dgvServerDefine.Column(0).Width = 15;
                m_dgvServerDefine.Column((int)EServerDefineColName.SN).Width = 30;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServeID).Width = 10;
                m_dgvServerDefine.Column((int)EServerDefineColName.Type).Width = 10;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServerKey).Width = 100;
                m_dgvServerDefine.Column((int)EServerDefineColName.PlatformType).Width = 10;
                m_dgvServerDefine.Column((int)EServerDefineColName.TypeName).Width = 80;
                m_dgvServerDefine.Column((int)EServerDefineColName.PlatformTypeName).Width = 80;
                m_dgvServerDefine.Column((int)EServerDefineColName.IsLoginServer).Width = 80;
                m_dgvServerDefine.Column((int)EServerDefineColName.IsDefault).Width = 80;
                m_dgvServerDefine.Column((int)EServerDefineColName.IP).Width = 100;
                m_dgvServerDefine.Column((int)EServerDefineColName.Protocol).Width = 60;
                m_dgvServerDefine.Column((int)EServerDefineColName.Port).Width = 80;
                m_dgvServerDefine.Column((int)EServerDefineColName.URL).Width = 300;
                m_dgvServerDefine.Column((int)EServerDefineColName.Description).Width = 200;
                m_dgvServerDefine.Column((int)EServerDefineColName.Remark).Width = 200;
                m_dgvServerDefine.Column((int)EServerDefineColName.RID).Width = 10;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServerKind).Width = 10;
                m_dgvServerDefine.Column((int)EServerDefineColName.ServerKindName).Width = 80;

                // Combo columns 17, 11 and 7 each pair with a hidden numeric column, 4, 5 and 6,
                // which holds the code behind the shown name.
                FlexCell.ComboBox combobox = m_dgvServerDefine.ComboBox((int)EServerDefineColName.TypeName);
                // The item order set here is the order ComboClick relies on. GetServerType
                // receives the picked SelectedIndex, so reordering items in SetServerTypeCombox
                // without matching GetServerType would store a different type than the one shown.
                m_AppHelper.SetServerTypeCombox(combobox);
                combobox = m_dgvServerDefine.ComboBox((int)EServerDefineColName.PlatformTypeName);
                // PlatformTypeName and ServerKindName follow the same pairing, with
                // GetPlatformType and GetServerKind mapping the picked index back to a code.
                m_AppHelper.SetPlatformTypeCombox(combobox);
                combobox = m_dgvServerDefine.ComboBox((int)EServerDefineColName.ServerKindName);
                m_AppHelper.SetServerKindCombox(combobox);

            }
            finally {
                m_ServerDefineControl.EndUpdate();
            }
        }

        /// <summary>
        /// Shares EBizTypeColName and seven columns with the business-type grid, but here Name is
        /// the combo, while Key, Remark, RID and BizTypeID are hidden.
        /// </summary>
        private void InitActivateBizTypeGridView() {
            try {
                m_ServerBizTypeControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvActivateBizType);
                m_dgvActivateBizType.Rows = 1;
                // Hidden column 2 holds the relation RID read by GetServerBizType.
                m_dgvActivateBizType.Cols = 7;
                m_dgvActivateBizType.Cell(0, (int)EBizTypeColName.SN).Text = "序号".LanguageConvert();
                m_dgvActivateBizType.Cell(0, (int)EBizTypeColName.Key).Text = "关键字".LanguageConvert();
                m_dgvActivateBizType.Cell(0, (int)EBizTypeColName.Name).Text = "名称".LanguageConvert();
                m_dgvActivateBizType.Cell(0, (int)EBizTypeColName.Remark).Text = "备注".LanguageConvert();
                // Headers for the hidden columns come from TServerAndBizTypeRelationDefine field
                // names, the relation record rather than the business type itself.
                m_dgvActivateBizType.Cell(0, (int)EBizTypeColName.RID).Text = TServerAndBizTypeRelationDefine.RID;
                m_dgvActivateBizType.Cell(0, (int)EBizTypeColName.BizTypeID).Text = TServerAndBizTypeRelationDefine.BizTypeID;
                m_dgvActivateBizType.Column((int)EBizTypeColName.Name).CellType = CellTypeEnum.ComboBox;
                m_dgvActivateBizType.Column((int)EBizTypeColName.SN).Visible = true;
                m_dgvActivateBizType.Column((int)EBizTypeColName.Key).Visible = false;
                m_dgvActivateBizType.Column((int)EBizTypeColName.Name).Visible = true;
                m_dgvActivateBizType.Column((int)EBizTypeColName.Remark).Visible = false;
                m_dgvActivateBizType.Column((int)EBizTypeColName.RID).Visible = false;
                m_dgvActivateBizType.Column((int)EBizTypeColName.BizTypeID).Visible = false;
                m_dgvActivateBizType.Column(0).Width = 15;
                m_dgvActivateBizType.Column((int)EBizTypeColName.SN).Width = 30;
                m_dgvActivateBizType.Column((int)EBizTypeColName.Name).Width = 180;
                m_dgvActivateBizType.Column((int)EBizTypeColName.Key).Width = 180;
                m_dgvActivateBizType.Column((int)EBizTypeColName.RID).Width = 10;
                m_dgvActivateBizType.Column((int)EBizTypeColName.Remark).Width = 10;
                m_dgvActivateBizType.Column((int)EBizTypeColName.BizTypeID).Width = 30;
                // Items are filled from whatever BizTypeManager holds, here and again each time
                // the server tab is selected, so business types added, deleted or reloaded on the
                // third tab show up there. If the manager is empty, the combo stays empty and
                // AddServerBizType adds nothing.
                FlexCell.ComboBox combobox = m_dgvActivateBizType.ComboBox((int)EBizTypeColName.Name);
                if (this.BizTypeManager.Count > 0) {
                    foreach (CBizTypeDefine define in this.BizTypeManager) {
                        combobox.Items.Add(define.Name);
                    }
                }
            }
            finally {
                m_ServerBizTypeControl.EndUpdate();
            }
        }

        /// <summary>
        /// In this grid Key is the combo, holding EServerBizType member names, while Name and
        /// Remark are free text copied into the model through CellChange.
        /// </summary>
        private void InitBizTypeDefineGridView() {
            try {
                m_BizTypeControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvBusinessType);
                m_dgvBusinessType.Rows = 1;
                // Hidden column 2 holds the RID read by GetBizTypeDefine, and hidden column 3
                // holds the BizTypeID that ComboClick fills.
                m_dgvBusinessType.Cols = 7;
                m_dgvBusinessType.Cell(0, (int)EBizTypeColName.SN).Text = "序号".LanguageConvert();
                m_dgvBusinessType.Cell(0, (int)EBizTypeColName.Key).Text = "关键字".LanguageConvert();
                m_dgvBusinessType.Cell(0, (int)EBizTypeColName.Name).Text = "名称".LanguageConvert();
                m_dgvBusinessType.Cell(0, (int)EBizTypeColName.Remark).Text = "备注".LanguageConvert();
                m_dgvBusinessType.Cell(0, (int)EBizTypeColName.RID).Text = TBizTypeDefine.RID;
                m_dgvBusinessType.Cell(0, (int)EBizTypeColName.BizTypeID).Text = TBizTypeDefine.BizTypeID;
                // Column 4 is headed as the key but edited through a combo of EServerBizType
                // names. SetBizTypeEditValue stores its text as Key, and ComboClick derives
                // BizTypeID from the same text.
                m_dgvBusinessType.Column((int)EBizTypeColName.Key).CellType = CellTypeEnum.ComboBox;
                m_dgvBusinessType.Column((int)EBizTypeColName.SN).Visible = true;
                m_dgvBusinessType.Column((int)EBizTypeColName.Key).Visible = true;
                m_dgvBusinessType.Column((int)EBizTypeColName.Name).Visible = true;
                m_dgvBusinessType.Column((int)EBizTypeColName.Remark).Visible = true;
                m_dgvBusinessType.Column((int)EBizTypeColName.RID).Visible = false;
                m_dgvBusinessType.Column((int)EBizTypeColName.BizTypeID).Visible = false;
                m_dgvBusinessType.Column(0).Width = 15;
                m_dgvBusinessType.Column((int)EBizTypeColName.SN).Width = 30;
                m_dgvBusinessType.Column((int)EBizTypeColName.Name).Width = 180;
                m_dgvBusinessType.Column((int)EBizTypeColName.Key).Width = 180;
                m_dgvBusinessType.Column((int)EBizTypeColName.Remark).Width = 110;
                m_dgvBusinessType.Column((int)EBizTypeColName.RID).Width = 10;
                m_dgvBusinessType.Column((int)EBizTypeColName.BizTypeID).Width = 30;

                FlexCell.ComboBox combobox = m_dgvBusinessType.ComboBox((int)EBizTypeColName.Key);
                // The combo is null-checked before filling. If it were null the column would get
                // no items, and ComboClick, which requires items, would do nothing.
                if (combobox != null) {
                    // Clearing first means the list holds exactly the eleven names added below.
                    combobox.Items.Clear();
                    // The items are enum member names produced by ToString, and
                    // m_dgvBusinessType_ComboClick turns them back into enum values by name. An
                    // item whose text is not a member name cannot be mapped.
                    combobox.Items.Add(EServerBizType.VersionServer.ToString());
                    combobox.Items.Add(EServerBizType.PhoneServer.ToString());
                    combobox.Items.Add(EServerBizType.NoticeServer.ToString());
                    combobox.Items.Add(EServerBizType.MailServer.ToString());
                    combobox.Items.Add(EServerBizType.CustomerServer.ToString());
                    combobox.Items.Add(EServerBizType.ApplyServer.ToString());
                    combobox.Items.Add(EServerBizType.WappushServer.ToString());
                    combobox.Items.Add(EServerBizType.GatewayProxy.ToString());
                    combobox.Items.Add(EServerBizType.StorageServer.ToString());
                    combobox.Items.Add(EServerBizType.BackupServer.ToString());
                    combobox.Items.Add(EServerBizType.TaskService.ToString());
                }
            }
            finally {
                m_BizTypeControl.EndUpdate();
            }
        }

        #endregion

        #region 重载基类方法
        public override void ShowView(Panel APanel) {
            // The form itself is not shown; its work area is moved into the host panel. Area data
            // is loaded first, so the first tab is already populated.
            this.LoadAreaList();
            // The work area holds the tab control created in InitializeComponent, which is itself
            // docked Fill, so docking the work area Fill makes all three tabs take the whole host
            // panel.
            m_WorkArea.Parent   = APanel;
            m_WorkArea.Dock     = DockStyle.Fill;
        }

        public override void UpdateView() {
            // All tabs are marked stale. The area tab reloads now, and the others reload on their
            // next tab switch.
            m_IsLoadedArea = false;
            m_IsLoadedMainServer = false;
            m_IsLoadedChildServer = false;
            m_IsLoadedServerDefine = false;
            m_IsLoadedActivateBizType = false;
            m_IsLoadedBizType = false;
            this.LoadAreaList();
        }
        #endregion


        #region 得到对象
        /// <summary>
        /// Every lookup on the deploy tab starts here. GetAreaServer, GetChildServer and the add,
        /// delete, refresh and cancel actions all resolve the area from the active row of
        /// m_dgvArea.
        /// </summary>
        private CAreaDefine GetAreaDefine() {
            CAreaDefine result = null;
            // Column 4 is the hidden AreaID column. An empty or non-numeric cell leaves areaID at
            // 0, which passes the check, so area 0 is looked up.
            String str = m_dgvArea.Cell(m_dgvArea.ActiveCell.Row, (int)EAreaColName.AreaID).Text;
            Int32 areaID = 0;
            Int32.TryParse(str, out areaID);
            if (areaID >= 0) {
                // GetAreaByAreaID may find no area. Every caller tests the result for null,
                // directly or through CheckMethodParameters, before using it.
                result = AreaManager.GetAreaByAreaID(areaID);   
            }
            return result;
        }

        private CAreaServerRelationDefine GetAreaServer() {
            CAreaServerRelationDefine result = null;
            // The result depends on two selections: the RID in hidden column 2 of the active
            // main-server row, and the active area row. With no area it returns null.
            String str = m_dgvMainServer.Cell(m_dgvMainServer.ActiveCell.Row, (int)EServerDefineColName.RID).Text;
            Int64 rid = 0;
            Int64.TryParse(str, out rid);
            CAreaDefine area = this.GetAreaDefine();
            if (area != null) {
                // FindAreaServer searches only this area's relations, so the main-server grid must
                // be showing the active area's list. SelectAreaServerByArea keeps that true
                // whenever the area row changes.
                result = area.FindAreaServer(rid);
            }
            return result;
        }

        /// <summary>
        /// Searches the whole manager by the RID in the active row. An unparsable cell gives rid 0,
        /// which Find then looks up like any other RID.
        /// </summary>
        private CBizTypeDefine GetBizTypeDefine() {
            CBizTypeDefine result = null;
            String str = m_dgvBusinessType.Cell(m_dgvBusinessType.ActiveCell.Row, (int)EBizTypeColName.RID).Text;
            Int64 rid = 0;
            Int64.TryParse(str, out rid);
            result = this.BizTypeManager.Find(rid);
            return result;
        }

        private CServerDefine GetServerDefine() {
            CServerDefine result = null;
            // Every edit, combo pick and business-type lookup on the server tab goes through this
            // active-row read, so all of them act on whichever server row has focus.
            String str = m_dgvServerDefine.Cell(m_dgvServerDefine.ActiveCell.Row, (int)EServerDefineColName.RID).Text;
            Int64 rid = 0;
            Int64.TryParse(str, out rid);
            result = ServerManager.Find(rid);
            return result;
        }

        private CServerBiztypeRelationDefine GetServerBizType() {
            // The active row of this grid and the active row of the server-definition grid
            // together pick out the relation.
            return this.GetServerBizType(m_dgvActivateBizType.ActiveCell.Row);
        }

        private CServerBiztypeRelationDefine GetServerBizType(Int32 ARowIndex) {
            CServerBiztypeRelationDefine result = null;
            String str = m_dgvActivateBizType.Cell(ARowIndex, (int)EBizTypeColName.RID).Text;
            Int64 rid = 0;
            Int64.TryParse(str, out rid);
            // The relation is looked up under the server on the active server-definition row.
            // ARowIndex must therefore come from that server's list as loaded into
            // m_dgvActivateBizType.
            CServerDefine define = this.GetServerDefine();
            if (define != null) {
                result = define.FindBizType(rid);
            }
            return result;
        }

        private CServerStructDefine GetChildServer() {
            // Uses the active secondary-server row; the delete loop passes each selected row
            // explicitly instead.
            return this.GetChildServer(m_dgvChildServer.ActiveCell.Row);
        }

        private CServerStructDefine GetChildServer(Int32 ARowIndex) {
            CServerStructDefine result = null;
            String str = m_dgvChildServer.Cell(ARowIndex, (int)EServerDefineColName.RID).Text;
            Int64 rid = 0;
            Int64.TryParse(str, out rid);
            // The lookup resolves through the active main-server row, so child rows are found only
            // while that grid still points at their parent.
            CAreaServerRelationDefine define = this.GetAreaServer();
            if (define != null) {
                result = define.FindChildServer(rid);
            }
            return result;
        }
        #endregion


        #region 装载数据
        private void LoadAreaList() {
            if (!m_IsLoadedArea) {
                try {
                    m_AreaControl.BeginUpdate();
                    // Rows = 1 keeps only the header row before the list is refilled.
                    m_dgvArea.Rows = 1;
                    m_dgvArea.AutoRedraw = false;
                    CGridHelper.ClearGrid(m_dgvArea);
                    // Load runs on every pass that gets past the flag, including the one
                    // RefreshArea starts right after calling Refresh.
                    AreaManager.Load();
                    CAreaDefine define = null;

                    // Grid row i shows manager item i-1, because row 0 is the header. Rows grows
                    // by one per item; for example, 3 areas give Rows 4, with data in rows 1 to 3.
                    for (Int32 i = 1; i <= AreaManager.Count; i++) {
                        define = AreaManager[i - 1];
                        m_dgvArea.Rows = m_dgvArea.Rows + 1;
                        // SetAreaGridValue skips a null item, which leaves the row blank but still
                        // counted in Rows.
                        this.SetAreaGridValue(i, define);
                    }
                }
                finally {
                    m_dgvArea.AutoRedraw = true;
                    m_dgvArea.Refresh();
                    // The flag is set in finally, so a failed Load also marks the list as loaded.
                    // Only RefreshArea or UpdateView clear it and try again.
                    m_IsLoadedArea = true;
                    m_AreaControl.EndUpdate();
                    // This cascades: it loads the main servers of the active area, and
                    // LoadMainServer in turn loads the secondary servers of the active main
                    // server.
                    this.SelectAreaServerByArea();
                }
            }
        }

        /// <summary>
        /// Both RID and AreaID are written, because GetAreaDefine finds the area by AreaID, not by
        /// RID. A row whose AreaID cell held another number would resolve to that other area.
        /// </summary>
        private void SetAreaGridValue(Int32 Row, CAreaDefine Area) {
            if (Area != null) {
                m_dgvArea.Cell(Row, (int)EAreaColName.RID).Text = Area.RID.ToString();
                m_dgvArea.Cell(Row, (int)EAreaColName.SN).Text = Area.SN.ToString();
                m_dgvArea.Cell(Row, (int)EAreaColName.AreaID).Text = Area.AreaID.ToString();
                m_dgvArea.Cell(Row, (int)EAreaColName.CountryID).Text = Area.CountryID.ToString();
                m_dgvArea.Cell(Row, (int)EAreaColName.Name).Text = Area.Name.ToString();
            }
        }

        private void LoadBizTypeDefine() {
            if (!m_IsLoadedBizType) {
                try {
                    m_dgvBusinessType.Rows = 1;
                    m_BizTypeControl.BeginUpdate();
                    m_dgvBusinessType.AutoRedraw = false;
                    CGridHelper.ClearGrid(m_dgvBusinessType);
                    // Load runs before the loop, so Count and the indexer give the list the grid
                    // is rebuilt from.
                    BizTypeManager.Load();
                    CBizTypeDefine define = null;

                    for (Int32 i = 1; i <= BizTypeManager.Count; i++) {
                        define = BizTypeManager[i - 1];
                        m_dgvBusinessType.Rows = m_dgvBusinessType.Rows + 1;
                        // Row i holds BizTypeManager[i - 1]. With two business types, Rows goes
                        // from 1 to 2 to 3, and the types land in rows 1 and 2.
                        this.SetBizTypeGridValue(i, define);
                    }

                    if (m_dgvBusinessType.Rows > 1) {
                        // Focus goes to the first data row so the row-based lookups have an active
                        // row.
                        m_dgvBusinessType.Cell(1, 0).SetFocus();
                    }
                }
                finally {
                    m_dgvBusinessType.AutoRedraw = true;
                    m_dgvBusinessType.Refresh();
                    m_BizTypeControl.EndUpdate();
                    // As in LoadAreaList, the flag is set in finally, so an exception from Load
                    // still marks the tab as loaded until RefreshBizType or UpdateView clears it.
                    m_IsLoadedBizType = true;
                }
            }
        }

        private void SetBizTypeGridValue(Int32 Row, CBizTypeDefine ABizTypeDefine) {
            if (ABizTypeDefine != null) {
                m_dgvBusinessType.Cell(Row, (int)EBizTypeColName.RID).Text = ABizTypeDefine.RID.ToString();
                m_dgvBusinessType.Cell(Row, (int)EBizTypeColName.SN).Text = ABizTypeDefine.SN.ToString();
                m_dgvBusinessType.Cell(Row, (int)EBizTypeColName.BizTypeID).Text = ABizTypeDefine.BizTypeID.ToString();
                // The Key text goes into the combo column, where m_dgvBusinessType_ComboClick
                // later reads it as an EServerBizType member name.
                m_dgvBusinessType.Cell(Row, (int)EBizTypeColName.Key).Text = ABizTypeDefine.Key.ToString();
                m_dgvBusinessType.Cell(Row, (int)EBizTypeColName.Name).Text = ABizTypeDefine.Name.ToString();
                m_dgvBusinessType.Cell(Row, (int)EBizTypeColName.Remark).Text = ABizTypeDefine.Remark.ToString();
            }
        }

        private void LoadServerDefine() {
            if (!m_IsLoadedServerDefine) {
                try {
                    m_dgvServerDefine.Rows = 1;
                    m_ServerDefineControl.BeginUpdate();
                    m_dgvServerDefine.AutoRedraw = false;
                    CGridHelper.ClearGrid(m_dgvServerDefine);
                    // Load runs before the rows are built, and the indexer order below becomes the
                    // grid's row order.
                    ServerManager.Load();
                    CServerDefine define = null;

                    for (Int32 i = 1; i <= ServerManager.Count; i++) {
                        define = ServerManager[i - 1];
                        m_dgvServerDefine.Rows = m_dgvServerDefine.Rows + 1;
                        this.SetServerDefineGridValue(i, define);
                    }

                    if (m_dgvServerDefine.Rows > 1) {
                        // Focusing row 1 gives the grid an active row, which the
                        // SelectServerDefine call in finally reads to load that server's business
                        // types.
                        m_dgvServerDefine.Cell(1, 0).SetFocus();
                    }
                }
                finally {
                    m_dgvServerDefine.AutoRedraw = true;
                    m_dgvServerDefine.Refresh();
                    m_ServerDefineControl.EndUpdate();
                    m_IsLoadedServerDefine = true;
                    // This runs after EndUpdate because SelectServerDefine ignores calls while
                    // m_ServerDefineControl is updating. Called inside the update, it would not
                    // load the business types of the active server.
                    this.SelectServerDefine();
                }
            }
        }

        /// <summary>
        /// Each coded value is written twice: the raw number into its hidden column, which
        /// SetServerDefineEditValue parses for Type and PlatformType, and the name from m_AppHelper
        /// into the visible combo column, so the two always start out matching.
        /// </summary>
        private void SetServerDefineGridValue(Int32 Row, CServerDefine AServerDefine) {
            if (AServerDefine != null) {
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.RID).Text = AServerDefine.RID.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.SN).Text = AServerDefine.SN.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.Type).Text = AServerDefine.Type.ToString();
                // The int code is cast to ServerType before the name lookup; the casts for kind
                // and platform type below work the same way.
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.TypeName).Text = m_AppHelper.GetServerTypeName((ServerType)AServerDefine.Type);
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.ServerKind).Text = AServerDefine.ServerKind.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.ServerKindName).Text = m_AppHelper.GetServerKindName((EServerKind)AServerDefine.ServerKind);
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.PlatformType).Text = AServerDefine.PlatformType.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.PlatformTypeName).Text = m_AppHelper.GetPlatformTypeName((EPlatformType)AServerDefine.PlatformType);
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.ServeID).Text = AServerDefine.ServeID.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.IP).Text = AServerDefine.IP.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.Protocol).Text = AServerDefine.Protocol.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.Port).Text = AServerDefine.Port.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.URL).Text = AServerDefine.URL.ToString();
                // Boolean.ToString writes True or False, the text the checkbox columns show and
                // ToBool later reads back.
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.IsLoginServer).Text = AServerDefine.IsLoginServer.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.IsDefault).Text = AServerDefine.IsDefault.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.ServerKey).Text = AServerDefine.ServerKey.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.Description).Text = AServerDefine.Description.ToString();
                m_dgvServerDefine.Cell(Row, (int)EServerDefineColName.Remark).Text = AServerDefine.Remark.ToString();
            }
        }

        /// <summary>
        /// AServerDefine must be non-null, since QueryBizTypeList is called on it directly;
        /// SelectServerDefine and the cancel handler both test for null before calling.
        /// </summary>
        private void LoadServerBizType(CServerDefine AServerDefine) {
            try {
                m_ServerBizTypeControl.BeginUpdate();
                m_dgvActivateBizType.Rows = 1;
                m_dgvActivateBizType.AutoRedraw = false;
                CGridHelper.ClearGrid(m_dgvActivateBizType);
                // A null or empty list leaves only the header row.
                CServerBiztypeRelationList list = AServerDefine.QueryBizTypeList();
                if (list != null) {
                    if (list.Count > 0) {
                        CServerBiztypeRelationDefine define = null;

                        for (Int32 i = 1; i <= list.Count; i++) {
                            // Row i shows list[i - 1], the same offset as in the other loaders.
                            define = list[i - 1];
                            m_dgvActivateBizType.Rows = m_dgvActivateBizType.Rows + 1;
                            this.SetServerBizTypeGridValue(i, define);
                        }
                        if (m_dgvActivateBizType.Rows > 1) {
                            m_dgvActivateBizType.Cell(1, 0).SetFocus();
                        }
                    }
                }
            }
            finally {
                m_dgvActivateBizType.AutoRedraw = true;
                m_dgvActivateBizType.Refresh();
                m_ServerBizTypeControl.EndUpdate();
                // The flag is set here, but this method does not test it, so every call rebuilds
                // the grid from the server's current list.
                m_IsLoadedActivateBizType = true;
            }

        }

        private void SetServerBizTypeGridValue(Int32 Row, CServerBiztypeRelationDefine AServerBizType) {
            if (AServerBizType != null) {
                m_dgvActivateBizType.Cell(Row, (int)EBizTypeColName.RID).Text = AServerBizType.RID.ToString();
                m_dgvActivateBizType.Cell(Row, (int)EBizTypeColName.SN).Text = AServerBizType.SN.ToString();
                m_dgvActivateBizType.Cell(Row, (int)EBizTypeColName.BizTypeID).Text = AServerBizType.Key;
                // The relation's BizTypeName fills the visible combo column, so the shown name
                // comes from the relation, not from a lookup in BizTypeManager.
                m_dgvActivateBizType.Cell(Row, (int)EBizTypeColName.Name).Text = AServerBizType.BizTypeName;
            }
        }

        /// <summary>
        /// AAreaDefine must be non-null, since GetServerList is called on it directly;
        /// SelectAreaServerByArea and RefreshMainServer test for null first.
        /// </summary>
        private void LoadMainServer(CAreaDefine AAreaDefine) {
            try {
                m_MainServerControl.BeginUpdate();
                m_dgvMainServer.Rows = 1;
                m_dgvMainServer.AutoRedraw = false;
                CGridHelper.ClearGrid(m_dgvMainServer);
                // A null or empty list leaves only the header row, and the cascade in finally
                // still runs, starting by clearing the secondary-server grid.
                CAreaServerRelationList list = AAreaDefine.GetServerList();
                if (list != null) {
                    if (list.Count > 0) {
                        CAreaServerRelationDefine define = null;
                        for (Int32 i = 1; i <= list.Count; i++) {
                            define = list[i - 1];
                            m_dgvMainServer.Rows = m_dgvMainServer.Rows + 1;
                            this.SetAreaServerGridVaule(i, define);
                        }
                        if (m_dgvMainServer.Rows > 1) {
                            // Focus goes to the SN cell of row 1, making the first server the
                            // active row that SelectAreaServer reads in finally.
                            m_dgvMainServer.Cell(1, (int)EServerDefineColName.SN).SetFocus();
                        }
                    }
                }
            }
            finally {
                m_dgvMainServer.AutoRedraw = true;
                m_dgvMainServer.Refresh();
                m_MainServerControl.EndUpdate();
                // This runs after this grid's EndUpdate. It refills the secondary-server grid for
                // the active main-server row, guarded by the child grid's own flag.
                this.SelectAreaServer();
            }

        }

        /// <summary>
        /// There is no null check here, unlike SetAreaGridValue, so AreaServer must be non-null.
        /// Only names are written for type and platform type; the hidden code columns and
        /// ServerKind stay empty in this grid.
        /// </summary>
        private void SetAreaServerGridVaule(Int32 RowIndex, CAreaServerRelationDefine AreaServer) {
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.RID).Text = AreaServer.RID.ToString();
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.SN).Text = AreaServer.SN.ToString();
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.Description).Text = AreaServer.Description;
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.Protocol).Text = AreaServer.Protocol;
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.IP).Text = AreaServer.IP;
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.Port).Text = AreaServer.Port;
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.URL).Text = AreaServer.URL;
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.TypeName).Text = m_AppHelper.GetServerTypeName((ServerType)AreaServer.Type); ;
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.PlatformTypeName).Text = m_AppHelper.GetPlatformTypeName((EPlatformType)AreaServer.PlatformType);
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.IsLoginServer).Text = AreaServer.IsLoginServer.ToString();
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.IsDefault).Text = AreaServer.IsDefault.ToString();
            m_dgvMainServer.Cell(RowIndex, (int)EServerDefineColName.ServerKey).Text = AreaServer.ServerKey.ToString();
        }

        /// <summary>
        /// With a null parent nothing happens here, not even the clear, so the grid keeps whatever
        /// rows it had.
        /// </summary>
        private void LoadChildServer(CAreaServerRelationDefine AAreaServer) {
            if (AAreaServer != null) {
                try {
                    m_ChildServerControl.BeginUpdate();
                    m_dgvChildServer.Rows = 1;
                    m_dgvChildServer.AutoRedraw = false;
                    CGridHelper.ClearGrid(m_dgvChildServer);
                    CServerStructList list = AAreaServer.GetChildServerList();
                    if (list != null) {
                        if (list.Count > 0) {
                            CServerStructDefine define = null;
                            for (Int32 i = 1; i <= list.Count; i++) {
                                define = list[i - 1];
                                m_dgvChildServer.Rows = m_dgvChildServer.Rows + 1;
                                this.SetChildServerGridVaule(i, define);
                            }
                            if (m_dgvChildServer.Rows > 1) {
                                // Focusing row 1 gives GetChildServer an active row without a
                                // click.
                                m_dgvChildServer.Cell(1, 0).SetFocus();
                            }
                        }
                    }
                }
                finally {
                    m_dgvChildServer.AutoRedraw = true;
                    m_dgvChildServer.Refresh();
                    m_ChildServerControl.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Uses the same column mapping as SetAreaServerGridVaule and, likewise, has no null check,
        /// so AChildServer must be non-null.
        /// </summary>
        private void SetChildServerGridVaule(Int32 RowIndex, CServerStructDefine AChildServer) {
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.RID).Text = AChildServer.RID.ToString();
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.SN).Text = AChildServer.SN.ToString();
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.Description).Text = AChildServer.Description;
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.Protocol).Text = AChildServer.Protocol;
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.IP).Text = AChildServer.IP;
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.Port).Text = AChildServer.Port;
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.URL).Text = AChildServer.URL;
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.TypeName).Text = m_AppHelper.GetServerTypeName((ServerType)AChildServer.Type); ;
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.PlatformTypeName).Text = m_AppHelper.GetPlatformTypeName((EPlatformType)AChildServer.PlatformType);
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.IsLoginServer).Text = AChildServer.IsLoginServer.ToString();
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.IsDefault).Text = AChildServer.IsDefault.ToString();
            m_dgvChildServer.Cell(RowIndex, (int)EServerDefineColName.ServerKey).Text = AChildServer.ServerKey;
        }

        /// <summary>
        /// The relation is created in the active area's model first, and only a non-null result
        /// gets a grid row, so the grid shows only servers the area returned a relation for.
        /// </summary>
        private void AddAreaServer(CServerDefine AServerDefine) {
            try {
                m_MainServerControl.BeginUpdate();
                m_dgvMainServer.AutoRedraw = false;
                CAreaDefine area = this.GetAreaDefine();
                if (area != null) {
                    CAreaServerRelationDefine define = area.AddAreaServer(AServerDefine);
                    if (define != null) {
                        m_dgvMainServer.Rows = m_dgvMainServer.Rows + 1;
                        // After the increment, the new row is the last one. For example, a header
                        // plus 2 servers gives Rows 3, then 4, and the new server goes to row 3.
                        Int32 RowIndex = m_dgvMainServer.Rows - 1;
                        this.SetAreaServerGridVaule(RowIndex, define);
                    }
                }
            }
            finally {
                m_dgvMainServer.AutoRedraw = true;
                m_dgvMainServer.Refresh();
                // The guard is closed with EndAllUpdate here. No SelectAreaServer call follows, so
                // the secondary-server grid keeps its current rows after an add.
                m_MainServerControl.EndAllUpdate();
            }
        }

        private void AddChildServer(CServerDefine AServerDefine) {
            try {
                m_ChildServerControl.BeginUpdate();
                m_dgvChildServer.AutoRedraw = false;
                // The parent is the relation on the active main-server row, which is itself
                // resolved through the active area row.
                CAreaServerRelationDefine area = this.GetAreaServer();
                if (area != null) {
                    CServerStructDefine define = area.AddChild(AServerDefine);
                    if (define != null) {
                        // The child takes AreaID and ServeID from its parent relation, so it
                        // belongs to the same area and main server.
                        define.AreaID = area.AreaID;
                        define.ServeID = area.ServeID;
                        m_dgvChildServer.Rows = m_dgvChildServer.Rows + 1;
                        // The new row is the last one: with a header and one child, Rows goes from
                        // 2 to 3 and the new child lands in row 2.
                        Int32 RowIndex = m_dgvChildServer.Rows - 1;
                        this.SetChildServerGridVaule(RowIndex, define);
                    }
                }
            }
            finally {
                m_dgvChildServer.AutoRedraw = true;
                m_dgvChildServer.Refresh();
                m_ChildServerControl.EndAllUpdate();
            }
        }

        private void AddBizType() {
            try {
                m_BizTypeControl.BeginUpdate();
                m_dgvBusinessType.AutoRedraw = false;
                // Create supplies the RID and SN shown below; a null result adds no row at all.
                CBizTypeDefine define = BizTypeManager.Create();
                if (define != null) {
                    m_dgvBusinessType.Rows = m_dgvBusinessType.Rows + 1;
                    Int32 RowIndex = m_dgvBusinessType.Rows - 1;
                    // Only RID and SN are shown. The other cells stay blank and reach the model
                    // through CellChange as they are edited.
                    m_dgvBusinessType.Cell(RowIndex, (int)EBizTypeColName.RID).Text = define.RID.ToString();
                    m_dgvBusinessType.Cell(RowIndex, (int)EBizTypeColName.SN).Text = define.SN.ToString();
                }
            }
            finally {
                m_dgvBusinessType.AutoRedraw = true;
                m_dgvBusinessType.Refresh();
                m_BizTypeControl.EndAllUpdate();
            }
        }

        /// <summary>
        /// The object comes from the grid's active row while the text comes from Row, so the two
        /// must be the same row. The Save handler passes ActiveCell.Row, and CellChange passes the
        /// changed cell's row.
        /// </summary>
        private void SetBizTypeEditValue(Int32 Row, Int32 Col) {
            CBizTypeDefine define = this.GetBizTypeDefine();
            if (define != null) {
                String str = String.Empty;
                Int32 intValue = 0;
                switch (Col) {
                    case (int)EBizTypeColName.BizTypeID:
                        str = m_dgvBusinessType.Cell(Row, Col).Text;
                        Int32.TryParse(str, out intValue);
                        // Each case writes only when the cell differs from the model, so
                        // revisiting a cell without changing it leaves the object untouched. A
                        // non-numeric BizTypeID becomes 0.
                        if (intValue != define.BizTypeID) {
                            define.BizTypeID = intValue;
                        }
                        break;
                    case (int)EBizTypeColName.Name:
                        str = m_dgvBusinessType.Cell(Row, Col).Text;
                        if (!str.SameText(define.Name)) {
                            define.Name = str;
                        }
                        break;
                    case (int)EBizTypeColName.Key:
                        str = m_dgvBusinessType.Cell(Row, Col).Text;
                        // The text stored as Key is the EServerBizType member name picked in the
                        // combo; BizTypeID is set separately by ComboClick from the same text.
                        if (!str.SameText(define.Key)) {
                            define.Key = str;
                        }
                        break;
                    case (int)EBizTypeColName.Remark:
                        str = m_dgvBusinessType.Cell(Row, Col).Text;
                        if (!str.SameText(define.Remark)) {
                            define.Remark = str;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// BatchSave writes the manager's current objects. The grid is not reloaded afterwards, so
        /// it keeps showing what was typed.
        /// </summary>
        private void SaveBizTypeDefine() {
            BizTypeManager.BatchSave();
        }

        private void AddServerDefine() {
            try {
                m_ServerDefineControl.BeginUpdate();
                m_dgvServerDefine.AutoRedraw = false;
                CServerDefine define = ServerManager.Create();
                if (define != null) {
                    // New server definitions start as non-login servers. Column 8 stays empty
                    // until it is edited.
                    define.IsLoginServer = false;
                    m_dgvServerDefine.Rows = m_dgvServerDefine.Rows + 1;
                    Int32 RowIndex = m_dgvServerDefine.Rows - 1;
                    // The RID goes into hidden column 2 so GetServerDefine can find the new object
                    // from this row.
                    m_dgvServerDefine.Cell(RowIndex, (int)EServerDefineColName.RID).Text = define.RID.ToString();
                    m_dgvServerDefine.Cell(RowIndex, (int)EServerDefineColName.SN).Text = define.SN.ToString();
                }
            }
            finally {
                m_dgvServerDefine.AutoRedraw = true;
                m_dgvServerDefine.Refresh();
                m_ServerDefineControl.EndAllUpdate();
            }
        }

        /// <summary>
        /// As with business types, the server comes from the active row and the text from Row.
        /// Columns with no case here, such as the name combos, SN, RID, ServeID and ServerKind, are
        /// ignored.
        /// </summary>
        private void SetServerDefineEditValue(Int32 Row, Int32 Col) {
            CServerDefine define = this.GetServerDefine();
            if (define != null) {
                String str = String.Empty;
                Int32 intValue = 0;
                Boolean boolValue = false;
                switch (Col) {
                    case (int)EServerDefineColName.ServerKey:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        if (!str.SameText(define.ServerKey)) {
                            define.ServerKey = str;
                        }
                        break;
                    case (int)EServerDefineColName.Type:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        Int32.TryParse(str, out intValue);
                        // Type and PlatformType, cases 4 and 5, come from hidden columns that
                        // ComboClick fills. The combo columns 17, 11 and 7 have no case here.
                        if (intValue != define.Type) {
                            define.Type = intValue;
                        }
                        break;
                    case (int)EServerDefineColName.IP:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        if (!str.SameText(define.IP)) {
                            define.IP = str;
                        }
                        break;
                    case (int)EServerDefineColName.Protocol:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        if (!str.SameText(define.Protocol)) {
                            define.Protocol = str;
                        }
                        break;
                    case (int)EServerDefineColName.Port:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        // Port is held as text on the definition, so any string typed into the
                        // cell, including an empty one, is stored as it is.
                        if (!str.SameText(define.Port)) {
                            define.Port = str;
                        }
                        break;
                    case (int)EServerDefineColName.URL:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        if (!str.SameText(define.URL)) {
                            define.URL = str;
                        }
                        break;
                    case (int)EServerDefineColName.IsLoginServer:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        // Checkbox cells hold text, and ToBool turns that text back into the flag.
                        boolValue = str.ToBool();
                        if (boolValue != define.IsLoginServer) {
                            define.IsLoginServer = boolValue;
                        }
                        break;
                    case (int)EServerDefineColName.IsDefault:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        boolValue = str.ToBool();
                        if (boolValue != define.IsDefault) {
                            define.IsDefault = boolValue;
                        }
                        break;
                    case (int)EServerDefineColName.PlatformType:
                        // PlatformType parses the hidden column that ComboClick fills; non-numeric
                        // text becomes 0.
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        Int32.TryParse(str, out intValue);
                        if (intValue != define.PlatformType) {
                            define.PlatformType = intValue;
                        }
                        break;
                    case (int)EServerDefineColName.Description:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        if (!str.SameText(define.Description)) {
                            define.Description = str;
                        }
                        break;
                    case (int)EServerDefineColName.Remark:
                        str = m_dgvServerDefine.Cell(Row, Col).Text;
                        if (!str.SameText(define.Remark)) {
                            define.Remark = str;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void AddServerBizType() {
            try {
                m_ServerBizTypeControl.BeginUpdate();
                // The combo list follows BizTypeManager, so an empty combo means there is no
                // business type to pick and nothing is added.
                FlexCell.ComboBox combobox = m_dgvActivateBizType.ComboBox((int)EBizTypeColName.Name);
                if (combobox != null) {
                    if (combobox.Items.Count > 0) {
                        // New relations always start with the first business type, matching combo
                        // index 0 and BizTypeManager[0].
                        combobox.SelectedIndex = 0;
                        CBizTypeDefine bizType = this.BizTypeManager[0];
                        if (bizType != null) {
                            m_dgvActivateBizType.AutoRedraw = false;
                            CServerDefine server = this.GetServerDefine();
                            if (server != null) {
                                // This needs an active row in the server grid; without one,
                                // nothing is added.
                                CServerBiztypeRelationDefine define = server.CreateServerType(bizType);
                                if (define != null) {
                                    this.m_dgvActivateBizType.Rows = this.m_dgvActivateBizType.Rows + 1;
                                    Int32 RowIndex = this.m_dgvActivateBizType.Rows - 1;
                                    // The RID lets GetServerBizType find the new relation from
                                    // this row; the BizTypeID column is left blank in the grid.
                                    this.m_dgvActivateBizType.Cell(RowIndex, (int)EBizTypeColName.RID).Text = define.RID.ToString();
                                    this.m_dgvActivateBizType.Cell(RowIndex, (int)EBizTypeColName.SN).Text = define.SN.ToString();
                                    this.m_dgvActivateBizType.Cell(RowIndex, (int)EBizTypeColName.Name).Text = bizType.Name;
                                }
                            }
                        }
                    }
                }
            }
            finally {
                m_dgvActivateBizType.AutoRedraw = true;
                m_dgvActivateBizType.Refresh();
                m_ServerBizTypeControl.EndAllUpdate();
            }
        }

        private void SetServerBizTypeEditValue(Int32 Row, Int32 Col) {
            // The relation comes from the active row of this grid under the active server row. An
            // unmatched RID or no active server leaves the model untouched.
            CServerBiztypeRelationDefine define  = this.GetServerBizType();
            if (define != null) {
                String str = String.Empty;
                Int32 intValue = 0;
                switch (Col) {
                    case (int)EBizTypeColName.BizTypeID:
                        str = m_dgvActivateBizType.Cell(Row, Col).Text;
                        Int32.TryParse(str, out intValue);
                        // Column 3 is the only column of this grid that is copied back into the
                        // relation.
                        if (intValue != define.BizTypeID) {
                            define.BizTypeID = intValue;
                        }
                        break;
                    default:
                        break;

                }
            }
        }

        private void SaveServerDefine() {
            // Server definitions are written through ServerManager; the grid is not reloaded
            // afterwards.
            ServerManager.BatchSave();
        }

        #endregion

        #region 事件
        private void frmServerDefine_Load(object sender, EventArgs e) {
        }

        private void m_btnNewByMainServer_Click(object sender, EventArgs e) {
        }



        private void m_btnNewByBizType_Click(object sender, EventArgs e) {
            this.AddBizType();
        }

        private void m_dgvBusinessType_CellChange(object Sender, Grid.CellChangeEventArgs e) {
            // IsUpdating is true while this grid is being filled in code, between BeginUpdate and
            // EndUpdate. Cells written by LoadBizTypeDefine or AddBizType are therefore not echoed
            // back into the model.
            if (!m_BizTypeControl.IsUpdating) {
                // EndCurrentEdit commits the editor's text into the cell before
                // SetBizTypeEditValue reads it.
                m_dgvBusinessType.EndCurrentEdit();
                this.SetBizTypeEditValue(e.Row, e.Col);
            }
        }

        /// <summary>
        /// Wired in InitializeComponent to m_btnSaveByBizType, the Save button of the business-type
        /// tab.
        /// </summary>
        private void m_btnSaveBizType_Click(object sender, EventArgs e) {
            m_dgvBusinessType.EndCurrentEdit();
            // EndCurrentEdit plus this call commit the cell still being edited when Save is
            // clicked, so its value reaches the model before BatchSave writes it. Only the active
            // cell is copied here; other edited cells reach the model through CellChange.
            this.SetBizTypeEditValue(m_dgvBusinessType.ActiveCell.Row, m_dgvBusinessType.ActiveCell.Col);
            this.SaveBizTypeDefine();
        }

        private void m_btnSaveApp_Click(object sender, EventArgs e) {
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e) {
            // Each tab loads its data on first selection, and later selections reuse it until its
            // flag is cleared.
            if (tabControl1.SelectedTab.Name.SameText(this.tpServerDeploy.Name)) {
                this.LoadAreaList();
            }
            else if (tabControl1.SelectedTab.Name.SameText(this.tpServerDefine.Name)) {
                FlexCell.ComboBox combobox = m_dgvActivateBizType.ComboBox((int)EBizTypeColName.Name);
                // Clearing first keeps the combo one-to-one with BizTypeManager. Without it every
                // visit would append the names again: with 3 business types, a second visit would
                // give 6 items, and picking the fifth would ask BizTypeManager for index 4 of a
                // list of 3.
                combobox.Items.Clear();
                if (this.BizTypeManager.Count > 0) {
                    foreach (CBizTypeDefine define in this.BizTypeManager) {
                        combobox.Items.Add(define.Name);
                    }
                }
                // The combo is refilled before the grid loads, so it is current even when
                // LoadServerDefine returns at once because the tab was loaded before.
                this.LoadServerDefine();
            }
            else if (tabControl1.SelectedTab.Name.SameText(this.tpBizTypeDefine.Name)) {
                this.LoadBizTypeDefine();
            }
        }

        /// <summary>
        /// Unlike the other deletes, nothing here depends on an active parent row, so the selected
        /// rows are always removed once the user confirms.
        /// </summary>
        private void m_btnDeleteByBizType_Click(object sender, EventArgs e) {
            if (MessageBox.Show("是否删除业务类型?",
                base.GetLocalString("系统提示"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes) {
                try {
                    m_BizTypeControl.BeginUpdate();
                    m_dgvBusinessType.AutoRedraw = false;
                    CBizTypeDefine define = null;

                    // Each row from the selection's first to its last is deleted; selecting rows 2
                    // to 4 deletes three business types.
                    for (Int32 i = m_dgvBusinessType.Selection.FirstRow;
                        i <= m_dgvBusinessType.Selection.LastRow; i++) {
                        Int64 rid = 0;
                        Int64.TryParse(m_dgvBusinessType.Cell(i, (int)EBizTypeColName.RID).Text, out rid);
                        define = this.BizTypeManager.Find(rid);
                        this.BizTypeManager.Delete(define);
                    }
                    // Grid rows are removed only after the loop, because the model lookups read
                    // RIDs from those very rows. Removing them first would leave nothing to look
                    // up.
                    m_dgvBusinessType.Selection.DeleteByRow();
                }
                finally {
                    m_dgvBusinessType.AutoRedraw = true;
                    m_dgvBusinessType.Refresh();
                    m_BizTypeControl.EndUpdate();
                }
            }
        }

        private void m_btnRefreshByBizType_Click(object sender, EventArgs e) {
            this.RefreshBizType();
        }

        private void RefreshBizType() {
            // The flag must be cleared first. If it is still set, LoadBizTypeDefine returns at
            // once and the grid keeps the old rows.
            m_IsLoadedBizType = false;
            // Refresh runs before the reload, and LoadBizTypeDefine then calls Load as well.
            BizTypeManager.Refresh();
            this.LoadBizTypeDefine();
        }

        private void m_btnNewByServer_Click(object sender, EventArgs e) {
            this.AddServerDefine();
        }

        private void m_btnSaveByServer_Click(object sender, EventArgs e) {
            m_dgvServerDefine.EndCurrentEdit();
            // This commits the cell still being edited, so a value typed just before Save is
            // included in BatchSave.
            this.SetServerDefineEditValue(m_dgvServerDefine.ActiveCell.Row, m_dgvServerDefine.ActiveCell.Col);
            this.SaveServerDefine();
        }

        private void m_dgvServerDefine_CellChange(object Sender, Grid.CellChangeEventArgs e) {
            // This is skipped while the grid is filled in code, so loaded values are not written
            // back as edits.
            if (!m_ServerDefineControl.IsUpdating) {
                m_dgvServerDefine.EndCurrentEdit();
                this.SetServerDefineEditValue(e.Row, e.Col);
            }
        }

        /// <summary>
        /// e.Index is the column of the combo that was picked. The row is the grid's active row,
        /// and the server is resolved from that same row.
        /// </summary>
        private void m_dgvServerDefine_ComboClick(object Sender, Grid.ComboClickEventArgs e) {
            if (!m_ServerDefineControl.IsUpdating) {
                Int32 RowIndex = m_dgvServerDefine.ActiveCell.Row;
                Int32 index = e.Index;
                FlexCell.ComboBox combobox = m_dgvServerDefine.ComboBox(index);
                if (combobox != null) {
                    if (combobox.Items.Count > 0) {
                        CServerDefine define = this.GetServerDefine();
                        if (define != null) {
                            switch (index) {
                                case (int)EServerDefineColName.TypeName:
                                    // SelectedIndex is passed to CAppHelper.GetServerType, so it
                                    // relies on the item order SetServerTypeCombox gave column 17.
                                    // The code is mirrored into hidden column 4, the column
                                    // SetServerDefineEditValue parses for Type.
                                    define.Type = (Int32)m_AppHelper.GetServerType(combobox.SelectedIndex);
                                    m_dgvServerDefine.Cell(RowIndex, (int)EServerDefineColName.Type).Text = define.Type.ToString();
                                    break;
                                case (int)EServerDefineColName.PlatformTypeName:
                                    // The same pattern holds for platform type: GetPlatformType
                                    // maps the index in SetPlatformTypeCombox's order, and the
                                    // code is mirrored into the hidden PlatformType column.
                                    define.PlatformType = (Int32)m_AppHelper.GetPlatformType(combobox.SelectedIndex);
                                    m_dgvServerDefine.Cell(RowIndex, (int)EServerDefineColName.PlatformType).Text = define.PlatformType.ToString();
                                    break;
                                case (int)EServerDefineColName.ServerKindName:
                                    // ServerKind is written only here; SetServerDefineEditValue
                                    // has no case for hidden column 6.
                                    define.ServerKind = (Int32)m_AppHelper.GetServerKind(combobox.SelectedIndex);
                                    m_dgvServerDefine.Cell(RowIndex, (int)EServerDefineColName.ServerKind).Text = define.ServerKind.ToString();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private void m_btnDeleteByServer_Click(object sender, EventArgs e) {
            if (MessageBox.Show(GetLocalString("是否删除服务器定义?"),
                base.GetLocalString("系统提示"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes) {
                try {
                    m_ServerDefineControl.BeginUpdate();
                    m_dgvServerDefine.AutoRedraw = false;
                    CServerDefine define = null;

                    // Rows are resolved one at a time from their RID cells, so a row with an
                    // unparsable RID looks up rid 0.
                    for (Int32 i = m_dgvServerDefine.Selection.FirstRow;
                        i <= m_dgvServerDefine.Selection.LastRow; i++) {
                        Int64 rid = 0;
                        Int64.TryParse(m_dgvServerDefine.Cell(i, (int)EServerDefineColName.RID).Text, out rid);
                        define = this.ServerManager.Find(rid);
                        this.ServerManager.Delete(define);
                    }
                    // The model deletes come first and the grid rows go last, for the same reason
                    // as in the business-type delete.
                    m_dgvServerDefine.Selection.DeleteByRow();
                }
                finally {
                    m_dgvServerDefine.AutoRedraw = true;
                    m_dgvServerDefine.Refresh();
                    m_ServerDefineControl.EndUpdate();
                }
            }
        }

        private void m_btnNewByCurrBizType_Click(object sender, EventArgs e) {
            this.AddServerBizType();
        }

        private void m_dgvActivateBizType_CellChange(object Sender, Grid.CellChangeEventArgs e) {
            // This is skipped during programmatic fills of the business-type list.
            if (!m_ServerBizTypeControl.IsUpdating) {
                m_dgvActivateBizType.EndCurrentEdit();
                this.SetServerBizTypeEditValue(e.Row, e.Col);
            }
        }

        private void m_dgvActivateBizType_ComboClick(object Sender, Grid.ComboClickEventArgs e) {
            if (!m_ServerBizTypeControl.IsUpdating) {
                Int32 RowIndex = m_dgvActivateBizType.ActiveCell.Row;
                Int32 index = e.Index;
                FlexCell.ComboBox combobox = m_dgvActivateBizType.ComboBox(index);
                if (combobox != null) {
                    if (combobox.Items.Count > 0) {
                        // A pick does nothing without an active server row, since the relation is
                        // looked up under that server.
                        CServerDefine define = this.GetServerDefine();
                        if (define != null) {
                            switch (index) {
                                case (int)EBizTypeColName.Name:
                                    // The combo items are added in BizTypeManager's own order
                                    // (InitActivateBizTypeGridView, then each selection of the
                                    // server tab), so SelectedIndex doubles as an
                                    // index into BizTypeManager. The two lists must keep the same
                                    // order and length for the pick to land on the right business
                                    // type.
                                    CBizTypeDefine bizType = this.BizTypeManager[combobox.SelectedIndex];
                                    CServerBiztypeRelationDefine serverBizType = this.GetServerBizType();
                                    // Only the relation's BizTypeID is changed here. The visible
                                    // column 5 keeps whatever text the combo put there.
                                    if (CCommonOperation.CheckMethodParameters(bizType, serverBizType)) {
                                        serverBizType.BizTypeID = bizType.BizTypeID;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private void m_dgvServerDefine_EnterRow(object Sender, Grid.EnterRowEventArgs e) {
            // Moving into a row with the mouse reloads that server's business types.
            this.SelectServerDefine();
        }

        private void SelectServerDefine() {
            // Called from EnterRow and KeyUp as well as after loading, so moving between rows by
            // mouse or keyboard reloads the business types of the new server. It is skipped while
            // the grid is being filled in code.
            if (!m_ServerDefineControl.IsUpdating) {
                CServerDefine define = this.GetServerDefine();
                if (define != null) {
                    this.LoadServerBizType(define);
                }
            }
        }

        private void SelectAreaServerByArea() {
            // The main-server grid's flag is checked, not the area grid's, because the main-server
            // grid is the one this call refills.
            if (!m_MainServerControl.IsUpdating) {
                CAreaDefine area = this.GetAreaDefine();
                if (area != null) {
                    this.LoadMainServer(area);
                }
            }
        }

        private void SelectAreaServer() {
            if (!m_ChildServerControl.IsUpdating) {
                CAreaServerRelationDefine define = this.GetAreaServer();
                // LoadChildServer does nothing for a null parent, so the grid is cleared here
                // first. Without this, rows of the previously selected main server would stay
                // visible when no main server is active.
                CGridHelper.ClearGrid(m_dgvChildServer);
                m_dgvChildServer.Rows = 1;
                this.LoadChildServer(define);
            }
        }

        /// <summary>
        /// KeyUp fires after any key, so even a key that leaves the row unchanged reloads the
        /// business-type grid.
        /// </summary>
        private void m_dgvServerDefine_KeyUp(object Sender, KeyEventArgs e) {
            this.SelectServerDefine();
        }

        private void m_btnNewByMain_Click(object sender, EventArgs e) {
            // The dialog receives ServerManager, the same manager the server-definition tab edits.
            frmServerSelect dialog = new frmServerSelect(ServerManager);
            CServerList list = null;
            // Each server chosen in the dialog becomes its own main-server row in the active area.
            if (dialog.ShowDialog(out list, true)) {
                CAreaDefine area = this.GetAreaDefine();
                // Nothing is added unless CheckMethodParameters accepts both the chosen list and
                // the active area. AddAreaServer then resolves the area again for each server.
                if (CCommonOperation.CheckMethodParameters(list, area)) {
                    foreach (CServerDefine define in list) {
                        this.AddAreaServer(define);
                    }
                }
            }
        }

        private void m_btnSaveByMain_Click(object sender, EventArgs e) {
        }

        private void m_dgvArea_EnterRow(object Sender, Grid.EnterRowEventArgs e) {
            // Entering an area row reloads the main-server grid, and that load cascades into the
            // secondary servers.
            this.SelectAreaServerByArea();
        }

        private void m_dgvArea_KeyUp(object Sender, KeyEventArgs e) {
            // Runs after any key, so arrow keys that move the area row also reload its servers.
            this.SelectAreaServerByArea();
        }

        private void m_btnNewByChild_Click(object sender, EventArgs e) {
            frmServerSelect dialog = new frmServerSelect(ServerManager);
            CServerList list = null;
            // Each chosen server becomes a secondary server of the active main-server row.
            if (dialog.ShowDialog(out list, false)) {
                // The parent is the main-server row that is active when the dialog closes.
                CAreaServerRelationDefine area = this.GetAreaServer();
                if (CCommonOperation.CheckMethodParameters(list, area)) {
                    foreach (CServerDefine define in list) {
                        this.AddChildServer(define);
                    }
                }
            }
        }

        private void m_dgvMainServer_EnterRow(object Sender, Grid.EnterRowEventArgs e) {
            // Entering a main-server row clears and refills the secondary-server grid for it.
            this.SelectAreaServer();
        }

        private void m_dgvMainServer_KeyUp(object Sender, KeyEventArgs e) {
            // Keyboard moves refill the secondary servers the same way as mouse moves.
            this.SelectAreaServer();
        }

        private void m_btnSaveByArea_Click(object sender, EventArgs e) {
            // Only the pending edit in the main-server grid is committed. No cell values are
            // copied into the area objects here, so BatchSave writes what those objects already
            // hold.
            m_dgvMainServer.EndCurrentEdit();
            AreaManager.BatchSave();
        }

        private void m_btnCancelByBizType_Click(object sender, EventArgs e) {
            // CancelEdit discards the manager's pending changes, and the grid is then rebuilt to
            // show the restored data.
            BizTypeManager.CancelEdit();
            this.RefreshBizType();
        }

        private void m_btnRefreshByServer_Click(object sender, EventArgs e) {
            this.RefreshServerDefine();
        }

        private void RefreshServerDefine() {
            // The flag is cleared so that LoadServerDefine really reloads after the manager
            // refresh.
            m_IsLoadedServerDefine = false;
            ServerManager.Refresh();
            this.LoadServerDefine();
        }

        private void m_btnCancelByServer_Click(object sender, EventArgs e) {
            // Pending server changes are dropped in the manager, and the grid is reloaded from it.
            ServerManager.CancelEdit();
            this.RefreshServerDefine();
        }

        private void m_btnCancelByCurrBizType_Click(object sender, EventArgs e) {
            CServerDefine define = this.GetServerDefine();
            if (define != null) {
                // Only the business-type edits of the selected server are cancelled, and then its
                // list is redisplayed.
                define.CancelEdit();
                this.LoadServerBizType(define);
            }
        }

        private void m_btnDeleteByCurrBizType_Click(object sender, EventArgs e) {
            if (MessageBox.Show(GetLocalString("是否删除服务器业务类型?"),
                base.GetLocalString("系统提示"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes) {
                try {
                    m_ServerBizTypeControl.BeginUpdate();
                    m_dgvActivateBizType.AutoRedraw = false;
                    // The server is resolved once for the delete calls, and GetServerBizType(i)
                    // resolves it again for each row from the same active server row.
                    CServerDefine serverDefine = this.GetServerDefine();
                    if (serverDefine != null) {
                        for (Int32 i = m_dgvActivateBizType.Selection.FirstRow;
                            i <= m_dgvActivateBizType.Selection.LastRow; i++) {
                            CServerBiztypeRelationDefine define = this.GetServerBizType(i);
                            serverDefine.DeleteBizType(define);
                        }
                        // The relations are deleted from the server before their rows leave the
                        // grid, because GetServerBizType(i) reads each row's RID.
                        m_dgvActivateBizType.Selection.DeleteByRow();
                    }
                }
                finally {
                    m_dgvActivateBizType.AutoRedraw = true;
                    m_dgvActivateBizType.Refresh();
                    m_ServerBizTypeControl.EndUpdate();
                }
            }
        }

        private void m_btnRefreshByArea_Click(object sender, EventArgs e) {
            this.RefreshArea();
        }

        private void RefreshArea() {
            // The flag is cleared so that LoadAreaList rebuilds the grid and cascades into the
            // server grids.
            m_IsLoadedArea = false;
            // Refresh runs first, and LoadAreaList then also calls Load before rebuilding.
            AreaManager.Refresh();
            this.LoadAreaList();   
        }

        private void RefreshMainServer() {
            CAreaDefine define = this.GetAreaDefine();
            if (define != null) {
                define.Refresh();
                this.LoadMainServer(define);
            }
        }

        private void RefreshChildServer() {
            CAreaServerRelationDefine define = this.GetAreaServer();
            if (define != null) {
                define.Refresh();
                this.LoadChildServer(define);
            }
        }

        private void m_btnRefreshByMain_Click(object sender, EventArgs e) {
            CAreaDefine define = this.GetAreaDefine();
            if (define != null) {
                // The area's servers are reloaded in the model first, and then the grid is rebuilt
                // from them.
                define.RefreshAreaServer();
                this.SelectAreaServerByArea();
            }
        }

        private void m_btnCancelByMain_Click(object sender, EventArgs e) {
            CAreaDefine define = this.GetAreaDefine();
            if (define != null) {
                // CancelAreaServerEdit drops the area's pending main-server changes, and
                // SelectAreaServerByArea then rebuilds the grid and the secondary servers from the
                // restored list.
                define.CancelAreaServerEdit();
                this.SelectAreaServerByArea();
            }
        }

        private void m_btnCancelByChild_Click(object sender, EventArgs e) {
            CAreaServerRelationDefine define = this.GetAreaServer();
            if (define != null) {
                // Pending child edits of the active main server are dropped, and then its grid is
                // refilled.
                define.CancelEdit();
                this.SelectAreaServer();
            }
        }

        private void m_btnRefreshByChild_Click(object sender, EventArgs e) {
            CAreaServerRelationDefine define = this.GetAreaServer();
            if (define != null) {
                // Refresh reloads the active main server's children in the model, and
                // SelectAreaServer then clears the grid and refills it.
                define.Refresh();
                this.SelectAreaServer();
            }
        }

        private void m_btnDeleteByChild_Click(object sender, EventArgs e) {
            if (MessageBox.Show(GetLocalString("是否删除二级服务器?"),
                base.GetLocalString("系统提示"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes) {
                try {
                    m_ChildServerControl.BeginUpdate();
                    m_dgvChildServer.AutoRedraw = false;
                    CAreaServerRelationDefine areaServer = this.GetAreaServer();
                    if (areaServer != null) {
                        CServerStructDefine define = null;
                        for (Int32 i = m_dgvChildServer.Selection.FirstRow;
                            i <= m_dgvChildServer.Selection.LastRow; i++) {
                            // Each selected row is resolved under the active main server, the same
                            // parent fetched before the loop.
                            define = this.GetChildServer(i);
                            areaServer.DeleteChild(define);
                        }
                        // The children are deleted from the main-server relation before their rows
                        // go, because GetChildServer(i) reads each row's RID.
                        m_dgvChildServer.Selection.DeleteByRow();
                    }
                }
                finally {
                    m_dgvChildServer.AutoRedraw = true;
                    m_dgvChildServer.Refresh();
                    m_ChildServerControl.EndUpdate(); ;
                }
            }
        }

        /// <summary>
        /// The selected main-server relations are removed from the active area. With no active area
        /// nothing is deleted and no grid row is removed.
        /// </summary>
        private void m_btnDeleteByMain_Click(object sender, EventArgs e) {
            if (MessageBox.Show(GetLocalString("是否删除主服务器?"),
                base.GetLocalString("系统提示"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes) {
                try {
                    m_MainServerControl.BeginUpdate();
                    m_dgvMainServer.AutoRedraw = false;
                    CAreaDefine area= this.GetAreaDefine();
                    if (area != null) {
                        CAreaServerRelationDefine areaServer = null;
                        for (Int32 i = m_dgvMainServer.Selection.FirstRow;
                            i <= m_dgvMainServer.Selection.LastRow; i++) {
                            Int64 rid = 0;
                            Int64.TryParse(m_dgvMainServer.Cell(i, (int)EServerDefineColName.RID).Text, out rid);
                            // Each RID is searched only among the active area's relations, the
                            // same scope GetAreaServer uses.
                            areaServer = area.FindAreaServer(rid);
                            area.DeleteServer(areaServer);
                        }
                        // The relations are deleted from the area before the grid rows are
                        // removed.
                        m_dgvMainServer.Selection.DeleteByRow();
                    }
                }
                finally {
                    m_dgvMainServer.AutoRedraw = true;
                    m_dgvMainServer.Refresh();
                    m_MainServerControl.EndUpdate();
                }
            }
        }

        private void m_dgvBusinessType_ComboClick(object Sender, Grid.ComboClickEventArgs e) {
            if (!m_BizTypeControl.IsUpdating) {
                // Key is this grid's only combo column, so e.Index here is the Key column, and the
                // text read below is an EServerBizType member name or empty.
                Int32 RowIndex = m_dgvBusinessType.ActiveCell.Row;
                Int32 ColIndex = e.Index;
                FlexCell.ComboBox combobox = m_dgvBusinessType.ComboBox(ColIndex);
                if (combobox != null) {
                    if (combobox.Items.Count > 0) {
                        CBizTypeDefine define = this.GetBizTypeDefine();
                        if (define != null) {
                            String name = m_dgvBusinessType.Cell(RowIndex, ColIndex).Text;
                            // Column 4 holds the name of an EServerBizType member, as listed by
                            // InitBizTypeDefineGridView, and GetField looks up the enum's field by
                            // that exact name. Any other text, including an empty cell, gives null
                            // and nothing changes. For example, "MailServer" resolves to
                            // EServerBizType.MailServer, and its integer value goes to BizTypeID
                            // and to hidden column 3.
                            System.Reflection.FieldInfo fieldInfo = typeof(EServerBizType).GetField(name);
                            if (fieldInfo != null) {
                                EServerBizType enumType = default(EServerBizType);
                                // Enum members are static fields, so GetValue ignores its
                                // argument; enumType is passed only to fill the parameter.
                                enumType = (EServerBizType)fieldInfo.GetValue(enumType);
                                define.BizTypeID = (Int32)enumType;
                                m_dgvBusinessType.Cell(RowIndex, (int)EBizTypeColName.BizTypeID).Text = define.BizTypeID.ToString();
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
