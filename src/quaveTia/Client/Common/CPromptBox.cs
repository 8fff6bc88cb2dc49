/*
 * Shows a modal Windows Forms message box and returns the pressed button, so a caller can branch
 * on Yes or No.
 */
using System.Windows.Forms;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 提示框
    /// </summary>
    public static class CPromptBox
    {
        public static DialogResult Execute(string ACaption, string AMessage)
        {
            return Execute(ACaption, AMessage, string.Empty, false);
        }

        /// <summary>
        /// ADetail 不空时附在消息之后；AIsQuestion 为 true 时显示“是/否”按钮
        /// </summary>
        public static DialogResult Execute(string ACaption, string AMessage, string ADetail, bool AIsQuestion)
        {
            // Two line breaks leave one blank line between the parts: message "Saved" with detail
            // "3 rows" shows Saved, an empty line, then 3 rows.
            string lText = string.IsNullOrEmpty(ADetail) ? AMessage : AMessage + "\r\n\r\n" + ADetail;
            return MessageBox.Show(lText, ACaption, AIsQuestion ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                AIsQuestion ? MessageBoxIcon.Question : MessageBoxIcon.Information);
        }
    }
}
