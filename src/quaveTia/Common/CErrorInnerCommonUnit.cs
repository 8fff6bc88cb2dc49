/*
 * Loads an error-definition XML file and a message XML file for the current UI culture into two
 * static DataSet caches, then looks up rows by name to fill or build ErrorMsgEntity records. Each
 * Init or Get call compares the culture from CCommonOperation.GetConsoleFallbackUICulture with the
 * language recorded at the last load, and reloads when they differ, so a culture switch takes
 * effect on the next lookup. Error data and message data each have their own lock object. All
 * instances share the caches, while the file paths stay per instance. SetErrorMsgEntity and
 * SetDynamicErrorMsgEntity append entries without reading any file, and GetErrorMessage(ref) can
 * fill those entries in afterwards.
 */
namespace quaveTia.Common
{
    using System;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Threading;

    [Serializable]
    internal class CErrorInnerCommonUnit
    {
        #region private members
        /// <summary>
        /// LogFilePath
        /// </summary>
        internal static string LogFilePath
        {
            get { return m_strLogFilePath; }
        }
        /// <summary>
        /// ErrorLogFilePath
        /// </summary>
        internal static string ErrorLogFilePath
        {
            get { return m_strErrorLogFilePath; }
        }
        /// <summary>
        /// ConfigFilePath
        /// </summary>
        internal static string ConfigFilePath
        {
            get { return m_strConfigFilePath; }
        }
        /// <summary>
        /// DBConfigFilePath
        /// </summary>
        internal static string DBConfigFilePath
        {
            get { return m_strDBConfigFilePath; }
        }
        /// <summary>
        /// DBParamsIndex
        /// </summary>
        internal static int DBParamsIndex
        {
            get { return intDBParamsIndex; }
        }
        /// <summary>
        /// LogFilePath
        /// </summary>
        private static readonly string m_strLogFilePath = AppDomain.CurrentDomain.BaseDirectory + "log\\" + "RunLog.txt";

        /// <summary>
        /// ErrorLogFilePath
        /// </summary>
        private static readonly string m_strErrorLogFilePath = AppDomain.CurrentDomain.BaseDirectory + "log\\" + "ErrorLog.txt";

        /// <summary>
        /// ConfigFilePath
        /// </summary>
        private static readonly string m_strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + "config\\";

        /// <summary>
        /// DBConfigFilePath
        /// </summary>
        private static readonly string m_strDBConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + "config\\";

        /// <summary>
        /// DBParamsIndex
        /// </summary>
        private static readonly int intDBParamsIndex = 100;

        /// <summary>
        /// Shared cache of the error-definition file, read by every instance. It is null until
        /// first loaded, and is set back to null when the file is missing or fails to read, so the
        /// next InitErrorMsgData call tries again.
        /// </summary>
        private static DataSet m_dsErrorMsg = null;

        /// <summary>
        /// Shared cache of the message file, handled the same way as the error cache but guarded by
        /// m_Message_obj.
        /// </summary>
        private static DataSet m_dsMessage = null;

        /// <summary>
        /// Serializes loads and lookups against m_dsErrorMsg. Lookups call ReLoadErrorMsgData while
        /// already holding this lock, which works because Monitor locks are reentrant on the same
        /// thread.
        /// </summary>
        private static readonly object m_ErrMsg_obj = new object();
        /// <summary>
        /// Guards m_dsMessage in the same way for GetMessage and the message reload methods.
        /// </summary>
        private static readonly object m_Message_obj = new object();

        /// <summary>
        /// Starts as the bare Language folder. The constructor's InitFileName replaces it with the
        /// full culture-specific file path before any load happens.
        /// </summary>
        private string m_strErrorMessageFilePath = AppDomain.CurrentDomain.BaseDirectory + "Language\\" ;

        private string m_strMessageFilePath = AppDomain.CurrentDomain.BaseDirectory + "Language\\" ;	
	
		/// <summary>
		/// Copy of the path used at the last message load, quoted in the LanguageNoExist entry so
		/// the reader can see which file could not be used.
		/// </summary>
		private string m_strFullMessageFileName = string.Empty;
		/// <summary>
		/// Copy of the path used at the last error-file load, quoted in the LanguageNoExist entries
		/// built by both GetErrorMessage overloads.
		/// </summary>
		private string m_strFullErrorMessageFileName = string.Empty;

        /// <summary>
        /// Culture name recorded at the last error-file load, compared on each lookup to decide
        /// whether to reload. It is set by every load attempt, including one that fails.
        /// </summary>
        private static string m_strErrMsg_CurrLanguage = string.Empty;
        /// <summary>
        /// Culture name recorded at the last message-file load, used the same way by GetMessage and
        /// InitMessageData.
        /// </summary>
        private static string m_strMessage_CurrLanguage = string.Empty;
		#endregion

        #region construct machanism

        internal CErrorInnerCommonUnit()
        {
            // Paths are built at construction, so an instance first points at the files of the
            // culture current at that moment. The reload methods rebuild the paths before reading.
            this.InitFileName();
        }

        private void InitFileName()
        {
            CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
            // For a culture named zh-CN this yields <base>Language\zh-CN\ErrorMessage.zh-CN.xml.
            // The message file below follows the same pattern with LanuageMessage as the stem.
            this.m_strErrorMessageFilePath = AppDomain.CurrentDomain.BaseDirectory + "Language\\" + objCultureInfo.ToString() + "\\ErrorMessage" + "." + objCultureInfo.ToString() + ".xml";
            this.m_strMessageFilePath = AppDomain.CurrentDomain.BaseDirectory + "Language\\" + objCultureInfo.ToString() + "\\LanuageMessage" + "." + objCultureInfo.ToString() + ".xml";
        }

        /// <summary>
        /// 转义筛选表达式中的字符串值
        /// </summary>
        private static string EscapeFilterValue( string p_strValue )
        {
            // Doubles single quotes so the value stays one literal inside a DataTable.Select
            // filter; for example, it's becomes it''s. Null becomes an empty literal, giving the
            // filter m_error_name = ''.
            return p_strValue == null ? string.Empty : p_strValue.Replace( "'", "''" );
        }
        #endregion 

        #region 错误提示消息加载，重载
        /// <summary>
        /// LoadErrorMsgData
        /// 
        /// 加载错误提示原型信息
        /// </summary>
        private void LoadErrorMsgData( ref DataSet p_dsErrorMsg )
        {
            // A missing file or any exception, including one from ReadXml, leaves the ref
            // parameter null. Callers pass the static cache by ref, so this nulls the shared cache
            // itself.
            try
            {
                CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
                // The culture is recorded before the file check, so a failed load still counts as
                // done for that language. GetErrorMessage will then not retry until the culture
                // changes, though InitErrorMsgData retries while the cache is null.
                m_strErrMsg_CurrLanguage = objCultureInfo.ToString().Trim();
				m_strFullErrorMessageFileName = m_strErrorMessageFilePath;
                if ( File.Exists( this.m_strErrorMessageFilePath ) == true )
                {
                    // ReadSchema applies the schema embedded in the XML file, so table and column
                    // definitions come from the file itself.
                    p_dsErrorMsg.ReadXml( this.m_strErrorMessageFilePath, XmlReadMode.ReadSchema );
                }
                else
                {
                    p_dsErrorMsg = null;
                }
            }
            catch
            {
                p_dsErrorMsg = null;
            }
        }

        /// <summary>
        /// ReLoadErrorMsgData
        /// 
        /// 重新加载错误消息提示
        /// </summary>
        internal void ReLoadErrorMsgData()
        {
            // Replaces the shared cache with a fresh DataSet under the lock, so lookups that take
            // the same lock never see one that is half filled.
            lock ( m_ErrMsg_obj )
            {
                // Rebuilds the paths first, so the reload reads the file for the culture current
                // now rather than the one at construction.
                InitFileName();
                m_dsErrorMsg = new DataSet();
                this.LoadErrorMsgData( ref m_dsErrorMsg );
            }
        }

        /// <summary>
        /// InitErrorMsgData初始化错误信息提示
        /// </summary>
        internal void InitErrorMsgData()
        {
            // First use loads the file. Later calls reload only when the culture has changed since
            // the last load.
            if ( m_dsErrorMsg == null )
            {
                lock ( m_ErrMsg_obj )
                {
                    InitFileName();
                    m_dsErrorMsg = new DataSet();
                    this.LoadErrorMsgData( ref m_dsErrorMsg );
                }
            }
            else
            {
                CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
                if ( m_strErrMsg_CurrLanguage.Equals( objCultureInfo.ToString().Trim() ) == false )
                {
                    this.ReLoadErrorMsgData();
                }
            }
        }
        #endregion

        #region 消息提示加载,load

        /// <summary>
        /// LoadMsgData
        /// 
        /// 加载消息提示原型信息
        /// </summary>
        private void LoadMsgData( ref DataSet p_dsMsg )
        {
            // Mirrors LoadErrorMsgData for the message file: it records m_strMessage_CurrLanguage
            // and sets the shared message cache to null on any failure.
            try
            {
                CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
                m_strMessage_CurrLanguage = objCultureInfo.ToString().Trim();
				m_strFullMessageFileName = m_strMessageFilePath;
                if ( File.Exists( this.m_strMessageFilePath ) == true )
                {
                    p_dsMsg.ReadXml( this.m_strMessageFilePath, XmlReadMode.ReadSchema );
                }
                else
                {
                    p_dsMsg = null;
                }
            }
            catch
            {
                p_dsMsg = null;
            }
        }

        /// <summary>
        /// ReLoadMsgData
        /// 
        /// 重新加载消息提示
        /// </summary>
        internal void ReLoadMsgData()
        {
            // Same reload pattern as ReLoadErrorMsgData, under the message lock.
            lock ( m_Message_obj )
            {
                InitFileName();
                m_dsMessage = new DataSet();
                this.LoadMsgData( ref m_dsMessage );
            }
        }

        /// <summary>
        /// InitMessageData初始化消息
        /// </summary>
        internal void InitMessageData()
        {
            // Loads on first use and otherwise reloads only on a culture change, the same flow as
            // InitErrorMsgData.
            if ( m_dsMessage == null )
            {
                lock ( m_Message_obj )
                {
                    InitFileName();
                    m_dsMessage = new DataSet();
                    this.LoadMsgData( ref m_dsMessage );
                }
            }
            else
            {
                CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
                if ( m_strMessage_CurrLanguage.Equals( objCultureInfo.ToString().Trim() ) == false )
                {
                    this.ReLoadMsgData();
                }
            }
        }
        #endregion

        #region 得取错误提示信息完整信息

        /// <summary>
        /// GetErrorMessage
        /// </summary>
        internal Boolean GetErrorMessage( ref IErrorMsg p_objErrorMsg )
        {
            // Fills every entry already in the collection from T_SystemError_Define, matching on
            // ErrorName. Returns true whenever the table was searched, even if nothing matched.
            // Returns false when the file is unavailable or an exception occurs; then a failure
            // entry is appended and the collection's flag is set to false.
            Boolean retVal = false;
            System.Data.DataTable tbErrDefine = null;
            System.Data.DataRow[] aDataRow = null;
            string strErrorName = string.Empty;
            // A null argument gets an empty CErrorMsg, so the caller receives a collection back
            // through ref. Any other IErrorMsg implementation fails the cast below, which sits
            // outside the try.
            if ( p_objErrorMsg == null )
                p_objErrorMsg = new CErrorMsg();

            CErrorMsg objErrorMsg = ( CErrorMsg )p_objErrorMsg;

            //*******************************************************************************
            // 用于错误信息查询并显示
            //*******************************************************************************
            lock ( m_ErrMsg_obj )
            {
                CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
                // Reloads when the culture has changed since the last load. The nested lock inside
                // ReLoadErrorMsgData succeeds because this thread already owns m_ErrMsg_obj.
                if ( m_strErrMsg_CurrLanguage.Equals( objCultureInfo.ToString().Trim() ) == false )
                {
                    this.ReLoadErrorMsgData();
                }

                try
                {
                    if ( p_objErrorMsg == null )
                        p_objErrorMsg = new CErrorMsg();
                    if ( m_dsErrorMsg != null )
                    {
                        // If the dataset lacks this table, the indexer returns null and Select
                        // throws. The catch turns that into an Error_SysException entry.
                        tbErrDefine = m_dsErrorMsg.Tables[ "T_SystemError_Define" ];

                        foreach ( ErrorMsgEntity errEntity in objErrorMsg )
                        {
                            strErrorName = errEntity.ErrorName;
                            // Only the first matching row is used. Entries whose name is not found
                            // keep their current values.
                            aDataRow = tbErrDefine.Select( "m_error_name = '" + EscapeFilterValue( strErrorName ) + "'" );

                            if ( aDataRow != null && aDataRow.Length > 0 )
                            {
                                // Int64.TryParse sets lgErrCode to 0 on failure, so a code text
                                // such as abc becomes 0, while a DBNull code becomes -1.
                                Int64 lgErrCode = -1;
                                if ( Convert.IsDBNull( aDataRow[ 0 ][ "m_error_code" ] ) )
                                {
                                    errEntity.ErrorCode = -1;
                                }
                                else
                                {
                                    Int64.TryParse( aDataRow[ 0 ][ "m_error_code" ].ToString(), out lgErrCode );
                                    errEntity.ErrorCode = lgErrCode;
                                }

                                //***************************************************************
                                // 获取显示名
                                //***************************************************************
                                if ( !Convert.IsDBNull( aDataRow[ 0 ][ "m_error_displayname" ] ) )
                                {
                                    errEntity.Error_DisplayName = aDataRow[ 0 ][ "m_error_displayname" ].ToString();
                                }

                                //***************************************************************
                                // 获取用户错误信息
                                //***************************************************************
                                if ( !Convert.IsDBNull( aDataRow[ 0 ][ "m_error_usermsg" ] ) )
                                {
                                    errEntity.UserErrorMsg = aDataRow[ 0 ][ "m_error_usermsg" ].ToString();
                                }

                                //***************************************************************
                                // 获取系统错误
                                //***************************************************************
                                if ( errEntity.RaiseErrorType != ErrorSourceType.User_Custom )
                                {
                                    // Reached only for entries not raised as User_Custom;
                                    // User_Custom entries keep their own SysErrorMsg.
                                    if ( !Convert.IsDBNull( aDataRow[ 0 ][ "m_error_sysmsg" ] ) )
                                    {
                                        errEntity.SysErrorMsg = aDataRow[ 0 ][ "m_error_sysmsg" ].ToString();
                                    }
                                }
                            }
                        }
                        // True once the table was searched, regardless of how many entries
                        // matched.
                        retVal = true;
                    }
                    else
                    {
                        retVal = false;
                        // The file could not be loaded. The collection is marked failed and a
                        // LanguageNoExist entry with code -1001, naming the file that was tried,
                        // is appended.
                        objErrorMsg.SetFlag( false );
                        ErrorMsgEntity entity = new ErrorMsgEntity();
                        entity.RaiseErrorType = ErrorSourceType.User_Custom;
                        entity.ErrorCode = -1001;
                        entity.Error_DisplayName = "Error_LanguageNoExist";
                        entity.ErrorName = "Error_LanguageNoExist";
                        entity.UserErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
                        entity.SysErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
                        entity.ErrorSource = "GetErrorMessage";
                        entity.StackTrace = string.Empty;
                        objErrorMsg.Add( entity );
                    }
                }
                catch ( Exception ex )
                {
                    // Exceptions do not propagate. They are recorded as a System_Exception entry
                    // with code -1001, appended to the same collection.
                    objErrorMsg.SetFlag( false );
                    ErrorMsgEntity entity = new ErrorMsgEntity();
                    entity.RaiseErrorType = ErrorSourceType.System_Exception;
                    entity.ErrorCode = -1001;
                    entity.ErrorName = "Error_SysException";
                    entity.UserErrorMsg = ex.Message;
                    entity.SysErrorMsg = ex.Message;
                    entity.ErrorSource = ex.Source;
                    entity.StackTrace = ex.StackTrace;
                    objErrorMsg.Add( entity );
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 根据指定错误代码获取对应格式的错误信息
        /// </summary>
        internal Boolean GetErrorMessage( string p_strErrorName, Exception p_objEx, out ErrorMsgEntity p_objErrorMsgEntity )
        {
            Boolean retVal = false;
            // Builds one entity for a single error name. The out entity is always non-null on
            // return, but when the name is not found it stays unfilled and false is returned.
            p_objErrorMsgEntity = new ErrorMsgEntity();
            System.Data.DataTable tbErrDefine = null;

            //*******************************************************************************
            // 用于错误信息查询并显示
            //*******************************************************************************
            lock ( m_ErrMsg_obj )
            {
                CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
                if ( m_strErrMsg_CurrLanguage.Equals( objCultureInfo.ToString().Trim() ) == false )
                {
                    this.ReLoadErrorMsgData();
                }

                try
                {
                    if ( m_dsErrorMsg != null )
                    {

                        // A missing table, or a non-numeric code that makes Int64.Parse throw,
                        // lands in the catch, which replaces the out entity with an exception
                        // entity.
                        tbErrDefine = m_dsErrorMsg.Tables[ "T_SystemError_Define" ];
                        System.Data.DataRow[] aDataRow = tbErrDefine.Select( "m_error_name = '" + EscapeFilterValue( p_strErrorName ) + "'" );
                        if ( aDataRow != null && aDataRow.Length > 0 )
                        {
                            //***************************************************************
                            // 获取错误代码
                            //***************************************************************
                            p_objErrorMsgEntity.ErrorCode = Convert.IsDBNull( aDataRow[ 0 ][ "m_error_code" ] ) ? -1 : Int64.Parse( aDataRow[ 0 ][ "m_error_code" ].ToString() );

                            //***************************************************************
                            // 获取错误名称
                            //***************************************************************
                            p_objErrorMsgEntity.ErrorName = p_strErrorName;

                            //***************************************************************
                            // 获取错误显示名
                            //***************************************************************
                            p_objErrorMsgEntity.Error_DisplayName = Convert.IsDBNull( aDataRow[ 0 ][ "m_error_displayname" ] ) ? string.Empty : aDataRow[ 0 ][ "m_error_displayname" ].ToString();

                            //***************************************************************
                            // 获取用户错误信息
                            //***************************************************************
                            p_objErrorMsgEntity.UserErrorMsg = Convert.IsDBNull( aDataRow[ 0 ][ "m_error_usermsg" ] ) ? string.Empty : aDataRow[ 0 ][ "m_error_usermsg" ].ToString();

                            //***************************************************************
                            // 获取系统错误
                            //***************************************************************
                            if ( p_objEx == null )
                            {
                                // Without an exception the system message comes from the file. The
                                // else branch instead takes the message, stack trace and source
                                // from the exception.
                                p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
                                p_objErrorMsgEntity.SysErrorMsg = Convert.IsDBNull( aDataRow[ 0 ][ "m_error_sysmsg" ] ) ? string.Empty : aDataRow[ 0 ][ "m_error_sysmsg" ].ToString();
                                p_objErrorMsgEntity.StackTrace = string.Empty;
                            }
                            else
                            {
                                p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.System_Exception;
                                p_objErrorMsgEntity.SysErrorMsg = p_objEx.Message;
                                p_objErrorMsgEntity.StackTrace = p_objEx.StackTrace;
                                p_objErrorMsgEntity.ErrorSource = p_objEx.Source;
                            }

                            retVal = true;
                        }
                        else
                        {
                            // An unknown error name returns false with an entity carrying none of
                            // the file's fields.
                            retVal = false;
                        }
                    }
                    else
                    {
                        // When the file is unavailable, the out entity itself becomes the
                        // LanguageNoExist description, and false is still returned.
                        retVal = false;
                        p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
                        p_objErrorMsgEntity.ErrorCode = -1001;
                        p_objErrorMsgEntity.Error_DisplayName = "Error_LanguageNoExist";
                        p_objErrorMsgEntity.ErrorName = "Error_LanguageNoExist";
                        p_objErrorMsgEntity.UserErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
                        p_objErrorMsgEntity.SysErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
                        p_objErrorMsgEntity.ErrorSource = "GetErrorMessage";
                        p_objErrorMsgEntity.StackTrace = string.Empty;
                    }
                }
                catch ( Exception ex )
                {
                    ErrorMsgEntity entity = new ErrorMsgEntity();
                    entity.RaiseErrorType = ErrorSourceType.System_Exception;
                    entity.ErrorCode = -1001;
                    entity.ErrorName = string.Empty;
                    entity.UserErrorMsg = ex.Message;
                    entity.SysErrorMsg = ex.Message;
                    entity.ErrorSource = ex.Source;
                    entity.StackTrace = ex.StackTrace;
                    // Replaces the partly filled entity, so the caller sees only the exception
                    // details, with ErrorName left empty.
                    p_objErrorMsgEntity = entity;
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 获取一个消息提示信息
        /// </summary>
        internal string GetMessage( string p_strMessageName, out IErrorMsg p_objErrorMsg )
        {
            System.Data.DataTable tbMsg = null;
            string strMessage = string.Empty;
            // Always hands back a fresh collection. It receives an entry only if the file is
            // unavailable or the lookup throws.
            p_objErrorMsg = new CErrorMsg();

            CErrorMsg objErrorMsg = ( CErrorMsg )p_objErrorMsg;

            lock ( m_Message_obj )
            {
                CultureInfo objCultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
                if ( m_strMessage_CurrLanguage.Equals( objCultureInfo.ToString().Trim() ) == false )
                {
                    this.ReLoadMsgData();
                }

                try
                {
                    if ( m_dsMessage != null )
                    {
                        tbMsg = m_dsMessage.Tables[ "T_Message_Define" ];
                        strMessage = string.Empty;
                        // An unknown name yields an empty string and adds nothing to the
                        // collection.
                        DataRow[] aDataRow = tbMsg.Select( "m_msg_name = '" + EscapeFilterValue( p_strMessageName ) + "'" );
                        if ( aDataRow != null && aDataRow.Length > 0 )
                        {
                            // Reads m_msg_content from the first matching row; a DBNull value
                            // converts to an empty string.
                            strMessage = aDataRow[ 0 ][ "m_msg_content" ].ToString();
                        }
                    }
                    else
                    {
                        // Message file unavailable: the failure entry names
                        // m_strFullMessageFileName and gives GetMessage as its source.
                        objErrorMsg.SetFlag( false );
                        ErrorMsgEntity entity = new ErrorMsgEntity();
                        entity.RaiseErrorType = ErrorSourceType.User_Custom;
                        entity.ErrorCode = -1001;
                        entity.Error_DisplayName = "Error_LanguageNoExist";
                        entity.ErrorName = "Error_LanguageNoExist";
                        entity.UserErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullMessageFileName;
                        entity.SysErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullMessageFileName;
                        entity.ErrorSource = "GetMessage";
                        entity.StackTrace = string.Empty;
                        objErrorMsg.Add( entity );
                    }
                }
                catch ( Exception ex )
                {
                    // On an exception the result is reset to empty and the exception details go
                    // into the collection.
                    strMessage = string.Empty;
                    objErrorMsg.SetFlag( false );

                    ErrorMsgEntity entity = new ErrorMsgEntity();
                    entity.RaiseErrorType = ErrorSourceType.System_Exception;
                    entity.ErrorCode = -1001;
                    entity.ErrorName = string.Empty;
                    entity.UserErrorMsg = ex.Message;
                    entity.SysErrorMsg = ex.Message;
                    entity.ErrorSource = ex.Source;
                    entity.StackTrace = ex.StackTrace;
                    objErrorMsg.Add( entity );
                }
            }
            return strMessage;
        }
        #endregion

        #region 设置错误信息

        /// <summary>
        /// SetErrorMsgEntity方法
        /// </summary>
        internal Int64 SetErrorMsgEntity( string p_strErrorName, string p_strErrorSource, Exception p_objEx, ref IErrorMsg p_objErrorMsg )
        {
            // Appends a new entity that uses p_strErrorName as both name and display name, and
            // marks the collection failed, without reading the language file. Returns 1 on success
            // and -1 if anything throws, such as the cast of a non-CErrorMsg.
            Int64 retVal = 0;
            try
            {
                if ( p_objErrorMsg == null )
                    p_objErrorMsg = new CErrorMsg();
                CErrorMsg obj = ( CErrorMsg )p_objErrorMsg;

                ErrorMsgEntity newEntity = new ErrorMsgEntity();
                // Defaults for the user-defined case are code 0 and empty messages, which
                // GetErrorMessage(ref) can later overwrite from the file.
                newEntity.ErrorCode = 0;
                newEntity.UserErrorMsg = string.Empty;
                newEntity.SysErrorMsg = string.Empty;
                obj.SetFlag( false );

                newEntity.ErrorName = p_strErrorName;
                newEntity.Error_DisplayName = p_strErrorName;
                if ( p_objEx == null )
                {
                    newEntity.RaiseErrorType = ErrorSourceType.User_Custom;
                    newEntity.StackTrace = string.Empty;
                    newEntity.ErrorSource = p_strErrorSource;
                }
                else
                {
                    // An exception supplies code -1001, its message for both texts, and its own
                    // Source instead of p_strErrorSource.
                    newEntity.ErrorCode = -1001;
                    newEntity.RaiseErrorType = ErrorSourceType.System_Exception;
                    newEntity.StackTrace = p_objEx.StackTrace;
                    newEntity.UserErrorMsg = p_objEx.Message;
                    newEntity.SysErrorMsg = p_objEx.Message;
                    newEntity.ErrorSource = p_objEx.Source;
                }
                obj.Add( newEntity );

                retVal = 1;
            }
            catch
            {
                retVal = -1;
            }
            return retVal;
        }

        /// <summary>
        /// SetDynamicErrorMsgEntity方法
        /// </summary>
        internal Int64 SetDynamicErrorMsgEntity( string p_strErrorName, string p_strErrorSource, string p_strErrorContent, Exception p_objEx, ref IErrorMsg p_objErrorMsg )
        {
            // Like SetErrorMsgEntity, but the caller supplies the message text, and the error code
            // stays 0 in both branches.
            Int64 retVal = 0;
            try
            {
                if ( p_objErrorMsg == null )
                    p_objErrorMsg = new CErrorMsg();
                CErrorMsg obj = ( CErrorMsg )p_objErrorMsg;

                ErrorMsgEntity newEntity = new ErrorMsgEntity();
                newEntity.ErrorCode = 0;
                newEntity.UserErrorMsg = string.Empty;
                newEntity.SysErrorMsg = string.Empty;
                obj.SetFlag( false );

                newEntity.ErrorName = p_strErrorName;
                newEntity.Error_DisplayName = p_strErrorName;
                // With an exception, the user text is p_strErrorContent and the system text is the
                // exception message. ErrorSource is always p_strErrorSource here, unlike in
                // SetErrorMsgEntity.
                if ( p_objEx != null )
                {
                    newEntity.RaiseErrorType = ErrorSourceType.System_Exception;
                    newEntity.StackTrace = p_objEx.StackTrace;
                    newEntity.ErrorSource = p_strErrorSource;
                    newEntity.SysErrorMsg = p_objEx.Message;
                    newEntity.UserErrorMsg = p_strErrorContent;
                }
                else
                {
                    // Without an exception, p_strErrorContent fills both the user and system
                    // texts.
                    newEntity.RaiseErrorType = ErrorSourceType.User_Custom;
                    newEntity.StackTrace = string.Empty;
                    newEntity.ErrorSource = p_strErrorSource;
                    newEntity.SysErrorMsg = p_strErrorContent;
                    newEntity.UserErrorMsg = p_strErrorContent;
                }
                obj.Add( newEntity );

                // Return codes match SetErrorMsgEntity: 1 after the entry is added, -1 on any
                // exception.
                retVal = 1;
            }
            catch
            {
                retVal = -1;
            }
            return retVal;
        }
        #endregion
    }
}
