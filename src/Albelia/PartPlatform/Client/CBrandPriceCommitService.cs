/*
 * Uploads a brand's price data to the server one table at a time and reports progress in a single
 * progress dialog. The public CommitBrandPriceData asks the user to confirm, stores the
 * data-building callback and resets the counter. It then shows the dialog with this object as its
 * IAsyncExecute. DoExecute starts a CBrandPriceWorkThread that fetches the list of tables the
 * server accepts and routes it to OnRequestCompleted. That method builds the data package and
 * splits it into one commit per table. Every table, whether committed or skipped, ends in
 * OnCommitPriceCompleted, which counts completions under a lock and closes the dialog at the
 * total.
 */
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using System.Windows.Forms;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 厂牌引入成本数据类
    /// </summary>
    public class CBrandPriceCommitService : CBasePriceManager, IAsyncExecute
    {
        /// <summary>
        /// 构建CBrandPriceCommitService类的一个新实例。
        /// </summary>
        public CBrandPriceCommitService(quaveTia.Common.ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
            // Switches on the inherited log output for this upload service.
            m_IsOutputLog = true;
        }

        /// <summary>
        /// 提交厂牌价格数据
        /// </summary>
        /// <param name="ABrandInfo">厂牌信息</param>
        /// <param name="ACallback">委托回调函数</param>
        public void CommitBrandPriceData(SBrandInfo ABrandInfo, GetPricePublishDataEvent ACallback)
        {
            // The brand info is stored before the confirmation prompt, because every later
            // progress message shows its BrandName_CN.
            this.m_BrandInfo = ABrandInfo;
            DialogResult lResult = MessageBox.Show(GetLocalString("是否上传厂牌价格数据？"), GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            // Any answer other than Yes leaves the callback and the counter untouched, and no
            // dialog is shown.
            if (lResult != System.Windows.Forms.DialogResult.Yes)
                return;
            OnGetPriceData = ACallback;
            // The counter is reset here, before any worker can report back, so completions from an
            // earlier upload cannot carry over into this one.
            m_CurrCount = 0;
            IWithoutADViewNotify View = CreateDlg();
            View.ShowDialog("正在获取可提交的数据清单，请稍候...", this as IAsyncExecute);
        }

        /// <summary>
        /// 提交厂牌成本数据
        /// </summary>
        /// <param name="AData">成本数据</param>
        /// <param name="ARequestTable">待提交的数据清单</param>
        private void CommitBrandPriceData(byte[] AData, ExDataTable ARequestTable)
        {
            this.m_RequestDataTable = ARequestTable;
            // Each row of the request table stands for one table to commit, so the row count is
            // the number of completions that must arrive. OnRequestCompleted only calls this
            // method when that count is above zero.
            this.m_TotalCount = m_RequestDataTable.Rows.Count;
            if (m_TotalCount <= 0)
                return;
            ExDataSet lFull = ExDataSet.SetData(AData);
            ExDataSet lSubSet = new ExDataSet();
            ExDataTable lTable = null;
            foreach (System.Data.DataRow Row in m_RequestDataTable.Rows)
            {
                lTable = new ExDataTable();
                // Builds a one-row request list that holds just this table's entry. It is sent
                // alongside that table's data.
                lTable.CustomImportRow(m_RequestDataTable.Columns, new System.Data.DataRow[] { 
                Row
                });
                string lTableName = Row[quaveTia.Common.TDataRequestTableField.Name].ToString();
                // These two tables are not uploaded. They are still counted as completed, so that
                // m_CurrCount can reach m_TotalCount.
                if (CCommonOperation.SameText("T_Model_MaterialColorSort", lTableName) || CCommonOperation.SameText("T_Model_MaterialColor", lTableName))
                {
                    OnCommitPriceCompleted();
                    continue;
                }
                ExDataTable Item = new ExDataTable();
                // Copies only the named table out of the full package, so each commit carries a
                // single table.
                Item.CustomCopy(lFull.Tables[lTableName]);
                Item.TableName = lTableName;
                lSubSet.Tables.Clear();
                // A table with no rows is counted as done without starting a worker. For example,
                // with 3 request rows of which one is empty, one completion is counted at once and
                // two come from workers, giving 3 of 3.
                if (Item.Rows.Count == 0)
                {
                    OnCommitPriceCompleted();
                    continue;
                }
                lSubSet.Tables.Add(Item);
                // A fresh worker is created for each table, because a worker keeps only one
                // payload and one callback in its fields.
                CBrandPriceWorkThread lWorkStep = new CBrandPriceWorkThread(m_SysConfigRole, m_BrandID);
                byte[] lRequestData = lTable.Vdata;
                // The shared sub-set is serialized in this iteration, before the next iteration
                // clears its tables and adds a different one.
                byte[] lCommitData = lSubSet.Vdata;
                lWorkStep.CommitBrandPriceData(lCommitData, lRequestData, new CommitPriceCompletedEvent(OnCommitPriceCompleted));
            }

        }

        /// <summary>
        /// 创建进度窗体
        /// </summary>
        /// <returns>进度窗体接口</returns>
        private IWithoutADViewNotify CreateDlg()
        {
            // The dialog is created once and cached, so the prompt, every progress callback and
            // the final EndTask all address the same window.
            if (m_View == null)
            {
                m_View = (IWithoutADViewNotify)CProgressDlgManager.GetProcessDlg(false);
            }
            return m_View;
        }

        /// <summary>
        /// 请求完成
        /// </summary>
        /// <param name="AEnableTable">可用的列表</param>
        public void OnRequestCompleted(ref quaveTia.Common.Data.ExDataTable AEnableTable)
        {
            IWithoutADViewNotify View = CreateDlg();
            // A null list and an empty list are both reported as the server refusing the upload,
            // and the dialog is closed in both cases.
            if (AEnableTable != null)
            {
                int lCount = AEnableTable.Rows.Count;
                if (lCount > 0)
                {
                    byte[] lData = null;
                    // The caller's callback builds the price package for the tables the server
                    // enabled. If CheckMethodParameters rejects the result, nothing is sent.
                    OnGetPriceData(m_BrandID, AEnableTable, out lData);
                    if (CheckMethodParameters(lData))
                    {
                        View.WorkMsg(Status.Send, GetLocalString("正在提交"), m_BrandInfo.BrandName_CN);
                        CommitBrandPriceData(lData, AEnableTable);
                    }
                    else
                    {
                        View.WorkMsg(Status.Send, GetLocalString("没有要提交的数据"), m_BrandInfo.BrandName_CN);
                        View.EndTask(true);
                    }
                }
                else
                {
                    View.WorkMsg(Status.Send, GetLocalString("远程伺服器拒绝提交的数据"), m_BrandInfo.BrandName_CN);
                    View.EndTask(true);
                }
            }
            else
            {
                View.WorkMsg(Status.Send, GetLocalString("远程伺服器拒绝提交的数据"), m_BrandInfo.BrandName_CN);
                View.EndTask(true);
            }
        }

        /// <summary>
        /// 提交完成
        /// </summary>
        public void OnCommitPriceCompleted()
        {
            // Completions arrive on background threads from several workers, so the increment and
            // the comparison with the total run under the static lock.
            lock (m_Obj)
            {
                IWithoutADViewNotify View = CreateDlg();
                m_CurrCount++;
                if (m_CurrCount == m_TotalCount)
                {
                    string mMsg = GetLocalString("数据上传完成！");
                    View.WorkMsg(Status.Accept, mMsg,
                            m_BrandInfo.BrandName_CN);
                    View.WorkProcess(m_TotalCount, m_TotalCount);
                    // The final message and the full progress bar stay visible for half a second
                    // before the dialog closes.
                    System.Threading.Thread.Sleep(500);
                    View.EndTask(true);
                }
                else
                {
                    // Intermediate progress is shown as a count, for example "2/5", with the bar
                    // set to the same fraction.
                    View.WorkMsg(Status.Send, string.Format("{0}/{1}", m_CurrCount, m_TotalCount),
                            m_BrandInfo.BrandName_CN);
                    View.WorkProcess(m_CurrCount, m_TotalCount);
                }
            }
        }

        /// <summary>
        /// 提交报价的数据
        /// </summary>
        /// <param name="AViewNotify">界面视图通知接口。</param>
        public void DoExecute(quaveTia.Client.Common.IViewNotify AViewNotify)
        {
            IWithoutADViewNotify View = CreateDlg();
            string mMsg = GetLocalString("正在获取可提交的数据清单，请稍候...");
            View.WorkMsg(Status.Connect, mMsg, m_BrandInfo.BrandName_CN);
            View.WorkProcess(1, 100);
            // The work itself runs on the worker's own thread. This method returns at once, and
            // the result comes back through OnRequestCompleted.
            CBrandPriceWorkThread lWorkStep = new CBrandPriceWorkThread(m_SysConfigRole, m_BrandID);
            lWorkStep.RequestBrandData(m_BrandID, OnRequestCompleted);
        }

        #region IAsyncExecuteInterface Members

        /// <summary>
        /// 取消后台操作
        /// </summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// 应用角色。
        /// </summary>
        quaveTia.Common.IAppRole quaveTia.Client.Common.IAsyncExecute.AppRole
        {
            get
            {
                // The explicit interface member simply exposes the inherited application role to
                // the dialog.
                return base.AppRole;
            }
        }

        /// <summary>
        /// 获取操作提示。
        /// </summary>
        public quaveTia.Client.Common.EDialogOPKey GetOPKey()
        {
            return quaveTia.Client.Common.EDialogOPKey.ExportUICustom;
        }

        #endregion

        /// <summary>
        /// 分割线程同步变更的标识
        /// </summary>
        private static readonly object m_Obj = new object();
        /// <summary>
        /// 获得打价格包事件
        /// </summary>
        private GetPricePublishDataEvent OnGetPriceData;

        /// <summary>
        /// 厂牌信息
        /// </summary>
        private Albelia.PartPlatform.Common.SBrandInfo m_BrandInfo = new Albelia.PartPlatform.Common.SBrandInfo();

        /// <summary>
        /// 上传包数据集
        /// </summary>
        private ExDataSet m_ResultDataSet = new ExDataSet();

        /// <summary>
        /// 总共需要提交的次数
        /// </summary>
        private int m_TotalCount = 0;

        /// <summary>
        /// 当前已提交的次数
        /// </summary>
        private int m_CurrCount = 0;

        /// <summary>
        /// 已提交的厂牌清单数据
        /// </summary>
        private ExDataTable m_RequestDataTable;

        /// <summary>
        /// 进度窗体
        /// </summary>
        private IWithoutADViewNotify m_View;

    }
}
