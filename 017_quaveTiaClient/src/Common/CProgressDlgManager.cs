namespace quaveTia.Client.Common
{
    /// <summary>
    /// 进度对话框的创建
    /// </summary>
    public static class CProgressDlgManager
    {
        /// <summary>
        /// AIsNeedAD 为 true 时创建带广告页的进度框，否则创建不带广告页的进度框
        /// </summary>
        public static IViewNotify GetProcessDlg(bool AIsNeedAD)
        {
            if (AIsNeedAD)
            {
                return new frmProgress();
            }
            return new frmProgressWithoutAD();
        }
    }
}
