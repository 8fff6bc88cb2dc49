/*
 * Publishes one brand's price data to the server after the user confirms. On Yes, CommitPriceData
 * shows a progress dialog and passes this object as the IAsyncExecute, whose DoExecute starts a
 * CFactoryBrandDataPublishWorkThread. That thread's completion callback, OnCommitPriceCompleted,
 * marks the dialog finished and ends it.
 */
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Threading;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Client.PartService;
using System.Windows.Forms;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 资料管理服务
    /// </summary>
    public class CBrandPricePublishCS : CBasePriceManager, IAsyncExecute
    {
        private int m_TotalCount;
        private int m_CurrCount;

        /// <summary>
        /// 进度对话框
        /// </summary>
        private IWithoutADViewNotify m_View;

        public CBrandPricePublishCS(ISysConfigRole ASysConfigRole,string ABrandID)
            : base (ASysConfigRole,ABrandID,null)
        {
            m_IsOutputLog = true;
        }

        /// <summary>
        /// 初始化 进度对象
        /// </summary>
        private IWithoutADViewNotify CreateDlg()
        {
            if (m_View == null)
            {
                m_View =(IWithoutADViewNotify)CProgressDlgManager.GetProcessDlg(false);
            }

            return m_View;
        }

        public void CommitPriceData(string ABrandID)
        {            
            this.m_BrandID = ABrandID;
            // On No nothing else happens, though m_BrandID has already been updated.
            DialogResult dr = MessageBox.Show(this.GetLocalString("是否发布数据？"), this.GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.Yes)
            {
                m_CurrCount = 0;
                IWithoutADViewNotify dlg = this.CreateDlg();
                // This object is handed over as the IAsyncExecute whose DoExecute starts the
                // publish.
                dlg.ShowDialog("正在发布数据，请稍候...",this);                
            }
        }       

        /// <summary>
        /// 工作线程当同步完成时的调用方法(同步代理提交工作完后，将调用该方法)
        /// </summary>
        public void OnCommitPriceCompleted()
        {
            // Runs on the asynchronous callback thread; the static m_Obj lock keeps overlapping
            // completions from updating the dialog at the same time.
            lock (m_Obj)
            {
                IWithoutADViewNotify view = this.CreateDlg();
                string title = this.GetLocalString("数据上传完成！");
                view.WorkMsg(Status.Operated, title, "");
                view.WorkProcess(this.m_TotalCount,this.m_TotalCount);
                // Pauses 500 ms after the final message, before EndTask(true).
                System.Threading.Thread.Sleep(500);
                view.EndTask(true);
            }

        }

        #region IAsyncExecute 成员

        /// <summary>
        /// Static, so one lock is shared by every instance of this class.
        /// </summary>
        private static readonly object m_Obj = new object();

        public void DoExecute(IViewNotify AViewNotify)
        {
            IWithoutADViewNotify view = this.CreateDlg();
            string title = this.GetLocalString("正在发布数据，请稍候...");
            view.WorkMsg(Status.Start, title, "");
            // Starts the bar at 1 of 100; the publish then runs on its own background thread and
            // this method returns right away.
            view.WorkProcess(1, 100);

            CFactoryBrandDataPublishWorkThread workThread = new CFactoryBrandDataPublishWorkThread(m_SysConfigRole, m_BrandID);
            workThread.PublishBrandData(this.m_BrandID,new CommitPriceCompletedEvent(this.OnCommitPriceCompleted));
        }

        public void Cancel()
        {
           
        }

        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.Data_Publish;
        }

        IAppRole IAsyncExecute.AppRole
        {
            get { return base.AppRole; }
        }

        #endregion
    }
}
