/*
 * Carries the details of one error for CErrorMsg as plain get/set properties: a source type, a
 * numeric code, a name, a stack trace, a source and three message strings.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 错误信息实体类
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterface(
        System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ErrorMsgEntity : IErrorMsgEntity
    {
        /// <summary>
        /// Defaults to ErrorSourceType.User_Custom unless it is set.
        /// </summary>
        private ErrorSourceType m_RaiseErrorType = ErrorSourceType.User_Custom;
        public ErrorSourceType RaiseErrorType
        {
            get { return m_RaiseErrorType; }
            set { m_RaiseErrorType = value; }
        }
        /// <summary>
        /// ErrorCode is a long and starts at 0.
        /// </summary>
        private long m_ErrorCode;
        public long ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        /// <summary>
        /// All text fields start as empty strings, not null. CErrorMsg.ClearErrorAt calls
        /// ErrorName.Equals directly, which works with this default but would throw if ErrorName
        /// were set to null.
        /// </summary>
        private string m_ErrorName = string.Empty;

        public string ErrorName
        {
            get { return m_ErrorName; }
            set { m_ErrorName = value; }
        }
        private string m_StackTrace = string.Empty;
        public string StackTrace
        {
            get { return m_StackTrace; }
            set { m_StackTrace = value; }
        }

        private string m_ErrorSource = string.Empty;

        public string ErrorSource
        {
            get { return m_ErrorSource; }
            set { m_ErrorSource = value; }
        }

        /// <summary>
        /// Error_DisplayName, UserErrorMsg and SysErrorMsg are independent texts, and nothing here
        /// derives one from another.
        /// </summary>
        private string m_Error_DisplayName = string.Empty;
        public string Error_DisplayName
        {
            get { return m_Error_DisplayName; }
            set { m_Error_DisplayName = value; }
        }

        private string m_UserErrorMsg = string.Empty;
        public string UserErrorMsg
        {
            get { return m_UserErrorMsg; }
            set { m_UserErrorMsg = value; }
        }

        private string m_SysErrorMsg = string.Empty;

        public string SysErrorMsg
        {
            get { return m_SysErrorMsg; }
            set { m_SysErrorMsg = value; }

        }
        public ErrorMsgEntity()
        {
        }

    }
}
