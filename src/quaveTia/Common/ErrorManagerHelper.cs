/*
 * Public error-handling facade. It records entries into CErrorMsg collections through an internal
 * CErrorInnerCommonUnit, fills them from the language files, and turns them into text for message
 * boxes, the error log or a thrown Exception. Each helper owns its own inner unit, but the loaded
 * language data lives in that unit's static caches, so all helpers share it. Several overloads
 * derive the error source as Type.Method() from the calling stack frame. Captions in formatted
 * output are fixed English strings set by InitCaption at construction.
 */
namespace quaveTia.Common
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using System.Reflection;

    /// <summary>
    /// ErrorManagerHelper
    /// </summary>
    [Serializable]
    [ClassInterface( ClassInterfaceType.None )]
    public class ErrorManagerHelper:IErrorManagerHelper
    {
        #region members
        //
        // private member
        //
        private CErrorInnerCommonUnit m_objCommonUnit = null;
        private static readonly object m_obj = new object();

        /// <summary>
        /// 错误代码	错误代码：			
        /// </summary>
        private string m_ErrorCode_Caption = string.Empty;
        /// <summary>
        /// 错误代码内容 错误代码内容
        /// </summary>
        private string m_ErrorCode_Content = string.Empty;
        /// <summary>
        /// 错误提示
        /// </summary>
        private string m_Error_HandleCaption = string.Empty;
        /// <summary>
        /// 错误源	错误源
        /// </summary>
        private string m_Error_Source = string.Empty;
        /// <summary>
        /// 错误原因
        /// </summary>
        private string m_Error_Because = string.Empty;
        #endregion

        #region Constructor

        public ErrorManagerHelper()
        {			
            // The inner unit must exist before anything else runs, since every lookup and Set
            // method forwards to it.
            this.m_objCommonUnit = new CErrorInnerCommonUnit();
			InitCaption();
        }

        public ErrorManagerHelper( Boolean p_blnInitData )
            :this()
        {
            // Runs after the chained parameterless constructor and loads the error-definition file
            // at once instead of on first lookup.
            if ( p_blnInitData == true )
            {
                this.m_objCommonUnit.InitErrorMsgData();
            }
        }
        
        #endregion

        #region member methods
        public void InitManager( Boolean p_blnInitData)
        {
            if(p_blnInitData==true)
            {
                // Lets a helper built without data load it later; repeat calls reload only when
                // the culture has changed.
                this.m_objCommonUnit.InitErrorMsgData();
            }
        }
         /// <summary>
        /// 将指定的ErrorMsgEntity实体对象设置为成功状态，并且清除消息内容
        /// </summary>
        public void ClearAllError( ref IErrorMsg p_objErrorMsg )
        {
            ( ( CErrorMsg )p_objErrorMsg ).ClearAllError();
        }

		/// <summary>
        /// 将指定索引的指定的ErrorMsgEntity实体对象设置为成功状态，并且清除消息内容
        /// </summary>
        public void ClearErrorAt( ref IErrorMsg p_objErrorMsg , string p_strErrorName )
        {
            ( ( CErrorMsg )p_objErrorMsg ).ClearErrorAt(p_strErrorName);
        }

		/// <summary>
		/// 切换消息提示语言
		/// </summary>
		public static void ChangeCultureInfo(string p_strLanguage)
		{			
			// Only sets the current thread's UI culture; an unrecognized name throws from the
			// CultureInfo constructor.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(p_strLanguage);			
		}
		/// <summary>
		/// 重新加载消息资源文件
		/// </summary>
		private static void ReLoadData()
		{
			// Because the caches are static, reloading through a temporary inner unit refreshes
			// the error data for every helper.
			quaveTia.Common.CErrorInnerCommonUnit objInner = new quaveTia.Common.CErrorInnerCommonUnit();
			try
			{
				objInner.ReLoadErrorMsgData();
			}
			finally
			{
				objInner = null;
			}
		}

		/// <summary>
		/// 合并错误信息
		/// </summary>
		/// <param name="ASourceErrorObj">源错误信息</param>
		/// <param name="ATargetErrorobj">目标错误信息</param>
		/// <returns>返回合并的错误信息</returns>
		public IErrorMsg MergeError(IErrorMsg ASourceErrorObj,IErrorMsg ATargetErrorobj)
		{
			IErrorMsg AReturnObj = null;
			// If either argument is null, the other is returned unchanged, and null is returned
			// when both are null.
			if(ASourceErrorObj == null || ATargetErrorobj == null)
			{
				if(ASourceErrorObj != null)
				AReturnObj =ASourceErrorObj;
				else
				AReturnObj =ATargetErrorobj;
			}
			else
			{
				// The second argument's collection is modified in place and returned. With 2
				// source entries and 1 target entry, the result holds 3 and is flagged as failed.
				CErrorMsg objTarget = GetErrorObj(ref ASourceErrorObj);
				CErrorMsg objReturn = GetErrorObj(ref ATargetErrorobj);
				AddErrorMsg(objTarget, objReturn);
				if(objReturn.Count > 0)
				{
					objReturn.SetFlag(false);
				}
				
				AReturnObj = objReturn;
			}
			return AReturnObj;
		}

		/// <summary>
		/// 将源错误信息添加到目标错误对象中
		/// </summary>
		/// <param name="ASourceErrorObj">源错误</param>
		/// <param name="ATargetErrorobj">目标错误</param>
		private void AddErrorMsg(CErrorMsg ASourceErrorObj,CErrorMsg ATargetErrorobj)
		{
			foreach(ErrorMsgEntity entity in ASourceErrorObj)
			{
				ATargetErrorobj.Add(entity);
			}
		}

		/// <summary>
        /// GetErrorMessage
        /// </summary>
        internal Boolean GetErrorMessage( ref IErrorMsg p_objErrorMsg )
        {
            Boolean retVal = false;
            retVal = this.m_objCommonUnit.GetErrorMessage( ref p_objErrorMsg );
            return retVal;
        }

        internal Boolean GetErrorMessage( string p_strErrorName, Exception p_objEx, out ErrorMsgEntity p_objErrorMsgEntity )
        {
            Boolean retVal = false;
            retVal = this.m_objCommonUnit.GetErrorMessage( p_strErrorName, p_objEx, out p_objErrorMsgEntity );
            return retVal;
        }

        /// <summary>
        /// GetErrorInfo
        /// </summary>
        public string GetErrorInfo( IErrorMsg AErrorObj )
        {
            // A null argument formats as an empty string, since GetErrorObj supplies an empty
            // collection.
            return this.FormatErrorMsg( AErrorObj );
        }

        /// <summary>
        /// 获取简要的错误信息
        /// </summary>
        public string GetSimplifyErrorInfo(IErrorMsg AErrorObj)
        {
            string ret = string.Empty;
            if (AErrorObj != null)
            {
                ret = FormatSimplifyErrorMsg(AErrorObj);
            }
            return ret;
        }


        /// <summary>
        /// SetErrorMsgEntity
        /// </summary>
        public Int64 SetErrorMsgEntity( string p_strErrorName, string p_strErrorSource, Exception p_objEx, ref IErrorMsg p_objErrorMsg, Boolean GetContent, Boolean ShowErrorMsg )
        {
            Int64 retVal = 0;
            // Appends the entry first. With GetContent true, GetErrorMessage then refills every
            // entry in the collection from the file, not just the new one, and its result does not
            // change the returned value.
            retVal = this.m_objCommonUnit.SetErrorMsgEntity( p_strErrorName, p_strErrorSource, p_objEx, ref p_objErrorMsg );
            if ( GetContent == true )
            {
                this.m_objCommonUnit.GetErrorMessage( ref p_objErrorMsg );
            }
            return retVal;
        }

        /// <summary>
        /// SetDynamicErrorMsgEntity
        /// </summary>
        public Int64 SetDynamicErrorMsgEntity( string p_strErrorName, string p_strErrorSource, string p_strErrorContent, Exception p_objEx, ref IErrorMsg p_objErrorMsg, Boolean ShowErrorMsg = false )
        {
            Int64 retVal = 0;
            retVal = this.m_objCommonUnit.SetDynamicErrorMsgEntity( p_strErrorName, p_strErrorSource, p_strErrorContent, p_objEx, ref p_objErrorMsg );
            return retVal;
        }

        /// <summary>
        /// SetDynamicErrorMsgEntity, the exception passed by reference (015 CPartDefineDBManager)
        /// </summary>
        public Int64 SetDynamicErrorMsgEntity( string p_strErrorName, string p_strErrorSource, string p_strErrorContent, ref Exception p_objEx, ref IErrorMsg p_objErrorMsg )
        {
            // Passes the exception by value to the inner unit, so the ref parameter is never
            // reassigned.
            return this.m_objCommonUnit.SetDynamicErrorMsgEntity( p_strErrorName, p_strErrorSource, p_strErrorContent, p_objEx, ref p_objErrorMsg );
        }

        /// <summary>
        /// SetDynamicErrorMsgEntity
        /// </summary>
        public Int64 SetDynamicErrorMsgEntity( string p_strErrorName, string p_strErrorContent, Exception p_objEx, ref IErrorMsg p_objErrorMsg, Boolean ShowErrorMsg )
        {
            //
            // 获取错误信息
            //
            Int64 retVal = 0;
            // Frame 0 is this method and frame 1 its caller, so a call from OrderForm.Save records
            // the source OrderForm.Save().
            System.Diagnostics.StackTrace objTrace = new System.Diagnostics.StackTrace();
            string strErrorSource = objTrace.GetFrame( 1 ).GetMethod().Name;
            string strTypename = objTrace.GetFrame( 1 ).GetMethod().DeclaringType.Name;

            string strErrorSourceNew = strTypename + "." + strErrorSource + "()";

            retVal = this.m_objCommonUnit.SetDynamicErrorMsgEntity( p_strErrorName, strErrorSourceNew, p_strErrorContent, p_objEx, ref p_objErrorMsg );
            return retVal;
        }

        /// <summary>
        /// SetDynamicErrorMsgEntity
        /// </summary>
        public Int64 SetDynamicErrorMsgEntity( string p_strErrorName, string p_strErrorContent, Exception p_objEx, ref IErrorMsg p_objErrorMsg )
        {
            //
            // 获取错误信息
            //
            Int64 retVal = 0;
            System.Diagnostics.StackTrace objTrace = new System.Diagnostics.StackTrace();
            string strErrorSource = objTrace.GetFrame( 1 ).GetMethod().Name;
            string strTypename = objTrace.GetFrame( 1 ).GetMethod().DeclaringType.Name;

            string strErrorSourceNew = strTypename + "." + strErrorSource + "()";

            retVal = this.m_objCommonUnit.SetDynamicErrorMsgEntity( p_strErrorName, strErrorSourceNew, p_strErrorContent, p_objEx, ref p_objErrorMsg );
            return retVal;
        }

        /// <summary>
        /// SetDynamicErrorMsgEntity
        /// </summary>
        public Int64 SetDynamicErrorMsgEntity(System.Type AType, string AMethodName, string p_strErrorName, string p_strErrorContent, Exception p_objEx, ref IErrorMsg p_objErrorMsg)
        {
            Int64 retVal = 0;

            // Builds the same Type.Method() source text from explicit arguments instead of from
            // the stack.
            string strTypename = AType.Name;

            string strErrorSourceNew = strTypename + "." + AMethodName + "()";

            retVal = this.m_objCommonUnit.SetDynamicErrorMsgEntity(p_strErrorName, strErrorSourceNew, p_strErrorContent, p_objEx, ref p_objErrorMsg);
            return retVal;
        }


        public virtual object GetSerialErrorEntity( IErrorMsg p_objErrorMsg )
        {
            // The base implementation returns null; derived classes may override it.
            return null;
        }
        #endregion

        #region 仅设置显示提示信息
        /// <summary>
        /// ShowErrorMessage
        /// </summary>
        public Boolean ShowErrorMessage( ref IErrorMsg AErrorObj )
        {
            // Only reads Count; nothing is displayed, and true is returned in every case.
            if ( AErrorObj != null )
            {
                int nErrorCount = AErrorObj.Count;
            }
			return true;
        }

        /// <summary>
        /// 以简易方式显示错误信息
        /// </summary>
        public void ShowSimplifyErrorMessage(ref IErrorMsg AErrorObj)
        {
            string content = GetSimplifyErrorInfo(AErrorObj);
            // A null or entry-less collection produces empty text, and then no box is shown.
            if (!string.IsNullOrEmpty(content))
            {
                MessageBox.Show(content);
            }
        }

        public void ShowErrorMessage( string AErrorMessage )
        {
            MessageBox.Show( AErrorMessage, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Hand );
        }

        #endregion

        #region 创建一个错误信息，并抛出Exception
        /// <summary>
        /// RaiseException方法
        /// </summary>
        public void RaiseException( string AErrorMsg )
        {
            // Always throws. The message reads ErrorSource: plus the caller's Type.Method(), then
            // a line break, then Message: and the supplied text.
            System.Diagnostics.StackTrace objTrace = new System.Diagnostics.StackTrace();
            string strErrorSource = objTrace.GetFrame( 1 ).GetMethod().Name;
            string strTypename = objTrace.GetFrame( 1 ).GetMethod().DeclaringType.Name;

            string strErrorSourceNew = strTypename + "." + strErrorSource + "()";
            throw new System.Exception( "ErrorSource:" + strErrorSourceNew + "\r\nMessage:" + AErrorMsg );
        }

        public void CheckError(IErrorMsg AErrorObj)
        {
            if (AErrorObj != null && AErrorObj.IsOK == false)
            {
                // Throws only when IsOK is false. The recorded source is then
                // ErrorManagerHelper.CheckError(), because that is the direct caller of
                // RaiseException.
                this.RaiseException(this.GetErrorInfo(AErrorObj));
            }
        }

        #endregion

        #region ###增加错误日志记录############################################
        protected CErrorMsg GetErrorObj( ref IErrorMsg AErrorObj )
        {
            CErrorMsg ret = null;
            // A null reference is replaced through ref with an empty CErrorMsg; other IErrorMsg
            // implementations fail the cast.
            if ( AErrorObj == null )
                AErrorObj = new CErrorMsg();
            ret = ( CErrorMsg )AErrorObj;
            return ret;
        }

        private string FormatErrorMsg( IErrorMsg p_ErrorObj )
        {
            int nCounter = 0;
            StringBuilder builder = new StringBuilder();
            string ErrorMessage = this.m_Error_HandleCaption + "\r\n";
            CErrorMsg scanErrorInfo = this.GetErrorObj( ref p_ErrorObj );

            // Each entry repeats the ErrorDetail: header, then shows a 1-based number, display
            // name, code, source, user message and system message, separated by full-width
            // punctuation and CRLF.
            foreach ( ErrorMsgEntity msgEntity in scanErrorInfo )
            {
                nCounter++;
                //错误名称 + 错误代码Caption + 错误代码 + 错误源Caption + 错误源 + 错误提示Caption + 错误提示 + 错误原因Caption + 错误原因 
                builder.Append( ErrorMessage + nCounter.ToString() + "." + msgEntity.Error_DisplayName + "：\r\n" + this.m_ErrorCode_Caption + msgEntity.ErrorCode + "；\r\n" + this.m_Error_Source + msgEntity.ErrorSource + "；\r\n" + this.m_ErrorCode_Content + msgEntity.UserErrorMsg + "；\r\n" + this.m_Error_Because + msgEntity.SysErrorMsg + "\r\n" );
            }
            return builder.ToString();
        }

        /// <summary>
        /// 以简易模式格式化错误信息显示
        /// </summary>
        private string FormatSimplifyErrorMsg(IErrorMsg p_ErrorObj)
        {
            int nCounter = 0;
            StringBuilder builder = new StringBuilder();
            CErrorMsg scanErrorInfo = this.GetErrorObj(ref p_ErrorObj);

            foreach (ErrorMsgEntity msgEntity in scanErrorInfo)
            {
                nCounter++;
                // Produces lines such as 1.first message followed by 2.second message, each ended
                // by CRLF.
                builder.Append(nCounter.ToString() + "." + msgEntity.UserErrorMsg + "\r\n");
            }
            return builder.ToString();
        }

        /// <summary>
        /// WriteErrorLog
        /// </summary>
        public bool WriteErrorLog( ref IErrorMsg AErrorObj )
        {
            // The formatted text is written only when non-empty, so an empty collection logs
            // nothing; true is returned either way.
            string AErrorMessage = this.FormatErrorMsg( AErrorObj );
            if ( !String.IsNullOrEmpty( AErrorMessage ) )
            {
                CLogText.WriteErrorLog( "", AErrorMessage, true );
            }
            return true;
        }
        /// <summary>
        /// WriteErrorLog
        /// </summary>
        public bool WriteErrorLog( string AErrorMessage )
        {
            if ( !String.IsNullOrEmpty( AErrorMessage ) )
            {
                CLogText.WriteErrorLog( "", AErrorMessage, true );
            }
            return true;
        }
        /// <summary>
        /// WriteErrorLog
        /// </summary>
        public bool WriteErrorLog( ref IErrorMsg AErrorObj, bool AIsOutput )
        {
            string AErrorMessage = string.Empty;
            // With AIsOutput false nothing is formatted or written, and the method still returns
            // true.
            if ( AIsOutput )
            {
                AErrorMessage = this.FormatErrorMsg( AErrorObj );

                if ( !String.IsNullOrEmpty( AErrorMessage ) )
                {
                    CLogText.WriteErrorLog( "", AErrorMessage, AIsOutput );
                }
            }
            return true;
        }
        /// <summary>
        /// WriteErrorLog
        /// </summary>
        public bool WriteErrorLog( string AErrorMessage, bool AIsOutput )
        {
            // Same gate as the collection overload: nothing is written unless AIsOutput is true
            // and the text is non-empty.
            if ( AIsOutput )
            {
                if ( !String.IsNullOrEmpty( AErrorMessage ) )
                {
                    CLogText.WriteErrorLog( "", AErrorMessage, AIsOutput );
                }
            }
            return true;
        }

        #endregion ###增加错误日志记录############################################
        #region 初始化以下显示多语言信息
        /// <summary>
        /// 初始化以下显示多语言信息
        /// </summary>
        private void InitCaption()
        {
            //错误代码： 
            this.m_ErrorCode_Caption = "ErrorCode:";
            //错误代码内容
            this.m_ErrorCode_Content = "ErrorContent:";
            //错误提示
            this.m_Error_HandleCaption = "ErrorDetail:";
            //错误源    
            this.m_Error_Source = "ErrorSource:";
            //错误原因
            this.m_Error_Because = "ErrorBecause:";
        }
        #endregion
    }
}
