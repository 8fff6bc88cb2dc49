/*
 * Lets the user type a publish server, tick subscribe servers in a FlexCell grid and pick a brand,
 * then starts one of three operations: price subscription, brand config publishing or partition
 * data publishing. The operation runs through the controllers exposed by CDBManagerApplication.
 * m_OPName decides which operation the install button and both test paths carry out. The brand
 * combo starts with two fixed entries from InitView and is refilled from the publish server when
 * it drops down, with later drop downs reusing the cached m_BrandList. ShowView has to run before
 * use, because it moves m_WorkArea into the host panel and loads the saved subscribe servers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalbeRex;

using quaveTia.Common;

namespace TalbeRex.View
{
    public partial class frmOnLineSubscribeData : Form
    {
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// Operation key that selects price subscription, brand config publishing or partition
        /// publishing. It is set in the constructor and replaced in ShowView.
        /// </summary>
        private string m_OPName = string.Empty;

        private CDataPublishManager m_PublishManager;
        private CDataSubscribeManager m_SubscribeManager;

        private CDBManagerApplication m_DBApp = null;
        private CInnerCommonUnit m_AppHelper = null;

        /// <summary>
        /// Brands fetched from the publish server. Combo box indexes line up with this list only
        /// after m_cboBrandList_DropDown has refilled the combo from it. Once filled, it is never
        /// cleared, so typing a different publish server does not reload it.
        /// </summary>
        List<SBrandInfo> m_BrandList = new List<SBrandInfo>();

        public frmOnLineSubscribeData(CInnerCommonUnit AppHelper, CDBManagerApplication ADBApplication, string AOPName)
        {
            m_DBApp = ADBApplication;
            m_OPName = AOPName;
            m_AppHelper = AppHelper;
            InitializeComponent();
            // InitView uses the grid and combo created by InitializeComponent, so it has to come
            // after it.
            InitView();
        }



        private void InitView()
        {
            m_AppHelper.InitSubscribeServerGridView(m_dgvSubscribeServer);
            // Fixed entries shown until the first drop down. While m_BrandList is empty, selecting
            // one of them makes m_tbInstall_Click use the item text itself as the brand ID.
            m_cboBrandList.Items.Add("all");
            m_cboBrandList.Items.Add("56d53f7c-5b39-4ebf-b30f-3185c1d3c9b4");
        }

        public void ShowView(Panel APanel, string AOPName)
        {

            // The caption is chosen from the m_OPName given to the constructor, because AOPName is
            // stored only further down.
            if (CCommonOperation.StringEquals(m_OPName, "Online_SubscribePriceData"))
            {
                m_tbInstall.Text = CCommonOperation.LanguageConvert("开始订阅");
            }
            else
            {
                m_tbInstall.Text = CCommonOperation.LanguageConvert("开始发布");
            }

            // Re-parents the work area into the host panel, so the form acts only as a holder for
            // its controls.
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = DockStyle.Fill;
            m_OPName = AOPName;

            RefreshSubscribeServer();
        }

        //获取订阅服务器列表
        private void RefreshSubscribeServer()
        {
            List<CRemoteServerInfo> AServerList = m_DBApp.GetServerList();
            // An empty server list leaves the grid as it is, so rows already shown are not
            // cleared.
            if (AServerList.Count > 0)
            {
                m_AppHelper.SetSubscribeServer(m_dgvSubscribeServer, AServerList);
            }
        }

        private CRemoteServerInfo GetPublishServerInfo()
        {
            CRemoteServerInfo AServerInfo = new CRemoteServerInfo();
            AServerInfo.IP = m_txtPublish.Text;
            AServerInfo.Port = m_txtPort.Text;
            // Protocol is fixed to http. IP and Port are taken exactly as typed; m_tbInstall_Click
            // only checks that they are non-empty.
            AServerInfo.Protocol = "http";
            return AServerInfo;
        }

        private COnlineDataSyncController GetDataSyncController()
        {
            return m_DBApp.OnlineSyncManager;
        }

        private CPartitionDataSyncController GetPartitionSyncController()
        {
            return m_DBApp.OnlinePartitionSyncManager;
        }
        
        private void SaveSubscribeServer(List<CRemoteServerInfo> AList)
        {
            GetDataSyncController().SaveSubscribeServer(AList);
        }

        private void m_tbInstall_Click(object sender, EventArgs e)
        {
            // Checks run in this order: the publish IP and port must be non-empty, then at least
            // one active subscribe server must be ticked. Only after both pass are the ticked
            // servers saved and the grid reloaded, before any sync call.
            List<CRemoteServerInfo> ASSList = m_AppHelper.GetActivateSubscribeServer(m_dgvSubscribeServer);
            CRemoteServerInfo APSServerInfo = GetPublishServerInfo();

            if (!(string.IsNullOrEmpty(APSServerInfo.IP) || string.IsNullOrEmpty(APSServerInfo.Port)))
            {
                if (ASSList.Count == 0)
                {
                    MessageBox.Show(CCommonOperation.LanguageConvert("没有需要订阅数据的服务器！"), CMessageDefine.SystemPrompt, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                SaveSubscribeServer(ASSList);
                RefreshSubscribeServer();

                string ABrandID = string.Empty;

                // Brand ID resolution: an index inside m_BrandList maps to that brand's BrandID.
                // An index beyond it uses the item text, for example index 1 with an empty
                // m_BrandList gives the second InitView entry. No selection falls back to "all".
                if (m_cboBrandList.SelectedIndex >= 0 && m_cboBrandList.SelectedIndex < m_BrandList.Count)
                {
                    ABrandID = m_BrandList[m_cboBrandList.SelectedIndex].BrandID;
                }
                else if (m_cboBrandList.SelectedIndex >= 0)
                {
                    ABrandID = m_cboBrandList.SelectedItem.ToString();
                }
                else
                {
                    ABrandID = "all";
                }

                if (CCommonOperation.StringEquals(m_OPName, "Online_SubscribePriceData"))
                {
                    // An empty or "all" brand selects the overload without a brand ID, which
                    // covers every brand.
                    if (string.IsNullOrEmpty(ABrandID) || CCommonOperation.StringEquals(ABrandID, "all"))
                    {
                        GetDataSyncController().SubscribePriceData(APSServerInfo, ASSList);
                    }
                    else
                    {
                        GetDataSyncController().SubscribePriceData(ABrandID, APSServerInfo, ASSList);
                    }
                }
                else if (CCommonOperation.StringEquals(m_OPName, "Online_PublishBrandConfig"))
                {
                    if (string.IsNullOrEmpty(ABrandID) || CCommonOperation.StringEquals(ABrandID, "all"))
                    {
                        GetDataSyncController().PublishConfigData(APSServerInfo, ASSList);
                    }
                    else
                    {
                        GetDataSyncController().PublishConfigData(ABrandID, APSServerInfo, ASSList);
                    }
                }
                else if (CCommonOperation.StringEquals(m_OPName, "Online_PublishPartitionData"))
                {
                    // Partition publishing passes a whole SBrandInfo, so the brand must come from
                    // m_BrandList itself. The second fixed InitView entry passes this first check
                    // but is rejected by the index check below.
                    if (string.IsNullOrEmpty(ABrandID) || CCommonOperation.StringEquals(ABrandID, "all"))
                    {
                        MessageBox.Show(CCommonOperation.LanguageConvert("必须选择一个厂牌"));
                        return;
                    }
                    if (m_cboBrandList.SelectedIndex >= 0 && m_cboBrandList.SelectedIndex < m_BrandList.Count)
                    {
                        SBrandInfo AbrandInfo = m_BrandList[m_cboBrandList.SelectedIndex];
                        GetPartitionSyncController().PublishPartitionData(AbrandInfo, APSServerInfo, ASSList);
                    }
                    else
                    {
                        MessageBox.Show(CCommonOperation.LanguageConvert("必须选择一个厂牌"));
                    }
                }
            }
            else
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("发布服务器信息不正确！"), CMessageDefine.SystemPrompt, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
        }

        private void m_btnTest_Click(object sender, EventArgs e)
        {
            CRemoteServerInfo APublishServerInfo = GetPublishServerInfo();

            // Tests with whatever the text boxes hold, even when empty. Which publish service is
            // tested follows m_OPName.
            if (TestPublishService(APublishServerInfo))
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("测试发布服务器成功！"), CMessageDefine.SystemPrompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("测试发布服务器失败！"), CMessageDefine.SystemPrompt, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private bool TestPublishService(CRemoteServerInfo AServerInfo)
        {
            // Stays false when m_OPName matches none of the three operations, so an unknown
            // operation is reported as a failed test.
            bool ARet = false;

            if (CCommonOperation.StringEquals(m_OPName, "Online_SubscribePriceData"))
            {
                ARet = GetDataSyncController().TestPricePublishService(AServerInfo);
            }
            else if (CCommonOperation.StringEquals(m_OPName, "Online_PublishBrandConfig"))
            {
                ARet = GetDataSyncController().TestConfigPublishService(AServerInfo);
            }
            else if (CCommonOperation.StringEquals(m_OPName, "Online_PublishPartitionData"))
            {
                ARet = GetDataSyncController().TestPartitionPublishService(AServerInfo);                
            }

            return ARet;
        }

        private bool TestSubscribeService(CRemoteServerInfo AServerInfo)
        {
            // Same three-way dispatch on m_OPName as TestPublishService, but against the
            // subscribe-side test methods. Unknown operations again return false.
            bool ARet = false;

            if (CCommonOperation.StringEquals(m_OPName, "Online_SubscribePriceData"))
            {
                ARet = GetDataSyncController().TestPriceSubscribeService(AServerInfo);                
            }
            else if (CCommonOperation.StringEquals(m_OPName, "Online_PublishBrandConfig"))
            {
                ARet = GetDataSyncController().TestConfigSubscribeService(AServerInfo);                
            }
            else if (CCommonOperation.StringEquals(m_OPName, "Online_PublishPartitionData"))
            {
                ARet = GetDataSyncController().TestPartitionSubscribeService(AServerInfo);
            }
            return ARet;
        }

        private void m_dgvSubscribeServer_ButtonClick(object Sender, FlexCell.Grid.ButtonClickEventArgs e)
        {
            // Reads the server from the grid row of the active cell. A null result is shown to the
            // user as an unavailable subscribe server instead of being tested.
            CRemoteServerInfo ASubscribeServerInfo = m_AppHelper.GetActivateSubscribeServer(m_dgvSubscribeServer, m_dgvSubscribeServer.ActiveCell.Row);
            if (ASubscribeServerInfo != null)
            {
                if (TestSubscribeService(ASubscribeServerInfo))
                {
                    MessageBox.Show(CCommonOperation.LanguageConvert("测试发布服务器成功！"), CMessageDefine.SystemPrompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(CCommonOperation.LanguageConvert("测试发布服务器失败！"), CMessageDefine.SystemPrompt, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            else
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("订阅服务器不可用，请选择订阅服务器再进行测试！"), CMessageDefine.SystemPrompt, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void m_cboBrandList_DropDown(object sender, EventArgs e)
        {
            // Clearing first removes the two InitView entries, so after a successful fetch the
            // combo indexes match m_BrandList positions. If the fetch returns nothing, the combo
            // is left empty.
            m_cboBrandList.Items.Clear();
            CRemoteServerInfo APublishServerInfo = GetPublishServerInfo();

            if (m_BrandList.Count == 0)
            {
                // Fetched only while the cache is empty, so an empty result is retried on the next
                // drop down. The list is passed by ref, so the controller can fill it or replace
                // it.
                GetDataSyncController().GetBrandList(APublishServerInfo, ref m_BrandList);
            }
            if (m_BrandList.Count > 0)
            {
                foreach (SBrandInfo ABrandInfo in m_BrandList)
                {
                    m_cboBrandList.Items.Add(ABrandInfo.BrandName);
                }
            }
        }
    }
}
