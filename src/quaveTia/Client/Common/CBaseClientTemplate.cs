/*
 * Client-side manager template that reports errors in a prompt box captioned with the localized
 * text for 系统错误. The string overload shows the message with empty detail; the error-object
 * overload shows the error manager's short summary, puts the full error text in the detail slot
 * and then clears the errors.
 */
using System;
using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 客户端控制器管理模版类
    /// </summary>
    /// <typeparam name="TCtrlItem"></typeparam>
    public class CBaseClientTemplate<TCtrlItem> : CBaseManagerTemplateEx<TCtrlItem>
        where TCtrlItem : CBaseControllerEx, new()
    {
        #region 构造函数
        public CBaseClientTemplate() : base() { }
        public CBaseClientTemplate(String AName, ISysConfigRole ARole)
            : base(AName, ARole) { }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// 显示具体错误的错误框
        /// </summary>
        /// <param name="AErrorMessage"></param>
        protected override void ShowErrorMessage(string AErrorMessage)
        {
            string lErrorInfo = string.Empty;
            string lCaption = GetLocalString("系统错误");
            CPromptBox.Execute(lCaption, AErrorMessage, lErrorInfo, false);
        }

        /// <summary>
        /// 显示带异常的错误框信息
        /// </summary>
        /// <param name="AErrorObj"></param>
		protected override void ShowErrorMessage(IErrorMsg AErrorObj)
		{
            string lErrorInfo = m_ErrorManager.GetSimplifyErrorInfo(AErrorObj);
            string lErrorDetail = m_ErrorManager.GetErrorInfo(AErrorObj);
            string lCaption = GetLocalString("系统错误");
            CPromptBox.Execute(lCaption, lErrorInfo, lErrorDetail, false);
			// Runs after the prompt call, so the summary and detail above are read before the
			// error entries are cleared.
			m_ErrorManager.ClearAllError(ref AErrorObj);
		}
        #endregion
    }
}
