/*
 * Writes time-stamped text to log files, and for most calls the static m_intLogFileSetting decides
 * whether anything is written at all. Every file path ends in the four-argument Log2File: it
 * truncates or appends, creates a missing directory, writes "[time] text" followed by a blank
 * line, and reports the outcome as a bool. The other overloads fill in defaults such as the
 * current time, append mode, fixed files like log\errcode.txt or logerror.txt, or the Windows
 * event log. The static WriteLog and WriteErrorLog helpers take one shared lock, put the calling
 * method's name in front of the text, and write to log\RunLog.txt or log\ErrorLog.txt. Relative
 * names other than errcode.txt resolve against the process working directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using quaveTia.Common;

namespace quaveTia.Common
{
    /// <summary>
    /// Log写入工具，使用方法：
    ///  CLogText.m_IntLogFileSetting = 1;
    ///  CLogText.WriteLog(msg, true);
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    class CLogText : MarshalByRefObject
    {
        /// <summary>
        /// LOG的标志，=1就开启Log；非1则表示不开启Log。
        /// </summary>
        private static int m_intLogFileSetting = (int)EnumLog.Open;//默认为开启

        /// <summary>
        /// This lock is shared by the static helpers and the two-argument Log2File. C# locks are
        /// reentrant on one thread, so WriteLog can hold the lock and then call Log2File, which
        /// takes it again without blocking.
        /// </summary>
        private static readonly object m_obj = new object();

        /// <summary>
        /// 设置LOG标记（1：开启；非1：关闭）。
        /// </summary>
        public static int m_IntLogFileSetting
        {
            get { return CLogText.m_intLogFileSetting; }
            set { CLogText.m_intLogFileSetting = value; }
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="strFileName">
        /// 文件名称。
        /// </param>
        /// <param name="blnAllWaysNew">
        /// 是否总是新建文件。
        /// </param>
        /// <param name="strText">
        /// 写入内容。
        /// </param>
        /// <param name="strTime">
        /// 写入时间。
        /// </param>
        /// <returns></returns>
        public bool Log2File(string strFileName, bool blnAllWaysNew, string strText, string strTime)
        {
            // Declared outside the try so that finally can close whichever writer was opened, even
            // when WriteLine fails.
            StreamWriter streamWriter = null;
            try
            {
                FileInfo file = new FileInfo(strFileName);
                if (file.Exists)
                {
                    // A file of 2,000,000 bytes or more is emptied and restarted whatever
                    // blnAllWaysNew says. For example, a 2,100,000-byte log is cleared before this
                    // entry is written.
                    if (file.Length >= 2000000)
                    {//文件大小大于2M
                        streamWriter = file.CreateText();
                    }
                    else
                    {
                        if (blnAllWaysNew)
                        {
                            streamWriter = file.CreateText();
                        }
                        else
                        {
                            streamWriter = file.AppendText();
                        }
                    }
                }
                else
                {
                    // When the file is new and its folder is missing, as with log\RunLog.txt on
                    // first use, the folder is created first; CreateText would otherwise throw
                    // DirectoryNotFoundException.
                    if (!Directory.Exists(file.DirectoryName))
                    {
                        Directory.CreateDirectory(file.DirectoryName);
                    }
                    streamWriter = file.CreateText();
                }

                //格式化输出，输出时间在前，文本在后
                streamWriter.WriteLine("[" + strTime + "] " + strText);
                // The empty line separates consecutive entries in the file.
                streamWriter.WriteLine();
            }
            catch (IOException e) { logthis(e); return false; }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
            }
            // Reached only when nothing was thrown. An IOException returns false from the catch
            // after logthis has run. Any other exception type, such as
            // UnauthorizedAccessException, reaches the caller after finally has closed the writer.
            return true;
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="strFileName">
        /// 文件名称。
        /// </param>
        /// <param name="strText">
        /// 写入内容。
        /// </param>
        /// <param name="strTime">
        /// 写入时间。
        /// </param>
        /// <returns></returns>
        public bool Log2File(string strFileName, string strText, string strTime)
        {
            // When logging is off, returns false without touching the file; otherwise it always
            // appends unless the size limit forces a restart.
            if (m_intLogFileSetting != (int)EnumLog.Open)
            {
                return false;
            }
            return Log2File(strFileName, false, strText, strTime);
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="strFileName">
        /// 文件名称。
        /// </param>
        /// <param name="blnAllWaysNew">
        /// 是否总是新建文件。
        /// </param>
        /// <param name="strText">
        /// 写入内容。
        /// </param>
        /// <returns></returns>
        public bool Log2File(string strFileName, bool blnAllWaysNew, string strText)
        {
            // The time stamp is DateTime.Now in the current culture's default format.
            if (m_intLogFileSetting != (int)EnumLog.Open)
            {
                return false;
            }
            return Log2File(strFileName, blnAllWaysNew, strText, System.DateTime.Now.ToString());
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="strFileName">
        /// 文件名称。
        /// </param>
        /// <param name="strText">
        /// 写入内容。
        /// </param>
        /// <returns></returns>
        public bool Log2File(string strFileName, string strText)
        {
            // Unlike the other overloads, this one takes m_obj and swallows every exception, so
            // its callers only ever see true or false.
            bool blnIsLogOK = false;
            try
            {
                lock (m_obj)
                {//构建模板一旦处于书写的过程中，不允许再开始书写
                    if (m_intLogFileSetting != (int)EnumLog.Open) { return false; }
                    blnIsLogOK = Log2File(strFileName, false, strText, System.DateTime.Now.ToString());
                }
            }
            catch
            {
            }
            return blnIsLogOK;

        }

        /// <summary>
        /// 写入Log（重载的函数：当参数p_blnEventLogFlag=true 表示写入系统日志。）。
        /// </summary>
        /// <param name="strFileName">
        /// 文件名称。
        /// </param>
        /// <param name="strText">
        /// 写入内容。
        /// </param>
        /// <param name="p_blnEventLogFlag">
        /// 是否写入系统日志（p_blnEventLogFlag = true：写入系统日志；p_blnEventLogFlag = false 写入传统Log。）。
        /// </param>
        /// <returns></returns>
        public bool Log2File(string strFileName, string strText, bool p_blnEventLogFlag)
        {
            bool blnIsLogOK = false;
            // With the event-log flag set, strFileName becomes the event source name instead of a
            // path and the on/off setting is not checked. The returned value stays false in that
            // branch.
            if (!p_blnEventLogFlag)
            {
                if (m_intLogFileSetting != (int)EnumLog.Open) { return false; }
                blnIsLogOK = Log2File(strFileName, false, strText, System.DateTime.Now.ToString());
            }
            else
            {
                EventLog.WriteEntry(strFileName, strText);
            }
            return blnIsLogOK;
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="p_strText"></param>
        /// <returns></returns>
        public bool Log2File(string p_strText) //错误代码
        {
            string strFileName;
            // This path is built from the application base directory, not the working directory,
            // so the file location does not move when the working directory changes.
            strFileName = System.AppDomain.CurrentDomain.BaseDirectory + "log\\errcode.txt";
            if (m_intLogFileSetting != (int)EnumLog.Open)
            {
                return false;
            }
            return Log2File(strFileName, false, p_strText, System.DateTime.Now.ToString());
        }

        /// <summary>
        /// 在发生异常时自动调用该方法记录错误日志，日志路径为"logerror.txt"
        /// </summary>
        /// <param name="objEx">捕捉到的异常</param>
        /// <returns></returns>
        public bool LogError(Exception objEx)
        {
            bool blnIsLogOK = false;
            // Writes when the setting is Open or DetailsError. So DetailsError turns on these
            // error files while the plain Log2File overloads stay silent, because those require
            // Open.
            if (m_intLogFileSetting == (int)EnumLog.Open || m_intLogFileSetting == (int)EnumLog.DetailsError)
            {
                string strException = objEx.Message
                    + Environment.NewLine + objEx.StackTrace
                    + Environment.NewLine + objEx.Source + Environment.NewLine;
                Exception objSubEx = objEx.InnerException;
                // Walks the whole InnerException chain, outermost first, adding message, stack
                // trace and source for each level.
                while (objSubEx != null)
                {
                    strException += objSubEx.Message
                        + Environment.NewLine + objSubEx.StackTrace
                        + Environment.NewLine + objSubEx.Source + Environment.NewLine;

                    objSubEx = objSubEx.InnerException;
                }

                // Each entry carries two time stamps: the bracketed default-format one added by
                // Log2File, and a yyyy-MM-dd hh:mm:ss one in front of the text. hh is the 12-hour
                // clock with no AM/PM marker, so 3 PM shows as 03.
                blnIsLogOK = Log2File("logerror.txt", false
                    , DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "|" + strException, System.DateTime.Now.ToString());
            }
            return blnIsLogOK;
        }


        /// <summary>
        /// Builds and writes the same text as LogError(Exception), then optionally rethrows the
        /// exception.
        /// </summary>
        public bool LogDetailError(Exception objEx, bool p_blnIsThrowException)
        {
            bool blnIsLogOK = false;
            if (m_intLogFileSetting == (int)EnumLog.Open || m_intLogFileSetting == (int)EnumLog.DetailsError)
            {
                string strException = objEx.Message
                    + Environment.NewLine + objEx.StackTrace
                    + Environment.NewLine + objEx.Source + Environment.NewLine;
                Exception objSubEx = objEx.InnerException;
                while (objSubEx != null)
                {
                    strException += objSubEx.Message
                        + Environment.NewLine + objSubEx.StackTrace
                        + Environment.NewLine + objSubEx.Source + Environment.NewLine;

                    objSubEx = objSubEx.InnerException;
                }

                blnIsLogOK = Log2File("logerror.txt", false
                    , DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "|" + strException, System.DateTime.Now.ToString());
            }

            // The rethrow happens after the write attempt and whether or not logging was on, so
            // the file already holds the original trace when the caller sees the exception.
            if (p_blnIsThrowException)
            { throw objEx; }

            return blnIsLogOK;
        }

        /// <summary>
        /// Same file, same gating and same date prefix as LogError(Exception), but only the given
        /// message is written.
        /// </summary>
        public bool LogError(string p_strMessage)
        {
            bool blnIsLogOK = false;
            if (m_intLogFileSetting == (int)EnumLog.Open || m_intLogFileSetting == (int)EnumLog.DetailsError)
            {
                blnIsLogOK = Log2File("logerror.txt", false
                    , DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "|" + p_strMessage, System.DateTime.Now.ToString());
            }
            return blnIsLogOK;
        }

        /// <summary>
        /// Overwrites logfile.txt in the working directory with just the latest I/O error message.
        /// An exception thrown here leaves the catch block of Log2File and reaches its caller.
        /// </summary>
        private void logthis(IOException e)
        {
            StreamWriter sw = File.CreateText("logfile.txt");
            sw.WriteLine(e.Message);
            sw.Close();
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="MethodName">
        /// 方法。
        /// </param>
        /// <param name="LogText">
        /// 写入的文本。
        /// </param>
        /// <param name="HasLog">
        /// 是否Log。
        /// </param>
        public static void WriteLog(string MethodName, string LogText, bool HasLog)
        {
            // A false HasLog skips everything, including the lock. When it is true, the write
            // still happens only if the setting is Open, because the two-argument Log2File checks
            // it.
            if (HasLog)
            {
                lock (m_obj)
                {
                    // A new instance per call is enough, since the only state that matters is
                    // static.
                    CLogText c = new CLogText();
                    try
                    {
                        // The text looks like "Function Called in  Save: ", then CRLF and LogText,
                        // and Log2File then puts the bracketed time in front.
                        c.Log2File("log\\RunLog.txt", "Function Called in  " + MethodName + ": \r\n" + LogText);
                    }
                    finally { c = null; }
                }
            }
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="LogText">
        /// 写入的文本。
        /// </param>
        /// <param name="HasLog">
        /// 是否Log。
        /// </param>
        public static void WriteLog(string LogText, bool HasLog)
        {
            if (HasLog)
            {
                lock (m_obj)
                {
                    // Frame 0 is this method, so frame 1 is its direct caller; a call from
                    // Order.Save is labelled Order.Save().
                    System.Diagnostics.StackTrace s = new System.Diagnostics.StackTrace();
                    string menthod = s.GetFrame(1).GetMethod().Name;

                    string typeName = s.GetFrame(1).GetMethod().DeclaringType.Name;

                    string methodName = typeName + "." + menthod + "()";
                    CLogText c = new CLogText();
                    try
                    {
                        c.Log2File("log\\RunLog.txt", "Function Called in  " + methodName + ": \r\n" + LogText);
                    }
                    finally { c = null; }
                }
            }
        }

        /// <summary>
        /// Same as WriteLog(MethodName, LogText, HasLog), except the target is log\ErrorLog.txt and
        /// an ErrorMessage: label goes before the text.
        /// </summary>
        public static void WriteErrorLog(string MethodName, string LogText, bool HasLog)
        {
            if (HasLog)
            {
                lock (m_obj)
                {
                    CLogText c = new CLogText();
                    try
                    {
                        c.Log2File("log\\ErrorLog.txt", "Function Called in  " + MethodName + ": \r\n ErrorMessage:" + LogText);
                    }
                    finally { c = null; }
                }
            }
        }

        /// <summary>
        /// 写入Log。
        /// </summary>
        /// <param name="LogText">
        /// 写入的文本。
        /// </param>
        /// <param name="HasLog">
        /// 是否Log。
        /// </param>
        public static void WriteErrorLog(string LogText, bool HasLog)
        {
            if (HasLog)
            {
                lock (m_obj)
                {
                    // Finds the caller from frame 1 in the same way as WriteLog(string, bool).
                    System.Diagnostics.StackTrace s = new System.Diagnostics.StackTrace();
                    string menthod = s.GetFrame(1).GetMethod().Name;

                    string typeName = s.GetFrame(1).GetMethod().DeclaringType.Name;

                    string methodName = typeName + "." + menthod + "()";
                    CLogText c = new CLogText();
                    try
                    {
                        c.Log2File("log\\ErrorLog.txt", "Function Called in  " + methodName + ": \r\n ErrorMessage:" + LogText);
                    }
                    finally { c = null; }
                }
            }
        }

    }
}
