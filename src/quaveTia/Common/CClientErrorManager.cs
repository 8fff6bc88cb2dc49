/*
 * Routes exceptions and error-message objects into the logging helper. The exception overloads
 * first wrap the exception into an IErrorMsg under the fixed template key "Error_SysException",
 * together with its message. They then hand that object to ErrorTransact(IErrorMsg), which writes
 * the log when the object holds entries and then clears it. The instance keeps one lazily created
 * CErrorMsg, reused by the single-argument exception overload and by the byte-array overload when
 * no data is passed, so it is emptied again after each such call. CheckError is the separate path
 * that turns an object that is not OK into a raised exception.
 */
#region using 命名空间
using System;

#endregion

namespace quaveTia.Common
{
    ///<summary> 
    ///客户端错误管理类
    ///</summary>
    [Serializable]
    public class CClientErrorManager
    {
        #region 成员变量
        /// <summary>
        /// 系统级错误信息对象
        /// </summary>
        private IErrorMsg m_ErrorObj = new CErrorMsg();

        /// <summary>
        /// 错误信息处理管理类
        /// </summary>
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper();
        #endregion

        #region 事务管理
        /// <summary>
        /// 负责系统错误的处理
        /// </summary>
        /// <param name="objEx">错误信息</param>
        public virtual void ErrorTransact(Exception objEx)
        {
            if (objEx != null)
            {
                // Creates the shared error object on first use; later calls reuse the same
                // instance, which the final ErrorTransact call leaves cleared.
                IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

                this.m_ErrorManager.SetDynamicErrorMsgEntity(
                    "Error_SysException",
                    objEx.Message,
                    objEx,
                    ref lErrorObj);

                this.ErrorTransact(lErrorObj);
            }
        }

        /// <summary>
        /// 负责系统错误的处理
        /// </summary>
        /// <param name="objEx">错误信息</param>
        public virtual void ErrorTransact(
            Exception objEx,
            ref IErrorMsg AErrorObj)
        {
            object[] lParams = { objEx, AErrorObj };
            // Work proceeds only when CCommonOperation.CheckMethodParameters accepts the argument
            // pair; otherwise the call does nothing and AErrorObj is left as it was.
            if (CCommonOperation.CheckMethodParameters(lParams))
            {
                if (AErrorObj == null)
                {
                    AErrorObj = new CErrorMsg();
                }

                this.m_ErrorManager.SetDynamicErrorMsgEntity(
                    "Error_SysException",
                    objEx.Message,
                    objEx,
                    ref AErrorObj);

                this.ErrorTransact(AErrorObj);
            }
        }

        public virtual void ErrorTransact(Exception objEx, ref byte[] AErrorData)
        {
            object[] lParams = { objEx, AErrorData };
            if (CCommonOperation.CheckMethodParameters(lParams))
            {
                IErrorMsg lErrorObj = null; ;
                //反序列化错误对象
                if (AErrorData != null)
                {
                    // Serialized state passed in by the caller takes priority over the shared
                    // object, so entries carried in AErrorData are kept and the new exception is
                    // added to them.
                    lErrorObj = CCommonOperation.DeserializeErrorObj(AErrorData);
                }
                else
                {
                    lErrorObj = this.GetErrorObj(ref m_ErrorObj);
                }

                this.m_ErrorManager.SetDynamicErrorMsgEntity(
                    "Error_SysException",
                    objEx.Message,
                    objEx,
                    ref lErrorObj);
                //序列化错误对象
                AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)lErrorObj);
                // AErrorData has already been rewritten at this point, so the caller receives the
                // filled error state even though the in-memory object is cleared next.
                this.ErrorTransact(lErrorObj);
            }
        }

        /// <summary>
        /// 错误信息的日志写入
        /// </summary>
        /// <param name="AErrorMsg">错误提示模板名称</param>
        public void ErrorTransact(string AErrorMsg)
        {
            this.m_ErrorManager.WriteErrorLog(AErrorMsg);
        }


        /// <summary>
        /// 错误信息的日志写入
        /// </summary>
        /// <param name="AErrorObj">错误对象</param>
        public void ErrorTransact(IErrorMsg AErrorObj)
        {
            if (AErrorObj != null)
            {
                // Empty objects are not logged but are still cleared below.
                if (AErrorObj.Count > 0)
                {
                    this.m_ErrorManager.WriteErrorLog(ref AErrorObj);
                }
                this.m_ErrorManager.ClearAllError(ref AErrorObj);
            }
        }


        public void CheckError(IErrorMsg AErrorObj)
        {
            if ((AErrorObj != null) && (!AErrorObj.IsOK))
            {
                this.m_ErrorManager.RaiseException(this.m_ErrorManager.GetErrorInfo(AErrorObj));
                this.m_ErrorManager.ClearAllError(ref AErrorObj);
            }
        }
        #endregion

        #region 错误信息对象状态管理
        /// <summary>
        /// 根据系统错误信息对象状态，取得具体的错误信息对象
        /// </summary>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>错误信息对象</returns>
        protected CErrorMsg GetErrorObj(ref IErrorMsg AErrorObj)
        {
            CErrorMsg lRetValue = null;

            if (AErrorObj == null)
            {
                AErrorObj = new CErrorMsg();
            }
            // The cast throws InvalidCastException if the reference holds an IErrorMsg
            // implementation other than CErrorMsg.
            lRetValue = (CErrorMsg)AErrorObj;

            return lRetValue;
        }

        #endregion
    }
}
