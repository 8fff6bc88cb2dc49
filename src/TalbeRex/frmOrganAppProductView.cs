/*
 * Shows the application products attached to one organ definition as icons in a list view, and
 * lets the user add or delete them through a context menu. InitView must be called after
 * construction. It stores the organ, fills the list from QueryProductList with each item's Tag
 * holding its product, and attaches the menu. Adding collects the apps chosen in a selection
 * dialog into the organ, and items appear in the list only after the organ manager's BatchSave
 * succeeds. Deleting asks for confirmation, removes the product from the organ and saves, and the
 * list item goes only when that save returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using quaveTia.Common;
using Albelia.Common.Client;

namespace TalbeRex
{
    /// <summary>
    /// 显示机构编制的应用产品信息视图
    /// </summary>
    public partial class frmOrganAppProductView : CBaseView
    {
        #region CPrivateMember
        /// <summary>
        /// 机构管理平台
        /// </summary>
        private COrganMangerPlatform m_OrganManagerPlatform;

        /// <summary>
        /// Set by InitView. CreateAppProduct and DeleteAppProduct both work on this organ, so they
        /// rely on InitView having run with a non-null organ.
        /// </summary>
        private COrganDefine m_OrganDefine;
        /// <summary>
        /// Loaded in InitView. CreateAppProduct appends each newly saved product here so it matches
        /// the items shown.
        /// </summary>
        protected COrganAppProductList m_OrganProductList;
        #endregion

        #region CProperties
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        protected CAppDefineManager AppDefineManager
        {
            // Read through the platform on every access rather than kept in a field.
            get { return OrganManagerPlatform.AppDefineManager; }
        }

        protected COrganDefine OrganDefine
        {
            get { return m_OrganDefine; }
        }
        #endregion

        public frmOrganAppProductView(COrganMangerPlatform AOrganManagerPlatform)
        {
            // Stored before InitializeComponent, so the platform is already set when the designer
            // code runs.
            m_OrganManagerPlatform = AOrganManagerPlatform;

            InitializeComponent();
        }

        public void InitView(COrganDefine AOrganDefine)
        {
            // Stored even when null, so InitView(null) drops the previous organ while the list is
            // emptied.
            m_OrganDefine = AOrganDefine;

            //清除列表
            AppListView.Clear();

            // With a null organ the list stays empty, and m_OrganProductList keeps whatever the
            // previous call loaded.
            if (AOrganDefine != null)
            {
                m_OrganProductList = AOrganDefine.QueryProductList();

                if (m_OrganProductList != null && m_OrganProductList.Count > 0)
                {
                    foreach (COrganAppProduct tempProduct in m_OrganProductList)
                    {
                        // Both image lists hold one image at index 0, the program icon, so every
                        // item shares it.
                        ListViewItem tempItem = AppListView.Items.Add(tempProduct.AppName_CN, 0);

                        tempItem.ImageIndex = 0;

                        // m_btnDeleteApp_Click casts this Tag back to COrganAppProduct.
                        tempItem.Tag = tempProduct;
                    }
                }
            }

            // A fresh menu is built and attached on every InitView call.
            AppListView.ContextMenuStrip = CreateUserContextMenu();
        }

        /// <summary>
        /// 编辑应用产品
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip CreateUserContextMenu()
        {
            ContextMenuStrip Result = null;

            Result = new ContextMenuStrip();

            ToolStripItem TempItem = null;

            // Items.Add(string) creates the menu item, inserts it and returns it, so the click
            // handler can then be wired to it.
            TempItem = Result.Items.Add("新增应用产品");
            TempItem.Click += new EventHandler(m_btnNewApp_Click);
            Result.Items.Add(TempItem);

            TempItem = Result.Items.Add("删除应用产品");
            TempItem.Click += new EventHandler(m_btnDeleteApp_Click);
            Result.Items.Add(TempItem);

            return Result;
        }

        private void CreateAppProduct()
        {
            frmAppProductSelect AppProductSelectDlg = new frmAppProductSelect(OrganManagerPlatform);

            CAppDefineList AppList = null;

            // True means the dialog was confirmed and the chosen apps come back through AppList.
            // On false or a null list, nothing is changed.
            if (AppProductSelectDlg.ShowDialog(OrganDefine, out AppList))
            {
                if (AppList != null)
                {
                    List<COrganAppProduct> TempList = new List<COrganAppProduct>();

                    //添加机构拥有的应用产品
                    COrganAppProduct tempOrganProduct;

                    //用户该机构允许维护的应用产品
                    foreach (CAppDefine tempApp in AppList)
                    {
                        // The resulting products are collected first, so the list view is updated
                        // only after the save below.
                        tempOrganProduct = m_OrganDefine.AddProduct(tempApp);

                        TempList.Add(tempOrganProduct);
                    }

                    // One BatchSave call persists all the added products together. On failure, the
                    // message is shown and no item is added.
                    if (OrganManagerPlatform.OrganManager.BatchSave())
                    {
                        //界面增加显示，差异更新数据库
                        foreach (COrganAppProduct tempProduct in TempList)
                        {
                            ListViewItem tempItem = AppListView.Items.Add(tempProduct.AppName_CN);

                            tempItem.ImageIndex = 0;

                            tempItem.Tag = tempProduct;

                            m_OrganProductList.Add(tempProduct);
                        }
                    }
                    else
                    {
                        ShowSystemMessage("保存失败！");
                    }
                }
            }
        }

        private bool DeleteAppProduct(COrganAppProduct AOrganAppProduct)
        {
            bool Result = false;

            if (AOrganAppProduct != null)
            {
                // The question and caption are passed through GetLocalString before display.
                if (MessageBox.Show(this.GetLocalString("是否删除应用产品?"), this.GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    this.m_OrganDefine.DeleteProduct(AOrganAppProduct);

                    // Result is true only when the user answered Yes and the save succeeded. A
                    // null product or a No answer returns false, so the caller keeps the item.
                    Result = OrganManagerPlatform.OrganManager.BatchSave();
                    if (!Result)
                    {
                        ShowSystemMessage("删除失败！");
                    }
                }
            }

            return Result;
        }

        private void m_btnNewApp_Click(object sender, EventArgs e)
        {
            CreateAppProduct();
        }

        private void m_btnDeleteApp_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one item can be selected and index 0 is that item.
            if (AppListView.SelectedItems.Count > 0)
            {
                ListViewItem tempItem = AppListView.SelectedItems[0];
                COrganAppProduct tempOrganApp = (COrganAppProduct)tempItem.Tag;

                if (DeleteAppProduct(tempOrganApp))
                {
                    AppListView.Items.Remove(tempItem);
                }
            }
        }
    }
}
