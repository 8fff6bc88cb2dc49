/*
 * Edits one remote-server entry inside a panel that ShowView moves into a host's Panel, so the
 * form itself need not be displayed. ResetUI loads an entry, or clears the fields when given null,
 * and ticks the default box when the entry's ID matches the ServiceID of the config picked by
 * platform type. Edits are copied back into that same CRemoteServerInfo object when each box loses
 * focus, or when the protocol selection changes, and any text change after loading sets
 * IsModified. m_IsLoaded is false while ResetUI fills the controls, so loading neither marks the
 * form modified nor writes back into the entry.
 */
using System;
using System.Windows.Forms;
using quaveTia.Client.Common;
using quaveTia.Common;

namespace Albelia.Framework.Client.Common
{
    public partial class frmServerEdit : Form
    {
        private bool m_IsModified = false;
        private CRemoteServerInfo m_ServerInfo = null;
        private CClientAppSettingManager m_AppSettingManager = null;
        private EPlatformType m_PlatformType = EPlatformType.PartPlatform;
        /// <summary>
        /// Cleared at the start of ResetUI and set again at its end; every handler that flags
        /// changes or writes back checks it first.
        /// </summary>
        private bool m_IsLoaded;

        public bool IsModified
        {
            get
            {
                return this.m_IsModified;
            }
            set
            {
                this.m_IsModified = value;
            }
        }

        public frmServerEdit(CClientAppSettingManager AppSettingManager)
        {
            InitializeComponent();

            m_AppSettingManager = AppSettingManager;
            m_cboProtocol.Items.Add("tcp");
            m_cboProtocol.Items.Add("http");

            // One shared handler covers all five inputs, so any text change after loading counts
            // as a modification.
            EventHandler hander = new EventHandler(this.SetModified);
            m_txtHostName.TextChanged += hander;
            m_cboProtocol.TextChanged += hander;
            m_txtPort.TextChanged += hander;
            m_txtWebService.TextChanged += hander;
            m_txtDescription.TextChanged += hander;

            // Selects "tcp". m_IsLoaded is still false and m_ServerInfo is null here, so neither
            // the modified flag nor any entry is touched.
            m_cboProtocol.SelectedIndex = 0;
        }

        public void ShowView(Panel AParent)
        {
            // The panel and its child controls move into the host panel as the same objects, so
            // the event handlers wired in this form keep firing there.
            this.m_pnlWorkArea.Parent = AParent;
            this.m_pnlWorkArea.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 更新界面上的内容
        /// </summary>
        public void ResetUI(CRemoteServerInfo AServerInfo, EPlatformType APlatformType)
        {
            // ResetUI never resets m_IsModified; it only suppresses new changes while the controls
            // are being filled.
            m_IsLoaded = false;
            m_PlatformType = APlatformType;
            m_ServerInfo = AServerInfo;
            if (AServerInfo == null)
            {
                // Only TextBox children are cleared, so the protocol combo keeps its current
                // selection and the checkbox is handled just below.
                foreach (Control Ctrl in this.m_pnlWorkArea.Controls)
                {
                    if (Ctrl is TextBox)
                    {
                        ((TextBox)Ctrl).Text = string.Empty;
                    }
                }
                this.m_chkDefault.Checked = false;
            }
            else
            {
                m_txtHostName.Text = AServerInfo.IP;
                // On a DropDownList combo, setting Text selects the matching item. If that raises
                // SelectedIndexChanged, the m_IsLoaded guard keeps it from writing back.
                m_cboProtocol.Text = AServerInfo.Protocol;
                m_txtPort.Text = AServerInfo.Port;
                this.m_txtWebService.Text = AServerInfo.URL;
                this.m_txtDescription.Text = AServerInfo.Description;

                // The config is picked by platform: Application uses the app config, BizPlatform
                // uses the biz config, and any other value, including PartPlatform, uses the part
                // config.
                CClientAppConfig AppConfig = null;
                if (m_PlatformType == EPlatformType.Application)
                {
                    AppConfig = m_AppSettingManager.GetAppConfig();
                }
                else if (m_PlatformType == EPlatformType.BizPlatform)
                {
                    AppConfig = m_AppSettingManager.GetBizConfig();
                }
                else
                {
                    AppConfig = m_AppSettingManager.GetPartConfig();
                }
                this.m_chkDefault.Checked = (AServerInfo.ID == AppConfig.ServiceID);
            }
            m_IsLoaded = true;
        }

        private void SetModified(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                m_IsModified = true;
            }
        }

        /// <summary>
        /// Saves only when the box ends up checked; unchecking writes nothing. Account-server (Application) mode stores the
        /// whole entry as RemoteAccountsServer, Biz mode stores its ID, and any other platform type
        /// does nothing.
        /// </summary>
        private void m_chkDefault_Click(object sender, EventArgs e)
        {
            if (m_ServerInfo == null)
            {
                return;
            }
            if (m_PlatformType == EPlatformType.Application)
            {
                if (m_chkDefault.Checked)
                {
                    CClientAppConfig AppConfig = m_AppSettingManager.GetAppConfig();
                    // The in-memory config object is updated first; the file named by
                    // GetUserConfigFilePath is then written by a separate call.
                    AppConfig.RemoteAccountsServer = this.m_ServerInfo;

                    string FileName = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application);

                    m_AppSettingManager.SaveDefaultRemoteAccountServer(m_ServerInfo,FileName);                
                }
            }
            else if (m_PlatformType == EPlatformType.BizPlatform)
            {
                if (m_chkDefault.Checked)
                {
                    CClientAppConfig AppConfig = m_AppSettingManager.GetBizConfig();
                    AppConfig.ServiceID = this.m_ServerInfo.ID;

                    string FileName = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.BizPlatform);

                    m_AppSettingManager.SaveDefaultBizServer(m_ServerInfo,FileName);

                }
            }
        }

        private void m_txtHostName_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_ServerInfo != null)
            {
                // The entry is updated only when focus leaves the box, not on each keystroke, and
                // only after a load that supplied a non-null entry.
                m_ServerInfo.IP = ((TextBox)sender).Text;
            }
        }

        private void m_cboProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_ServerInfo != null)
            {
                m_ServerInfo.Protocol = ((ComboBox)sender).Text;
            }
        }

        private void m_txtPort_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_ServerInfo != null)
            {
                m_ServerInfo.Port = ((TextBox)sender).Text;
            }
        }

        private void m_txtWebService_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_ServerInfo != null)
            {
                m_ServerInfo.URL = ((TextBox)sender).Text;
            }
        }

        private void m_txtDescription_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_ServerInfo != null)
            {
                m_ServerInfo.Description = ((TextBox)sender).Text;
            }
        }

        private void m_btnTest_Click(object sender, EventArgs e)
        {
            // Tests the held entry object, so it sees the values most recently copied in by the
            // Leave and selection handlers.
            if (!m_AppSettingManager.TestServer(m_ServerInfo))            
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("测试伺服器失败！")); 
                return;
            }
            MessageBox.Show(CCommonOperation.LanguageConvert("测试伺服器成功！"));
        }
    }
}
