/*
 * Shows the brands attached to one organ definition as icons in a ListView and lets the user add
 * or remove them from a right-click menu. InitView must run first: it stores the definition, fills
 * the list from QueryBrandList with each item tagged by its COrganBrand, and attaches the menu.
 * Added brands come from a reused selection dialog; each add or delete is persisted with one
 * BatchSave on the platform's organ manager, and a deleted item leaves the view only after that
 * save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TalbeRex
{
    public partial class frmOrganBrandView : CBaseView
    {
        COrganMangerPlatform m_OrganManagerPlatform;

        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        protected CBrandManager BrandManager
        {
            get { return OrganManagerPlatform.BrandManager; }
        }

        COrganDefine m_OrganDefine;

        /// <summary>
        /// Created on the first CreateBrand call and reused for later ones.
        /// </summary>
        frmBrandSelect BrandSelectDlg;
        COrganBrandList m_OrganBrandList;

        public frmOrganBrandView(COrganMangerPlatform AOrganManagerPlatform)
        {
            m_OrganManagerPlatform = AOrganManagerPlatform;
            InitializeComponent();
        }

        public void InitView(COrganDefine AOrganDefine)
        {
            m_OrganDefine = AOrganDefine;

            // Clearing first makes a repeat call replace the items rather than append; with a null
            // definition the list stays empty but the menu is still attached.
            this.BrandListView.Clear();
            if (AOrganDefine != null)
            {
                m_OrganBrandList = AOrganDefine.QueryBrandList();

                if (m_OrganBrandList != null && m_OrganBrandList.Count > 0)
                {
                    foreach (COrganBrand _OrganBrand in m_OrganBrandList)
                    {
                        // Index 0 is the only image in each image list, so large and small views
                        // show the same brand icon.
                        ListViewItem _ListViewItem = this.BrandListView.Items.Add(_OrganBrand.BrandName_CN, 0);
                        _ListViewItem.ImageIndex = 0;
                        _ListViewItem.Tag = _OrganBrand;
                    }
                }
            }

            // A new menu is built on every InitView call.
            this.BrandListView.ContextMenuStrip = CreateUserContextMenu();
        }
        ContextMenuStrip CreateUserContextMenu()
        {
            ContextMenuStrip _ContextMenuStrip = null;

            _ContextMenuStrip = new ContextMenuStrip();
            ToolStripItem _Item = null;
            _Item = _ContextMenuStrip.Items.Add("新增厂牌");
            _Item.Click += new EventHandler(m_btnNewBrand_Click);
            _ContextMenuStrip.Items.Add(_Item);

            _Item = _ContextMenuStrip.Items.Add("删除厂牌");
            _Item.Click += new EventHandler(m_btnDeleteBrand_Click);
            _ContextMenuStrip.Items.Add(_Item);

            return _ContextMenuStrip;
        }


        private void CreateBrand()
        {
            if (BrandSelectDlg == null)
            {
                BrandSelectDlg = new frmBrandSelect(OrganManagerPlatform);
            }

            CBrandDefineList _BrandDefineList = null;
            // The dialog is shown only when a definition is set; nothing changes if it returns
            // false or no list.
            if (m_OrganDefine != null && BrandSelectDlg.ShowDialog(m_OrganDefine, out _BrandDefineList) && _BrandDefineList != null)
            {
                foreach (CBrandDefine _BrandDefine in _BrandDefineList)
                {
                    // The view item is added before saving and carries the returned COrganBrand so
                    // the delete handler can pass it back.
                    COrganBrand _OrganBrand = m_OrganDefine.AddBrand(_BrandDefine);
                    ListViewItem ListViewItem = this.BrandListView.Items.Add(_BrandDefine.Name_CN);
                    ListViewItem.ImageIndex = 0;
                    ListViewItem.Tag = _OrganBrand;
                }

                if (OrganManagerPlatform.OrganManager.BatchSave())
                {
                    // After a successful save only the cached list is re-queried; the view is not
                    // rebuilt.
                    m_OrganBrandList = m_OrganDefine.QueryBrandList();

                }
                else
                {
                    ShowSystemMessage("保存失败！");
                }
            }
        }

        private bool DeleteOrganBrand(COrganBrand AOrganBrand)
        {
            bool isSuccess = false;
            // Returns false for a null brand or a "No" answer, so the caller keeps the item.
            if ((AOrganBrand != null) && (MessageBox.Show(GetLocalString("是否删除厂牌?"), GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                m_OrganDefine.DeleteBrand(AOrganBrand);
                isSuccess = OrganManagerPlatform.OrganManager.BatchSave();
                if (!isSuccess)
                {
                    ShowSystemMessage("删除失败！");
                }
            }
            return isSuccess;
        }

        #region event handler

        private void m_btnNewBrand_Click(object sender, EventArgs e)
        {
            CreateBrand();
        }

        private void m_btnDeleteBrand_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one item is selected; with none selected nothing
            // happens.
            if (this.BrandListView.SelectedItems.Count > 0)
            {
                ListViewItem li = this.BrandListView.SelectedItems[0];
                COrganBrand _OrganBrand = (COrganBrand)li.Tag;
                if (DeleteOrganBrand(_OrganBrand))
                {
                    this.BrandListView.Items.Remove(li);
                }

            }
        }

        #endregion

    }
}
