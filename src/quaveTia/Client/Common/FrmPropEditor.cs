/*
 * Builds a FlexCell property grid that shows and edits where the client logs in and which business
 * and brand databases or servers it uses, and writes each edit straight back to per-user
 * configuration files. The constructor loads settings and runs InitPropList. That method picks
 * which row blocks to build from the user type and application name. Each builder puts a label in
 * column 2 and a value in column 3, and records the row's key in m_TitleList. Combo picks reach
 * SaveDefaultValue through m_PropList_ComboClick, and text edits reach it through
 * m_PropList_CellChange. SaveDefaultValue dispatches on the row key to setters that save files and
 * patch the running platform configuration. m_PropControl marks programmatic updates so these
 * handlers ignore changes the code makes itself.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Client;

namespace quaveTia.Client.Common
{
	/// <summary>
	/// The editor is normally hosted inside another form: ShowView moves the settings panel into a
	/// caller's panel, so the form window itself never needs to be shown for the grid to work.
	/// </summary>
	public class frmPropEditor : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Holds the choices made so far in this editor so that later handlers can use them. For
		/// example, the combo handler stores a database type or host here, and the save routines
		/// read it. Because this is a struct, m_CurrSetting is changed in place as a field, while
		/// GetUserDBInfo receives its own copy.
		/// </summary>
		public struct SUserSetting
		{
			public bool        IsLoginLocalService;
			public EServiceType BizType;
			public EDatabaseName       DBType;
			public EDatabaseName      BrandDBType;
			public CDBInfo      DBInfo;
			public EServiceType     BrandType;
			public CDBInfo      BrandDBInfo;
			public string       LocalBrandHostName;
			public string       LocalHostName;
			public CRemoteServerInfo ServerInfo;
			public CRemoteServerInfo RemoteServerInfo;
			public CRemoteServerInfo BrandServerInfo;
		}

		/// <summary>
		/// Maps a grid row number to the key of the setting shown on that row; the event handlers
		/// use it to tell which setting the active row edits. Dictionary.Add throws on a key it
		/// already holds, so each row may be registered only once per build.
		/// </summary>
		private System.Collections.Generic.Dictionary<int,string> m_TitleList = new System.Collections.Generic.Dictionary<int,string>();

		/// <summary>
		/// Panel that carries the grid; ShowView reparents this panel, not the form.
		/// </summary>
		private System.Windows.Forms.Panel  m_pnlLocalSettting;
		/// <summary>
		/// The grid itself; column 1 holds the expand icon, column 2 the label and column 3 the
		/// editable value.
		/// </summary>
		private FlexCell.Grid m_PropList;
		/// <summary>
		/// Holds the two row icons, keyed "Image1" and "Image2", which m_PropList_Click swaps to
		/// show or hide a block.
		/// </summary>
		private System.Windows.Forms.ImageList SmallimageList;
		/// <summary>
		/// Role passed in by the caller; it supplies the AppRole for both setting managers, the
		/// application name, the group policy and the running platform configuration.
		/// </summary>
		private ISysConfigRole m_SysConfigRole;
		//------------------------------------------------------------------------------
		//유저 타입  
		//------------------------------------------------------------------------------
		private ESysUserType m_SysUserType = ESysUserType.ADMIN;
		/// <summary>
		/// Used only to find the part platform directory that holds the optional price
		/// configuration file.
		/// </summary>
		private CHelperContainer m_HelperContainer = new CHelperContainer();
		/// <summary>
		/// Server editor opened from the first combo item; it is created on first use by
		/// GetDBSettingView and then reused.
		/// </summary>
		private frmAppSetting m_DBSettingView;
		/// <summary>
		/// Reads the default configuration files and also writes every user file. After the
		/// Get*Config helpers have loaded it, the save routines read its in-memory configs directly
		/// without reloading them.
		/// </summary>
		private CClientAppSettingManager m_AppSettingManager;
		/// <summary>
		/// Reads the per-user configuration files, falling back to the default file when the user
		/// file does not exist, so the user and default objects come from separate managers.
		/// </summary>
		private CClientAppSettingManager m_UserAppSettingManager;
		/// <summary>
		/// Update guard: while BeginUpdate is in effect, IsUpdating is true and every grid event
		/// handler returns at once. This keeps the grid's own writes during a build or a combo pick
		/// from being saved again.
		/// </summary>
		private CUpdateControl m_PropControl = new CUpdateControl();
		/// <summary>
		/// Receives the trimmed activation code typed into the ActivateCode row.
		/// </summary>
		private CLoginInfo m_LoginInfo;
		/// <summary>
		/// Working copy of the user's current choices, filled while the grid is built and read by
		/// the save routines.
		/// </summary>
		private SUserSetting m_CurrSetting;
		/// <summary>
		/// Window that receives AdjustLoginModeMessage when the business type switches between
		/// service login (lParam 1) and local database login (lParam 0).
		/// </summary>
		private IntPtr m_LoginWinHandle;

		/// <summary>
		/// 사용되고 있는 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container; the base class then disposes
			// the form and its controls.
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
		/// <summary>
		/// The panel height is set here, after InitializeComponent, so it overrides the designer
		/// size of 262.
		/// </summary>
		public frmPropEditor()
		{
			InitializeComponent();

			m_pnlLocalSettting.Height = 239;
		}
		/// <summary>
		/// All fields are assigned before InitPropList, because the builders read the role, the
		/// user type and both setting managers. Both managers are created from the same AppRole and
		/// differ only in which files are loaded into them.
		/// </summary>
		public frmPropEditor(IntPtr ALoginWinHandle,ISysConfigRole ASysConfigRole,ESysUserType AUserType,ref CLoginInfo ALoginInfo)
			:this()
		{
			m_LoginWinHandle = ALoginWinHandle;

			m_LoginInfo = ALoginInfo;

			m_SysConfigRole = ASysConfigRole;

			m_SysUserType = AUserType;

			m_AppSettingManager = new CClientAppSettingManager(ASysConfigRole.AppRole);
			m_UserAppSettingManager = new CClientAppSettingManager(ASysConfigRole.AppRole);

			// Builds the grid once. Building it again would register the same rows in m_TitleList
			// a second time and throw.
			InitPropList();
		}




		#region Windows 폼 디자이너 생성 코드
		//------------------------------------------------------------------------------
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		//------------------------------------------------------------------------------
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
			this.m_pnlLocalSettting.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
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
		#endregion
		/// <summary>
		/// Lays out the grid and fills it with the setting blocks for this user. Redraw is held off
		/// and the update guard is set so that filling cells raises no saves. An administrator sees
		/// only the business block; a BrandPriceTool user sees the business block followed by the
		/// remote block; any other user sees only the remote block.
		/// </summary>
		private void InitPropList()
		{
			try
			{
				// BeginUpdate must come before any cell write, or m_PropList_CellChange would
				// treat the build as user edits.
				m_PropControl.BeginUpdate();

				m_PropList.AutoRedraw = false;

				m_PropList.Cols = 4;
				// The row count is fixed, so every builder must stay below row 12. For an admin
				// the business block uses rows 1 to 3 and returns 4. For another user the remote
				// heading is row 1, the host row 2, the server row 3, the optional activation rows
				// 4 and 5, and the machine code row 6, or row 4 without activation. For
				// BrandPriceTool the remote block starts at 4, putting the machine code at 9 or 7.
				m_PropList.Rows = 12;
				// Row 0 and column 0 are hidden, so every builder starts at row 1 and writes to
				// columns 1 to 3.
				m_PropList.Row(0).Visible = false;
				m_PropList.Column(0).Visible = false;
				m_PropList.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
				m_PropList.ExtendLastCol = true;
				m_PropList.DisplayFocusRect = false;
				m_PropList.LockButton = true;
				m_PropList.ReadonlyFocusRect = FlexCell.FocusRectEnum.Light;
				m_PropList.BorderStyle = FlexCell.BorderStyleEnum.Single;
				m_PropList.ScrollBars = FlexCell.ScrollBarsEnum.Vertical;
				m_PropList.BackColorBkg = System.Drawing.SystemColors.Control;
				m_PropList.DefaultFont = new System.Drawing.Font("Tahoma", 8);
				// Column 1 carries only the block icons, so it is centred and painted like the
				// surrounding form.
				FlexCell.Range range = m_PropList.Range(1,1,m_PropList.Rows-1,1);
				{
					range.Alignment = FlexCell.AlignmentEnum.GridTopCenter;
					range.BackColor = System.Drawing.SystemColors.Control;
				}

				// Row cursor passed through the builders; each builder returns the row it ended
				// on.
				int  iRow = 1;

				if(m_SysUserType == ESysUserType.ADMIN)
				{
					iRow = SetLoaclBizPropGrid(iRow);
				}
				else
				{
					if(CCommonOperation.StringEquals(m_SysConfigRole.AppName,"BrandPriceTool"))
					{
						iRow = SetLoaclBizPropGrid(iRow);
					}
					iRow = SetRemoteProp(iRow);
				}
				
				//==============================================================
				//각 그리드의 폭을 설정함
				//==============================================================
				m_PropList.Column(1).Width = 18;
				m_PropList.Column(2).Width = 140;
				m_PropList.Column(3).Width = 80;

				// Locking the icon and label columns leaves column 3 as the only editable column.
				m_PropList.Column(1).Locked = true;
				m_PropList.Column(2).Locked = true;

				m_PropList.Column(1).TabStop = false;
				m_PropList.Column(2).TabStop = false;

				// Every combo cell shares ComboBox(0), whose items are refilled for the clicked
				// row in m_PropList_ComboDropDown. Locking it limits input to picking from its
				// list.
				m_PropList.ComboBox(0).Locked = true;
				m_PropList.ComboBox(0).DropDownFont = m_PropList.DefaultFont;
			}
			finally
			{
				// Runs even if a builder throws, so the grid is always redrawn and the update
				// guard is always released.
				m_PropList.AutoRedraw = true;
				m_PropList.Refresh();
				m_PropControl.EndUpdate();
			}
		}
		/// <summary>
		/// Re-reads the default application configuration file into m_AppSettingManager on every
		/// call and returns the manager's object. Callers therefore see the file as it is now,
		/// including anything saved earlier in the session.
		/// </summary>
		private CClientAppConfig GetAppConfig()
		{
			CClientAppConfig oAppConfig = null;					
			
			m_AppSettingManager.LoadAppConfiguration(m_AppSettingManager.GetConfigFilePath(EPlatformType.Application));
			oAppConfig = m_AppSettingManager.GetAppConfig();

			return oAppConfig;
		}
		/// <summary>
		/// Same as GetAppConfig, but for the business platform default file.
		/// </summary>
		private CClientAppConfig GetBizConfig()
		{
			CClientAppConfig oAppConfig = null;					
			
			m_AppSettingManager.LoadBizConfiguration(m_AppSettingManager.GetConfigFilePath(EPlatformType.BizPlatform));
			oAppConfig = m_AppSettingManager.GetBizConfig();

			return oAppConfig;
		}
		/// <summary>
		/// Same as GetAppConfig, but for the part (brand) platform default file.
		/// </summary>
		private CClientAppConfig GetPartConfig()
		{
			CClientAppConfig oAppConfig = null;					
			
			m_AppSettingManager.LoadPartConfiguration(m_AppSettingManager.GetConfigFilePath(EPlatformType.PartPlatform));
			oAppConfig = m_AppSettingManager.GetPartConfig();

			return oAppConfig;
		}
		/// <summary>
		/// Loads the user's application file when it exists, and otherwise the default file, into
		/// m_UserAppSettingManager. A user with no override file therefore gets an object that
		/// holds the default values.
		/// </summary>
		private CClientAppConfig GetUserAppConfig()
		{
			CClientAppConfig oAppConfig = null;					
			
			string sConfigPath = m_UserAppSettingManager.GetUserConfigFilePath(EPlatformType.Application);
			// File.Exists returns false, rather than throwing, when the path is missing or
			// invalid, so the default file is then used.
			if(File.Exists(sConfigPath))
			{
				m_UserAppSettingManager.LoadAppConfiguration(sConfigPath);
			}
			else
			{
				m_UserAppSettingManager.LoadAppConfiguration(m_UserAppSettingManager.GetConfigFilePath(EPlatformType.Application));
			}
			
			oAppConfig = m_UserAppSettingManager.GetAppConfig();

			return oAppConfig;
		}
		/// <summary>
		/// Same user-then-default fallback for the business platform file.
		/// </summary>
		private CClientAppConfig GetUserBizConfig()
		{
			CClientAppConfig oAppConfig = null;					
			
			string sConfigPath = m_UserAppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform);
			if(File.Exists(sConfigPath))
			{
				m_UserAppSettingManager.LoadBizConfiguration(sConfigPath);
			}
			else
			{
				m_UserAppSettingManager.LoadBizConfiguration(m_UserAppSettingManager.GetConfigFilePath(EPlatformType.BizPlatform));
			}
			
			oAppConfig = m_UserAppSettingManager.GetBizConfig();

			return oAppConfig;
		}
		/// <summary>
		/// Same user-then-default fallback for the part platform file.
		/// </summary>
		private CClientAppConfig GetUserPartConfig()
		{
			CClientAppConfig oAppConfig = null;					
			
			string sConfigPath = m_UserAppSettingManager.GetUserConfigFilePath(EPlatformType.PartPlatform);
			if(File.Exists(sConfigPath))
			{
				m_UserAppSettingManager.LoadPartConfiguration(sConfigPath);
			}
			else
			{
				m_UserAppSettingManager.LoadPartConfiguration(m_UserAppSettingManager.GetConfigFilePath(EPlatformType.PartPlatform));
			}
			
			oAppConfig = m_UserAppSettingManager.GetPartConfig();

			return oAppConfig;
		}
		/// <summary>
		/// Builds the business block and then the brand database block below it, separated by a
		/// blank row: a brand heading, a brand type row and a brand host row. It returns the row of
		/// the brand host row, the last row it filled.
		/// </summary>
		private int SetLocalProp(int ARowIndex)
		{		
			CClientAppConfig oAppConfig            = GetAppConfig();
			CClientAppConfig oBizConfig            = GetBizConfig();
			CClientAppConfig oPartConfig           = GetPartConfig();
			CClientAppConfig oUserAppConfig        = GetUserAppConfig();		
			CClientAppConfig oUserBizConfig        = GetUserBizConfig();
			CClientAppConfig oUserPartConfig       = GetUserPartConfig();

			try
			{
				m_PropControl.BeginUpdate();
				m_PropList.AutoRedraw = false;
				ARowIndex = SetLoaclBizPropGrid(ARowIndex); 
				ARowIndex = ARowIndex + 1;    //바지니스 프로퍼티 그리드과 헤더영역을 부리시키기 위해서(빈칸을 만듬)
				m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("厂牌库设置");
				m_PropList.Cell(ARowIndex, 2).FontBold = true;
				m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();
				ARowIndex = ARowIndex + 1;					
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("类型");

				CDBInfo oDBInfo = null;

				// The user's brand type wins unless it is Unknow, in which case the default part
				// file decides. For example, a user value of Unknow with a default of Local gives
				// Local.
				EServiceType  eBrandType = oUserPartConfig.BrandType;
				
				if(eBrandType == EServiceType.Unknow)
				{
					eBrandType = oPartConfig.BrandType;
				}
				m_CurrSetting.BrandType = eBrandType;
				// For a local brand store the database entry is looked up by DBInfoID, in the user
				// file first and then in the default file. When neither has one, the row shows
				// MSACCESS and m_CurrSetting records MSACCESS as the brand DB type.
				if(eBrandType == EServiceType.Local)
				{
					oDBInfo = oUserPartConfig.GetSpecifityDBInfo(oUserPartConfig.DBInfoID);
					if(oDBInfo == null)
					{
						oDBInfo = oPartConfig.GetSpecifityDBInfo(oPartConfig.DBInfoID);
					}
					m_CurrSetting.BrandDBInfo = oDBInfo;

					if(oDBInfo != null)
					{
						m_CurrSetting.BrandDBType  = oDBInfo.DBMSID;
						m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oDBInfo.DBMSName);
					}
					else
					{
						m_CurrSetting.BrandDBType  = EDatabaseName.MSACCESS;
						m_PropList.Cell(ARowIndex, 3).Text = "MSACCESS";
					}
				}				
				else if(oPartConfig.BrandType == EServiceType.Remote)
				{
					m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
				}
				else
				{
					m_PropList.Cell(ARowIndex, 3).Text = "";
				}

				// Registering the row as StandBrandType routes a combo pick on it to
				// SetStandBrandType.
				m_TitleList.Add(ARowIndex,"StandBrandType");
				m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;
				ARowIndex = ARowIndex + 1;
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("主机名");			
				// The Tag lets m_PropList_CellChange recognise a typed edit on this row and save
				// it.
				m_PropList.Cell(ARowIndex, 3).Tag = "LocalBrandHostName";

				if(oBizConfig.BizType == EServiceType.Local)
				{
					if(oPartConfig.DBInfo != null)
					{
						m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oDBInfo.HostName);
					}
					else
					{
						m_PropList.Cell(ARowIndex, 3).Text = string.Empty;
					}					
				}
				else
				{
					// The brand server is chosen by ServiceID, from the user part file first and
					// then from the default part file, and is kept in m_CurrSetting for
					// SetLocalBrandHostName.
					CRemoteServerInfo oServerInfo = oUserPartConfig.GetSpecifityServerInfo(oUserPartConfig.ServiceID);
					if(oServerInfo == null)
					{
						oServerInfo = oPartConfig.GetSpecifityServerInfo(oPartConfig.ServiceID);
					}
					m_CurrSetting.BrandServerInfo = oServerInfo;

					if(oServerInfo != null)
					{
						m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oServerInfo.IP);
					}
					m_PropList.Cell(ARowIndex, 3).Text = "";
				}

				// A typed host name on this row is saved by SetLocalBrandHostName.
				m_TitleList.Add(ARowIndex,"LocalBrandHostName");
				m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.TextBox;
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
		/// Returns the user's local accounts server, or the default one when the user file has
		/// none. The result may be null when neither file defines one.
		/// </summary>
		private CRemoteServerInfo GetLocalAccountServer()
		{
			CClientAppConfig oAppConfig            = GetAppConfig();
			CClientAppConfig oUserAppConfig        = GetUserAppConfig();
			
			CRemoteServerInfo oServerInfo = oUserAppConfig.LocalAccountsServer;
			if(oServerInfo == null)
			{
				oServerInfo = oAppConfig.LocalAccountsServer;
			}

			return oServerInfo;
		}
		/// <summary>
		/// Reads the service-login flag from the user application file and falls back to the
		/// default file only when the user value is false. A false in the user file therefore gives
		/// whatever the default says. The result is also stored in m_CurrSetting.
		/// </summary>
		private bool GetIsLoginLocalServer()
		{
			CClientAppConfig oAppConfig            = GetAppConfig();
			CClientAppConfig oUserAppConfig        = GetUserAppConfig();

			m_CurrSetting.IsLoginLocalService = oUserAppConfig.IsLoginLocalService;
			if(!m_CurrSetting.IsLoginLocalService)
			{
				m_CurrSetting.IsLoginLocalService = oAppConfig.IsLoginLocalService;
			}
		
			return m_CurrSetting.IsLoginLocalService;
		}
		/// <summary>
		/// Builds the business block as a heading, a type row and a host row, and returns the next
		/// free row. For example, a start of 1 puts the heading on row 1, the type on row 2 and the
		/// host on row 3, and returns 4. In service-login mode the type row shows the application
		/// service and the host row shows the local accounts server IP; otherwise both rows show
		/// the business database entry.
		/// </summary>
		private int SetLoaclBizPropGrid(int ARowIndex)
		{
			CClientAppConfig oAppConfig            = GetAppConfig();
			CClientAppConfig oBizConfig            = GetBizConfig();
			CClientAppConfig oPartConfig           = GetPartConfig();
			CClientAppConfig oUserAppConfig        = GetUserAppConfig();		
			CClientAppConfig oUserBizConfig        = GetUserBizConfig();
			CClientAppConfig oUserPartConfig       = GetUserPartConfig();

			try
			{

				m_PropControl.BeginUpdate();
				m_PropList.AutoRedraw = false;

				//------------------------------------------------------------------------------
				//업무  DB _설정
				//------------------------------------------------------------------------------
				m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("业务库设置");
				m_PropList.Cell(ARowIndex, 2).FontBold = true;
				m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();
				//업무 DB타입
				ARowIndex = ARowIndex + 1;					
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("类型");

				CDBInfo oDBInfo = null;

				m_PropList.Cell(ARowIndex, 3).Text = "";

				//load the value on the config file
				bool  bIsLocalServer = GetIsLoginLocalServer();
				// Set before the branch, so m_CurrSetting.RemoteServerInfo holds the local
				// accounts server (possibly null) even when the business block is in database
				// mode. A later pick of the service item on the type row relies on it.
				m_CurrSetting.RemoteServerInfo = GetLocalAccountServer(); 

				if(bIsLocalServer)
				{
					m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
					m_CurrSetting.RemoteServerInfo = GetLocalAccountServer();
				}
				else if(oUserBizConfig != null)
				{
					oDBInfo = oUserBizConfig.DBInfo;
					if(oDBInfo == null)
					{
						oDBInfo = oBizConfig.DBInfo;
					}
					m_CurrSetting.DBInfo = oDBInfo;

					if(oDBInfo != null)
					{
						m_CurrSetting.DBType = oDBInfo.DBMSID;
						m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oDBInfo.DBMSName);
					}
					else
					{
						m_PropList.Cell(ARowIndex, 3).Text = "";
					}
				}
				
				// Registered as BizDBType: the drop-down then offers MSACCESS, MSSQL2000 and the
				// application service, and a pick is saved through SaveBizPropSetting.
				m_TitleList.Add(ARowIndex,"BizDBType");
				m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;

				//업무 DB명
				ARowIndex = ARowIndex + 1;
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("主机名");
			
				// This Tag, together with the LocalBizHostName key registered below, makes typed
				// edits go to SetLocalBizHostName. SetRemoteProp also checks the key to decide who
				// owns RemoteServerInfo.
				m_PropList.Cell(ARowIndex, 3).Tag = "LocalBizHostName";
				
				// In database mode the host row shows the database host. In service mode it shows
				// the local accounts server IP, and that server is also kept in
				// m_CurrSetting.ServerInfo.
				if(!bIsLocalServer)
				{
					if(oDBInfo != null)
					{
						m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oDBInfo.HostName);
					}
				}
				else
				{
					CRemoteServerInfo  oServerInfo = GetLocalAccountServer();
					if(oServerInfo != null)
					{
						m_CurrSetting.ServerInfo = oServerInfo;			
						m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oServerInfo.IP);
					}
				}

				m_TitleList.Add(ARowIndex,"LocalBizHostName");
				m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.TextBox;


				// Moves past the host row, so the caller receives the next free row instead of the
				// last row used.
				ARowIndex = ARowIndex + 1;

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
		/// Builds the remote login host and server, optional activation and machine code rows and
		/// returns the last row used.
		/// </summary>
		private int SetRemoteProp(int ARowIndex)
		{
			// All six configurations are reloaded from disk, but only the two application configs
			// are read below.
			CClientAppConfig oAppConfig            = GetAppConfig();
			CClientAppConfig oBizConfig            = GetBizConfig();
			CClientAppConfig oPartConfig           = GetPartConfig();
			CClientAppConfig oUserAppConfig        = GetUserAppConfig();		
			CClientAppConfig oUserBizConfig        = GetUserBizConfig();
			CClientAppConfig oUserPartConfig       = GetUserPartConfig();

			//------------------------------------------------------------------------------
			//원격 설정
			//------------------------------------------------------------------------------
			m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
			m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("远程设置");
			m_PropList.Cell(ARowIndex, 2).FontBold = true;
			m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("主机名");

			CRemoteServerInfo oServerInfo = null;

			// The user application file's remote accounts server wins; otherwise the default
			// file's server is used, and it may be null.
			if(oUserAppConfig.RemoteAccountsServer != null)
			{
				oServerInfo = oUserAppConfig.RemoteAccountsServer;
			}
			else
			{
				oServerInfo = oAppConfig.RemoteAccountsServer;
			}
			// The business rows keep the local accounts server here when they are built.
			if(!m_TitleList.ContainsValue("LocalBizHostName"))
			{
				m_CurrSetting.RemoteServerInfo = oServerInfo;
			}
			if(oServerInfo != null)
			{
				// Only the IP is shown; an empty cell means neither file defines a remote accounts
				// server.
				m_PropList.Cell(ARowIndex, 3).Text = string.Format("{0}",oServerInfo.IP);					
			}
			else
			{
				m_PropList.Cell(ARowIndex, 3).Text = "";
			}
		
			// The Tag lets m_PropList_CellChange save a typed host through
			// SetRemoteAccountsHostName.
			m_PropList.Cell(ARowIndex, 3).Tag = "RemoteAccountsHostName";
			m_TitleList.Add(ARowIndex,"RemoteAccountsHostName");	
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.TextBox;
			// the remote accounts server: its entries, and 设置... (the server editor)
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("伺服器");
			// The initial text comes from the default application file only, formatted as
			// Description(IP), and is empty when no server is defined.
			m_PropList.Cell(ARowIndex, 3).Text = GetDefaultValue("RemoteAccountsServer");
			m_TitleList.Add(ARowIndex,"RemoteAccountsServer");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;

			// The remote login policy decides whether the activation heading and code rows are
			// added. The result is cast without a check, so FindPolicy must return an
			// AppPolicy_RemoteLogin here.
			AppPolicy_RemoteLogin policy =(AppPolicy_RemoteLogin)m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.AppGroupPolicy,AppPolicyNameDefine.RemoteLogin);
			if(policy.DisplayActivateCode)
			{
				ARowIndex ++;
				//激活码
				m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("授权设置");
				m_PropList.Cell(ARowIndex, 2).FontBold = true;
				m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();

				ARowIndex ++;
				m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("激活码");
				m_PropList.Cell(ARowIndex, 3).Text = "";
				m_PropList.Cell(ARowIndex, 3).Tag = "ActivateCode";

				// A typed code is copied into m_LoginInfo.VerifyCode by SaveDefaultValue.
				m_TitleList.Add(ARowIndex,"ActivateCode");
				m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.TextBox;			
			}
			//机器码			
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("机器码");
				// When no machine ID is available, a new random GUID is shown instead. It changes
				// every time the grid is built.
				string sMachineCode = CCommonOperation.GetMachineID32();
			if(string.IsNullOrEmpty(sMachineCode))
			{
				sMachineCode = Guid.NewGuid().ToString();
			}

			m_PropList.Cell(ARowIndex, 3).Text = sMachineCode;
			m_PropList.Cell(ARowIndex, 3).Tag = "MachineCode";

			m_TitleList.Add(ARowIndex,"MachineCode");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.TextBox;
	
			// Returns the machine code row, the last row filled, unlike SetLoaclBizPropGrid, which
			// returns the next free row.
			return ARowIndex;
		}
		/// <summary>
		/// Builds a brand block: a heading row after one blank row, then type, server and database
		/// rows for the user brand store and for the standard brand store. It returns the last row
		/// filled. For example, a start of 4 puts the heading on row 5 and the six setting rows on
		/// rows 6 to 11, and returns 11. SaveDefaultValue acts only on the StandBrandType key among
		/// these; the other keys fall through to its default case.
		/// </summary>
		private int SetPartProp(int ARowIndex)
		{
			CClientAppConfig oAppConfig = GetAppConfig();

			//------------------------------------------------------------------------------
			//厂牌库设置
			//------------------------------------------------------------------------------
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
			m_PropList.Cell(ARowIndex, 2).Text = CCommonOperation.LanguageConvert("厂牌库设置");
			m_PropList.Cell(ARowIndex, 2).FontBold = true;
			m_PropList.Range(ARowIndex, 2, ARowIndex, 3).Merge();
			//------------------------------------------------------------------------------
			//厂牌主机 类型
			//------------------------------------------------------------------------------
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "用户厂牌库类型";

			// The type row shows the local label for Local, the service label for Remote and
			// nothing for any other value.
			if(oAppConfig.UserBrnadType == EServiceType.Local)
			{
				m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("本地");
			}
			else if(oAppConfig.UserBrnadType == EServiceType.Remote)
			{
				m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
			}
			else
			{
				m_PropList.Cell(ARowIndex, 3).Text = "";
			}

			m_TitleList.Add(ARowIndex,"UserBrandType");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;
			//------------------------------------------------------------------------------
			//厂牌主机  伺服器
			//------------------------------------------------------------------------------
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "用户厂牌应用伺服器";

			m_PropList.Cell(ARowIndex, 3).Text = "";

			// The Tag "Server" matches none of the tags m_PropList_CellChange checks, so typing in
			// this row is not saved.
			m_PropList.Cell(ARowIndex, 3).Tag = "Server";
			m_TitleList.Add(ARowIndex,"UserBrnadServer");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "用户厂牌库";		
			// The user brand database is looked up by UserBrandDBID in the default application
			// config and is shown by its description.
			CDBInfo oDBInfo = oAppConfig.GetSpecifityDBInfo(oAppConfig.UserBrandDBID);
			if(oDBInfo != null)
			{
				m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oDBInfo.Description);
			}
			else
			{
				m_PropList.Cell(ARowIndex, 3).Text = "";
			}
			m_PropList.Cell(ARowIndex, 3).Tag="DB";
			m_TitleList.Add(ARowIndex,"UserBrnadDB");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;

			//------------------------------------------------------------------------------
			//厂牌主机 类型
			//------------------------------------------------------------------------------
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "标准厂牌库类型";

			if(oAppConfig.UserBrnadType == EServiceType.Local)
			{
				m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("本地");
			}
			else if(oAppConfig.UserBrnadType == EServiceType.Remote)
			{
				m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert("应用服务");
			}
			else
			{
				m_PropList.Cell(ARowIndex, 3).Text = "";
			}

			m_TitleList.Add(ARowIndex,"StandBrandType");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;
			//------------------------------------------------------------------------------
			//厂牌主机  伺服器
			//------------------------------------------------------------------------------
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "标准厂牌应用伺服器";
						
			// The standard brand server is looked up by BrandServiceID in the default application
			// config.
			CRemoteServerInfo oServerInfo = oAppConfig.GetSpecifityServerInfo(oAppConfig.BrandServiceID);
			if(oServerInfo != null)
			{
				m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oServerInfo.Description);
			}
			else
			{
				m_PropList.Cell(ARowIndex, 3).Text = "";
			}
			m_PropList.Cell(ARowIndex, 3).Text = "";
			m_PropList.Cell(ARowIndex, 3).Tag = "Server";
			m_TitleList.Add(ARowIndex,"StandBrnadServer");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "标准厂牌数据库";		
			// The standard brand database is looked up by DBInfoID in the same config.
			oDBInfo = oAppConfig.GetSpecifityDBInfo(oAppConfig.DBInfoID);
			if(oDBInfo != null)
			{
				m_PropList.Cell(ARowIndex, 3).Text = CCommonOperation.LanguageConvert(oDBInfo.Description);
			}
			else
			{
				m_PropList.Cell(ARowIndex, 3).Text = "";
			}
			
			m_PropList.Cell(ARowIndex, 3).Tag = "DB";
			m_TitleList.Add(ARowIndex,"StandBrnadDB");
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.ComboBox;

			return ARowIndex;
		}
		/// <summary>
		/// Adds an information block: a heading, two hyperlink rows whose Tag holds the link
		/// target, and an about row. m_PropList_HyperLinkClick handles these only when they fall on
		/// rows 18, 19 and 20.
		/// </summary>
		private int SetOtherProp(int ARowIndex)
		{
			//------------------------------------------------------------------------------
			//Other
			//------------------------------------------------------------------------------
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 1).SetImage("Image2");
			m_PropList.Cell(ARowIndex, 2).Text = "其它";
			m_PropList.Cell(ARowIndex, 2).FontBold = true;
			m_PropList.Range(ARowIndex, 2, 17, 3).Merge();
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "公司网址";
			m_PropList.Cell(ARowIndex, 3).Text = "http://www.vendor.example";
			m_PropList.Cell(ARowIndex, 3).Tag = "http://www.vendor.example";
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.HyperLink;
			m_PropList.Cell(ARowIndex, 3).ForeColor = System.Drawing.Color.Blue;
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "Email";
			m_PropList.Cell(ARowIndex, 3).Text = "Vendor";
			m_PropList.Cell(ARowIndex, 3).Tag = "mailto:support@vendor.example";
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.HyperLink;
			m_PropList.Cell(ARowIndex, 3).ForeColor = System.Drawing.Color.Blue;
			ARowIndex = ARowIndex + 1;
			m_PropList.Cell(ARowIndex, 2).Text = "关于";
			m_PropList.Cell(ARowIndex, 3).Text = "关于 Vendor";
			m_PropList.Cell(ARowIndex, 3).CellType = FlexCell.CellTypeEnum.HyperLink;
			m_PropList.Cell(ARowIndex, 3).ForeColor = System.Drawing.Color.Blue;

			return ARowIndex;
		}		
		/// <summary>
		/// Moves the settings panel out of this form into the caller's panel and docks both the
		/// panel and the grid to fill it. The form keeps ownership of the controls for disposal.
		/// </summary>
		public void ShowView(Panel AParent)
		{
			m_pnlLocalSettting.Parent = AParent;			
			m_pnlLocalSettting.Dock = DockStyle.Fill;

		    m_PropList.Dock = DockStyle.Fill;			
		}
		/// <summary>
		/// Shows or hides every row from Row1 to Row2 inclusive, with redraw held off so the grid
		/// repaints only once.
		/// </summary>
		private void SetRowVisible(int Row1,int Row2,bool Value)
		{
			m_PropList.AutoRedraw = false;

			for(int i=Row1;i<=Row2;i++)
			{
				m_PropList.Row(i).Visible = Value;
			}
			
			m_PropList.AutoRedraw = true;
			m_PropList.Refresh();
		}		
		/// <summary>
		/// Creates the server editor on first use and then returns the same instance. It shares
		/// m_AppSettingManager, so servers saved there are what this editor loads next.
		/// </summary>
		private frmAppSetting GetDBSettingView()
		{
			if(m_DBSettingView == null)
			{
				m_DBSettingView = new frmAppSetting(m_SysConfigRole ,m_AppSettingManager);
			}
			return m_DBSettingView;
		}
		public void SaveDefaultValue(int ASelectIndex)
		{
			int iRow = m_PropList.ActiveCell.Row;
			int iCol = m_PropList.ActiveCell.Col;
			// These are the in-memory configs from the last load into m_AppSettingManager; they
			// are not re-read here.
			CClientAppConfig oBrandConfig = m_AppSettingManager.GetPartConfig();
			CClientAppConfig oBizConfig     = m_AppSettingManager.GetBizConfig();
			CClientAppConfig oAppConfig     = m_AppSettingManager.GetAppConfig();
			if(m_TitleList.ContainsKey(iRow))
			{
				string  sTitle = m_TitleList[iRow];

				switch(sTitle)
				{
					case "ActivateCode":
					{

						// The code is trimmed before it is stored.
						m_LoginInfo.VerifyCode = m_PropList.ActiveCell.Text.Trim();
						break;
					}
					case "LocalAccountsServer":
					{
						CRemoteServerInfo  oServerInfo =oAppConfig[ASelectIndex-1];
                         
                        if (oServerInfo==null)
                        {
                            break;
                        }

                        string[] arrStrings = CCommonOperation.CustomSplit(m_PropList.ActiveCell.Text, "()");

                        if (arrStrings.Length == 2)
                        {
                            oServerInfo.IP = arrStrings[1];
						}
						
						m_AppSettingManager.SaveDefaultRemoteAccountServer(oServerInfo,m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application));
						
						break;
					}
					case "RemoteAccountsServer":
					{
						CRemoteServerInfo  oServerInfo =oAppConfig[ASelectIndex-1];
						// Index 0 is the settings entry: it opens the server editor, which hands
						// back the chosen server through its out parameter, and the cell is
						// refreshed from the default file before the IP is parsed.
						if(ASelectIndex == 0)
						{
							// 设置...: the servers are edited and saved in the server editor
							GetDBSettingView().ShowView(out oServerInfo, EditType.Server);
							m_PropList.ActiveCell.Text = GetDefaultValue(sTitle);
						}
						if(oServerInfo==null)
						{
							break;
						}
						string[] arrStrings = CCommonOperation.CustomSplit(m_PropList.ActiveCell.Text,"()");
						if(arrStrings.Length == 2)
						{
							oServerInfo.IP = arrStrings[1];
						}
						m_AppSettingManager.SaveDefaultRemoteAccountServer(oServerInfo,m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application));
						break;
					}
					// A typed remote host updates the remote accounts server in both the
					// application and the part user files.
					case "RemoteAccountsHostName":
					{
						SetRemoteAccountsHostName();
						break;
					}
					case "RemotePartHostName":
					{
						CRemoteServerInfo  oServerInfo =oBrandConfig.GetSpecifityServerInfo(oBrandConfig.ServiceID);
						if(oServerInfo==null)
						{
							break;
						}
						// The typed text, trimmed, becomes the server IP.
						oServerInfo.IP = m_PropList.ActiveCell.Text.Trim();
						m_AppSettingManager.SaveServerSetting(m_AppSettingManager.GetConfigFilePath(EPlatformType.BizPlatform),oServerInfo);
						break;
					}
					case "LocalAppServer":
					{
						CRemoteServerInfo  oServerInfo =oAppConfig[ASelectIndex-1];
						if(oServerInfo==null)
						{
							break;
						}
						string[] arrStrings = CCommonOperation.CustomSplit(m_PropList.ActiveCell.Text,"()");
						if(arrStrings.Length == 2)
						{
							oServerInfo.IP = arrStrings[1];
						}
						m_AppSettingManager.SaveDefaultRemoteAccountServer(oServerInfo,m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application));
						break;
					}
					// The type pick is 0 for MSACCESS, 1 for MSSQL2000 and 2 for the application
					// service, matching the order of the drop-down items.
					case "BizDBType":
					{
						SaveBizPropSetting(ASelectIndex);
						break;
					}
					case "BizDB":
					{
						// Index 1 selects the first database entry, because index 0 is the
						// settings entry.
						CDBInfo oDBInfo =oBizConfig.GetDBInfoItem(ASelectIndex -1);
						if(oDBInfo==null)
						{
							break;
						}
						m_AppSettingManager.SaveDefaultBizDB(oDBInfo,m_AppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform));
						break;
					}
					case "LocalBizHostName":
					{
						SetLocalBizHostName();                         
						break;
					}
					case "StandBrandType":
					{
						SetStandBrandType(ASelectIndex);
						break;
					}			
					case "LocalBrandHostName":
					{
						SetLocalBrandHostName();
						break;
					}
					default :
					{
						break;
					}
				}
			}
	
		}
		private string GetDefaultValue(string AKey)
		{
			string sValue = string.Empty;

			switch(AKey)
			{
				case "LocalAccountsServer":
				{
					CRemoteServerInfo  oServerInfo = GetAppConfig().RemoteAccountsServer;
					if(oServerInfo == null)
					{
						return sValue;
					}

					sValue =  string.Format("{0}({1})",oServerInfo.Description,oServerInfo.IP);

					break;
				}
				case "RemoteAccountsServer":
				{
					CRemoteServerInfo  oServerInfo = GetAppConfig().RemoteAccountsServer;
					if(oServerInfo == null)
					{
						return sValue;
					}
					sValue =  string.Format("{0}({1})",oServerInfo.Description,oServerInfo.IP);

					break;
				}
				case "LocalAppServer":
				{
					CRemoteServerInfo  oServerInfo = GetAppConfig().RemoteAccountsServer;
					if(oServerInfo == null)
					{
						return sValue;
					}
					sValue =  string.Format("{0}({1})",oServerInfo.Description,oServerInfo.IP);
					break;
				}
				case "BizDBType":
				{
					CDBInfo oDBInfo = GetBizConfig().DBInfo;
					if(oDBInfo == null)
					{
						return sValue;
					}
					sValue =  string.Format("{0}({1})",oDBInfo.Description,oDBInfo.HostName);
					break;
				}
				case "BizDB":
				{
					CDBInfo oDBInfo = GetBizConfig().DBInfo;
					if(oDBInfo == null)
					{
						return sValue;
					}
					sValue =  string.Format("{0}({1})",oDBInfo.Description,oDBInfo.HostName);
					break;
				}
				case "RemotePartServer":
				{
					// Only the part server key reads the part configuration, and it looks the
					// server up by ServiceID.
					CClientAppConfig appconfig = GetPartConfig();
					CRemoteServerInfo  oServerInfo = appconfig.GetSpecifityServerInfo(appconfig.ServiceID);
					if(oServerInfo != null)
					{
						sValue =  string.Format("{0}({1})",oServerInfo.Description,oServerInfo.IP);
					}
					break;
				}
				case "UserBrandType":
				case "StandBrandType":
				case "UserBrnadServer":
				case "UserBrnadDB":
				case "StandBrnadServer":
				case "StandBrnadDB":
				{
					break;
				}
				default :
				{
					break;
				}
			}

			return sValue;
		}
		/// <summary>
		/// Writes the trimmed host text as the IP of the remote accounts server and saves it in the
		/// user application file. It then copies the IP, protocol and port into the running
		/// platform config, and finally sets the same IP on the part configuration's remote
		/// accounts server and saves that to the user part file. If no server exists in either
		/// application file, neither the save nor the running config update happens.
		/// </summary>
		private void SetRemoteAccountsHostName()
		{
			CClientAppConfig oAppConfig            = GetAppConfig();
			CClientAppConfig oBizConfig            = GetBizConfig();
			CClientAppConfig oPartConfig           = GetPartConfig();
			CClientAppConfig oUserAppConfig        = GetUserAppConfig();		
			CClientAppConfig oUserBizConfig        = GetUserBizConfig();
			CClientAppConfig oUserPartConfig       = GetUserPartConfig();
			// The user file path comes from m_AppSettingManager, while the server object may have
			// been loaded by m_UserAppSettingManager; the save routines take both as arguments.
			string sUserConfigPath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application);
			CRemoteServerInfo  oServerInfo = null;
			if(oUserAppConfig.RemoteAccountsServer != null)
			{
				oServerInfo = oUserAppConfig.RemoteAccountsServer;
			}
			else
			{
				oServerInfo = oAppConfig.RemoteAccountsServer;
			}

			if(oServerInfo != null)
			{
				oServerInfo.IP = m_PropList.ActiveCell.Text.Trim();

				// Both the server entry and the default remote account server are written to the
				// user application file.
				m_AppSettingManager.SaveServerSetting(sUserConfigPath,oServerInfo);
				m_AppSettingManager.SaveDefaultRemoteAccountServer(oServerInfo,sUserConfigPath);				
			}
			// The running platform config gets the same IP, protocol and port, so the current
			// session uses the new server. This is done only when a remote accounts server exists
			// in one of the two app files.
			if(oServerInfo != null)
			{
				IAppConfigManager iAppConfigManager = ((IClientConfigManager)m_SysConfigRole.PlatformConfigManager).GetPlatformConfig(m_SysConfigRole);
				//로컬 계정.
				CRemoteServerInfo  oLocalAccountServerInfo = iAppConfigManager.GetRemoteAccountsServer();
				oLocalAccountServerInfo.IP      = oServerInfo.IP;
				oLocalAccountServerInfo.Protocol = oServerInfo.Protocol;
				oLocalAccountServerInfo.Port     = oServerInfo.Port;
			}
			// The part configuration is updated independently: the user part file's server is used
			// when present, otherwise the default part file's server.
			if(oUserPartConfig.RemoteAccountsServer != null)
			{
				oServerInfo = oUserPartConfig.RemoteAccountsServer;
			}
			else
			{
				oServerInfo = oPartConfig.RemoteAccountsServer;
			}
			if(oServerInfo != null)
			{
				oServerInfo.IP = m_PropList.ActiveCell.Text.Trim();					


				oServerInfo.IP = m_PropList.ActiveCell.Text.Trim();					
				string sConfigPath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.PartPlatform);
				m_AppSettingManager.SaveServerSetting(sConfigPath,oServerInfo);
				m_AppSettingManager.SaveDefaultRemoteServer(sConfigPath,oServerInfo);
				
			}
		}

		/// <summary>
		/// Saves the standard brand store choice. Index 2, the service item, marks the in-memory
		/// default part config as Remote and clears its database. Any other index marks the user
		/// part config Local and stores either no database (for MSACCESS) or an MSSQL2000 entry.
		/// The user part file always gets the brand type at the end.
		/// </summary>
		private void SetStandBrandType(int ASelectIndex)
		{
			// These three are the in-memory default configs; the user configs below are re-read
			// from disk.
			CClientAppConfig  oAppConfig        = m_AppSettingManager.GetAppConfig();
			CClientAppConfig  oBizConfig        = m_AppSettingManager.GetBizConfig();				
			CClientAppConfig  oPartConfig       = m_AppSettingManager.GetPartConfig();			

			CClientAppConfig  oUserAppConfig   = GetUserAppConfig();			
			CClientAppConfig  oUserBizConfig   = GetUserBizConfig();			
			CClientAppConfig  oUserPartConfig  = GetUserPartConfig();			


			string sUserAppPath  = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application);
			string sUserBizPath  = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform);
			string sUserPartPath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.PartPlatform);
			CDBInfo oDBInfo = null;

			if(ASelectIndex == 2)
			{	
				//servicet
				oPartConfig.BrandType = EServiceType.Remote;					

				oPartConfig.DBInfo   = null;

				// Saving null as the optional database marks that no brand database is used.
				m_AppSettingManager.SaveOptional(sUserPartPath,null);				
			}
			else
			{
				//local
				oUserPartConfig.BrandType = EServiceType.Local;	
				m_CurrSetting.BrandType = oUserPartConfig.BrandType;					
				// The MSACCESS check uses the active cell's text, which holds the label just
				// picked; any other text is treated as MSSQL2000.
				if(CCommonOperation.StringEquals(EDatabaseName.MSACCESS.ToString(),m_PropList.ActiveCell.Text) )
				{
					oUserPartConfig.DBInfo   = null;
				}
				else 
				{	//mssql
					// The MSSQL2000 entry comes from the user part config, or from the default
					// part config when the user config has none.
					oDBInfo = m_AppSettingManager.GetDBInfo(oUserPartConfig,EDatabaseName.MSSQL2000);
					if(oDBInfo == null)
					{
						oDBInfo = m_AppSettingManager.GetDBInfo(oPartConfig,EDatabaseName.MSSQL2000);
					}
					oUserPartConfig.DBInfo   = oDBInfo;	
					m_CurrSetting.BrandDBType = oDBInfo.DBMSID;
				}

				m_CurrSetting.BrandDBInfo = oDBInfo;

				// The chosen database, or null for MSACCESS, is written both as the optional entry
				// and as the database setting of the user part file.
				m_AppSettingManager.SaveOptional(sUserPartPath,oDBInfo);
				m_AppSettingManager.SaveDBSetting(sUserPartPath,oDBInfo);

			}

			m_AppSettingManager.SaveBrandDBType(oUserPartConfig,sUserPartPath);		

		}
		/// <summary>
		/// Saves a typed brand host. When the brand type is Remote, the text becomes the IP of the
		/// brand server found by BrandServiceID. Otherwise, for a non-Access brand store, it
		/// becomes the host of the MSSQL2000 entry. The user part file is then saved, and the brand
		/// type is written in both cases.
		/// </summary>
		private void SetLocalBrandHostName()
		{
			CClientAppConfig  oBrandConfig      = m_AppSettingManager.GetPartConfig();
			CClientAppConfig  oBizConfig        = m_AppSettingManager.GetBizConfig();				
			CClientAppConfig  oAppConfig        = m_AppSettingManager.GetAppConfig();			

			CClientAppConfig  oUserBrandConfig   = GetUserPartConfig();			
			CClientAppConfig  oUserBizConfig   = GetUserBizConfig();			
			CClientAppConfig  oUserAppConfig  = GetUserAppConfig();			

			
			string sUserBrandPath  = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.PartPlatform);
			CDBInfo oDBInfo = null;

			// The typed text is kept untrimmed in m_CurrSetting.
			m_CurrSetting.LocalBrandHostName = m_PropList.ActiveCell.Text;
			if(m_CurrSetting.BrandType == EServiceType.Remote)
			{
				// The server is looked up in the in-memory default part config by BrandServiceID
				// and saved as the default local server of the user part file.
				CRemoteServerInfo  oServerInfo =  oBrandConfig.GetSpecifityServerInfo(oBrandConfig.BrandServiceID);
				oServerInfo.IP = m_PropList.ActiveCell.Text;	

				m_CurrSetting.BrandServerInfo = oServerInfo;

				m_AppSettingManager.SaveDefaultLocalServer(sUserBrandPath,oServerInfo);
			}				
			else
			{
				// For MSACCESS no host applies, so only the user config's existing database entry
				// is saved.
				if(m_CurrSetting.BrandDBType != EDatabaseName.MSACCESS)
				{
					oDBInfo = m_AppSettingManager.GetDBInfo(oUserBrandConfig,EDatabaseName.MSSQL2000);
					if(oDBInfo == null)
					{
						oDBInfo = m_AppSettingManager.GetDBInfo(oBrandConfig,EDatabaseName.MSSQL2000);
					}

					oUserBrandConfig.DBInfo   = oDBInfo;

					if(oDBInfo != null)
					{
						oUserBrandConfig.DBInfo.HostName = m_PropList.ActiveCell.Text;	
					}
				}				

				// This writes whatever database entry the user part config now holds, which may be
				// unchanged or null.
				m_AppSettingManager.SaveOptional(sUserBrandPath,oUserBrandConfig.DBInfo);	
				m_AppSettingManager.SaveDBSetting(sUserBrandPath,oUserBrandConfig.DBInfo);
			}

			m_AppSettingManager.SaveBrandDBType(oUserBrandConfig,sUserBrandPath);		

		}
		/// <summary>
		/// Applies a pick on the business type row. Index 2 switches to service login: it saves the
		/// flag and the local accounts server, updates the running application config and posts
		/// AdjustLoginModeMessage with lParam 1. Index 0 or 1 switches to a local database and
		/// posts lParam 0. Any other index changes no mode but still writes the current BizType and
		/// flag to the user files at the end.
		/// </summary>
		private void SaveBizPropSetting(int ASelectIndex)
		{
			CClientAppConfig oPartAppConfig     = m_AppSettingManager.GetPartConfig();		
			CClientAppConfig oAppConfig     = m_AppSettingManager.GetBizConfig();
			CClientAppConfig oAppLocalConfig        = m_AppSettingManager.GetAppConfig();

			CClientAppConfig oPartUserAppConfig = GetUserPartConfig();
			CClientAppConfig oUserAppConfig   = GetUserBizConfig();
			CClientAppConfig oUserAppLocalConfig  = GetUserAppConfig();

			m_AppSettingManager.GetRemoteObject(EPlatformType.Application,"ILocalUserLoginService");

			string sUserBizPath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform);
			string sUserAppPath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application);
			CDBInfo  oDBInfo = null;
			if(ASelectIndex == 2)
			{
				m_CurrSetting.BizType = EServiceType.Remote;
				m_CurrSetting.IsLoginLocalService = true;
				m_CurrSetting.DBInfo  = null;

				CRemoteServerInfo oRemoteServer = m_CurrSetting.RemoteServerInfo;				
				if(oRemoteServer != null && !string.IsNullOrEmpty(m_CurrSetting.LocalHostName))
				{
					oRemoteServer.IP = m_CurrSetting.LocalHostName;

					m_AppSettingManager.SaveIsLoginLocalService(m_CurrSetting.IsLoginLocalService,sUserAppPath);
					m_AppSettingManager.SaveDefaultLocalAccountServer(oRemoteServer,sUserAppPath);
				}				

				// The running application platform config is switched to service login so the
				// current session follows the new choice without a restart.
				ISysConfigRole  localconfigrole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole,EPlatformType.Application);
				
				IAppConfigManager  iAppConfigManager = ((IClientConfigManager)localconfigrole.PlatformConfigManager).GetPlatformConfig(localconfigrole);

				//using on the client mode
				if(iAppConfigManager != null)
				{
					iAppConfigManager.IsLoginLocalService = true;
				}
				CMessageManageHelper.PostMessage(m_LoginWinHandle,(uint)SWndProcessMessageID.AdjustLoginModeMessage,0,1);
			}
			else if(ASelectIndex == 0 || ASelectIndex == 1)
			{
				//local
				m_CurrSetting.BizType   = EServiceType.Local;
				m_CurrSetting.IsLoginLocalService = false;

				// The database type follows the active cell's text: MSACCESS when it matches,
				// MSSQL2000 for anything else.
				if(CCommonOperation.StringEquals(EDatabaseName.MSACCESS.ToString(),m_PropList.ActiveCell.Text))
				{
					m_CurrSetting.DBType  = EDatabaseName.MSACCESS;
				}
				else
				{ 
					m_CurrSetting.DBType  = EDatabaseName.MSSQL2000;
				}
				oDBInfo = GetUserDBInfo(m_CurrSetting);
				// SaveDBSetting writes m_CurrSetting.DBInfo, which m_PropList_ComboClick assigned
				// just before calling here. The entry returned above is used only for the price
				// file below.
				SaveDBSetting();

				ISysConfigRole  localconfigrole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole,EPlatformType.Application);
				
				IAppConfigManager  iAppConfigManager = ((IClientConfigManager)localconfigrole.PlatformConfigManager).GetPlatformConfig(localconfigrole);

				//using on the client mode
				if(iAppConfigManager != null)
				{
					iAppConfigManager.IsLoginLocalService = false;
				}
				CMessageManageHelper.PostMessage(m_LoginWinHandle,(uint)SWndProcessMessageID.AdjustLoginModeMessage,0,0);


				string sBrandDBPath = m_HelperContainer.SoftPathManger.GetPartPlatformPath();
				// The price file is named after the part platform and lives in the part platform
				// directory. It is updated only when it already exists, and is never created here.
				string sLogFileLocacionPath = Path.Combine(sBrandDBPath,string.Format("{0}_Price.config",EPlatformType.PartPlatform.ToString()));

				if(File.Exists(sLogFileLocacionPath))
				{
					m_AppSettingManager.SaveOptional(sLogFileLocacionPath,oDBInfo);	
				}
			}

			// Here oUserAppConfig is the user business config, so BizType and the flag are saved
			// to the business file, and the flag is also saved to the application file.
			oUserAppConfig.BizType    = m_CurrSetting.BizType;
			oUserAppConfig.IsLoginLocalService = m_CurrSetting.IsLoginLocalService;
			
			m_AppSettingManager.SaveBizType(oUserAppConfig,sUserBizPath);		

			m_AppSettingManager.SaveIsLoginLocalService(m_CurrSetting.IsLoginLocalService,sUserAppPath);
			
		}
		/// <summary>
		/// Returns the business database entry that matches AUserSetting.DBType. It starts from the
		/// user business entry, or the default entry, which is then also attached to the user
		/// config in memory. When that entry's type differs from the requested type, it looks up an
		/// entry of the requested type in the user config and then in the default config. For
		/// example, a user MSACCESS entry with MSSQL2000 requested gives the user's MSSQL2000
		/// entry, or else the default's. The connection string is cleared on the result, so callers
		/// must rebuild it.
		/// </summary>
		private CDBInfo GetUserDBInfo(SUserSetting AUserSetting)
		{
			CDBInfo oDBInfo = null;

			CClientAppConfig oAppConfig        = m_AppSettingManager.GetBizConfig();
			CClientAppConfig oUserAppConfig   = GetUserBizConfig();
			string sConfigPath      = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform);
			if(oUserAppConfig.DBInfo == null)
			{
				oDBInfo = oAppConfig.DBInfo;
				oUserAppConfig.DBInfo   = oDBInfo;
			}					
			else
			{
				oDBInfo = oUserAppConfig.DBInfo;
			}

			if(oDBInfo != null)
			{
				if(oDBInfo.DBMSID != AUserSetting.DBType)
				{
					oDBInfo = m_AppSettingManager.GetDBInfo(oUserAppConfig,AUserSetting.DBType);	

					if(oDBInfo == null)
					{
						oDBInfo = m_AppSettingManager.GetDBInfo(oAppConfig,AUserSetting.DBType);
					}												
				}
			}
			// Clearing the connection string forces SetLocalBizHostName to rebuild it from the new
			// host with CreateConnectionString.
			if(oDBInfo != null)
			{
				oDBInfo.ConnectionString = string.Empty;
			}			

			return 	oDBInfo;
		}
		/// <summary>
		/// Writes m_CurrSetting.DBInfo to the user business file, both as the optional entry and as
		/// the database setting, and also assigns it to the user config in memory. The caller must
		/// set m_CurrSetting.DBInfo first.
		/// </summary>
		private void SaveDBSetting()
		{
			CClientAppConfig  oUserAppConfig   = GetUserBizConfig();

			string       sConfigPath    = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform);
			oUserAppConfig.DBInfo      = m_CurrSetting.DBInfo;
			m_AppSettingManager.SaveOptional(sConfigPath,m_CurrSetting.DBInfo);
			m_AppSettingManager.SaveDBSetting(sConfigPath,m_CurrSetting.DBInfo);
		}
		/// <summary>
		/// Saves a typed business host. In service-login mode it sets the IP of the local accounts
		/// server, of every local login server of the application role and of the running local
		/// account server. In database mode it sets the host of the business database entry,
		/// rebuilds its connection string and saves it, copies it to the price file, and patches
		/// the running business platform config. BizType is saved before either branch.
		/// </summary>
		private void SetLocalBizHostName()
		{
			// The local names do not match what they load: oAppConfig holds the part config and
			// oPartConfig holds the application config. Of these, only the business configs are
			// used below.
			CClientAppConfig oAppConfig             = m_AppSettingManager.GetPartConfig();
			CClientAppConfig oBizConfig             = m_AppSettingManager.GetBizConfig();
			CClientAppConfig oPartConfig            = m_AppSettingManager.GetAppConfig();
			CClientAppConfig oPartUserAppConfig    = GetUserPartConfig();
			CClientAppConfig oUserAppConfig         = GetUserBizConfig();
			CClientAppConfig oUserPartConfig        = GetUserAppConfig();
			CDBInfo          oDBInfo       = null;

			string sUserBizPath      = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform);				
			string sUserAppPath      = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application);
			// The text is stored untrimmed, and SaveBizPropSetting later reuses it as the service
			// host.
			m_CurrSetting.LocalHostName = m_PropList.ActiveCell.Text;
			oUserAppConfig.BizType    = m_CurrSetting.BizType;
			m_AppSettingManager.SaveBizType(oUserAppConfig,sUserBizPath);		
			if(m_CurrSetting.IsLoginLocalService)
			{
				// In service login mode RemoteServerInfo is loaded while the grid is built; it is
				// null when no local accounts server is configured.
				if(m_CurrSetting.RemoteServerInfo != null)
				{
					m_CurrSetting.RemoteServerInfo.IP = m_CurrSetting.LocalHostName;
				}

                List<CRemoteServerInfo> oList = ((IServerList)m_SysConfigRole.AppRole).FindLocalLoginServer();

				if(oList !=null && oList.Count > 0)
				{
					foreach(CRemoteServerInfo oLocalServer in oList)
					{
						oLocalServer.IP = m_CurrSetting.LocalHostName;
					}
					CRemoteServerInfo oService = oList[0];
					m_SysConfigRole.AppRole.LocalServer = string.Format("{0}://{1}:{2}",oService.Protocol,oService.IP,oService.Port);
				}

				if(m_CurrSetting.RemoteServerInfo != null)
				{
					m_AppSettingManager.SaveServerSetting(sUserAppPath,m_CurrSetting.RemoteServerInfo);
				}
				if(m_SysConfigRole != null)
				{
					// The running local account server is reached through the local user of the
					// application platform; if the role, the user or the config is missing, the
					// update is skipped.
					ISysConfigRole  localconfigrole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole,EPlatformType.Application);
					if(localconfigrole != null)
					{
						IUserInfo  localLogin = localconfigrole.UserAccountsManager.FindLocalUserInfo(localconfigrole.AppName);

						if(localLogin != null)
						{
							IAppConfigManager  iAppConfigManager = localconfigrole.PlatformConfigManager.GetPlatformConfig(localconfigrole,localLogin);
							if(iAppConfigManager != null)
							{
								CRemoteServerInfo  oLocalAccountServerInfo = iAppConfigManager.GetLocalAccountsServer();
								if(oLocalAccountServerInfo != null)
								{
									oLocalAccountServerInfo.IP =m_CurrSetting.LocalHostName;
								}
							}
						}
					}
				}
			}
			else 
			{     
				m_AppSettingManager.SaveBizType(oUserAppConfig,sUserBizPath);
				// GetUserDBInfo returns the entry with its connection string cleared, so the new
				// host is set before the string is rebuilt.
				oDBInfo = GetUserDBInfo(m_CurrSetting);
				
				if(oDBInfo != null)
				{
					oDBInfo.HostName = m_CurrSetting.LocalHostName;	
					oDBInfo.ConnectionString = oDBInfo.CreateConnectionString();	    	   
					m_CurrSetting.DBInfo = oDBInfo;
					SaveDBSetting();
					m_AppSettingManager.SaveBizType(oUserAppConfig,sUserBizPath);
					string sDir = m_HelperContainer.SoftPathManger.GetPartPlatformPath();
					string sPath = Path.Combine(sDir,string.Format("{0}_Price.config",EPlatformType.PartPlatform.ToString()));

					// The price file gets the same database setting only when it already exists.
					if(File.Exists(sPath))
					{
						m_AppSettingManager.SaveDBSetting(sPath,oDBInfo);
					}
					// The running business platform config's own DBInfo object receives the same
					// host and a rebuilt connection string, so the current session connects to the
					// new host.
					ISysConfigRole  localconfigrole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole,EPlatformType.BizPlatform);

					if(localconfigrole != null)
					{
						IUserInfo  localLogin = localconfigrole.UserAccountsManager.FindLocalUserInfo(localconfigrole.AppName);
						if(localLogin != null)
						{
							IAppConfigManager  iAppConfigManager = localconfigrole.PlatformConfigManager.GetPlatformConfig(localconfigrole,localLogin);
							if(iAppConfigManager != null)
							{
								oDBInfo = iAppConfigManager.DBInfo;

								if(oDBInfo != null)
								{
									oDBInfo.HostName = m_CurrSetting.LocalHostName;	
									oDBInfo.ConnectionString = oDBInfo.CreateConnectionString();
								}	
							}
						}
					}
				}
				
			}
			
		}  
		/// <summary>
		/// Toggles a block when its heading icon is clicked. "Image2" means expanded and "Image1"
		/// collapsed. Only rows 1, 8 and 17 act as headings, and they hide or show the fixed ranges
		/// 2 to 7, 9 to 16 and 18 to 20.
		/// </summary>
		private void m_PropList_Click(object Sender, System.EventArgs e)
		{
			if(m_PropControl.IsUpdating)
			{
				return;
			}
	
			// Cells without an icon match neither key, so clicks on label or value cells do
			// nothing.
			if(m_PropList.ActiveCell.ImageKey == "Image1")
			{
				m_PropList.ActiveCell.SetImage("Image2");

				switch(m_PropList.ActiveCell.Row)
				{
					case 1:
						SetRowVisible(2 , 7 , true);
						break;
					case 8:
						SetRowVisible(9 , 16 , true);
						break;
					case 17:
						SetRowVisible(18 , 20 , true);
						break;
				}
			}
			else if(m_PropList.ActiveCell.ImageKey == "Image2")
			{
				m_PropList.ActiveCell.SetImage("Image1");
			
				switch(m_PropList.ActiveCell.Row)
				{
					case 1:
						SetRowVisible(2,7,false);
						break;
					case 8:
						SetRowVisible(9,16,false);
						break;
					case 17:
						SetRowVisible(18 , 20 , false);
						break;
				}
			}
		}
		/// <summary>
		/// Rows 18 and 19 replace the link target with the cell's Tag and mark it changed. Row 20
		/// clears the target and opens the grid's about box. Links on any other row are left
		/// unchanged.
		/// </summary>
		private void m_PropList_HyperLinkClick(object Sender, FlexCell.Grid.HyperLinkClickEventArgs e)
		{
			if(m_PropControl.IsUpdating)
			{
				return;
			}
			switch(e.Row)
			{
				case 18:
				case 19:
					e.URL = m_PropList.Cell(e.Row,e.Col).Tag;
					e.Changed = true;
					break;
				case 20:
					e.URL = "";
					e.Changed = true;
					m_PropList.AboutBox();
					break;
			}
		}
		/// <summary>
		/// Refills the shared combo for the row being opened, based on the row's key. Server and
		/// database lists start with the settings entry, so item n stands for config entry n-1,
		/// which is the offset SaveDefaultValue undoes. The business and standard brand type lists
		/// are ordered MSACCESS, MSSQL2000, application service, which matches index checks 0, 1
		/// and 2 in the save routines.
		/// </summary>
		private void m_PropList_ComboDropDown(object Sender, FlexCell.Grid.ComboDropDownEventArgs e)
		{
			if(m_PropControl.IsUpdating)
			{
				return;
			}
			FlexCell.ComboBox comboBox = m_PropList.ComboBox(0);
			// The items are cleared first because one combo is shared by every row; otherwise the
			// previous row's items would remain.
			comboBox.Items.Clear();

			// The configs are reloaded from disk so that servers added in the server editor appear
			// in the list.
			CClientAppConfig oBrandConfig      = GetPartConfig();
			CClientAppConfig oBizConfig        = GetBizConfig();
			CClientAppConfig oAppConfig        = GetAppConfig();
			if(m_TitleList.ContainsKey(e.Row))
			{
				string  sTitle = m_TitleList[e.Row];
	
				switch(sTitle)
				{
					case "LocalAccountsServer":
					{
						comboBox.DropDownWidth= 0;

						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						// Enumerating the application config yields its server entries in stored
						// order, which must match the order the indexer uses in SaveDefaultValue.
						foreach(CRemoteServerInfo  oServerInfo in oAppConfig)
						{
							comboBox.Items.Add(CCommonOperation.LanguageConvert(oServerInfo.Description));
						}																			
						break;
					}
					case "RemoteAccountsServer":
					{
						comboBox.DropDownWidth= 0;

						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						foreach(CRemoteServerInfo  oServerInfo in oAppConfig)
						{
							// Remote server items carry the IP in parentheses, which
							// SaveDefaultValue splits back out.
							comboBox.Items.Add(string.Format("{0}({1})",CCommonOperation.LanguageConvert(oServerInfo.Description),oServerInfo.IP));
						}															
						break;
					}
					case "LocalAppServer":
					{
						comboBox.DropDownWidth= 0;

						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						foreach(CRemoteServerInfo  oServerInfo in oBizConfig)
						{
							comboBox.Items.Add(CCommonOperation.LanguageConvert(oServerInfo.Description));
						}
						break;
					}
					case "BizDBType":
					{
						comboBox.DropDownWidth= 0;

						comboBox.Items.Add(CCommonOperation.LanguageConvert("MSACCESS"));
						comboBox.Items.Add(CCommonOperation.LanguageConvert("MSSQL2000"));
						comboBox.Items.Add(CCommonOperation.LanguageConvert("应用服务"));

						break;
					}
					case "BizDB":
					{
						comboBox.DropDownWidth= 0;
						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));			
						// Database items are listed by index from 0 to DBCount-1, so item i+1 maps
						// back to GetDBInfoItem(i).
						for(int i=0;i<oBizConfig.DBCount;i++)
						{
							CDBInfo  oDBInfo = oBizConfig.GetDBInfoItem(i);
							comboBox.Items.Add(string.Format("{0}({1})",CCommonOperation.LanguageConvert(oDBInfo.Description),oDBInfo.HostName));
						}

						break;
					}
					case "Priority":
					{
						comboBox.DropDownWidth= 0;
						comboBox.Items.Add(CCommonOperation.LanguageConvert("中间件"));	
						comboBox.Items.Add(CCommonOperation.LanguageConvert("Web服务"));	
						comboBox.Items.Add(CCommonOperation.LanguageConvert("全部"));
						break;
					}
					case "RemotePartServer":
					{
						comboBox.DropDownWidth= 0;
						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						foreach(CRemoteServerInfo  oServerInfo in oBrandConfig)
						{
							comboBox.Items.Add(string.Format("{0}({1})",CCommonOperation.LanguageConvert(oServerInfo.Description),oServerInfo.IP));
						}

						break;
					}
					case "UserBrandType":
					{
						comboBox.DropDownWidth= 0;

						comboBox.Items.Add(CCommonOperation.LanguageConvert("本地数据库"));
						comboBox.Items.Add(CCommonOperation.LanguageConvert("应用服务"));
						break;
					}
					case "StandBrandType":
					{
						comboBox.DropDownWidth= 0;

						comboBox.Items.Add(CCommonOperation.LanguageConvert("MSACCESS"));
						comboBox.Items.Add(CCommonOperation.LanguageConvert("MSSQL2000"));
						comboBox.Items.Add(CCommonOperation.LanguageConvert("应用服务"));
						break;
					}
					case "UserBrnadServer":
					{
						comboBox.DropDownWidth = 0;
						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						foreach(CRemoteServerInfo  oServerInfo in oBrandConfig)
						{
							comboBox.Items.Add(CCommonOperation.LanguageConvert(oServerInfo.Description));
						}

						break;
					}
					case "UserBrnadDB":
					{
						comboBox.DropDownWidth = 0;
						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						for(int i=0;i<oBrandConfig.DBCount;i++)
						{
							CDBInfo  oDBInfo = oBrandConfig.GetDBInfoItem(i);
							comboBox.Items.Add(CCommonOperation.LanguageConvert(oDBInfo.Description));
						}

						break;
					}
					case "StandBrnadServer":
					{
						comboBox.DropDownWidth = 0;
						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						foreach(CRemoteServerInfo  oServerInfo in oBrandConfig)
						{
							comboBox.Items.Add(CCommonOperation.LanguageConvert(oServerInfo.Description));
						}

						break;
					}
					case "StandBrnadDB":
					{
						comboBox.DropDownWidth = 0;
						comboBox.Items.Add(CCommonOperation.LanguageConvert("设置..."));

						for(int i=0;i<oBrandConfig.DBCount;i++)
						{
							CDBInfo  oDBInfo = oBrandConfig.GetDBInfoItem(i);
							comboBox.Items.Add(CCommonOperation.LanguageConvert(oDBInfo.Description));
						}

						break;
					}
				}																	
			}
		}
		/// <summary>
		/// Handles a pick from the shared combo. It first previews the matching host in the next
		/// row, which builders always place directly below a type row, then saves through
		/// SaveDefaultValue with the picked index. The update guard is set before the preview
		/// write, so the write does not reach m_PropList_CellChange as a typed edit.
		/// </summary>
		private void m_PropList_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
		{
			if(m_PropControl.IsUpdating)
			{
				return;
			}
			
			try
			{
				m_PropControl.BeginUpdate();
				m_PropList.AutoRedraw = false;
					
				FlexCell.ComboBox  comboBox = m_PropList.ComboBox((int)e.Index);
			
				CClientAppConfig oAppConfig        = m_AppSettingManager.GetAppConfig();
				CClientAppConfig oBizConfig        = m_AppSettingManager.GetBizConfig();
				CClientAppConfig oBrandConfig      = m_AppSettingManager.GetPartConfig();
				
				if(m_TitleList.ContainsKey(m_PropList.ActiveCell.Row))
				{
					string  sTitle = m_TitleList[m_PropList.ActiveCell.Row];
    
					// For the business type, the MSACCESS and MSSQL2000 picks store the matching
					// database entry in m_CurrSetting.DBInfo before the save. SaveBizPropSetting
					// then writes that entry through SaveDBSetting.
					if(CCommonOperation.StringEquals(sTitle,"BizDBType"))
					{
						if(comboBox.SelectedIndex == 0)
						{
							m_CurrSetting.DBType      = EDatabaseName.MSACCESS;
							CDBInfo oDBInfo = GetUserDBInfo(m_CurrSetting);
							if(oDBInfo!=null)
							{
								m_CurrSetting.DBInfo = oDBInfo;
								// MSACCESS has no host, so the host row is cleared.
								m_PropList.Cell(m_PropList.ActiveCell.Row + 1,3).Text = string.Empty;
							}
						}
						else if(comboBox.SelectedIndex == 1)
						{
							m_CurrSetting.DBType      = EDatabaseName.MSSQL2000;
							CDBInfo oDBInfo = GetUserDBInfo(m_CurrSetting);
							if(oDBInfo!=null)
							{
								m_CurrSetting.DBInfo = oDBInfo;
								m_PropList.Cell(m_PropList.ActiveCell.Row + 1,3).Text = oDBInfo.HostName;
							}
						}
						else if(comboBox.SelectedIndex == 2)
						{
							// The service pick shows the local accounts server IP and stores it as
							// LocalHostName. SaveBizPropSetting then writes it back into that
							// server.
							CRemoteServerInfo  oRemoteServer = m_CurrSetting.RemoteServerInfo;
							if(oRemoteServer != null)
							{
								m_CurrSetting.LocalHostName = oRemoteServer.IP;
								m_PropList.Cell(m_PropList.ActiveCell.Row + 1,3).Text = oRemoteServer.IP;
							}
						}				
					}
					else if(CCommonOperation.StringEquals(sTitle,"StandBrandType"))
					{
						if(comboBox.SelectedIndex == 0)
						{
							// For the standard brand type, the preview reads the in-memory default
							// part config: nothing for MSACCESS, the MSSQL2000 host, or the IP of
							// the server found by ServiceID.
							m_PropList.Cell(m_PropList.ActiveCell.Row + 1,3).Text = string.Empty;
						}
						else if(comboBox.SelectedIndex == 1)
						{
							CDBInfo oDBInfo  = m_AppSettingManager.GetDBInfo(oBrandConfig,EDatabaseName.MSSQL2000);
							m_PropList.Cell(m_PropList.ActiveCell.Row + 1,3).Text = oDBInfo.HostName;
						}
						else if(comboBox.SelectedIndex == 2)
						{					
							CRemoteServerInfo oServerInfo = oBrandConfig.GetSpecifityServerInfo(oBrandConfig.ServiceID);
							m_PropList.Cell(m_PropList.ActiveCell.Row + 1,3).Text = oServerInfo.IP;
						}
					}				
				}

				// The save runs for every keyed or unkeyed row; SaveDefaultValue itself ignores
				// rows without a key.
				SaveDefaultValue(comboBox.SelectedIndex);
			}
			finally
			{
				m_PropList.AutoRedraw = true;
				m_PropList.Refresh();
				m_PropControl.EndUpdate();
			}
		}
		private void m_PropList_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
		{
		}
		/// <summary>
		/// Saves a typed value only when the active cell carries one of the four editable Tags;
		/// other cells, including combo cells, are ignored. Passing -1 marks the call as a text
		/// edit, so no combo index is used.
		/// </summary>
		private void m_PropList_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
		{
			if(m_PropControl.IsUpdating)
			{
				return;
			}
			if(CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "LocalBrandHostName") ||
				CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "LocalBizHostName")||
				CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "RemoteAccountsHostName")||
				CCommonOperation.StringEquals(m_PropList.ActiveCell.Tag, "ActivateCode"))
			{
				SaveDefaultValue(-1);
			}

		}
	}
}
