namespace quaveTia.Client.Common
{
    /// <summary>
    /// 进度对话框的创建
    /// </summary>
    public static class CProgressDlgManager
    {
        private static readonly object m_Lock = new object();
        private static IViewNotify m_Dlg;
        private static IViewNotify m_DlgWithAD;

        /// <summary>
        /// AIsNeedAD 为 true 时创建带广告页的进度框，否则创建不带广告页的进度框。While a dialog of
        /// that kind made here is shown, it is the one returned: a task's callbacks ask for the
        /// dialog again to report to it (012 CBrandAppProvider.FindView).
        /// </summary>
        public static IViewNotify GetProcessDlg(bool AIsNeedAD)
        {
            lock (m_Lock)
            {
                IViewNotify shown = AIsNeedAD ? m_DlgWithAD : m_Dlg;
                if (shown != null && shown.IsShowed)
                {
                    return shown;
                }
                if (AIsNeedAD)
                {
                    return m_DlgWithAD = new frmProgress();
                }
                return m_Dlg = new frmProgressWithoutAD();
            }
        }
    }
}
