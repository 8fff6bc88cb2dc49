/*
 * Shows the application definitions from the manager in a grid and lets the user edit one app's
 * user licenses in the right-hand panel. Selecting a grid row looks up the matching definition by
 * position. SetUserLicenses then unpacks its AppLicenses value into a data set and copies the
 * first row of table T_AppUserLicenses into the checkboxes and number boxes. Saving reverses this:
 * it writes the controls into that row, stores the data set's Vdata back on the definition and
 * calls the manager's BatchSave. The constructor's call order matters, because permissions depend
 * on the platform's role and the grid setup needs the designer controls.
 */
using System;
using System.Data;
using System.Windows.Forms;


using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Common.Data;
using Albelia.Common.Client;


namespace TalbeRex
{
    public partial class frmUserSettings : CBaseDialog
    {
        #region 属性定义
        /// <summary>
        /// Gives access to the manager passed to the constructor; FillGrid and GetAppDefine read
        /// definitions from it by zero-based position.
        /// </summary>
        protected CAppDefineManager AppDefineManager
        {
            get { return m_AppDefineManager; }
        }

        //服务平台
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        /// <summary>
        /// 服务端角色
        /// </summary>
        protected IAppRole AppRole
        {
            // Returns null when no platform was supplied, and that null is what the permission
            // service receives.
            get { return OrganManagerPlatform == null ? null : OrganManagerPlatform.AppRole; }
        }
        #endregion

        #region //私有域定义
        private COrganMangerPlatform m_OrganManagerPlatform;
        //应用程序权限控制器
        private CAppPermissionService m_PermissionSvc;
        //应用程序管理器
        private CAppDefineManager m_AppDefineManager;

        /// <summary>
        /// Brackets the grid refill in FillGrid with BeginUpdate and EndAllUpdate.
        /// </summary>
        private CUpdateControl m_AppControl = new CUpdateControl();

        //用户许可证数据集
        private ExDataSet m_LicensesDataSet;
        //应用程序许可证数据表
        private ExDataTable m_AppLicenses;

        /// <summary>
        /// Set after the first LoadAppList, so later calls neither reload the manager nor rebuild
        /// the grid.
        /// </summary>
        private bool m_IsLoaded;

        #endregion

        #region 方法定义
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AOrganManagerPlatform"></param>
        /// <param name="AppDefineManager"></param>
        public frmUserSettings(COrganMangerPlatform AOrganManagerPlatform, CAppDefineManager AppDefineManager)
        {
            // The platform must be stored first, because AppRole reads it when the permission
            // service is built on the next line.
            m_OrganManagerPlatform = AOrganManagerPlatform;
            m_PermissionSvc = new CAppPermissionService(AppRole);
            m_AppDefineManager = AppDefineManager;
            // The designer controls must exist before the grid is set up and before their Enabled
            // flags are set.
            InitializeComponent();
            InitAppDefineView();

            _SetEditPermission();

        }

        /// <summary>
        /// Lays out the grid with a header row and seven columns. Sequence number, Chinese name and
        /// English name go in the visible columns 1, 5 and 6. RID, AppID and Hasmodule go in the
        /// hidden columns 2 to 4. Header texts pass through LanguageConvert.
        /// </summary>
        private void InitAppDefineView()
        {
            Albelia.Common.Client.View.CAppHelper.SetGridColor(this.m_dgvAppDefine);

            m_dgvAppDefine.Rows = 1;
            m_dgvAppDefine.Cols = 7;
            m_dgvAppDefine.Cell(0, 1).Text = quaveTia.Common.CCommonOperation.LanguageConvert("序号");
            m_dgvAppDefine.Cell(0, 6).Text = quaveTia.Common.CCommonOperation.LanguageConvert("英文名");
            m_dgvAppDefine.Cell(0, 5).Text = quaveTia.Common.CCommonOperation.LanguageConvert("中文名");
            m_dgvAppDefine.Cell(0, 2).Text = quaveTia.Common.CCommonOperation.LanguageConvert("RID");
            m_dgvAppDefine.Cell(0, 3).Text = quaveTia.Common.CCommonOperation.LanguageConvert("AppID");

            m_dgvAppDefine.Cell(0, 4).Text = quaveTia.Common.CCommonOperation.LanguageConvert("Hasmodule");


            m_dgvAppDefine.Column(1).Visible = true;
            m_dgvAppDefine.Column(6).Visible = true;
            m_dgvAppDefine.Column(5).Visible = true;

            m_dgvAppDefine.Column(2).Visible = false;
            m_dgvAppDefine.Column(3).Visible = false;

            m_dgvAppDefine.Column(4).Visible = false;

            m_dgvAppDefine.Column(0).Width = 15;
            m_dgvAppDefine.Column(1).Width = 30;
            m_dgvAppDefine.Column(6).Width = 200;
            m_dgvAppDefine.Column(5).Width = 200;
            m_dgvAppDefine.Column(2).Width = 10;
            m_dgvAppDefine.Column(3).Width = 10;
            m_dgvAppDefine.Column(4).Width = 10;

        }

        /// <summary>
        /// Enables or disables the six limit and binding controls together, following
        /// IsEnableEditUserLicenses. The two re-login checkboxes are left as they are.
        /// </summary>
        private void _SetEditPermission()
        {
            bool bEnable = false;

            //设置关于用户信息是否可以编辑
            bEnable = m_PermissionSvc.IsEnableEditUserLicenses;

            this.m_IsLimitLan.Enabled = bEnable;
            this.m_IsLimitWeb.Enabled = bEnable;
            this.m_LanUserAmount.Enabled = bEnable;
            this.m_WebUserAmount.Enabled = bEnable;
            this.m_IsBindLanDevice.Enabled = bEnable;
            this.m_IsBindWebDevice.Enabled = bEnable;
        }

        /// <summary>
        /// Runs the manager's Load and FillGrid only on the first call, which happens from the
        /// form's Load event.
        /// </summary>
        private void LoadAppList()
        {
            if (!m_IsLoaded)
            {
                //清除app列表
                Albelia.Common.Client.View.CGridHelper.ClearGrid(this.m_dgvAppDefine);
                AppDefineManager.Load();
                FillGrid();
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// Rebuilds the grid from the manager. Row 0 stays the header and row i holds definition
        /// i-1. With three definitions, Rows grows from 1 to 4, filling grid rows 1, 2 and 3 from
        /// indexes 0, 1 and 2.
        /// </summary>
        private void FillGrid()
        {
            try
            {
                m_AppControl.BeginUpdate();

                Albelia.Common.Client.View.CGridHelper.ClearGrid(this.m_dgvAppDefine);
                this.m_dgvAppDefine.Rows = 1;
                // Redrawing is switched off while rows are added; the finally block turns it back
                // on, refreshes and ends the update even if filling throws.
                this.m_dgvAppDefine.AutoRedraw = false;

                CAppDefine AppDefine;
                for (int i = 1; i <= AppDefineManager.Count; i++)
                {
                    this.m_dgvAppDefine.Rows = this.m_dgvAppDefine.Rows + 1;
                    AppDefine = AppDefineManager[i - 1];
                    SetAppGridValue(i, AppDefine);
                }
            }
            finally
            {
                this.m_dgvAppDefine.AutoRedraw = true;
                this.m_dgvAppDefine.Refresh();
                m_AppControl.EndAllUpdate();
            }
        }

        /// <summary>
        /// A null definition leaves the already-added row blank.
        /// </summary>
        private void SetAppGridValue(int Row, CAppDefine AppDefine)
        {
            if (AppDefine != null)
            {
                this.m_dgvAppDefine.Cell(Row, 1).Text = AppDefine.SN.ToString();
                this.m_dgvAppDefine.Cell(Row, 6).Text = AppDefine.NameEN;
                this.m_dgvAppDefine.Cell(Row, 5).Text = AppDefine.NameCN;
                this.m_dgvAppDefine.Cell(Row, 2).Text = AppDefine.RID.ToString();
                this.m_dgvAppDefine.Cell(Row, 3).Text = AppDefine.AppID;

                this.m_dgvAppDefine.Cell(Row, 4).Text = AppDefine.Hasmodule.ToString();
            }
        }

        /// <summary>
        /// Resets every license control to unchecked or zero; it is used whenever no license row
        /// can be found.
        /// </summary>
        private void _ClearUserLicenses()
        {
            this.m_IsLimitLan.Checked = false;
            this.m_IsLimitWeb.Checked = false;
            this.m_LanUserAmount.Value = 0;
            this.m_WebUserAmount.Value = 0;
            this.m_IsBindLanDevice.Checked = false;
            this.m_IsBindWebDevice.Checked = false;
            this.m_Enable_ReLoginLan.Checked = false;
            this.m_Enable_ReLoginWeb.Checked = false;
        }

        /// <summary>
        /// Any missing link falls back to cleared controls: no definition, a null data set from
        /// ExDataSet.SetData, no T_AppUserLicenses table, or an empty table.
        /// </summary>
        private void SetUserLicenses(CAppDefine AppDefine)
        {
            if (AppDefine == null)
            {
                _ClearUserLicenses();
                return;
            }

            ExDataTable dt = null;

            ExDataSet LicensesDataSet = ExDataSet.SetData(AppDefine.AppLicenses);

            if (LicensesDataSet == null)
            {
                //用户应用程序许可清空
                _ClearUserLicenses();
                return;
            }

            dt = (ExDataTable)LicensesDataSet.Tables["T_AppUserLicenses"];
            if (dt == null)
            {
                //用户应用程序许可清空
                _ClearUserLicenses();
                return;
            }

            DataRow row = null;
            if (dt.Rows.Count == 0)
            {
                //用户应用程序许可清空
                _ClearUserLicenses();
                return;
            }

            // Only the first row is used. Columns m_5 to m_8 are read unconditionally, so they are
            // expected in every stored table.
            row = dt.Rows[0];
            m_IsLimitLan.Checked = ExConvert.ToBoolean(row["m_5"]);
            m_LanUserAmount.Value = (decimal)ExConvert.ToInt32(row["m_6"]);
            m_IsLimitWeb.Checked = ExConvert.ToBoolean(row["m_7"]);
            m_WebUserAmount.Value = (decimal)ExConvert.ToInt32(row["m_8"]);
            // Columns m_9, m_10, m_13 and m_14 may be absent from a stored table; each missing one
            // shows as unchecked.
            if (dt.Columns.Contains("m_9"))
            {
                m_IsBindLanDevice.Checked = ExConvert.ToBoolean(row["m_9"]);
            }
            else
            {
                m_IsBindLanDevice.Checked = false;
            }

            if (dt.Columns.Contains("m_10"))
            {
                m_IsBindWebDevice.Checked = ExConvert.ToBoolean(row["m_10"]);
            }
            else
            {
                m_IsBindWebDevice.Checked = false;
            }

            if (dt.Columns.Contains("m_13"))
            {
                m_Enable_ReLoginLan.Checked = ExConvert.ToBoolean(row["m_13"]);
            }
            else
            {
                m_Enable_ReLoginLan.Checked = false;
            }

            if (dt.Columns.Contains("m_14"))
            {
                m_Enable_ReLoginWeb.Checked = ExConvert.ToBoolean(row["m_14"]);
            }
            else
            {
                m_Enable_ReLoginWeb.Checked = false;
            }
        }

        private ExDataTable _GetAppLicensesSchema()
        {
            ExDataTable dt = new ExDataTable();
            dt.Columns.Add("m_app_id", typeof(string));
            dt.Columns.Add("m_app_name_en", typeof(string));
            dt.Columns.Add("m_licenses_data", typeof(byte[]));

            return dt;
        }

        /// <summary>
        /// Builds an empty T_AppUserLicenses table with columns m_1 to m_18. This form writes only
        /// m_1, m_2, m_5 to m_10, m_13 and m_14.
        /// </summary>
        private ExDataTable _GetAppUserLicensesSchema()
        {
            ExDataTable dt = new ExDataTable();
            dt.TableName = "T_AppUserLicenses";
            dt.Columns.Add("m_1", typeof(string));
            dt.Columns.Add("m_2", typeof(string));
            dt.Columns.Add("m_3", typeof(bool));
            dt.Columns.Add("m_4", typeof(bool));
            dt.Columns.Add("m_5", typeof(bool));
            dt.Columns.Add("m_6", typeof(int));
            dt.Columns.Add("m_7", typeof(bool));
            dt.Columns.Add("m_8", typeof(int));
            dt.Columns.Add("m_9", typeof(bool));
            dt.Columns.Add("m_10", typeof(bool));
            dt.Columns.Add("m_11", typeof(bool));
            dt.Columns.Add("m_12", typeof(string));
            dt.Columns.Add("m_13", typeof(bool));
            dt.Columns.Add("m_14", typeof(bool));
            dt.Columns.Add("m_15", typeof(bool));
            dt.Columns.Add("m_16", typeof(bool));
            dt.Columns.Add("m_17", typeof(bool));
            dt.Columns.Add("m_18", typeof(bool));
            return dt;
        }

        /// <summary>
        /// Maps the grid's active row back to a definition by subtracting the header row: active
        /// row 2 gives index 1. An index at or past Count yields null.
        /// </summary>
        private CAppDefine GetAppDefine()
        {
            int Index = 0;
            CAppDefine appDefine = null;

            Index = this.m_dgvAppDefine.ActiveCell.Row - 1;
            if (Index < AppDefineManager.Count)
            {
                appDefine = AppDefineManager[Index];
            }

            return appDefine;

        }

        /// <summary>
        /// Writes the panel's values into the selected definition's license data, then saves the
        /// whole manager. With no selection, nothing is written into any definition, but BatchSave
        /// still runs and its result is returned.
        /// </summary>
        private bool _SaveUserLicenses()
        {
            CAppDefine AppDefine;

            AppDefine = GetAppDefine();

            if (AppDefine != null)
            {
                ExDataTable dt = null;

                ExDataSet LicensesDataSet = ExDataSet.SetData(AppDefine.AppLicenses);

                // A definition without usable license data starts from an empty data set, which
                // the else branch below fills with a fresh table.
                if (LicensesDataSet == null)
                {
                    LicensesDataSet = new ExDataSet();

                }

                // An existing table gets any missing m_11, m_12 and m_15 to m_18 columns, so it
                // carries those columns of the full schema.
                if (LicensesDataSet.Tables.Contains("T_AppUserLicenses"))
                {
                    dt = (ExDataTable)LicensesDataSet.Tables["T_AppUserLicenses"];
                    if (!dt.Columns.Contains("m_11"))
                    {
                        dt.Columns.Add("m_11", typeof(bool));
                    }
                    if (!dt.Columns.Contains("m_12"))
                    {
                        dt.Columns.Add("m_12", typeof(string));
                    }
                    if (!dt.Columns.Contains("m_15"))
                    {
                        dt.Columns.Add("m_15", typeof(bool));
                    }
                    if (!dt.Columns.Contains("m_16"))
                    {

                        dt.Columns.Add("m_16", typeof(bool));
                    }
                    if (!dt.Columns.Contains("m_17"))
                    {

                        dt.Columns.Add("m_17", typeof(bool));
                    }
                    if (!dt.Columns.Contains("m_18"))
                    {

                        dt.Columns.Add("m_18", typeof(bool));
                    }
                }
                else
                {
                    dt = _GetAppUserLicensesSchema();
                    LicensesDataSet.Tables.Add(dt);
                }

                DataRow row = null;
                // The licenses live in a single row: it is created if the table is empty,
                // otherwise the first row is overwritten.
                if (dt.Rows.Count == 0)
                {
                    row = dt.NewRow();
                    dt.Rows.Add(row);
                }
                else
                {
                    row = dt.Rows[0];
                }

                // The app's ID and English name are stored alongside the limits.
                row["m_1"] = AppDefine.AppID;
                row["m_2"] = AppDefine.NameEN;

                row["m_5"] = m_IsLimitLan.Checked;
                row["m_6"] = m_LanUserAmount.Value;
                row["m_7"] = m_IsLimitWeb.Checked;
                row["m_8"] = m_WebUserAmount.Value;
                row["m_9"] = m_IsBindLanDevice.Checked;
                row["m_10"] = m_IsBindWebDevice.Checked;

                // m_13 and m_14 are added just before they are assigned, because a stored table
                // may lack them.
                if (!dt.Columns.Contains("m_13"))
                {
                    dt.Columns.Add("m_13", typeof(bool));
                }
                row["m_13"] = this.m_Enable_ReLoginLan.Checked;
                if (!dt.Columns.Contains("m_14"))
                {
                    dt.Columns.Add("m_14", typeof(bool));
                }
                row["m_14"] = this.m_Enable_ReLoginWeb.Checked;
                // Marks the row as unchanged in the data set before it is turned into Vdata.
                row.AcceptChanges();

                // Stores the updated data set back on the definition; it reaches storage only
                // through the BatchSave call below.
                AppDefine.AppLicenses = LicensesDataSet.Vdata;
            }

            return AppDefineManager.BatchSave();
        }

        #endregion

        #region //事件响应
        /// <summary>
        /// Checks the edit permission again here, since the save button itself is not disabled. It
        /// reports a failure only when _SaveUserLicenses returns false.
        /// </summary>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            if (!m_PermissionSvc.IsEnableEditUserLicenses)
            {
                MessageBox.Show(base.GetLocalString("系统不允许编辑用户许可证"));
                return;
            }

            bool bOk = false;
            bOk = _SaveUserLicenses();

            if (!bOk)
            {
                MessageBox.Show("保存失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The list must be filled before GetAppDefine can find the definition for the initially
        /// active row.
        /// </summary>
        private void frmUserSettings_Load(object sender, EventArgs e)
        {
            LoadAppList();
            SetUserLicenses(GetAppDefine());
        }


        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reloads the license panel each time the grid's active row changes, so unsaved edits for
        /// the previous app are replaced.
        /// </summary>
        private void m_dgvAppDefine_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
        {
            CAppDefine appDefine;
            appDefine = GetAppDefine();
            SetUserLicenses(appDefine);
        }

        #endregion
    }
}
