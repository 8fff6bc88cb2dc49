/*
 * Lets the user pick servers from a server manager in a modal dialog. ShowDialog records whether
 * login or non-login servers are wanted, and InitDialog rebuilds the checked list with only the
 * servers whose IsLoginServer matches, storing them in m_SourceServerList in the same order as the
 * rows. On OK, SetSelectServerList maps each checked row index back to m_SourceServerList, and
 * ShowDialog returns true with that list; on Cancel it returns false and null. The returned list
 * is the form's own field, so it is cleared the next time the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Albelia.Common.Client;
using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 服务器选择窗口
    /// </summary>
    public partial class frmServerSelect : Form
    {
        /// <summary>
        /// 服务器列表管理对象
        /// </summary>
        private CServerManager m_ServerManager;

        /// <summary>
        /// 是否登录服务器
        /// </summary>
        private Boolean m_IsLoginServer = false;

        /// <summary>
        /// 超资源服务器列表控件左侧数据列表
        /// </summary>
        private CServerList m_SourceServerList = new CServerList();

        /// <summary>
        /// 选择的服务器列表
        /// </summary>
        private CServerList m_SelectedList = new CServerList();

        /// <summary>
        /// The manager is only read when the dialog is shown, not here.
        /// </summary>
        public frmServerSelect( CServerManager AServerManager )
        {
            m_ServerManager = AServerManager;
            InitializeComponent();
        }

        /// <summary>
        /// 初始窗口
        /// </summary>
        private void InitDialog()
        {
            m_SelectedList.Clear();
            m_SourceServerList.Clear();
            m_lstServer.Items.Clear();
            // 获取所有服务器列表
            if ( m_ServerManager != null && m_ServerManager.Count > 0 )
            {
                StringBuilder daText = new StringBuilder();
                foreach ( CServerDefine item in m_ServerManager )
                {
                    // The builder is emptied at the start of each pass, including for servers that
                    // are skipped.
                    daText.Remove( 0, daText.Length );
                    // 填充列表控件
                    if ( item.IsLoginServer == this.m_IsLoginServer )
                    {
                        // Adding to m_SourceServerList and to the control together keeps list
                        // index i matching row i, which SetSelectServerList depends on.
                        m_SourceServerList.Add( item );
                        daText.Append( String.Format( "{0}:{1}://{2}:{3}", item.Description, item.Protocol, item.IP, item.Port ) );
                        m_lstServer.Items.Add( daText.ToString(), false );
                    }
                }
            }
        }

        /// <summary>
        /// 显示模态窗口
        /// </summary>
        /// <param name="AList">选择的服务器列表</param>
        /// <param name="AIsLoginServer">是否登录服务器</param>
        /// <returns>true:用户确认操作</returns>
        public Boolean ShowDialog( out CServerList AList, Boolean AIsLoginServer )
        {
            Boolean result = false;
            // AList stays null unless the user confirms with OK.
            AList = null;
            this.m_IsLoginServer = AIsLoginServer;
            InitDialog();
            if ( base.ShowDialog() == DialogResult.OK )
            {
                result = true;
                // Hands out the form's own list, which InitDialog clears on the next call.
                AList = this.m_SelectedList;
            }
            return result;
        }

        /// <summary>
        /// 查找选中的服务器列表
        /// </summary>
        private void SetSelectServerList()
        {
            if ( this.m_SelectedList == null )
            {
                this.m_SelectedList = new CServerList();
            }
            else
            {
                this.m_SelectedList.Clear();
            }
            if ( this.m_lstServer.CheckedItems.Count > 0 )
            {
                CServerDefine daServerDefine = null;
                for ( int i = 0; i < this.m_lstServer.CheckedItems.Count; i++ )
                {
                    String key = ( String ) this.m_lstServer.CheckedItems[ i ];
                    // CheckedIndices and CheckedItems share order, so position i gives the control
                    // row index, which also indexes m_SourceServerList.
                    Int32 index = this.m_lstServer.CheckedIndices[ i ];
                    if ( index >= 0 )
                    {
                        daServerDefine = this.m_SourceServerList[ index ];
                        if ( daServerDefine != null )
                        {
                            this.m_SelectedList.Add( daServerDefine );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        private void m_btnCancel_Click( Object sender, EventArgs e )
        {
            // Setting DialogResult closes the modal form, and ShowDialog then returns false.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 确定按钮事件
        /// </summary>
        private void m_btnOk_Click( Object sender, EventArgs e )
        {
            // The selection is built before DialogResult is set, since setting it closes the
            // dialog and ShowDialog then hands out m_SelectedList.
            SetSelectServerList();
            this.DialogResult = DialogResult.OK;
        }
    }
}
