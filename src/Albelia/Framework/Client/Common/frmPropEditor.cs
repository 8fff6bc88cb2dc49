/*
 * Builds a FlexCell settings grid where a user can view and change where business data, brand data
 * and the remote accounts server are reached. Each value comes from two configuration layers: a
 * system-wide file per platform type, loaded through m_AppSettingManager, and an optional per-user
 * file, loaded through m_UserAppSettingManager. In most lookups the user value wins and the system
 * value is the fallback. Row builders fill the grid and record each setting row's key in
 * m_TitleList. Grid events look up the active row's key and route through SaveDefaultValue to save
 * methods, which update m_CurrSetting, write user config files and patch live config objects;
 * events are ignored while m_PropControl is updating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using FlexCell;
using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Client.Common;
using CNPOPSOFT.Controls;

namespace Albelia.Framework.Client.Common
{
    /// <summary>
    /// frmPropEditor build　on 2006-01-17
    /// </summary>
    public class frmPropEditor : Form
    {
        /// <summary>
        /// Hosts the grid. ShowView moves this panel, with the grid inside it, into another
        /// window's panel.
        /// </summary>
        private Panel m_pnlLocalSettting;
        /// <summary>
        /// Four columns: column 0 and row 0 are hidden, column 1 holds a section header's icon,
        /// column 2 the label and column 3 the value. Row numbers are the keys into m_TitleList.
        /// </summary>
        private Grid m_PropList;
        private ImageList SmallimageList;
        private IContainer components;

        /// <summary>
        /// Supplies AppRole, AppName, the group policy lookup and the platform config manager. The
        /// parameterised constructor reads AppRole from it at once, so it must not be null there.
        /// </summary>
        private ISysConfigRole m_SysConfigRole;
        /// <summary>
        /// Created on first use by GetDBSettingView and reused after that.
        /// </summary>
        private frmAppSetting m_DBSettingView;
        /// <summary>
        /// Loads the system-wide files through GetConfigFilePath and performs all the saving,
        /// including saves to the per-user file paths.
        /// </summary>
        private CClientAppSettingManager m_AppSettingManager;
        /// <summary>
        /// A second manager on the same AppRole that loads the per-user files, so the user configs
        /// are held apart from the system configs in m_AppSettingManager.
        /// </summary>
        private CClientAppSettingManager m_UserAppSettingManager;

        /// <summary>
        /// Maps a grid row to the key naming the setting on that row. The row builders fill it, and
        /// the combo and save handlers read it. Dictionary.Add throws on a row that is already
        /// present, so each row can be registered only once.
        /// </summary>
        private Dictionary<int, string> m_TitleList = new Dictionary<int, string>();
        /// <summary>
        /// Receives the trimmed text of the ActivateCode row as VerifyCode. SaveDefaultValue does
        /// not write that value to any file.
        /// </summary>
        private CLoginInfo m_LoginInfo;
        /// <summary>
        /// Read by InitPropList to pick which sections are built. It keeps the SystemAdmin default
        /// when the parameterless constructor is used.
        /// </summary>
        private ESysUserType m_SysUserType = ESysUserType.SystemAdmin;
        /// <summary>
        /// Used only for SoftPathManger, which gives the folder searched for the
        /// PartPrice_Price.config file.
        /// </summary>
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// Update guard. While IsUpdating is true, every grid event handler returns at once, so
        /// text written by code is not treated as a user edit and saved.
        /// </summary>
        private CUpdateControl m_PropControl = new CUpdateControl();

        // 设置信息

        // 账号库服务伺服器
        private SUserSetting m_CurrSetting;
        /// <summary>
        /// Window that receives AdjustLoginModeMessage from SaveBizPropSetting whenever the
        /// business access mode is switched.
        /// </summary>
        private IntPtr m_LoginWinHandle;

        /// <summary>
        /// In-memory record of the choices currently shown. Save methods read it to decide what to
        /// write. Because m_CurrSetting is a struct field, its members are changed in place, while
        /// a copy passed to GetUserDBInfo is a snapshot.
        /// </summary>
        public struct SUserSetting
        {
            /// <summary>
            /// Set to true for application-service access and false for direct database access.
            /// GetIsLoginLocalServer and SaveBizPropSetting set it, and SetLocalBizHostName
            /// branches on it.
            /// </summary>
            public bool IsLoginLocalService;    // 登陆到远程伺服否

            // 业务库服务安装在应用伺服器
            public EServiceType BizType;
            /// <summary>
            /// DBType is the business DBMS that GetUserDBInfo looks up. BrandDBType decides whether
            /// SetLocalBrandHostName edits an MSSQL entry.
            /// </summary>
            public EDatabaseName DBType;
            public EDatabaseName BrandDBType;
            /// <summary>
            /// Business DB entry that SaveDBSetting persists. ComboClick sets it before
            /// SaveDefaultValue runs, so SaveBizPropSetting saves the entry chosen in the preview.
            /// </summary>
            public CDBInfo DBInfo;

            // 厂牌库安装在应用伺服器
            public EServiceType BrandType;
            public CDBInfo BrandDBInfo;
            /// <summary>
            /// Last host typed into the brand host row. It is recorded but not read by the code
            /// here.
            /// </summary>
            public string LocalBrandHostName;

            /// <summary>
            /// Last host typed into the business host row. In service mode, SaveBizPropSetting
            /// copies it into RemoteServerInfo.IP only when it is not empty.
            /// </summary>
            public string LocalHostName;
            public CRemoteServerInfo ServerInfo;
            /// <summary>
            /// The business builder sets RemoteServerInfo to the local accounts server, and
            /// SetRemoteProp sets it to the remote accounts server. When both run, as for
            /// BrandPriceTool, the remote one set last is kept.
            /// </summary>
            public CRemoteServerInfo RemoteServerInfo;
            public CRemoteServerInfo BrandServerInfo;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public frmPropEditor()
        {
            InitializeComponent();
            // Shrinks the panel from its designed height of 262. The designer anchors it on all
            // four sides, so it still follows the form's size.
            m_pnlLocalSettting.Height = 239;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ALoginWinHandle"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="AUserType"></param>
        /// <param name="ALoginInfo"></param>
        public frmPropEditor(IntPtr ALoginWinHandle, ISysConfigRole ASysConfigRole, ESysUserType AUserType, ref CLoginInfo ALoginInfo)
            : this()
        {
            // Every field below must be set before InitPropList runs, because the row builders
            // read m_SysUserType, m_SysConfigRole and both managers.
            m_LoginWinHandle = ALoginWinHandle;
            // 页面用到的参数
            m_LoginInfo = ALoginInfo;
            m_SysConfigRole = ASysConfigRole;
            m_SysUserType = AUserType;
            // Both managers start empty. Each Get* helper loads its file right before reading, so
            // nothing needs loading here.
            m_AppSettingManager = new CClientAppSettingManager(ASysConfigRole.AppRole);
            m_UserAppSettingManager = new CClientAppSettingManager(ASysConfigRole.AppRole);

            // Builds the grid last, once every field it depends on is assigned.
            InitPropList();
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
        /// Designer layout. The grid fills the panel, and five grid events are wired to their
        /// handlers here, so renaming a handler means changing these lines too.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPropEditor));
            this.m_pnlLocalSettting = new System.Windows.Forms.Panel();
            this.m_PropList = new FlexCell.Grid();
            this.SmallimageList = new System.Windows.Forms.ImageList(this.components);
            this.m_pnlLocalSettting.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlLocalSettting
            // 
            this.m_pnlLocalSettting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlLocalSettting.Controls.Add(this.m_PropList);
            this.m_pnlLocalSettting.Location = new System.Drawing.Point(0, 0);
            this.m_pnlLocalSettting.Name = "m_pnlLocalSettting";
            this.m_pnlLocalSettting.Size = new System.Drawing.Size(314, 262);
            this.m_pnlLocalSettting.TabIndex = 1;
            // 
            // m_PropList
            // 
            this.m_PropList.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_PropList.CheckedImage")));
            this.m_PropList.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_PropList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PropList.Font = new System.Drawing.Font("宋体", 9F);
            this.m_PropList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_PropList.Location = new System.Drawing.Point(0, 0);
            this.m_PropList.Name = "m_PropList";
            this.m_PropList.Size = new System.Drawing.Size(314, 262);
            this.m_PropList.TabIndex = 1;
            this.m_PropList.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_PropList.UncheckedImage")));
            this.m_PropList.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_PropList_ComboClick);
            this.m_PropList.ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(this.m_PropList_ComboDropDown);
            this.m_PropList.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_PropList_CellChange);
            this.m_PropList.HyperLinkClick += new FlexCell.Grid.HyperLinkClickEventHandler(this.m_PropList_HyperLinkClick);
            this.m_PropList.Click += new FlexCell.Grid.ClickEventHandler(this.m_PropList_Click);
            // 
            // SmallimageList
            // 
            this.SmallimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallimageList.ImageStream")));
            this.SmallimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallimageList.Images.SetKeyName(0, "Image1.bmp");
            this.SmallimageList.Images.SetKeyName(1, "Image2.bmp");
            // 
            // frmPropEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(314, 262);
            this.Controls.Add(this.m_pnlLocalSettting);
            this.Name = "frmPropEditor";
            this.Text = "frmPropEditor";
            this.m_pnlLocalSettting.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shapes the grid and fills it by user type. A system admin gets only the business
        /// database section. Other users get the remote section, preceded by the business section
        /// when AppName is BrandPriceTool. In that case the business rows are 1–3, the remote
        /// header is 4, host 5, then the machine code is 6, or the activation rows are 6–7 and the
        /// machine code is 8.
        /// </summary>
        private void InitPropList()
        {
            try
            {
                // BeginUpdate blocks the grid handlers while cells are written. The finally block
                // restores redraw and the guard even if a builder throws.
                m_PropControl.BeginUpdate();
                m_PropList.AutoRedraw = false;
                m_PropList.Cols = 4;
                // Twelve rows is a fixed capacity. The builders called here reach row 8 at most,
                // so adding rows to a section may need this raised.
                m_PropList.Rows = 12;
                // 隐藏第一行和第一列
                m_PropList.Row(0).Visible = false;
                m_PropList.Column(0).Visible = false;
                m_PropList.SelectionMode = SelectionModeEnum.ByRow;
                m_PropList.ExtendLastCol = true;
                m_PropList.DisplayFocusRect = false;
                m_PropList.LockButton = true;
                m_PropList.ReadonlyFocusRect = FocusRectEnum.Solid;
                m_PropList.BorderStyle = BorderStyleEnum.Grey3D;
                m_PropList.ScrollBars = ScrollBarsEnum.Vertical;
                m_PropList.BackColorBkg = System.Drawing.SystemColors.Control;
                m_PropList.DefaultFont = new System.Drawing.Font("Tahoma", 8f, FontStyle.Regular);

                // Column 1, rows 1 to the last, is centred and painted in the control colour so
                // the header icons sit in a plain margin.
                Range range = m_PropList.Range(1, 1, m_PropList.Rows - 1, 1);
                range.Alignment = AlignmentEnum.Center;
                range.BackColor = SystemColors.Control;

                int RowIndex = 1;

                // 本地设置
                if (m_SysUserType == ESysUserType.SystemAdmin)
                {
                    RowIndex = SetLoaclBizPropGrid(RowIndex);
                }
                else
                {
                    if (CCommonOperation.StringEquals(m_SysConfigRole.AppName, "BrandPriceTool"))
                    {
                        RowIndex = SetLoaclBizPropGrid(RowIndex);
                    }

                    // 远程配置
                    RowIndex = SetRemoteProp(RowIndex);
                }

                // Column 3 is left narrow, and ExtendLastCol stretches it to the remaining width.
                // Locking columns 1 and 2 and removing their tab stops leaves only the value
                // column editable and reachable by Tab.
                m_PropList.Column(1).Width = 18;
                m_PropList.Column(2).Width = 140;
                m_PropList.Column(3).Width = 80;
                m_PropList.Column(1).Locked = true;
                m_PropList.Column(2).Locked = true;
                m_PropList.Column(1).TabStop = false;
                m_PropList.Column(2).TabStop = false;
                // ComboBox(0) is the drop-down editor filled by ComboDropDown for every combo
                // cell. Its font is set to match the grid default.
                m_PropList.ComboBox(0).Locked = true;
                m_PropList.ComboBox(0).DropDownFont = m_PropList.DefaultFont;
            }
            finally
            {
                m_PropList.AutoRedraw = true;
                m_PropList.Refresh();
                m_PropControl.EndUpdate();
            }
        }

        /// <summary>
        /// Reloads the system platform file on each call, so the result reflects the file on disk
        /// at that moment.
        /// </summary>
        private CClientAppConfig GetAppConfig()
        {
            CClientAppConfig AppConfig = null;

            m_AppSettingManager.LoadAppConfiguration(m_AppSettingManager.GetConfigFilePath(EPlatformType.Platform));
            AppConfig = m_AppSettingManager.GetAppConfig();
            return AppConfig;
        }

        /// <summary>
        /// Same pattern as GetAppConfig for the system Biz file, which holds the business database
        /// settings.
        /// </summary>
        private CClientAppConfig GetBizConfig()
        {
            CClientAppConfig AppConfig = null;

            m_AppSettingManager.LoadBizConfiguration(m_AppSettingManager.GetConfigFilePath(EPlatformType.Biz));
            AppConfig = m_AppSettingManager.GetBizConfig();
            return AppConfig;
        }

        /// <summary>
        /// Same pattern for the system PartPrice file, which holds the brand type, brand DB entries
        /// and brand servers.
        /// </summary>
        private CClientAppConfig GetPartConfig()
        {
            CClientAppConfig AppConfig = null;

            m_AppSettingManager.LoadPartConfiguration(m_AppSettingManager.GetConfigFilePath(EPlatformType.PartPrice));
            AppConfig = m_AppSettingManager.GetPartConfig();
            return AppConfig;
        }

        /// <summary>
        /// Loads the per-user platform file when it exists, otherwise the system one. Callers still
        /// test individual values and fall back to GetAppConfig when the user value is missing.
        /// </summary>
        private CClientAppConfig GetUserAppConfig()
        {
            CClientAppConfig AppConfig = null;
            string AConfigFilePath = m_UserAppSettingManager.GetUserConfigFilePath(EPlatformType.Platform);
            if (File.Exists(AConfigFilePath))
            {
                m_UserAppSettingManager.LoadAppConfiguration(AConfigFilePath);
            }
            else
            {
                m_UserAppSettingManager.LoadAppConfiguration(m_UserAppSettingManager.GetConfigFilePath(EPlatformType.Platform));
            }

            AppConfig = m_UserAppSettingManager.GetAppConfig();
            return AppConfig;
        }

        /// <summary>
        /// Per-user Biz file if present, else the system Biz file. It is loaded into
        /// m_UserAppSettingManager, so it does not disturb the system config held by
        /// m_AppSettingManager.
        /// </summary>
        private CClientAppConfig GetUserBizConfig()
        {
            CClientAppConfig AppConfig = null;

            string AConfigFilePath = m_UserAppSettingManager.GetUserConfigFilePath(EPlatformType.Biz);
            if (File.Exists(AConfigFilePath))
            {
                m_UserAppSettingManager.LoadBizConfiguration(AConfigFilePath);
            }
            else
            {
                m_UserAppSettingManager.LoadBizConfiguration(m_UserAppSettingManager.GetConfigFilePath(EPlatformType.Biz));
            }

            AppConfig = m_UserAppSettingManager.GetBizConfig();
            return AppConfig;
        }

        /// <summary>
        /// Per-user PartPrice file if present, else the system PartPrice file, in the same way as
        /// the two methods above.
        /// </summary>
        private CClientAppConfig GetUserPartConfig()
        {
            CClientAppConfig AppConfig = null;

            string AConfigFilePath = m_UserAppSettingManager.GetUserConfigFilePath(EPlatformType.PartPrice);
            if (File.Exists(AConfigFilePath))
            {
                m_UserAppSettingManager.LoadPartConfiguration(AConfigFilePath);
            }
            else
            {
                m_UserAppSettingManager.LoadPartConfiguration(m_UserAppSettingManager.GetConfigFilePath(EPlatformType.PartPrice));
            }

            AppConfig = m_UserAppSettingManager.GetPartConfig();
            return AppConfig;
        }

        /// <summary>
        /// Builds the business section and then a brand database section. Started at 1, the
        /// business rows 1–3 return 4, which is incremented, so the brand header lands on 5 and row
        /// 4 stays blank. The type row is 6 and the host row 7, and 7 is returned: the last row
        /// written, not the next free one.
        /// </summary>
        private int SetLocalProp(int ARowIndex)
        {
            CClientAppConfig AppConfig = GetAppConfig();
            CClientAppConfig BizConfig = GetBizConfig();
            CClientAppConfig PartConfig = GetPartConfig();

            CClientAppConfig UserAppConfig = GetUserAppConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserPartConfig = GetUserPartConfig();

            try
            {
                m_PropControl.BeginUpdate();

                m_PropList.AutoRedraw = false;
                ARowIndex = SetLoaclBizPropGrid(ARowIndex);
                ARowIndex++;

                // 厂牌库设置
                m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("厂牌库设置");
                m_PropList.Cell(ARowIndex, 2).FontBold = true;
                m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();
                ARowIndex++;

                // 类型
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("类型");
                CDBInfo ABrandDBInfo = null;

                // 标准厂牌类型
                EServiceType brandType = UserPartConfig.BrandType;
                if (brandType == EServiceType.None)
                {
                    brandType = PartConfig.BrandType;
                }

                m_CurrSetting.BrandType = brandType;
                // For a database brand, the entry with the file's DBInfoID is taken from the user
                // config, then from the system config. If neither has one, MSAccess is recorded
                // and shown as the default.
                if (brandType == EServiceType.DataBase)
                {
                    ABrandDBInfo = UserPartConfig.GetSpecifityDBInfo(UserPartConfig.DBInfoID);
                    if (ABrandDBInfo == null)
                    {
                        ABrandDBInfo = PartConfig.GetSpecifityDBInfo(PartConfig.DBInfoID);
                    }

                    // 对于厂牌库，如果配置文件中没有配置为MSAccess
                    m_CurrSetting.BrandDBInfo = ABrandDBInfo;
                    if (ABrandDBInfo != null)
                    {
                        m_CurrSetting.BrandDBType = ABrandDBInfo.DBMSID;
                        m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ABrandDBInfo.DBMSName);
                    }
                    else
                    {
                        m_CurrSetting.BrandDBType = EDatabaseName.MSAccess;
                        m_PropList.Cell(ARowIndex, 3).Text = "MSACCESS";
                    }
                }
                else if (PartConfig.BrandType == EServiceType.Server)
                {
                    m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
                }
                else
                {
                    m_PropList.Cell(ARowIndex, 3).Text = "";
                }

                // Keyed as StandBrandType, so the drop-down offers MSACCESS, MSSQL2000 and
                // application service, and a pick is saved by SetStandBrandType.
                m_TitleList.Add(ARowIndex, "StandBrandType");
                m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;
                ARowIndex++;

                // 主机名
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("主机名");
                m_PropList.Cell(ARowIndex, 3).Tag = "LocalBrandHostName";
                // The system business config's BizType picks the host source. Database mode shows
                // the host of the brand DB entry found above. Otherwise the brand server is looked
                // up user-first and recorded in m_CurrSetting.BrandServerInfo.
                if (BizConfig.BizType == EServiceType.DataBase)
                {
                    if (PartConfig.DBInfo != null)
                    {
                        m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ABrandDBInfo.HostName);
                    }
                    else
                    {
                        m_PropList.Cell(ARowIndex, 3).Text = string.Empty;
                    }
                }
                else
                {
                    CRemoteServerInfo ARemoteInfo = UserPartConfig.GetSpecifityServerInfo(UserPartConfig.ServiceID);
                    if (ARemoteInfo == null)
                    {
                        ARemoteInfo = PartConfig.GetSpecifityServerInfo(PartConfig.ServiceID);
                    }

                    m_CurrSetting.BrandServerInfo = ARemoteInfo;
                    if (ARemoteInfo != null)
                    {
                        m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ARemoteInfo.IP);
                    }

                    m_PropList.Cell(ARowIndex, 3).Text = "";
                }

                // The host row is both keyed and tagged LocalBrandHostName. CellChange needs the
                // tag and SaveDefaultValue needs the key to reach SetLocalBrandHostName.
                m_TitleList.Add(ARowIndex, "LocalBrandHostName");
                m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Edit;
            }
            finally
            {
                m_PropList.AutoRedraw = true;
                m_PropList.Refresh();
                m_PropControl.EndUpdate();
            }

            return ARowIndex;
        }

        /// <summary>
        /// Returns the user file's local accounts server, or the system one when the user file has
        /// none. It can return null when neither file defines one.
        /// </summary>
        private CRemoteServerInfo GetLocalAccountServer()
        {
            CClientAppConfig AppConfig = GetAppConfig();
            CClientAppConfig UserAppConfig = GetUserAppConfig();
            CRemoteServerInfo ASelectServer = UserAppConfig.LocalAccountsServer;
            if (ASelectServer == null)
            {
                ASelectServer = AppConfig.LocalAccountsServer;
            }

            return ASelectServer;
        }

        /// <summary>
        /// Returns user OR system. Only a true user value is kept, and false falls through to the
        /// system value. User false with system true gives true, and only both false gives false.
        /// The result is also stored in m_CurrSetting.
        /// </summary>
        private bool GetIsLoginLocalServer()
        {
            CClientAppConfig AppConfig = GetAppConfig();
            CClientAppConfig UserAppConfig = GetUserAppConfig();
            m_CurrSetting.IsLoginLocalService = UserAppConfig.IsLoginLocalService;
            if (!m_CurrSetting.IsLoginLocalService)
            {
                m_CurrSetting.IsLoginLocalService = AppConfig.IsLoginLocalService;
            }

            return m_CurrSetting.IsLoginLocalService;
        }

        /// <summary>
        /// Writes three rows (header, type, host) and returns the row after them, so starting at 1
        /// fills 1–3 and returns 4. Along the way it records the access mode, DB entry, DBMS type
        /// and accounts server in m_CurrSetting for the save methods.
        /// </summary>
        private int SetLoaclBizPropGrid(int ARowIndex)
        {
            CClientAppConfig AppConfig = GetAppConfig();
            CClientAppConfig BizConfig = GetBizConfig();
            CClientAppConfig PartConfig = GetPartConfig();

            CClientAppConfig UserAppConfig = GetUserAppConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserPartConfig = GetUserPartConfig();

            try
            {
                m_PropControl.BeginUpdate();
                m_PropList.AutoRedraw = false;

                // 业务库设置
                m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("业务库设置");
                m_PropList.Cell(ARowIndex, 2).FontBold = true;
                m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();
                ARowIndex++;

                // 类型
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("类型");
                CDBInfo ADBInfo = null;
                m_PropList.Cell(ARowIndex, 3).Text = "";

                // The access mode decides what the type cell shows: the application service label
                // when the login-local flag is set, otherwise the DBMS name of the business DB
                // entry.
                bool isLoginLocalServer = GetIsLoginLocalServer();

                // Recorded before the branch so that a later switch to service mode in
                // SaveBizPropSetting finds a server object to edit, even when direct database
                // access is shown now.
                m_CurrSetting.RemoteServerInfo = GetLocalAccountServer();

                if (isLoginLocalServer)
                {
                    m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
                    m_CurrSetting.RemoteServerInfo = GetLocalAccountServer();
                }
                else if (UserBizConfig != null)
                {
                    // 业务库类型
                    ADBInfo = UserBizConfig.DBInfo;
                    // Business DB entry from the user Biz file, or from the system Biz file when
                    // the user file has none.
                    if (ADBInfo == null)
                    {
                        ADBInfo = BizConfig.DBInfo;
                    }

                    m_CurrSetting.DBInfo = ADBInfo;

                    if (ADBInfo != null)
                    {
                        m_CurrSetting.DBType = ADBInfo.DBMSID;
                        m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ADBInfo.DBMSName);
                    }
                    else
                    {
                        m_PropList.Cell(ARowIndex, 3).Text = "";
                    }
                }

                // Keyed BizDBType. ComboDropDown lists three items for this key, and ComboClick
                // and SaveBizPropSetting read the chosen index: 0 MSAccess, 1 MSSQL, 2 application
                // service.
                m_TitleList.Add(ARowIndex, "BizDBType");
                m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;
                ARowIndex++;

                // 主机名
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("主机名");
                // The tag is what CellChange checks to save a typed host. The key registered below
                // is what SaveDefaultValue uses to route it to SetLocalBizHostName.
                m_PropList.Cell(ARowIndex, 3).Tag = "LocalBizHostName";

                // Database mode shows the DB entry's host. Service mode shows the local accounts
                // server IP and records that server in m_CurrSetting.ServerInfo.
                if (!isLoginLocalServer)
                {
                    if (ADBInfo != null)
                    {
                        m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ADBInfo.HostName);
                    }
                }
                else
                {
                    CRemoteServerInfo ASelectServer = GetLocalAccountServer();
                    if (ASelectServer != null)
                    {
                        m_CurrSetting.ServerInfo = ASelectServer;
                        m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ASelectServer.IP);
                    }
                }

                m_TitleList.Add(ARowIndex, "LocalBizHostName");
                m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Edit;
                ARowIndex++;
            }
            finally
            {
                m_PropList.AutoRedraw = true;
                m_PropList.Refresh();
                m_PropControl.EndUpdate();
            }

            return ARowIndex;
        }

        /// <summary>
        /// Builds the remote section and returns the last row written. Started at 1 it writes
        /// header 1, host 2, then machine code 3. When the policy shows the activation code, it
        /// writes header 3, code 4 and machine code 5.
        /// </summary>
        private int SetRemoteProp(int ARowIndex)
        {
            CClientAppConfig AppConfig = GetAppConfig();
            CClientAppConfig BizConfig = GetBizConfig();
            CClientAppConfig PartConfig = GetPartConfig();

            CClientAppConfig UserAppConfig = GetUserAppConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserPartConfig = GetUserPartConfig();

            m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
            m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("远程设置");
            m_PropList.Cell(ARowIndex, 2).FontBold = true;
            m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("主机名");
            CRemoteServerInfo ASelectServer = null;
            // User remote accounts server first, system one otherwise. The same rule is applied
            // again when the host is saved in SetRemoteAccountsHostName.
            if (UserAppConfig.RemoteAccountsServer != null)
            {
                ASelectServer = UserAppConfig.RemoteAccountsServer;
            }
            else
            {
                ASelectServer = AppConfig.RemoteAccountsServer;
            }

            // Overwrites the local accounts server stored by the business builder when both
            // sections are built.
            m_CurrSetting.RemoteServerInfo = ASelectServer;
            if (ASelectServer != null)
            {
                m_PropList.Cell(ARowIndex, 3).Text = string.Format("{0}", ASelectServer.IP);
            }
            else
            {
                m_PropList.Cell(ARowIndex, 3).Text = "";
            }

            // Tag and key are both RemoteAccountsHostName, which routes a typed host to
            // SetRemoteAccountsHostName.
            m_PropList.Cell(ARowIndex, 3).Tag = "RemoteAccountsHostName";
            m_TitleList.Add(ARowIndex, "RemoteAccountsHostName");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Edit;

            // The RemoteLogin group policy alone decides whether the activation rows are added.
            // The cast requires the found policy to be an AppPolicy_RemoteLogin.
            AppPolicy_RemoteLogin RemoteLogin = (AppPolicy_RemoteLogin)m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.AppGroupPolicy, AppPolicyNameDefine.RemoteLogin);

            if (RemoteLogin.DisplayActivateCode)
            {
                // 激活码
                ARowIndex++;
                m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("授权设置");
                m_PropList.Cell(ARowIndex, 2).FontBold = true;
                m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();

                ARowIndex++;
                m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("激活码");
                m_PropList.Cell(ARowIndex, 3).Text = "";
                m_PropList.Cell(ARowIndex, 3).Tag = "ActivateCode";
                m_TitleList.Add(ARowIndex, "ActivateCode");
                m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Edit;
            }

            // 机器码
            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("机器码");
            // When no machine ID is available, a new random GUID is shown instead, so the code
            // shown differs each time the grid is built.
            string AMachineID32 = CCommonOperation.GetMachineID32();
            if (string.IsNullOrEmpty(AMachineID32))
            {
                AMachineID32 = Guid.NewGuid().ToString();
            }

            m_PropList.Cell(ARowIndex, 3).Text = AMachineID32;
            m_PropList.Cell(ARowIndex, 3).Tag = "MachineCode";
            m_TitleList.Add(ARowIndex, "MachineCode");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Edit;
            // Returns the machine code row itself, not the row after it.
            return ARowIndex;
        }

        /// <summary>
        /// Builds a brand section from the system platform config only, without user overrides.
        /// Called with 7, it writes header 8, rows 9–14, and returns 14.
        /// </summary>
        private int SetPartProp(int ARowIndex)
        {
            CClientAppConfig AppConfig = GetAppConfig();

            ARowIndex++;

            // 厂牌库设置
            m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
            m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("厂牌库设置");
            m_PropList.Cell(ARowIndex, 2).FontBold = true;
            m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();
            ARowIndex++;

            m_PropList.Cell(ARowIndex, 2).Text = "用户厂牌库类型";
            // Maps the service type to a label: database shows the local label, server shows the
            // application service label, and any other value leaves the cell blank.
            if (AppConfig.UserBrnadType == EServiceType.DataBase)
            {
                m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("本地");
            }
            else if (AppConfig.UserBrnadType == EServiceType.Server)
            {
                m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
            }
            else
            {
                m_PropList.Cell(ARowIndex, 3).Text = "";
            }

            m_TitleList.Add(ARowIndex, "UserBrandType");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "用户厂牌应用伺服器";
            m_PropList.Cell(ARowIndex, 3).Text = "";
            // The Server and DB tags are not among the four CellChange watches, and their keys
            // fall in SaveDefaultValue's no-action group, so picks in these rows are not saved.
            m_PropList.Cell(ARowIndex, 3).Tag = "Server";
            m_TitleList.Add(ARowIndex, "UserBrnadServer");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "用户厂牌库";
            // User brand DB entry located by UserBrandDBID in the same config and shown by its
            // description.
            CDBInfo ADBInfo = AppConfig.GetSpecifityDBInfo(AppConfig.UserBrandDBID);
            if (ADBInfo != null)
            {
                m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ADBInfo.Description);
            }
            else
            {
                m_PropList.Cell(ARowIndex, 3).Text = "";
            }

            m_PropList.Cell(ARowIndex, 3).Tag = "DB";
            m_TitleList.Add(ARowIndex, "UserBrnadDB");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "标准厂牌库类型";
            if (AppConfig.UserBrnadType == EServiceType.DataBase)
            {
                m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("本地");
            }
            else if (AppConfig.UserBrnadType == EServiceType.Server)
            {
                m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
            }
            else
            {
                m_PropList.Cell(ARowIndex, 3).Text = "";
            }

            m_TitleList.Add(ARowIndex, "StandBrandType");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "标准厂牌应用伺服器";
            // Standard brand server located by BrandServiceID and shown by its description.
            CRemoteServerInfo ARemoteInfo = AppConfig.GetSpecifityServerInfo(AppConfig.BrandServiceID);
            if (ARemoteInfo != null)
            {
                m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ARemoteInfo.Description);
            }
            else
            {
                m_PropList.Cell(ARowIndex, 3).Text = "";
            }

            m_PropList.Cell(ARowIndex, 3).Text = "";
            m_PropList.Cell(ARowIndex, 3).Tag = "Server";
            m_TitleList.Add(ARowIndex, "StandBrnadServer");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "标准厂牌数据库";
            // Standard brand DB entry located by DBInfoID.
            ADBInfo = AppConfig.GetSpecifityDBInfo(AppConfig.DBInfoID);
            if (ADBInfo != null)
            {
                m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(ADBInfo.Description);
            }
            else
            {
                m_PropList.Cell(ARowIndex, 3).Text = "";
            }

            m_PropList.Cell(ARowIndex, 3).Tag = "DB";
            m_TitleList.Add(ARowIndex, "StandBrnadDB");
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Combo;
            return ARowIndex;
        }

        /// <summary>
        /// Adds a header and three hyperlink rows. Called with 16, it puts the header on 17 and the
        /// links on 18–20, which are the rows the Click and HyperLinkClick handlers expect.
        /// </summary>
        private int SetOtherProp(int ARowIndex)
        {
            ARowIndex++;

            m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
            m_PropList.Cell(ARowIndex, 2).Text = "其它";
            m_PropList.Cell(ARowIndex, 2).FontBold = true;
            m_PropList.Range(ARowIndex, 2, 17, 3).Merge();

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "公司网址";
            m_PropList.Cell(ARowIndex, 3).Text = "http://www.company.example";
            // The tag carries the target that HyperLinkClick hands back as the URL for rows 18 and
            // 19. The text is only the label shown.
            m_PropList.Cell(ARowIndex, 3).Tag = "http://www.company.example";
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Hyperlink;
            m_PropList.Cell(ARowIndex, 3).ForeColor = Color.Blue;

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "Email";
            m_PropList.Cell(ARowIndex, 3).Text = "Support";
            m_PropList.Cell(ARowIndex, 3).Tag = "mailto:support@company.example";
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Hyperlink;
            m_PropList.Cell(ARowIndex, 3).ForeColor = Color.Blue;

            ARowIndex++;
            m_PropList.Cell(ARowIndex, 2).Text = "关于";
            m_PropList.Cell(ARowIndex, 3).Text = "关于 MILETEC";
            // The about row has no tag. HyperLinkClick clears its URL and opens the grid's about
            // box instead.
            m_PropList.Cell(ARowIndex, 3).CellType = CellTypeEnum.Hyperlink;
            m_PropList.Cell(ARowIndex, 3).ForeColor = Color.Blue;
            return ARowIndex;
        }

        /// <summary>
        /// Re-parents the panel, with the grid, into AParent and docks both to fill it, so the grid
        /// shows inside the host window.
        /// </summary>
        public void ShowView(System.Windows.Forms.Panel AParent)
        {
            m_pnlLocalSettting.Parent = AParent;
            m_pnlLocalSettting.Dock = DockStyle.Fill;
            this.m_PropList.Dock = DockStyle.Fill;
        }

        // 
        // 设置行是否可见
        // 
        // Row1：开始行
        // Row2：结束行
        // Value：行是否可见

        private void SetRowVisible(int Row1, int Row2, bool Value)
        {
            // The range is inclusive, so (2, 7) changes six rows. Redraw is paused for the loop
            // and one refresh follows.
            m_PropList.AutoRedraw = false;
            for (int I = Row1; I <= Row2; I++)
            {
                m_PropList.Row(I).Visible = Value;
            }

            m_PropList.AutoRedraw = true;
            m_PropList.Refresh();
        }

        // /设置View
        private frmAppSetting GetDBSettingView()
        {
            // Created once on first call and reused. It is built on m_AppSettingManager, so it
            // shares the system configs that manager holds.
            if (m_DBSettingView == null)
            {
                m_DBSettingView = new frmAppSetting(m_SysConfigRole, m_AppSettingManager);
            }

            return m_DBSettingView;
        }

        /// <summary>
        /// 设置应用默认值
        /// </summary>
        /// <param name="ASelectIndex">选择的Tag</param>
        public void SaveDefaultValue(int ASelectIndex)
        {
            // Works on the active cell rather than a row passed in, so it must run while the
            // edited cell is still active. ASelectIndex is the combo item index, or -1 from
            // CellChange for typed text.
            int ARow = m_PropList.ActiveCell.Row;
            int ACol = m_PropList.ActiveCell.Col;

            // These are the configs the manager holds from its last load, not freshly read ones.
            CClientAppConfig PartConfig = m_AppSettingManager.GetPartConfig();
            CClientAppConfig BizConfig = m_AppSettingManager.GetBizConfig();
            CClientAppConfig AppConfig = m_AppSettingManager.GetAppConfig();

            // A row without a key, such as a header or the machine code row, saves nothing.
            if (m_TitleList.ContainsKey(ARow))
            {
                string Title = m_TitleList[ARow];
                switch (Title)
                {
                    case "ActivateCode":
                        {
                            // The activation code is trimmed and stored only in the login info
                            // object.
                            m_LoginInfo.VerifyCode = m_PropList.ActiveCell.Text.Trim();
                            break;
                        }

                    // Keys that have a drop-down but no save action. Choosing an item in these
                    // rows changes the cell text only.
                    case "LocalAccountsServer":
                    case "LocalAppServer":
                    case "Priority":
                    case "RemotePartServer":
                    case "UserBrandType":
                    case "UserBrnadServer":
                    case "UserBrnadDB":
                    case "StandBrnadServer":
                    case "StandBrnadDB":
                        {
                            break;
                        }

                    case "RemoteAccountsServer":
                        {
                            // The offset of one is needed because item 0 of this drop-down is the
                            // settings entry. Picking item 2 reads server entry 1.
                            CRemoteServerInfo ALoginServerInfo = AppConfig[ASelectIndex - 1];
                            if (ALoginServerInfo == null)
                            {
                                break;
                            }

                            // The drop-down text has the form description(IP). Only when the split
                            // gives exactly two parts does the second part replace the server's
                            // IP.
                            string[] Items = CCommonOperation.CustomSplit(m_PropList.ActiveCell.Text, "()");
                            if (Items.Length == 2)
                            {
                                ALoginServerInfo.IP = Items[1];
                            }

                            // Stored as the default remote accounts server in the per-user
                            // platform file.
                            m_AppSettingManager.SaveDefaultRemoteAccountServer(ALoginServerInfo, m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Platform));
                            break;
                        }

                    case "RemoteAccountsHostName":
                        {
                            SetRemoteAccountsHostName();
                            break;
                        }

                    case "RemotePartHostName":
                        {
                            // 厂牌库
                            CRemoteServerInfo AServerInfo = PartConfig.GetSpecifityServerInfo(PartConfig.ServiceID);
                            AServerInfo.IP = m_PropList.ActiveCell.Text.Trim();
                            if (AServerInfo == null)
                            {
                                break;
                            }

                            // Saved to the system Biz file path, whereas the other branches write
                            // per-user files.
                            m_AppSettingManager.SaveServerSetting(m_AppSettingManager.GetConfigFilePath(EPlatformType.Biz), AServerInfo);
                            break;
                        }

                    case "BizDBType":
                        {
                            SaveBizPropSetting(ASelectIndex);
                            break;
                        }

                    case "BizDB":
                        {
                            // 业务库
                            CDBInfo ALoginDBInfo = BizConfig.GetDBInfoItem(ASelectIndex - 1);
                            // Same one-item offset as the accounts server list: item 1 is DB entry
                            // 0. The entry is saved as the default business DB in the per-user Biz
                            // file.
                            if (ALoginDBInfo == null)
                            {
                                break;
                            }

                            m_AppSettingManager.SaveDefaultBizDB(ALoginDBInfo, m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Biz));
                            break;
                        }

                    case "LocalBizHostName":
                        {
                            // 业务库
                            SetLocalBizHostName();
                            break;
                        }

                    case "StandBrandType":
                        {
                            // 厂牌库
                            SetStandBrandType(ASelectIndex);
                            break;
                        }

                    case "LocalBrandHostName":
                        {
                            // 厂牌库
                            SetLocalBrandHostName();
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 获取现在的配置信息
        /// </summary>
        /// <param name="AKey"></param>
        /// <returns></returns>
        private string GetDefaultValue(string AKey)
        {
            // Builds description(address) text for the three keys that have data. For example, a
            // business DB described as Main on host db1 gives Main(db1). Any other key, or an
            // entry that cannot be found, yields an empty string.
            string ADefaultValue = String.Empty;
            switch (AKey)
            {
                case "RemoteAccountsServer":
                    {
                        // 账号库
                        CRemoteServerInfo ALoginServerInfo = GetAppConfig().RemoteAccountsServer;
                        if (ALoginServerInfo == null)
                        {
                            break;
                        }

                        ADefaultValue = string.Format("{0}({1})", ALoginServerInfo.Description, ALoginServerInfo.IP);
                        break;
                    }

                case "LocalAccountsServer":
                case "LocalAppServer":
                    {
                        break;
                    }

                case "BizDB":
                    {
                        // 业务库
                        CDBInfo ADBInfo = GetBizConfig().DBInfo;
                        if (ADBInfo == null)
                        {
                            break;
                        }

                        ADefaultValue = string.Format("{0}({1})", ADBInfo.Description, ADBInfo.HostName);
                        break;
                    }

                case "BizDBType":
                case "Priority":
                    {
                        break;
                    }

                case "RemotePartServer":
                    {
                        // 厂牌库
                        CClientAppConfig PartConfig = GetPartConfig();
                        CRemoteServerInfo AServerInfo = PartConfig.GetSpecifityServerInfo(PartConfig.ServiceID);
                        if (AServerInfo != null)
                        {
                            ADefaultValue = string.Format("{0}({1})", AServerInfo.Description, AServerInfo.IP);
                        }

                        break;
                    }

                case "UserBrandType":
                    {
                        break;
                    }

                case "StandBrandType":
                    {
                        break;
                    }

                case "UserBrnadServer":
                    {
                        break;
                    }

                case "UserBrnadDB":
                    {
                        break;
                    }

                case "StandBrnadServer":
                    {
                        break;
                    }

                case "StandBrnadDB":
                    {
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            return ADefaultValue;
        }

        /// <summary>
        /// Applies the host typed in the remote accounts row to three places: the accounts server
        /// in the per-user platform file, the live platform config of the running session, and the
        /// remote accounts server in the per-user PartPrice file.
        /// </summary>
        private void SetRemoteAccountsHostName()
        {
            CClientAppConfig AppConfig = GetAppConfig();
            CClientAppConfig BizConfig = GetBizConfig();
            CClientAppConfig PartConfig = GetPartConfig();

            CClientAppConfig UserAppConfig = GetUserAppConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserPartConfig = GetUserPartConfig();

            // 账号库
            string AConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Platform);
            CRemoteServerInfo ASelectServer = null;
            // User entry first, system entry otherwise, matching how SetRemoteProp chose what to
            // display.
            if (UserAppConfig.RemoteAccountsServer != null)
            {
                ASelectServer = UserAppConfig.RemoteAccountsServer;
            }
            else
            {
                ASelectServer = AppConfig.RemoteAccountsServer;
            }

            if (ASelectServer != null)
            {
                // The trimmed text becomes the IP. The server is then written twice: as a server
                // entry and as the default remote accounts server.
                ASelectServer.IP = m_PropList.ActiveCell.Text.Trim();
                m_AppSettingManager.SaveServerSetting(AConfigFilePath, ASelectServer);
                m_AppSettingManager.SaveDefaultRemoteAccountServer(ASelectServer, AConfigFilePath);
            }

            // Copies IP, protocol and port into the session's live remote accounts server so the
            // running app uses the new host without reloading files.
            IAppConfigManager ConfigManager = ((IClientConfigManager)m_SysConfigRole.PlatformConfigManager).GetPlatformConfig(m_SysConfigRole);
            CRemoteServerInfo ARemoteAccountsServer = ConfigManager.GetRemoteAccountsServer();
            if (ASelectServer != null)
            {
                ARemoteAccountsServer.IP = ASelectServer.IP;
                ARemoteAccountsServer.Protocol = ASelectServer.Protocol;
                ARemoteAccountsServer.Port = ASelectServer.Port;
            }

            // 厂牌库
            if (UserPartConfig.RemoteAccountsServer != null)
            {
                ASelectServer = UserPartConfig.RemoteAccountsServer;
            }
            else
            {
                ASelectServer = PartConfig.RemoteAccountsServer;
            }

            // The brand side uses the PartPrice remote accounts server, user entry first, and
            // saves it to the per-user PartPrice file as the default remote server.
            if (ASelectServer != null)
            {
                ASelectServer.IP = m_PropList.ActiveCell.Text.Trim();
                ASelectServer.IP = m_PropList.ActiveCell.Text.Trim();
                string AConfigFilePath1 = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.PartPrice);
                m_AppSettingManager.SaveServerSetting(AConfigFilePath1, ASelectServer);
                m_AppSettingManager.SaveDefaultRemoteServer(AConfigFilePath1, ASelectServer);
            }
        }

        // //////////////////设置厂牌类型

        /// <summary>
        /// 设置标准厂牌类型
        /// </summary>
        /// <param name="ASelectIndex">选择的Tag</param>
        private void SetStandBrandType(int ASelectIndex)
        {
            // ASelectIndex follows the StandBrandType drop-down: 0 MSACCESS, 1 MSSQL2000, 2
            // application service.
            CClientAppConfig PartConfig = m_AppSettingManager.GetPartConfig();
            CClientAppConfig BizConfig = m_AppSettingManager.GetBizConfig();
            CClientAppConfig AppConfig = m_AppSettingManager.GetAppConfig();

            CClientAppConfig UserPartConfig = GetUserPartConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserAppConfig = GetUserAppConfig();

            // Only the PartPrice path is written here. The Biz and platform paths are resolved but
            // not used.
            string AConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Biz);
            string PlatformConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Platform);
            string PartConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.PartPrice);
            CDBInfo ADBInfo = null;

            // 应用服务器
            if (ASelectIndex == 2)
            {
                // Service mode stores the Server type with no DB entry, and SaveOptional is given
                // null.
                PartConfig.BrandType = EServiceType.Server;
                PartConfig.DBInfo = null;
                m_AppSettingManager.SaveOptional(PartConfigFilePath, null);
            }
            else
            {
                // 0是本地数据库，1是应用服助
                UserPartConfig.BrandType = EServiceType.DataBase;
                // Any index other than 2, including -1, selects database mode.
                m_CurrSetting.BrandType = UserPartConfig.BrandType;
                // The DB flavour comes from the cell text, not the index. Text equal to the
                // MSAccess enum name clears DBInfo. Anything else looks up an MSSQL entry, user
                // config first, then system.
                if (CCommonOperation.StringEquals(EDatabaseName.MSAccess.ToString(), m_PropList.ActiveCell.Text))
                {
                    // 使用本本库是MSAccess数据库就恢复默认的值
                    UserPartConfig.DBInfo = null;
                }
                else
                {
                    // 如果不是使用本地MSAcess就设置为默认的值
                    ADBInfo = m_AppSettingManager.GetDBInfo(UserPartConfig, EDatabaseName.MSSQL);
                    if (ADBInfo == null)
                    {
                        ADBInfo = m_AppSettingManager.GetDBInfo(PartConfig, EDatabaseName.MSSQL);
                    }

                    UserPartConfig.DBInfo = ADBInfo;
                    m_CurrSetting.BrandDBType = ADBInfo.DBMSID;
                }

                m_CurrSetting.BrandDBInfo = ADBInfo;
                // The chosen entry, or null for MSAccess, is written to the per-user PartPrice
                // file through both SaveOptional and SaveDBSetting.
                m_AppSettingManager.SaveOptional(PartConfigFilePath, ADBInfo);
                m_AppSettingManager.SaveDBSetting(PartConfigFilePath, ADBInfo); 
            }

            // The brand type is persisted from UserPartConfig in both branches.
            m_AppSettingManager.SaveBrandDBType(UserPartConfig, PartConfigFilePath);
        }

        /// <summary>
        /// 设置厂牌主机名
        /// </summary>
        private void SetLocalBrandHostName()
        {
            // Branches on the brand type already recorded in m_CurrSetting by SetLocalProp or
            // SetStandBrandType, so the host goes to a server or a DB entry depending on which ran
            // last.
            CClientAppConfig PartConfig = m_AppSettingManager.GetPartConfig();
            CClientAppConfig BizConfig = m_AppSettingManager.GetBizConfig();
            CClientAppConfig AppConfig = m_AppSettingManager.GetAppConfig();

            CClientAppConfig UserPartConfig = GetUserPartConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserAppConfig = GetUserAppConfig();

            string AConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.PartPrice);
            CDBInfo ADBInfo = null;

            // 本地HostName
            m_CurrSetting.LocalBrandHostName = m_PropList.ActiveCell.Text;
            // Service mode: the brand server found by BrandServiceID in the system PartPrice
            // config takes the typed host and is saved as the default local server in the per-user
            // PartPrice file.
            if (m_CurrSetting.BrandType == EServiceType.Server)
            {
                CRemoteServerInfo ARemoteInfo = PartConfig.GetSpecifityServerInfo(PartConfig.BrandServiceID);

                ARemoteInfo.IP = m_PropList.ActiveCell.Text;
                m_CurrSetting.BrandServerInfo = ARemoteInfo;
                m_AppSettingManager.SaveDefaultLocalServer(AConfigFilePath, ARemoteInfo);
            }
            else
            {
                // 0是本地数据库，1是应用服助
                if (m_CurrSetting.BrandDBType != EDatabaseName.MSAccess)
                {
                    // 设置厂牌库
                    ADBInfo = m_AppSettingManager.GetDBInfo(UserPartConfig, EDatabaseName.MSSQL);
                    if (ADBInfo == null)
                    {
                        ADBInfo = m_AppSettingManager.GetDBInfo(PartConfig, EDatabaseName.MSSQL);
                    }

                    // For a non-MSAccess type, the MSSQL entry, user first, takes the typed host.
                    // For MSAccess, UserPartConfig.DBInfo is saved as loaded.
                    UserPartConfig.DBInfo = ADBInfo;
                    if (ADBInfo != null)
                    {
                        UserPartConfig.DBInfo.HostName = m_PropList.ActiveCell.Text;
                    }
                }

                // Both SaveOptional and SaveDBSetting receive the entry, which may be null, and
                // write to the per-user PartPrice file.
                m_AppSettingManager.SaveOptional(AConfigFilePath, UserPartConfig.DBInfo);
                m_AppSettingManager.SaveDBSetting(AConfigFilePath, UserPartConfig.DBInfo);
            }

            m_AppSettingManager.SaveBrandDBType(UserPartConfig, AConfigFilePath);
        }

        // 设置业务库属性

        private void SaveBizPropSetting(int ASelectIndex)
        {
            // ASelectIndex follows the BizDBType drop-down: 0 and 1 mean direct database access,
            // and 2 means application service. Any other index switches no mode, but the final
            // lines still write the current BizType and flag.
            CClientAppConfig PartConfig = m_AppSettingManager.GetPartConfig();
            CClientAppConfig BizConfig = m_AppSettingManager.GetBizConfig();
            CClientAppConfig AppConfig = m_AppSettingManager.GetAppConfig();

            CClientAppConfig UserPartConfig = GetUserPartConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserAppConfig = GetUserAppConfig();

            m_AppSettingManager.GetRemoteObject(EPlatformType.Platform, "ILocalUserLoginService");
            // The per-user Biz and platform file paths are the targets of the writes below.
            string AConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Biz);
            string PlatformConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Platform);
            CDBInfo ADBInfo = null;

            // 访问业务库的中间件
            if (ASelectIndex == 2)
            {
                // Service mode: BizType Server, login-local flag on, and no DB entry.
                m_CurrSetting.BizType = EServiceType.Server;

                // 默认强制勾选远程登录框. 根本不影响后面的功能.
                m_CurrSetting.IsLoginLocalService = true;
                m_CurrSetting.DBInfo = ADBInfo;
                CRemoteServerInfo ASelectServer = m_CurrSetting.RemoteServerInfo;
                // The accounts server is updated and saved only when a business host has been
                // typed or previewed earlier. Otherwise this block writes nothing.
                if (ASelectServer != null && !String.IsNullOrEmpty(m_CurrSetting.LocalHostName))
                {
                    ASelectServer.IP = m_CurrSetting.LocalHostName;
                    m_AppSettingManager.SaveIsLoginLocalService(m_CurrSetting.IsLoginLocalService, PlatformConfigFilePath);
                    m_AppSettingManager.SaveDefaultLocalAccountServer(ASelectServer, PlatformConfigFilePath);
                }

                // 修改显示地址错误
                ISysConfigRole NewSysConfigRole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole, EPlatformType.Platform);
                // Sets the flag on the live platform config so the running session follows the
                // change without reloading files.
                IAppConfigManager ConfigManager = ((IClientConfigManager)NewSysConfigRole.PlatformConfigManager).GetPlatformConfig(NewSysConfigRole);
                if (ConfigManager != null)
                {
                    ConfigManager.IsLoginLocalService = true;
                }

                // The last argument tells the login window the new mode: 1 here for service
                // access, 0 in the database branch.
                CMessageManageHelper.PostMessage(m_LoginWinHandle, (uint)SWndProcessMessageID.AdjustLoginModeMessage, 0, 1);
            }
            else if (ASelectIndex == 0 || ASelectIndex == 1)
            {
                // Direct database mode turns the login-local flag off.
                m_CurrSetting.BizType = EServiceType.DataBase;

                // 放开远程登录强制勾选.
                m_CurrSetting.IsLoginLocalService = false;
                // The DBMS is read from the cell text: the MSAccess enum name gives MSAccess, and
                // any other text gives MSSQL.
                if (CCommonOperation.StringEquals(EDatabaseName.MSAccess.ToString(), m_PropList.ActiveCell.Text))
                {
                    m_CurrSetting.DBType = EDatabaseName.MSAccess;
                }
                else
                {
                    m_CurrSetting.DBType = EDatabaseName.MSSQL;
                }

                // GetUserDBInfo resolves an entry for the new type. SaveDBSetting persists
                // m_CurrSetting.DBInfo, which ComboClick set from the same kind of lookup just
                // before this method was reached.
                ADBInfo = GetUserDBInfo(m_CurrSetting);
                SaveDBSetting();

                // 修改显示地址错误
                ISysConfigRole SysConfigRole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole, EPlatformType.Platform);
                IAppConfigManager ConfigManager = ((IClientConfigManager)SysConfigRole.PlatformConfigManager).GetPlatformConfig(SysConfigRole);
                if (ConfigManager != null)
                {
                    ConfigManager.IsLoginLocalService = false;
                }


                CMessageManageHelper.PostMessage(m_LoginWinHandle, (uint)SWndProcessMessageID.AdjustLoginModeMessage, 0, 0);
                // The file name resolves to PartPrice_Price.config in the part platform folder. It
                // is written only when it already exists, so no file is created.
                string PartPlatformPath = m_HelperContainer.SoftPathManger.GetPartPlatformPath();
                string PartConfigFilePath = System.IO.Path.Combine(PartPlatformPath, string.Format("{0}_Price.config", EPlatformType.PartPrice.ToString()));
                if (System.IO.File.Exists(PartConfigFilePath))
                {
                    m_AppSettingManager.SaveOptional(PartConfigFilePath, ADBInfo);
                }
            }

            // Both modes end by storing BizType and the login-local flag in the per-user Biz file
            // and the flag in the per-user platform file.
            UserBizConfig.BizType = m_CurrSetting.BizType;
            UserBizConfig.IsLoginLocalService = m_CurrSetting.IsLoginLocalService;
            m_AppSettingManager.SaveBizType(UserBizConfig, AConfigFilePath);
            m_AppSettingManager.SaveIsLoginLocalService(m_CurrSetting.IsLoginLocalService, PlatformConfigFilePath);
        }

        /// <summary>
        /// 获取用户选择的数据库
        /// </summary>
        /// <param name="AUserSetting"></param>
        /// <returns></returns>
        private CDBInfo GetUserDBInfo(SUserSetting AUserSetting)
        {
            // Resolves a business DB entry of AUserSetting.DBType. It starts from the user file's
            // entry, or else the system entry, which is also placed into the freshly loaded user
            // config object.
            CDBInfo ADBInfo = null;

            CClientAppConfig BizConfig = m_AppSettingManager.GetBizConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            string AConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Biz);

            if (UserBizConfig.DBInfo == null)
            {
                ADBInfo = BizConfig.DBInfo;
                UserBizConfig.DBInfo = ADBInfo;
            }
            else
            {
                ADBInfo = UserBizConfig.DBInfo;
            }

            // When that entry's DBMS differs, it searches the user config and then the system
            // config for the requested type. Example: the user entry is MSSQL, MSAccess is
            // requested and the user file has none, so the system MSAccess entry is returned.
            if (ADBInfo != null && ADBInfo.DBMSID != AUserSetting.DBType)
            {
                // 如果不是配置文件中的数据库类型就查找用户选择的数据库类型
                ADBInfo = m_AppSettingManager.GetDBInfo(UserBizConfig, AUserSetting.DBType);
                if (ADBInfo == null)
                {
                    // 用户选择是MSAccess，从用户的配置文件获取不到是应为对应的HostName是空，
                    // 要重新从系统的配置文件获取一个
                    ADBInfo = m_AppSettingManager.GetDBInfo(BizConfig, AUserSetting.DBType);
                }
            }

            if (ADBInfo != null)
            {
                // The connection string is cleared on whatever is returned. Callers that connect
                // must rebuild it, as SetLocalBizHostName does with CreateConnectionString.
                ADBInfo.ConnectionString = string.Empty;
            }

            return ADBInfo;
        }

        /// <summary>
        /// Persists m_CurrSetting.DBInfo, not a parameter, so callers must store the chosen entry
        /// there first. A null entry is passed through unchanged.
        /// </summary>
        private void SaveDBSetting()
        {
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            string AConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Biz);

            UserBizConfig.DBInfo = m_CurrSetting.DBInfo;
            m_AppSettingManager.SaveOptional(AConfigFilePath, m_CurrSetting.DBInfo);
            m_AppSettingManager.SaveDBSetting(AConfigFilePath, m_CurrSetting.DBInfo);
        }

        /// <summary>
        /// 设置本地业务库主机名
        /// </summary>
        private void SetLocalBizHostName()
        {
            // Applies a typed business host according to the login-local flag. In service mode it
            // goes to the accounts servers and AppRole. In database mode it goes to the DB entry,
            // the PartPrice file and the live business config.
            CClientAppConfig PartConfig = m_AppSettingManager.GetPartConfig();
            CClientAppConfig BizConfig = m_AppSettingManager.GetBizConfig();
            CClientAppConfig AppConfig = m_AppSettingManager.GetAppConfig();

            CClientAppConfig UserPartConfig = GetUserPartConfig();
            CClientAppConfig UserBizConfig = GetUserBizConfig();
            CClientAppConfig UserAppConfig = GetUserAppConfig();
            CDBInfo ADBInfo = null;

            string AConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Biz);
            string PlatformConfigFilePath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Platform);
            // The host is recorded and BizType is saved before branching, so both paths start from
            // the stored mode.
            m_CurrSetting.LocalHostName = m_PropList.ActiveCell.Text;
            UserBizConfig.BizType = m_CurrSetting.BizType;
            m_AppSettingManager.SaveBizType(UserBizConfig, AConfigFilePath);

            if (m_CurrSetting.IsLoginLocalService)
            {
                if (m_CurrSetting.RemoteServerInfo != null)
                {
                    m_CurrSetting.RemoteServerInfo.IP = m_CurrSetting.LocalHostName;
                }

                // 修改的第二种方式
                List<CRemoteServerInfo> ALoginSite = ((IServerList)m_SysConfigRole.AppRole).FindLocalLoginServer();
                if (ALoginSite != null && ALoginSite.Count > 0)
                {
                    foreach (CRemoteServerInfo Site in ALoginSite)
                    {
                        Site.IP = m_CurrSetting.LocalHostName;
                    }

                    // 如果是登录到应用中间件是远程的，如果是登录到应用服务器是本地的。
                    CRemoteServerInfo ASite = ALoginSite[0];
                    m_SysConfigRole.AppRole.LocalServer = string.Format("{0}://{1}:{2}", ASite.Protocol, ASite.IP, ASite.Port);
                }

                // 修改的第一种方式(作为对桌面用户登录采取这种方式)
                if (m_CurrSetting.RemoteServerInfo != null)
                {
                    // Persists the updated accounts server to the per-user platform file.
                    m_AppSettingManager.SaveServerSetting(PlatformConfigFilePath, m_CurrSetting.RemoteServerInfo);
                }

                // Also moves the live local accounts server of the local user to the new host,
                // when each lookup along the way succeeds.
                if (m_SysConfigRole != null)
                {
                    ISysConfigRole SysConfigRole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole, EPlatformType.Platform);
                    if (SysConfigRole != null)
                    {
                        IUserInfo ALocalUserInfo = SysConfigRole.UserAccountsManager.FindLocalUserInfo(SysConfigRole.AppName);
                        if (ALocalUserInfo != null)
                        {
                            IAppConfigManager DefaultAppConfigManager = SysConfigRole.PlatformConfigManager.GetPlatformConfig(SysConfigRole, ALocalUserInfo);
                            if (DefaultAppConfigManager != null)
                            {
                                CRemoteServerInfo aRemoteAccountsServer = DefaultAppConfigManager.GetLocalAccountsServer();
                                if (aRemoteAccountsServer != null && m_CurrSetting.RemoteServerInfo != null)
                                {
                                    aRemoteAccountsServer.IP = m_CurrSetting.RemoteServerInfo.IP;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                m_AppSettingManager.SaveBizType(UserBizConfig, AConfigFilePath);
                // Database path: the entry for the recorded DBMS type is resolved, and it takes
                // the new host.
                ADBInfo = GetUserDBInfo(m_CurrSetting);
                if (ADBInfo != null)
                {
                    ADBInfo.HostName = m_CurrSetting.LocalHostName;
                    // Rebuilds the connection string that GetUserDBInfo cleared, so it matches the
                    // new host.
                    ADBInfo.ConnectionString = ADBInfo.CreateConnectionString();
                    // SaveDBSetting writes m_CurrSetting.DBInfo, not the entry edited just above.
                    SaveDBSetting();
                    m_AppSettingManager.SaveBizType(UserBizConfig, AConfigFilePath);

                    // The same PartPrice_Price.config file as in SaveBizPropSetting is updated
                    // only if it already exists.
                    string PartPlatformPath = m_HelperContainer.SoftPathManger.GetPartPlatformPath();
                    string PartConfigFilePath = System.IO.Path.Combine(PartPlatformPath, string.Format("{0}_Price.config", EPlatformType.PartPrice.ToString()));
                    if (System.IO.File.Exists(PartConfigFilePath))
                    {
                        m_AppSettingManager.SaveDBSetting(PartConfigFilePath, ADBInfo);
                    }

                    // The live business config of the local user gets the same host and a rebuilt
                    // connection string, so the session uses it without a reload.
                    ISysConfigRole SysConfigRole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole, EPlatformType.Biz);
                    if (SysConfigRole != null)
                    {
                        IUserInfo ALocalUserInfo = SysConfigRole.UserAccountsManager.FindLocalUserInfo(SysConfigRole.AppName);
                        if (ALocalUserInfo != null)
                        {
                            IAppConfigManager DefaultAppConfigManager = SysConfigRole.PlatformConfigManager.GetPlatformConfig(SysConfigRole, ALocalUserInfo);
                            if (DefaultAppConfigManager != null)
                            {
                                ADBInfo = DefaultAppConfigManager.DBInfo;
                                if (ADBInfo != null)
                                {
                                    ADBInfo.HostName = m_CurrSetting.LocalHostName;
                                    ADBInfo.ConnectionString = ADBInfo.CreateConnectionString();
                                }
                            }
                        }
                    }
                }
            }
        }

        #region 一般操作

        /// <summary>
        /// Section toggle. A cell showing Image1 switches to Image2 and shows rows, and one showing
        /// Image2 switches to Image1 and hides them. Only headers on rows 1, 8 and 17 have ranges,
        /// and those are fixed numbers that must match where the builders place rows.
        /// </summary>
        private void m_PropList_Click(object Sender, System.EventArgs e)
        {
            if (!m_PropControl.IsUpdating)
            {
                if (m_PropList.ActiveCell.ImageKey == "Image1")
                {
                    m_PropList.ActiveCell.SetImage("Image2");
                    int ARow = m_PropList.ActiveCell.Row;
                    switch (ARow)
                    {
                        case 1:
                            // Rows 2–7 cover the business and brand rows that SetLocalProp writes
                            // when started at 1.
                            SetRowVisible(2, 7, true);
                            break;
                        case 8:
                            SetRowVisible(9, 16, true);
                            break;
                        case 17:
                            SetRowVisible(18, 20, true);
                            break;
                    }
                }
                else if (m_PropList.ActiveCell.ImageKey == "Image2")
                {
                    m_PropList.ActiveCell.SetImage("Image1");
                    switch (m_PropList.ActiveCell.Row)
                    {
                        case 1:
                            SetRowVisible(2, 7, false);
                            break;
                        case 8:
                            SetRowVisible(9, 16, false);
                            break;
                        case 17:
                            SetRowVisible(18, 20, false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rows 18 and 19 navigate to the target held in their tag. Row 20 clears the URL and opens
        /// the grid's about box, matching the layout SetOtherProp writes from 16.
        /// </summary>
        private void m_PropList_HyperLinkClick(object Sender, FlexCell.Grid.HyperLinkClickEventArgs e)
        {
            if (!m_PropControl.IsUpdating)
            {
                switch (e.Row)
                {
                    case 18:
                    case 19:
                        e.URL = m_PropList.Cell(e.Row, e.Col).Tag;
                        e.Changed = true;
                        break;
                    case 20:
                        e.URL = "";
                        e.Changed = true;
                        m_PropList.AboutBox();
                        break;
                }
            }
        }

        /// <summary>
        /// The drop-down is emptied and refilled for the row being opened. The item order set here
        /// defines the index that ComboClick and SaveDefaultValue receive, so the lists and those
        /// switches must change together.
        /// </summary>
        private void m_PropList_ComboDropDown(object Sender, FlexCell.Grid.ComboDropDownEventArgs e)
        {
            if (!m_PropControl.IsUpdating)
            {
                FlexCell.ComboBox AItem = m_PropList.ComboBox(0);
                CClientAppConfig PartConfig = GetPartConfig();
                CClientAppConfig BizConfig = GetBizConfig();
                CClientAppConfig AppConfig = GetAppConfig();
                AItem.Items.Clear();

                if (m_TitleList.ContainsKey(e.Row))
                {
                    string Title = m_TitleList[e.Row];
                    switch (Title)
                    {
                        case "LocalAccountsServer":
                            {
                                AItem.DropDownWidth = 0;
                                // In lists that begin with the settings entry, real entries start
                                // at index 1, which is why SaveDefaultValue subtracts one.
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                foreach (CRemoteServerInfo Item in AppConfig)
                                {
                                    AItem.Items.Add(CCommonOperation.LanguageConvert(Item.Description));
                                }

                                break;
                            }

                        case "RemoteAccountsServer":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                foreach (CRemoteServerInfo Item in AppConfig)
                                {
                                    // Uses the description(IP) form that SaveDefaultValue splits
                                    // apart to recover the IP.
                                    AItem.Items.Add(string.Format("{0}({1})", CCommonOperation.LanguageConvert(Item.Description), Item.IP));
                                }

                                break;
                            }

                        case "LocalAppServer":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                foreach (CRemoteServerInfo Item in BizConfig)
                                {
                                    AItem.Items.Add(CCommonOperation.LanguageConvert(Item.Description));
                                }

                                break;
                            }

                        case "BizDBType":
                            {
                                AItem.DropDownWidth = 0;
                                // Order defines the index meaning: 0 MSACCESS, 1 MSSQL2000, 2
                                // application service.
                                AItem.Items.Add(CCommonOperation.LanguageConvert("MSACCESS"));
                                AItem.Items.Add(CCommonOperation.LanguageConvert("MSSQL2000"));
                                AItem.Items.Add(CCommonOperation.LanguageConvert("应用服务"));
                                break;
                            }

                        case "BizDB":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                for (int I = 0; I < BizConfig.DBCount; I++)
                                {
                                    CDBInfo ADBInfo = BizConfig.GetDBInfoItem(I);
                                    AItem.Items.Add(string.Format("{0}({1})", CCommonOperation.LanguageConvert(ADBInfo.Description), ADBInfo.HostName));
                                }

                                break;
                            }

                        case "Priority":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("中间件"));
                                AItem.Items.Add(CCommonOperation.LanguageConvert("Web服务"));
                                AItem.Items.Add(CCommonOperation.LanguageConvert("全部"));
                                break;
                            }

                        case "RemotePartServer":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                foreach (CRemoteServerInfo Item in PartConfig)
                                {
                                    AItem.Items.Add(string.Format("{0}({1})", CCommonOperation.LanguageConvert(Item.Description), Item.IP));
                                }

                                break;
                            }

                        case "UserBrandType":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("本地数据库"));
                                AItem.Items.Add(CCommonOperation.LanguageConvert("应用服务"));
                                break;
                            }

                        case "StandBrandType":
                            {
                                AItem.DropDownWidth = 0;
                                // Same three-item order as BizDBType, read by SetStandBrandType.
                                AItem.Items.Add(CCommonOperation.LanguageConvert("MSACCESS"));
                                AItem.Items.Add(CCommonOperation.LanguageConvert("MSSQL2000"));
                                AItem.Items.Add(CCommonOperation.LanguageConvert("应用服务"));
                                break;
                            }

                        case "UserBrnadServer":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                foreach (CRemoteServerInfo Item in PartConfig)
                                {
                                    AItem.Items.Add(CCommonOperation.LanguageConvert(Item.Description));
                                }

                                break;
                            }

                        case "UserBrnadDB":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                for (int I = 0; I < PartConfig.DBCount; I++)
                                {
                                    CDBInfo ADBInfo = PartConfig.GetDBInfoItem(I);
                                    AItem.Items.Add(CCommonOperation.LanguageConvert(ADBInfo.Description));
                                }

                                break;
                            }

                        case "StandBrnadServer":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                foreach (CRemoteServerInfo Item in PartConfig)
                                {
                                    AItem.Items.Add(CCommonOperation.LanguageConvert(Item.Description));
                                }

                                break;
                            }

                        case "StandBrnadDB":
                            {
                                AItem.DropDownWidth = 0;
                                AItem.Items.Add(CCommonOperation.LanguageConvert("设置..."));
                                for (int I = 0; I < PartConfig.DBCount; I++)
                                {
                                    CDBInfo ADBInfo = PartConfig.GetDBInfoItem(I);
                                    AItem.Items.Add(CCommonOperation.LanguageConvert(ADBInfo.Description));
                                }

                                break;
                            }

                        default:
                            {
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Runs inside the update guard, so text it writes into the host row below does not fire a
        /// CellChange save. It previews the choice, then saves it through SaveDefaultValue with the
        /// chosen index.
        /// </summary>
        private void m_PropList_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
            if (!m_PropControl.IsUpdating)
            {
                try
                {
                    m_PropControl.BeginUpdate();
                    m_PropList.AutoRedraw = false;
                    FlexCell.ComboBox AItem = m_PropList.ComboBox(e.Index);

                    CClientAppConfig AppConfig = m_AppSettingManager.GetAppConfig();
                    CClientAppConfig BizConfig = m_AppSettingManager.GetBizConfig();
                    CClientAppConfig PartConfig = m_AppSettingManager.GetPartConfig();
                    if (m_TitleList.ContainsKey(m_PropList.ActiveCell.Row))
                    {
                        string Title = m_TitleList[m_PropList.ActiveCell.Row];
                        if (CCommonOperation.StringEquals(Title, "BizDBType"))
                        {
                            // 是哪种数据库类型
                            if (AItem.SelectedIndex == 0)
                            {
                                // MSAccess: the resolved entry is stored for SaveBizPropSetting,
                                // and the host cell is cleared.
                                m_CurrSetting.DBType = EDatabaseName.MSAccess;
                                CDBInfo ADBInfo = GetUserDBInfo(m_CurrSetting);
                                if (ADBInfo != null)
                                {
                                    m_CurrSetting.DBInfo = ADBInfo;
                                    // Row + 1 relies on the host row sitting directly under the
                                    // type row, as every builder here lays them out.
                                    m_PropList.Cell(m_PropList.ActiveCell.Row + 1, 3).Text = string.Empty;
                                }
                            }
                            else if (AItem.SelectedIndex == 1)
                            {
                                m_CurrSetting.DBType = EDatabaseName.MSSQL;
                                CDBInfo ADBInfo = GetUserDBInfo(m_CurrSetting);
                                if (ADBInfo != null)
                                {
                                    m_CurrSetting.DBInfo = ADBInfo;
                                    m_PropList.Cell(m_PropList.ActiveCell.Row + 1, 3).Text = ADBInfo.HostName;
                                }
                            }
                            else if (AItem.SelectedIndex == 2)
                            {
                                // Service access shows the accounts server IP as host and stores
                                // it as LocalHostName, so SaveBizPropSetting can write it back.
                                CRemoteServerInfo ASelectServer = m_CurrSetting.RemoteServerInfo;
                                if (ASelectServer != null)
                                {
                                    m_CurrSetting.LocalHostName = ASelectServer.IP;
                                    m_PropList.Cell(m_PropList.ActiveCell.Row + 1, 3).Text = ASelectServer.IP;
                                }
                            }
                        }
                        else if (CCommonOperation.StringEquals(Title, "StandBrandType"))
                        {
                            // Preview only: the host cell is updated, and the real save happens in
                            // SetStandBrandType through SaveDefaultValue.
                            if (AItem.SelectedIndex == 0)
                            {
                                m_PropList.Cell(m_PropList.ActiveCell.Row + 1, 3).Text = string.Empty;
                            }
                            else if (AItem.SelectedIndex == 1)
                            {
                                CDBInfo ADBInfo = m_AppSettingManager.GetDBInfo(PartConfig, EDatabaseName.MSSQL);
                                m_PropList.Cell(m_PropList.ActiveCell.Row + 1, 3).Text = ADBInfo.HostName;
                            }
                            else if (AItem.SelectedIndex == 2)
                            {
                                CRemoteServerInfo ARemoteInfo = PartConfig.GetSpecifityServerInfo(PartConfig.ServiceID);
                                m_PropList.Cell(m_PropList.ActiveCell.Row + 1, 3).Text = ARemoteInfo.IP;
                            }
                        }
                    }

                    // 公共部分
                    SaveDefaultValue(AItem.SelectedIndex);
                }
                finally
                {
                    // Restores redraw and ends the guard even when saving throws.
                    m_PropList.AutoRedraw = true;
                    m_PropList.Refresh();
                    m_PropControl.EndUpdate();
                }
            }
        }

        private void m_PropList_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
        }

        /// <summary>
        /// Typed text is saved only for value cells tagged with one of these four keys. It passes
        /// -1 because no drop-down item applies; combo rows are saved through ComboClick instead.
        /// </summary>
        private void m_PropList_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            if (!m_PropControl.IsUpdating)
            {
                if (CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "LocalBrandHostName") ||
                    CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "LocalBizHostName") ||
                    CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "RemoteAccountsHostName") ||
                    CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "ActivateCode"))
                {
                    // 保存默认配置
                    SaveDefaultValue(-1);
                }
            }
        }
        #endregion
    }
}
