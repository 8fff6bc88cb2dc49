/*
 * A hidden window that receives a custom window message announcing a finished resource download
 * and forwards the thread ID carried in LParam to the CResourceManager. The message ID defaults to
 * 1025 and can be changed through ResDownMessage. Handling is marshalled onto the form's thread
 * with Invoke and serialised by a static lock.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace Albelia.PartPlatform.Client
{
    public class frmMessageReceive : System.Windows.Forms.Form
    {
        private CResourceManager m_ResManager = null;
        #region Fields
        private uint m_ResDownMessage = 1025u;                //资源下载消息
        #endregion

        #region Constructors
        public frmMessageReceive()
        {
            this.InitializeComponent();
        }
        public frmMessageReceive(CResourceManager AResManager)
        {
            m_ResManager = AResManager;
        }
        #endregion

        public uint ResDownMessage
        {
            get { return m_ResDownMessage; }
            set { m_ResDownMessage = value; }
        }
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The message is first handled by the base window procedure as usual. Only a message
            // whose ID equals ResDownMessage is forwarded.
            if (m.Msg == this.ResDownMessage)
            {
                int lThreadID = m.LParam.ToInt32();
                SinkResDownloadCompletedEvent lEvent = new SinkResDownloadCompletedEvent(OnSinkResDownload);
                this.Invoke(lEvent, new object[] { lThreadID });
            }
        }

        private static readonly object m_Obj = new object();

        private void OnSinkResDownload(int AThreadID)
        {
            // m_Obj is static, so calls are serialised across every instance of this form, not
            // just within one.
            lock (m_Obj)
            {
                m_ResManager.OnSinkReceiveCompleted(AThreadID);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region C#代码片段
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "frmMessageReceive";
        }

        #endregion
    }
}
