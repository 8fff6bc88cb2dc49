/*
 * Resolves error names and message names to localized text read from per-culture XML files under
 * the application's Language folder. The two files are loaded into static DataSets that every
 * instance shares. Every lookup first compares the stored culture with the current fallback UI
 * culture and reloads the file if they differ. Failures are not thrown: they come back as
 * ErrorMsgEntity items in a CErrorMsg collection, usually with code -1001. The two Set methods
 * build error entities from the caller's arguments without looking anything up. The file also
 * exposes fixed log and config paths under the application base directory.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Threading;

using quaveTia.Common.Utility;

namespace quaveTia.Common
{
	#region 内部类

	/// <summary>
	/// The DataSets and current-language strings are static, so all instances share one cache of
	/// each kind. The file paths are instance fields, and each instance's InitFileName recomputes
	/// them.
	/// </summary>
	internal class clsInnerCommonUnit
	{
		#region 字段

		//fields----------------------------------------
		internal static string LogFilePath
		{
			get{return m_strLogFilePath;} 
		}

		/// <summary>
		/// The static paths are built once when the type initializes, as the application base
		/// directory followed by a relative part such as log\RunLog.txt.
		/// </summary>
		private static readonly string m_strLogFilePath = System.AppDomain.CurrentDomain.BaseDirectory  + "log\\RunLog.txt";

		internal static string ErrorLogFilePath
		{
			get{return m_strErrorLogFilePath;} 
		}

		private static readonly string m_strErrorLogFilePath = System.AppDomain.CurrentDomain.BaseDirectory  + "log\\ErrorLog.txt";

		internal static string ConfigFilePath
		{
			get{return m_strConfigFilePath;} 
		}

		/// <summary>
		/// ConfigFilePath and DBConfigFilePath both resolve to the same config folder.
		/// </summary>
		private static readonly string m_strConfigFilePath = System.AppDomain.CurrentDomain.BaseDirectory  + "config\\";

		internal static string DBConfigFilePath
		{
			get{return m_strDBConfigFilePath;} 
		}

		private static readonly string m_strDBConfigFilePath = System.AppDomain.CurrentDomain.BaseDirectory  + "config\\";

		internal static int DBParamsIndex
		{
			get{return intDBParamsIndex;} 
		}

		private static readonly int intDBParamsIndex = 100;

		/// <summary>
		/// 错误消息数据集
		/// </summary>
		private static System.Data.DataSet m_dsErrorMsg = null;

		/// <summary>
		/// 消息数据集
		/// </summary>
		private static System.Data.DataSet m_dsMessage = null;

		/// <summary>
		/// 错误消息锁对象
		/// </summary>
		private static readonly object m_ErrMsg_obj = new object();

		/// <summary>
		/// 消息锁对象
		/// </summary>
		private static readonly object m_Message_obj = new object();

		/// <summary>
		/// 错误消息当前语言
		/// </summary>
		private static string m_strErrMsg_CurrLanguage = string.Empty;

		/// <summary>
		/// 消息当前语言
		/// </summary>
		private static string m_strMessage_CurrLanguage = string.Empty;

		//message---------------------
		/// <summary>
		/// 返回错误语言文件名（含路径）.
		/// </summary>
		private string m_strErrorMessageFilePath = System.AppDomain.CurrentDomain.BaseDirectory  + "Language\\";

		/// <summary>
		/// 返回消息语言文件名（含路径）.
		/// </summary>
		private string m_strMessageFilePath =System.AppDomain.CurrentDomain.BaseDirectory  + "Language\\";

		/// <summary>
		/// 消息文件全名
		/// </summary>
		private string m_strFullMessageFileName = string.Empty;

		/// <summary>
		/// 错误消息文件全名
		/// </summary>
		private string m_strFullErrorMessageFileName = string.Empty;

		#endregion

		#region 构造函数

		/// <summary>
		/// The constructor computes the culture-specific file names at once, so a load can run
		/// straight after construction.
		/// </summary>
		internal clsInnerCommonUnit()
		{
			InitFileName();
		}

		/// <summary>
		/// 初始化文件名
		/// </summary>
		private void InitFileName()
		{
			// The culture's ToString form, for example "zh-CN", is used both as the folder name
			// and inside the file name.
			System.Globalization.CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
	
			// With culture zh-CN this gives the base directory followed by
			// Language\zh-CN\ErrorMessage.zh-CN.xml. It replaces the folder-only value the field
			// was initialized with.
			this.m_strErrorMessageFilePath = System.AppDomain.CurrentDomain.BaseDirectory  + "Language\\" + UICultureInfo.ToString() + "\\ErrorMessage." + UICultureInfo.ToString() + ".xml";
			// The message file follows the pattern LanuageMessage.<culture>.xml, and files on disk
			// must use exactly this name.
			this.m_strMessageFilePath = System.AppDomain.CurrentDomain.BaseDirectory  + "Language\\" + UICultureInfo.ToString() + "\\LanuageMessage." + UICultureInfo.ToString() + ".xml";

		}
		#endregion

		#region 私有方法

		/// <summary>
		/// 转义筛选表达式中的字符串值
		/// </summary>
		private static string EscapeFilterValue(string p_strValue)
		{
			// Doubles each single quote so the value fits inside a quoted DataTable.Select
			// literal: O'Brien becomes O''Brien. A null value becomes an empty string.
			return p_strValue == null ? string.Empty : p_strValue.Replace("'", "''");
		}

		#region Err Msg
		/// <summary>
		/// 加载错误名与消息对应数据集,如果个语种文件夹不存在返回Null
		/// </summary>
		private void LoadErrorMsgData(ref System.Data.DataSet p_dsErrorMsg)
		{
			try
			{
				CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
				// The language is recorded before the load is attempted, so a failed load still
				// counts as done for this culture. Later calls retry only through
				// InitErrorMsgData's null check or after a culture change.
				m_strErrMsg_CurrLanguage = UICultureInfo.ToString().Trim();
				this.m_strFullErrorMessageFileName = m_strErrorMessageFilePath;

				if ( File.Exists( m_strErrorMessageFilePath ) )
				{
					// ReadSchema takes the schema written inline in the XML, which must define the
					// T_SystemError_Define table used by the lookups.
					p_dsErrorMsg.ReadXml( m_strErrorMessageFilePath, System.Data.XmlReadMode.ReadSchema );
				}
				else  //文件不存在
				{
					// The parameter is passed by ref, so this sets the static m_dsErrorMsg itself
					// to null. The lookups test for null to choose the "language file missing"
					// result.
					p_dsErrorMsg = null;
				}
			}
			catch
			{
				// Any read or parse failure is treated the same as a missing file.
				p_dsErrorMsg = null;
			}

		}
		/// <summary>
		/// 重新加载错误语言文件
		/// </summary>
		internal void ReLoadErrorMsgData()
		{
			// Monitor locks are re-entrant, so GetErrorMessage can call this while it already
			// holds m_ErrMsg_obj.
			lock( m_ErrMsg_obj )
			{
				this.InitFileName();
				m_dsErrorMsg = new System.Data.DataSet();
				this.LoadErrorMsgData( ref m_dsErrorMsg );
			}
		}

		/// <summary>
		/// 初始化错误语言消息，为线程安全而建
		/// </summary>
		internal void InitErrorMsgData()
		{
			// Because a failed load leaves the DataSet null, each call after a failure tries the
			// load again.
			if( m_dsErrorMsg == null )  //如果语言集为空则创建
			{
				lock( m_ErrMsg_obj )
				{
					this.InitFileName();
					m_dsErrorMsg = new System.Data.DataSet();
					this.LoadErrorMsgData( ref m_dsErrorMsg );
				}
			}
			else  //如果不为空再判断语言是否切换
			{
				//判断当前语言是否已切换
				CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
				// A culture change since the last load forces a reload, even when the current
				// DataSet is valid.
				if( !m_strErrMsg_CurrLanguage.Equals( UICultureInfo.ToString().Trim() ) )
				{
					this.ReLoadErrorMsgData();
				}
			}
		}
		#endregion


		#region Message
		/// <summary>
		/// 加载名与消息对应数据集,如果个语种文件夹不存在返回Null
		/// </summary>
		private void LoadMsgData(ref System.Data.DataSet p_dsMsg)
		{
			try
			{
				CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
				// As with error messages, the language is stored before the load, whether or not
				// it succeeds.
				m_strMessage_CurrLanguage = UICultureInfo.ToString().Trim();
				this.m_strFullMessageFileName = m_strMessageFilePath;
				if ( File.Exists( m_strMessageFilePath ) )
				{
					p_dsMsg.ReadXml( m_strMessageFilePath, System.Data.XmlReadMode.ReadSchema );
				}
				else  //文件不存在
				{
					// Through ref this nulls the static m_dsMessage, which GetMessage reads as
					// "file missing".
					p_dsMsg = null;
				}
			}
			catch
			{
				p_dsMsg = null;
			}

		}
		/// <summary>
		/// 重新加载语言文件
		/// </summary>
		internal void ReLoadMsgData()
		{
			// Uses a separate lock from the error data, so message and error lookups do not block
			// each other.
			lock( m_Message_obj )
			{
				this.InitFileName();
				m_dsMessage = new System.Data.DataSet();
				this.LoadMsgData( ref m_dsMessage );
			}
		}

		/// <summary>
		/// 初始化语言消息，为线程安全而建
		/// </summary>
		internal void InitMessageData()
		{
			// A null DataSet, from no load yet or a failed one, triggers a load; otherwise only a
			// culture change does.
			if( m_dsMessage == null )  //如果语言集为空则创建
			{
				lock( m_Message_obj )
				{
					this.InitFileName();
					m_dsMessage = new System.Data.DataSet();
					this.LoadMsgData( ref m_dsMessage );
				}
			}
			else  //如果不为空再判断语言是否切换
			{
				//判断当前语言是否已切换
				CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
				if( !m_strMessage_CurrLanguage.Equals( UICultureInfo.ToString().Trim() ) )
				{
					this.ReLoadMsgData();
				}
			}
		}
		#endregion
		#endregion ------------------------------------------end of private

		#region 内部(系统)方法
		#region 错误语言以及数据和实体的转换，获取错误码，拼接错误集合

		/// <summary>
		/// 根据错误集合中的错误名填充对应的错误信息
		/// </summary>
		/// <param name="p_objErrorMsg">错误集合</param>
		/// <returns></returns>
		internal bool GetErrorMessage( ref CErrorMsg p_objErrorMsg  )
		{
			bool blnTemp = false;
			System.Data.DataTable objDt = null;

			System.Data.DataRow[] objDrs = null;

			string strErrorName = string.Empty;

			// The lock covers both the reload check and the whole loop, so the shared DataSet
			// cannot be replaced partway through a lookup.
			lock( m_ErrMsg_obj )
			{
				//判断当前语言是否已切换
				CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
				if( !m_strErrMsg_CurrLanguage.Equals( UICultureInfo.ToString().Trim() ) )
				{
					this.ReLoadErrorMsgData();
				}
				try
				{
					// Through ref a null collection is replaced, so the caller always gets a
					// collection back.
					if( p_objErrorMsg == null )
					{
						p_objErrorMsg = new CErrorMsg();
					}

					if( m_dsErrorMsg != null )  //存在
					{
						// The Tables indexer returns null for a missing table, and the Select call
						// then throws into the catch below.
						objDt = m_dsErrorMsg.Tables["T_SystemError_Define"];
						foreach( ErrorMsgEntity objErrorMsgEntity in p_objErrorMsg )
						{
							strErrorName = objErrorMsgEntity.ErrorName;
							// For ErrorName Err_A the filter is m_error_name = 'Err_A'. Only the
							// first matching row is used, and entities with no matching row are
							// left unchanged.
							objDrs = objDt.Select("m_error_name = '" + EscapeFilterValue( strErrorName ) + "'" );
							if( objDrs != null && objDrs.Length > 0 )
							{
								//默认初始化错误码为-1，错误码全部是数字

								long lngErrorCode = -1;
								// A null code becomes -1. When the text is not a number, TryParse
								// sets lngErrorCode to 0, not -1.
								if( Convert.IsDBNull(objDrs[0]["m_error_code"]) )
								{
									objErrorMsgEntity.ErrorCode = -1;
								}
								else
								{
									long.TryParse( objDrs[0]["m_error_code"].ToString(), out lngErrorCode );
									objErrorMsgEntity.ErrorCode = lngErrorCode;
								}

								if( !Convert.IsDBNull(objDrs[0]["m_error_displayname"]) )
								{
									objErrorMsgEntity.Error_DisplayName = objDrs[0]["m_error_displayname"].ToString();
								}

								if( !Convert.IsDBNull(objDrs[0]["m_error_usermsg"]) )
								{
									objErrorMsgEntity.UserErrorMsg = objDrs[0]["m_error_usermsg"].ToString();
								}

								// For system exceptions, SysErrorMsg keeps the exception text
								// already on the entity instead of taking the table's text.
								if( objErrorMsgEntity.RaiseErrorType != ErrorSourceType.System_Exception )
								{
									if( !Convert.IsDBNull(objDrs[0]["m_error_sysmsg"]) )
									{
										objErrorMsgEntity.SysErrorMsg = objDrs[0]["m_error_sysmsg"].ToString();
									}
								}
							}
						}

						// Returns true whenever the DataSet is loaded, even if no name matched.
						blnTemp = true;
					}
					else  //不存在
					{
						// With no language file, an entity naming the file that was looked for is
						// appended with code -1001, and the collection is flagged with
						// SetFlag(false).
						blnTemp = false;

						if( p_objErrorMsg == null )
						{
							p_objErrorMsg = new CErrorMsg();
						}
						p_objErrorMsg.SetFlag(false);
						ErrorMsgEntity objErrorMsgEntity = new ErrorMsgEntity();
						objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
						objErrorMsgEntity.ErrorCode = -1001;
						objErrorMsgEntity.Error_DisplayName = "Error_LanguageNoExist";
						objErrorMsgEntity.ErrorName = "Error_LanguageNoExist";
						objErrorMsgEntity.UserErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
						objErrorMsgEntity.SysErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
						objErrorMsgEntity.ErrorSource = "GetErrorMessage" ;
						objErrorMsgEntity.StackTrace = string.Empty;
						p_objErrorMsg.Add(objErrorMsgEntity);
					}
				}
				catch( Exception p_objEx )
				{
					// Any exception during the lookup is appended as a System_Exception entity.
					// Entities already filled in before the failure keep their values.
					if( p_objErrorMsg == null )
					{
						p_objErrorMsg = new CErrorMsg();
					}
					p_objErrorMsg.SetFlag(false);
					ErrorMsgEntity objErrorMsgEntity = new ErrorMsgEntity();
					objErrorMsgEntity.RaiseErrorType = ErrorSourceType.System_Exception;
					objErrorMsgEntity.ErrorCode = -1001;
					objErrorMsgEntity.ErrorName = "Error_SysException";
					objErrorMsgEntity.UserErrorMsg = p_objEx.Message;
					objErrorMsgEntity.SysErrorMsg = p_objEx.Message;
					objErrorMsgEntity.ErrorSource = p_objEx.Source;
					objErrorMsgEntity.StackTrace = p_objEx.StackTrace;
					p_objErrorMsg.Add(objErrorMsgEntity);
					
					blnTemp = false;

				}
			}
			
			return blnTemp;
		}
		/// <summary>
		/// 根据错误名返回相应错误内容和Exception
		/// </summary>
		/// <param name="p_strErrorName">错误名</param>
		/// <param name="p_objErrorMsgEntity">返回错误Entity</param>
		/// <returns>错误信息</returns>
		internal bool GetErrorMessage( string p_strErrorName,Exception p_objEx, out ErrorMsgEntity p_objErrorMsgEntity )
		{
			bool blnTemp = false;
			// The out entity is always assigned, so callers can read it whether the method returns
			// true or false.
			p_objErrorMsgEntity = new ErrorMsgEntity();
			System.Data.DataTable objDt = null;

			System.Data.DataRow[] objDrs = null;

			lock( m_ErrMsg_obj )
			{
				//判断当前语言是否已切换
				CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
				if( !m_strErrMsg_CurrLanguage.Equals( UICultureInfo.ToString().Trim() ) )
				{
					this.ReLoadErrorMsgData();
				}
				try
				{
					if( m_dsErrorMsg != null )  //存在
					{
						objDt = m_dsErrorMsg.Tables["T_SystemError_Define"];
						objDrs = objDt.Select("m_error_name = '" + EscapeFilterValue( p_strErrorName ) + "'" );
						if( objDrs != null && objDrs.Length > 0 )
						{
							// Unlike the collection overload, long.Parse throws on a non-numeric
							// code, and the catch then replaces the whole entity.
							p_objErrorMsgEntity.ErrorCode = Convert.IsDBNull(objDrs[0]["m_error_code"]) ?-1: long.Parse(objDrs[0]["m_error_code"].ToString());
							p_objErrorMsgEntity.ErrorName = p_strErrorName;
							p_objErrorMsgEntity.Error_DisplayName = Convert.IsDBNull(objDrs[0]["m_error_displayname"]) ?string.Empty: objDrs[0]["m_error_displayname"].ToString();
							p_objErrorMsgEntity.UserErrorMsg = Convert.IsDBNull(objDrs[0]["m_error_usermsg"]) ?string.Empty: objDrs[0]["m_error_usermsg"].ToString();
							// Whether p_objEx is null decides the entity's type. Custom errors
							// take the table's system message, while exceptions take their own
							// message, stack trace and source.
							if( p_objEx == null )  //自定义的错误
							{
								p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
								p_objErrorMsgEntity.SysErrorMsg = Convert.IsDBNull(objDrs[0]["m_error_sysmsg"]) ?string.Empty: objDrs[0]["m_error_sysmsg"].ToString();
								p_objErrorMsgEntity.StackTrace = string.Empty;
							}
							else//系统异常
							{
								p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.System_Exception;
								p_objErrorMsgEntity.SysErrorMsg = p_objEx.Message;
								p_objErrorMsgEntity.StackTrace = p_objEx.StackTrace;
								p_objErrorMsgEntity.ErrorSource = p_objEx.Source;
							}

							blnTemp = true;
						}
						else
						{
							// With no matching row, the result is false and the entity stays at
							// its defaults, with ErrorName unset.
							blnTemp = false;
						}
					}
					else  //不存在
					{
						// A missing language file gives the same -1001 Error_LanguageNoExist
						// entity as the collection overload.
						blnTemp = false;
						p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
						p_objErrorMsgEntity.ErrorCode = -1001;
						p_objErrorMsgEntity.Error_DisplayName = "Error_LanguageNoExist";
						p_objErrorMsgEntity.ErrorName = "Error_LanguageNoExist";
						p_objErrorMsgEntity.UserErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
						p_objErrorMsgEntity.SysErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullErrorMessageFileName;
						p_objErrorMsgEntity.ErrorSource = "GetErrorMessage" ;
						p_objErrorMsgEntity.StackTrace = string.Empty;
					}

				}
				catch( Exception p_objError )
				{
					// The catch discards any partly filled entity and starts a new one carrying
					// the exception's details.
					p_objErrorMsgEntity = new ErrorMsgEntity();
					p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.System_Exception;
					p_objErrorMsgEntity.ErrorCode = -1001;
					p_objErrorMsgEntity.ErrorName = string.Empty;
					p_objErrorMsgEntity.UserErrorMsg = p_objError.Message;
					p_objErrorMsgEntity.SysErrorMsg = p_objError.Message;
					p_objErrorMsgEntity.ErrorSource = p_objError.Source;
					p_objErrorMsgEntity.StackTrace = p_objError.StackTrace;

					blnTemp = false;
				}
			}

			return blnTemp;
		}
		#endregion

		#region 获取预定义信息的方法
		/// <summary>
		/// 根据信息名返回数据集中对应信息
		/// </summary>
		/// <param name="p_strMessageName">信息名</param>
		internal string GetMessage( string p_strMessageName,out CErrorMsg p_objErrorMsg )
		{
			System.Data.DataTable objDt = null;
			string strTemp = string.Empty;
			// A fresh collection is created on every call. The returned string is empty both when
			// the name is not found and on failure, so callers must inspect this collection to
			// tell the cases apart.
			p_objErrorMsg = new CErrorMsg();
			lock( m_Message_obj )
			{
				//判断当前语言是否已切换
				CultureInfo UICultureInfo = CCommonOperation.GetConsoleFallbackUICulture();
				if( !m_strMessage_CurrLanguage.Equals( UICultureInfo.ToString().Trim() ) )
				{
					this.ReLoadMsgData();
				}
				try
				{
					if( m_dsMessage != null )  //存在
					{
						objDt = m_dsMessage.Tables["T_Message_Define"];
						strTemp = string.Empty;
						// The message name is escaped the same way as error names before it is
						// placed in the filter.
						DataRow[] objDrs =  objDt.Select("m_msg_name = '" + EscapeFilterValue( p_strMessageName ) + "'" );
						if( objDrs != null && objDrs.Length > 0 )
						{
							// Only the first match is used. A DBNull content gives an empty
							// string, because DBNull.ToString returns one.
							strTemp =  objDrs[0]["m_msg_content"].ToString();
						}
					}
					else  //不存在
					{
						// The string result stays empty, and the missing file is reported only
						// through the collection.
						p_objErrorMsg.SetFlag(false);
						ErrorMsgEntity objErrorMsgEntity = new ErrorMsgEntity();
						objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
						objErrorMsgEntity.ErrorCode = -1001;
						objErrorMsgEntity.Error_DisplayName = "Error_LanguageNoExist";
						objErrorMsgEntity.ErrorName = "Error_LanguageNoExist";
						objErrorMsgEntity.UserErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullMessageFileName;
						objErrorMsgEntity.SysErrorMsg = "LanguageNoExist,FileName:" + this.m_strFullMessageFileName;
						objErrorMsgEntity.ErrorSource = "GetMessage" ;
						objErrorMsgEntity.StackTrace = string.Empty;
						p_objErrorMsg.Add(objErrorMsgEntity);
					}

				}
				catch( Exception p_objException )
				{
					// The result is reset so a failure never returns partial text.
					strTemp = string.Empty;
					p_objErrorMsg.SetFlag(false);
					ErrorMsgEntity objErrorMsgEntity = new ErrorMsgEntity();
					objErrorMsgEntity.RaiseErrorType = ErrorSourceType.System_Exception;
					objErrorMsgEntity.ErrorCode = -1001;
					objErrorMsgEntity.ErrorName = string.Empty;
					objErrorMsgEntity.UserErrorMsg = p_objException.Message;
					objErrorMsgEntity.SysErrorMsg = p_objException.Message;
					objErrorMsgEntity.ErrorSource = p_objException.Source;
					objErrorMsgEntity.StackTrace = p_objException.StackTrace;
					p_objErrorMsg.Add(objErrorMsgEntity);
				}
			}
			return strTemp;

		}
		#endregion


		#region 错误记录入数据集
		/// <summary>
		///  由错误名返回错误集数据
		/// </summary>
		/// <param name="p_strErrorName">错误名</param>
		/// <param name="p_strErrorSource">错误来源</param>
		/// <param name="p_objErrorMsg">错误数据集</param>
		/// <returns></returns>
		internal long SetErrorMsgEntity(string p_strErrorName,string p_strErrorSource ,Exception p_objEx, ref CErrorMsg p_objErrorMsg)
		{
			// Returns 1 after an entity is added and -1 if anything throws. No lookup in the
			// language DataSet is done here.
			long lngReturn = 0;
			try
			{
				if( p_objErrorMsg == null )
				{
					p_objErrorMsg = new CErrorMsg();
				}

				ErrorMsgEntity p_objErrorMsgEntity = new ErrorMsgEntity();
				// Custom errors keep code 0 and empty messages, because only the exception branch
				// overwrites them.
				p_objErrorMsgEntity.ErrorCode = 0;
				p_objErrorMsgEntity.UserErrorMsg = string.Empty;
				p_objErrorMsgEntity.SysErrorMsg = string.Empty;

				// SetFlag(false) is called on every call, so even a custom error marks the
				// collection the same way the failure paths do.
				p_objErrorMsg.SetFlag(false);

				p_objErrorMsgEntity.ErrorName = p_strErrorName;
				// The display name is just the error name, since no localized text is looked up.
				p_objErrorMsgEntity.Error_DisplayName = p_strErrorName;
				if( p_objEx == null )
				{
					p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
					p_objErrorMsgEntity.StackTrace = string.Empty;
					p_objErrorMsgEntity.ErrorSource = p_strErrorSource;
				}
				else
				{
					// Exceptions get code -1001, and their message fills both the user and system
					// text; the source comes from the exception, not from p_strErrorSource.
					p_objErrorMsgEntity.ErrorCode = -1001;
					p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.System_Exception;
					p_objErrorMsgEntity.StackTrace = p_objEx.StackTrace;
					p_objErrorMsgEntity.UserErrorMsg = p_objEx.Message;
					p_objErrorMsgEntity.SysErrorMsg = p_objEx.Message;
					p_objErrorMsgEntity.ErrorSource = p_objEx.Source;
				}

				p_objErrorMsg.Add(p_objErrorMsgEntity);
				lngReturn = 1;
			}
			catch
			{
				lngReturn = -1;
			}
			return lngReturn;
		}


		/// <summary>
		///  由错误名返回错误集数据
		/// </summary>
		/// <param name="p_strErrorName">错误名</param>
		/// <param name="p_strErrorSource">错误来源</param>
		/// <param name="p_strErrorContent">错误内容</param>
		/// <param name="p_objErrorMsg">错误数据集</param>
		/// <returns></returns>
		internal long SetDynamicErrorMsgEntity(string p_strErrorName,string p_strErrorSource,string p_strErrorContent,Exception p_objEx, ref CErrorMsg p_objErrorMsg)
		{
			// Same return codes as SetErrorMsgEntity, but the caller supplies the message text
			// directly.
			long lngReturn = 0;
			try
			{
				if( p_objErrorMsg == null )
				{
					p_objErrorMsg = new CErrorMsg();
				}

				ErrorMsgEntity p_objErrorMsgEntity = new ErrorMsgEntity();
				p_objErrorMsgEntity.ErrorCode = 0;
				p_objErrorMsgEntity.UserErrorMsg = string.Empty;
				p_objErrorMsgEntity.SysErrorMsg = string.Empty;

				p_objErrorMsg.SetFlag(false);

				p_objErrorMsgEntity.ErrorName = p_strErrorName;
				p_objErrorMsgEntity.Error_DisplayName = p_strErrorName;
				// With an exception, the user sees the caller's text while the system message
				// holds the exception message.
				if( p_objEx != null )
				{
					p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.System_Exception;
					p_objErrorMsgEntity.StackTrace = p_objEx.StackTrace;
					// ErrorSource is the caller's value in both branches, unlike
					// SetErrorMsgEntity, which takes it from the exception.
					p_objErrorMsgEntity.ErrorSource = p_strErrorSource;
					p_objErrorMsgEntity.SysErrorMsg = p_objEx.Message;
					p_objErrorMsgEntity.UserErrorMsg = p_strErrorContent;
				}
				else
				{
					p_objErrorMsgEntity.RaiseErrorType = ErrorSourceType.User_Custom;
					p_objErrorMsgEntity.StackTrace = string.Empty;
					p_objErrorMsgEntity.ErrorSource = p_strErrorSource;
					// Without an exception, the caller's text fills both message fields, and the
					// error code stays 0.
					p_objErrorMsgEntity.SysErrorMsg = p_strErrorContent;
					p_objErrorMsgEntity.UserErrorMsg = p_strErrorContent;
				}

				p_objErrorMsg.Add(p_objErrorMsgEntity);
				lngReturn = 1;
			}
			catch
			{
				lngReturn = -1;
			}
			return lngReturn;
		}
		#endregion

		#endregion 
	}
	#endregion
}
