/*
 * Shows the kind definitions held by the platform's OrganKindManager in a FlexCell grid and lets
 * the user add, edit, delete, cancel and batch-save them. Each data row keeps its object's RID in
 * a hidden column, and edits and deletes find their object again through Find with that RID. Code
 * that writes the grid runs between BeginUpdate and EndUpdate on one shared CUpdateControl, which
 * lets the CellChange handler tell those writes from user edits. Edits only change the objects in
 * memory until Save calls BatchSave; Cancel calls CancelEdit and reloads. The constructor only
 * builds the empty grid, and InitView must be called to load rows.
 */
using quaveTia.Common;
using quaveTia.Common.Client;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Albelia.Common;
using Albelia.Common.Client.View;
using CAppHelper = Albelia.Common.Client.View.CAppHelper;


namespace TalbeRex
{
    /// <summary>
    /// The base view supplies m_WorkArea, which hosts the toolbar and grid, as well as
    /// ShowSystemMessage and GetLocalString used below.
    /// </summary>
    public class frmOrganKindView : CBaseView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton m_btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_btnNew;
        private System.Windows.Forms.ToolStripButton m_btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnCancel;
        private System.Windows.Forms.ToolStripButton m_btnSave;
        private FlexCell.Grid m_dgvOrganKindDefine;

        /// <summary>
        /// Disposes the designer container only when it exists, then lets the base form dispose its
        /// child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the toolbar with Refresh, New, Delete, Cancel and Save, each wired to its click
        /// handler, and a grid anchored on all four sides so it resizes with the work area. The
        /// grid's CellChange goes to m_dgvOrganKindDefine_CellChange, and button images come from
        /// the form's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( frmOrganKindView ) );
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNew = new System.Windows.Forms.ToolStripButton();
            this.m_btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancel = new System.Windows.Forms.ToolStripButton();
            this.m_btnSave = new System.Windows.Forms.ToolStripButton();
            this.m_dgvOrganKindDefine = new FlexCell.Grid();
            this.m_WorkArea.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add( this.toolStrip1 );
            this.m_WorkArea.Controls.Add( this.m_dgvOrganKindDefine );
            this.m_WorkArea.Size = new System.Drawing.Size( 613, 529 );
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
                this.m_btnRefresh,
                this.toolStripSeparator1,
                this.m_btnNew,
                this.m_btnDelete,
                this.toolStripSeparator2,
                this.m_btnCancel,
                this.m_btnSave} );
            this.toolStrip1.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size( 613, 25 );
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.Image = ( (System.Drawing.Image)( resources.GetObject( "m_btnRefresh.Image" ) ) );
            this.m_btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.Size = new System.Drawing.Size( 49, 22 );
            this.m_btnRefresh.Text = "刷新";
            this.m_btnRefresh.Click += new System.EventHandler( this.m_btnRefresh_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 25 );
            // 
            // m_btnNew
            // 
            this.m_btnNew.Image = ( (System.Drawing.Image)( resources.GetObject( "m_btnNew.Image" ) ) );
            this.m_btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNew.Name = "m_btnNew";
            this.m_btnNew.Size = new System.Drawing.Size( 49, 22 );
            this.m_btnNew.Text = "新增";
            this.m_btnNew.Click += new System.EventHandler( this.m_btnNew_Click );
            // 
            // m_btnDelete
            // 
            this.m_btnDelete.Image = ( (System.Drawing.Image)( resources.GetObject( "m_btnDelete.Image" ) ) );
            this.m_btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDelete.Name = "m_btnDelete";
            this.m_btnDelete.Size = new System.Drawing.Size( 49, 22 );
            this.m_btnDelete.Text = "删除";
            this.m_btnDelete.Click += new System.EventHandler( this.m_btnDelete_Click );
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size( 6, 25 );
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Image = ( (System.Drawing.Image)( resources.GetObject( "m_btnCancel.Image" ) ) );
            this.m_btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size( 49, 22 );
            this.m_btnCancel.Text = "取消";
            this.m_btnCancel.Click += new System.EventHandler( this.m_btnCancel_Click );
            // 
            // m_btnSave
            // 
            this.m_btnSave.Image = ( (System.Drawing.Image)( resources.GetObject( "m_btnSave.Image" ) ) );
            this.m_btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size( 49, 22 );
            this.m_btnSave.Text = "保存";
            this.m_btnSave.Click += new System.EventHandler( this.m_btnSave_Click );
            // 
            // m_dgvOrganKindDefine
            // 
            this.m_dgvOrganKindDefine.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                | System.Windows.Forms.AnchorStyles.Left )
                | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.m_dgvOrganKindDefine.BorderStyle = FlexCell.BorderStyleEnum.FixedSingle;
            this.m_dgvOrganKindDefine.CheckedImage = ( (System.Drawing.Bitmap)( resources.GetObject( "m_dgvOrganKindDefine.CheckedImage" ) ) );
            this.m_dgvOrganKindDefine.DefaultFont = new System.Drawing.Font( "宋体", 9F );
            this.m_dgvOrganKindDefine.Font = new System.Drawing.Font( "宋体", 9F );
            this.m_dgvOrganKindDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvOrganKindDefine.Location = new System.Drawing.Point( 3, 28 );
            this.m_dgvOrganKindDefine.Name = "m_dgvOrganKindDefine";
            this.m_dgvOrganKindDefine.Size = new System.Drawing.Size( 606, 496 );
            this.m_dgvOrganKindDefine.TabIndex = 4;
            this.m_dgvOrganKindDefine.UncheckedImage = ( (System.Drawing.Bitmap)( resources.GetObject( "m_dgvOrganKindDefine.UncheckedImage" ) ) );
            this.m_dgvOrganKindDefine.CellChange += new FlexCell.Grid.CellChangeEventHandler( this.m_dgvOrganKindDefine_CellChange );
            // 
            // frmOrganKindView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 613, 529 );
            this.Name = "frmOrganKindView";
            this.Text = "frmOrganKindView";
            this.m_WorkArea.ResumeLayout( false );
            this.m_WorkArea.PerformLayout();
            this.toolStrip1.ResumeLayout( false );
            this.toolStrip1.PerformLayout();
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Returns the platform passed to the constructor, which is the only place the field is
        /// set.
        /// </summary>
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get
            {
                return m_OrganManagerPlatform;
            }
        }
        /// <summary>
        /// Throws if the platform passed to the constructor was null. The null checks elsewhere
        /// only cover a null manager.
        /// </summary>
        protected COrganKindManager OrganKindManager
        {
            get
            {
                return OrganManagerPlatform.OrganKindManager;
            }
        }

        private COrganMangerPlatform m_OrganManagerPlatform = null;
        private bool m_IsLoadedOrganKind = false;
        /// <summary>
        /// Shared update guard. Grid writes pair BeginUpdate with a cleanup call in a finally
        /// block, so IsUpdating is cleared even when a write throws. AddOrganKindDefine ends with
        /// EndAllUpdate rather than EndUpdate.
        /// </summary>
        private CUpdateControl m_OrganKindControl = new CUpdateControl();

        /// <summary>
        /// The platform is stored before the grid is set up. InitOrganKindGridView needs the grid
        /// that InitializeComponent creates. Data is loaded only when InitView is called.
        /// </summary>
        public frmOrganKindView( COrganMangerPlatform AOrganManagerPlatform )
        {
            m_OrganManagerPlatform = AOrganManagerPlatform;
            InitializeComponent();

            InitOrganKindGridView();
        }

        /// <summary>
        /// Call after construction. Each later call rebuilds the grid from the manager.
        /// </summary>
        public void InitView()
        {
            LoadOrganKindDefine();
        }

        /// <summary>
        /// Column layout used by every method here: 0 is the row header, 1 the serial number, 2 the
        /// RID (hidden), 3 the kind code (hidden), 4 the name and 5 the remark. Row 0 holds the
        /// headings.
        /// </summary>
        private void InitOrganKindGridView()
        {
            try
            {
                // The header cells and column settings are written with the guard set, so
                // CellChange ignores them.
                m_OrganKindControl.BeginUpdate();
                CAppHelper.SetGridColor( m_dgvOrganKindDefine );
                m_dgvOrganKindDefine.Rows = 1;
                m_dgvOrganKindDefine.Cols = 6;
                // The RID and kind code headings use the TOrganKindDefine names unchanged. The
                // other headings go through LanguageConvert.
                m_dgvOrganKindDefine.Cell( 0, 2 ).Text = TOrganKindDefine.RID;
                m_dgvOrganKindDefine.Cell( 0, 1 ).Text = CCommonOperation.LanguageConvert( "序号" );
                m_dgvOrganKindDefine.Cell( 0, 3 ).Text = TOrganKindDefine.KindCode;
                m_dgvOrganKindDefine.Cell( 0, 4 ).Text = CCommonOperation.LanguageConvert( "名称" );
                m_dgvOrganKindDefine.Cell( 0, 5 ).Text = CCommonOperation.LanguageConvert( "备注" );

                m_dgvOrganKindDefine.Column( 2 ).Visible = false;
                m_dgvOrganKindDefine.Column( 1 ).Visible = true;
                m_dgvOrganKindDefine.Column( 3 ).Visible = false;
                m_dgvOrganKindDefine.Column( 4 ).Visible = true;
                m_dgvOrganKindDefine.Column( 5 ).Visible = true;

                m_dgvOrganKindDefine.Column( 0 ).Width = 15;
                m_dgvOrganKindDefine.Column( 2 ).Width = 10;
                m_dgvOrganKindDefine.Column( 1 ).Width = 30;
                m_dgvOrganKindDefine.Column( 3 ).Width = 30;
                m_dgvOrganKindDefine.Column( 4 ).Width = 180;
                m_dgvOrganKindDefine.Column( 5 ).Width = 110;
            }
            finally
            {
                // AutoRedraw is set to true here even though this method never turns it off, so
                // the grid is left redrawing either way.
                m_dgvOrganKindDefine.AutoRedraw = true;
                m_dgvOrganKindDefine.Refresh();
                m_OrganKindControl.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the grid from the manager's current list. If the manager is null the old rows
        /// stay. A null or empty list leaves only the header row.
        /// </summary>
        private void LoadOrganKindDefine()
        {
            try
            {
                if (OrganKindManager != null)
                {
                    // While updating is set, the CellChange handler skips its work, so the cell
                    // text written below is not copied back into the objects as user edits.
                    m_OrganKindControl.BeginUpdate();
                    // Cutting the grid back to the header row drops every row from an earlier
                    // load, including rows added with New but not yet saved.
                    m_dgvOrganKindDefine.Rows = 1;
                    m_dgvOrganKindDefine.AutoRedraw = false;
                    CGridHelper.ClearGrid( m_dgvOrganKindDefine );

                    // The list starts as null and is filled through the ref parameter. The check
                    // below covers a list that stays null as well as one that is empty.
                    COrganKindList LstOrganKind = null; OrganKindManager.QueryOrganKind(ref LstOrganKind);
                    if ( ( LstOrganKind != null ) && ( LstOrganKind.Count > 0 ) )
                    {
                        // Grid row 0 is the header, so list item I-1 goes into grid row I. The row
                        // count grows before the cells of that row are filled.
                        for ( int I = 1; I <= LstOrganKind.Count; I++ )
                        {
                            // With three items, the loop runs I = 1, 2, 3, and Rows goes from 1 to
                            // 4.
                            COrganKindDefine AOrganKindDefine = LstOrganKind[I - 1];
                            m_dgvOrganKindDefine.Rows += 1;
                            SetOrganKindDefineGridValue( I, AOrganKindDefine );
                        }
                    }
                }
            }
            finally
            {
                m_dgvOrganKindDefine.AutoRedraw = true;
                m_dgvOrganKindDefine.Refresh();
                m_OrganKindControl.EndUpdate();
            }
        }

        /// <summary>
        /// A null object leaves the row's cells as they are. Column 3 gets the kind code even
        /// though it is hidden.
        /// </summary>
        private void SetOrganKindDefineGridValue( int Row, COrganKindDefine AOrganKindDefine )
        {
            if ( AOrganKindDefine != null )
            {
                m_dgvOrganKindDefine.Cell( Row, 2 ).Text = AOrganKindDefine.RID.ToString();
                m_dgvOrganKindDefine.Cell( Row, 1 ).Text = AOrganKindDefine.SN.ToString();
                m_dgvOrganKindDefine.Cell( Row, 3 ).Text = AOrganKindDefine.KindCode.ToString();
                m_dgvOrganKindDefine.Cell( Row, 4 ).Text = AOrganKindDefine.Name.ToString();
                m_dgvOrganKindDefine.Cell( Row, 5 ).Text = AOrganKindDefine.Remark.ToString();
            }
        }

        /// <summary>
        /// Uses the grid's active cell. If that cell is in header row 0, column 2 holds the RID
        /// heading text, and the lookup works on that text.
        /// </summary>
        private COrganKindDefine GetOrgangKindDefine()
        {
            return GetOrgangKindDefine( m_dgvOrganKindDefine.ActiveCell.Row );
        }

        /// <summary>
        /// Maps a grid row back to its object by the hidden RID in column 2. Text that fails to
        /// parse leaves RID as 0, and 0 is then passed to Find.
        /// </summary>
        private COrganKindDefine GetOrgangKindDefine( int Row )
        {
            COrganKindDefine AOrgankindDefine = null;

            if ( OrganKindManager != null )
            {
                // The lookup reads the hidden RID text back from the row. For a header row, the
                // text is a heading, TryParse fails, and Find is called with 0.
                string SValue = m_dgvOrganKindDefine.Cell( Row, 2 ).Text;
                long RID = 0;
                long.TryParse( SValue, out RID );
                if ( OrganKindManager != null )
                    AOrgankindDefine = OrganKindManager.Find( RID );
            }
            return AOrgankindDefine;
        }

        /// <summary>
        /// Runs inside the guard, so writing the new RID and SN does not trigger a write-back
        /// through CellChange.
        /// </summary>
        private void AddOrganKindDefine()
        {
            try
            {
                m_OrganKindControl.BeginUpdate();
                m_dgvOrganKindDefine.AutoRedraw = false;
                if ( OrganKindManager != null )
                {
                    // The object comes from the manager, so Find can later locate the row by the
                    // RID written below.
                    COrganKindDefine AOrganKindDefine = OrganKindManager.CreateOrganKind();
                    if ( AOrganKindDefine != null )
                    {
                        // The new object is added as the last row. Only its RID and serial number
                        // are written; name and remark stay empty until the user edits them.
                        m_dgvOrganKindDefine.Rows += 1;
                        // With a header and three data rows, Rows grows from 4 to 5, and the new
                        // object goes into row 4.
                        int Row = m_dgvOrganKindDefine.Rows - 1;
                        m_dgvOrganKindDefine.Cell( Row, 2 ).Text = AOrganKindDefine.RID.ToString();
                        m_dgvOrganKindDefine.Cell( Row, 1 ).Text = AOrganKindDefine.SN.ToString();
                    }
                }
            }
            finally
            {
                m_dgvOrganKindDefine.AutoRedraw = true;
                m_dgvOrganKindDefine.Refresh();
                m_OrganKindControl.EndAllUpdate();
            }
        }

        /// <summary>
        /// Called from CellChange for each user edit and from Save for the active cell. Both first
        /// commit the grid's editor, so the cell text read here is final.
        /// </summary>
        private void SetOrganKindDefineEditValue( int Row, int Col )
        {
            // If the row's RID matches no object, nothing is written and the edit stays only in
            // the grid.
            COrganKindDefine AOrganKindDefine = GetOrgangKindDefine( Row );

            if ( AOrganKindDefine != null )
            {
                string SNewValue = string.Empty;
                // Only the name and remark columns write back to the object. Edits in any other
                // column are ignored.
                switch ( Col )
                {
                    case 4:
                        {
                            SNewValue = m_dgvOrganKindDefine.Cell( Row, Col ).Text;
                            // The value is assigned only when the text differs, so a cell that was
                            // changed back to its old text does not touch the object.
                            if ( !CCommonOperation.SameText( SNewValue, AOrganKindDefine.Name ) )
                                AOrganKindDefine.Name = SNewValue;
                        }
                        break;
                    case 5:
                        {
                            SNewValue = m_dgvOrganKindDefine.Cell( Row, Col ).Text;
                            if ( !CCommonOperation.SameText( SNewValue, AOrganKindDefine.Remark ) )
                                AOrganKindDefine.Remark = SNewValue;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends all pending changes in one BatchSave. When it fails, a message is shown, and
        /// neither the grid nor the objects are reset.
        /// </summary>
        private void SaveOrganKindDefine()
        {
            if ( OrganKindManager != null )
            {
                if ( !OrganKindManager.BatchSave() )
                    ShowSystemMessage( "保存失败！" );
            }
        }

        /// <summary>
        /// Unlike Cancel, this does not call CancelEdit first. It only reloads whatever
        /// QueryOrganKind returns now.
        /// </summary>
        private void RefreshOrganKind()
        {
            m_IsLoadedOrganKind = false;
            LoadOrganKindDefine();
        }

        private void m_btnDelete_Click( object sender, EventArgs e )
        {
            // The dialog title is passed through GetLocalString, and the question text is used as
            // written.
            if ( MessageBox.Show( "是否删除机构性质定义?", GetLocalString( "系统提示" ), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
            {
                try
                {
                    m_OrganKindControl.BeginUpdate();
                    m_dgvOrganKindDefine.AutoRedraw = false;
                    COrganKindDefine AOrganKindDefine = null;
                    // Objects are removed from the manager while their rows still exist.
                    // DeleteByRow afterwards discards the RID cells that the lookup depends on.
                    for ( int Row = m_dgvOrganKindDefine.Selection.FirstRow; Row <= m_dgvOrganKindDefine.Selection.LastRow; Row++ )
                    {
                        // The selection range includes both ends, so selecting rows 2 to 4 looks
                        // up three objects. A row whose RID matches nothing is skipped here but
                        // still removed from the grid below.
                        AOrganKindDefine = GetOrgangKindDefine( Row );
                        if ( ( OrganKindManager != null ) && ( AOrganKindDefine != null ) )
                        {
                            OrganKindManager.Delete( AOrganKindDefine );
                        }
                    }
                    // Grid rows are removed after the loop so the row numbers used in the loop
                    // stay valid.
                    m_dgvOrganKindDefine.Selection.DeleteByRow();
                }
                finally
                {
                    m_dgvOrganKindDefine.AutoRedraw = true;
                    m_dgvOrganKindDefine.Refresh();
                    m_OrganKindControl.EndUpdate();
                }
            }
        }

        private void m_btnRefresh_Click( object sender, EventArgs e )
        {
            m_IsLoadedOrganKind = false;
            RefreshOrganKind();
        }

        private void m_btnNew_Click( object sender, EventArgs e )
        {
            AddOrganKindDefine();
        }

        private void m_btnCancel_Click( object sender, EventArgs e )
        {
            if ( OrganKindManager != null )
            {
                // After the manager drops its pending changes, the grid is reloaded so that it
                // shows the manager's state again.
                OrganKindManager.CancelEdit();
                RefreshOrganKind();
            }
        }

        private void m_btnSave_Click( object sender, EventArgs e )
        {
            // Commits the cell still being edited and copies its text into the object before the
            // batch save, so the last value typed is included.
            m_dgvOrganKindDefine.EndCurrentEdit();
            // If the active cell is not in the name or remark column, this call writes nothing.
            SetOrganKindDefineEditValue( m_dgvOrganKindDefine.ActiveCell.Row, m_dgvOrganKindDefine.ActiveCell.Col );
            SaveOrganKindDefine();
        }

        private void m_dgvOrganKindDefine_CellChange( Object Sender, FlexCell.Grid.CellChangeEventArgs e )
        {
            // Handles user edits only. Changes made during a BeginUpdate block are ignored here.
            if ( !m_OrganKindControl.IsUpdating )
            {
                // Commits the editor before the cell text is read, so the object gets the text the
                // user just entered.
                m_dgvOrganKindDefine.EndCurrentEdit();
                SetOrganKindDefineEditValue( e.Row, e.Col );
            }
        }
    }
}
