/*
 * Writes log entries to text files, or to the Windows event log, controlled by a static setting
 * shared by every instance. The four-argument Log2File does the actual write: it appends a
 * timestamped entry and truncates the file once it reaches 2,000,000 bytes. The other overloads
 * fill in the file name or time and check the setting first. LogError and LogDetailError format
 * exceptions into logerror.txt, while WriteLog and WriteErrorLog write run and error entries under
 * the base directory's log folder. A static lock object serializes the locked paths across
 * instances.
 */
using System; 
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class LogManagerHelper
    {
        /// <summary>
        /// 日志文件设置 0 不记录日志 1 记录日志
        /// </summary>
        public static int m_IntLogFileSetting
        {
            // Static, so changing it affects every logger. Open enables all the checking
            // overloads, while DetailsError enables only LogError and LogDetailError. The
            // four-argument Log2File does not read this setting at all.
            get { return m_intLogFileSetting; }
            set { m_intLogFileSetting = value; }
        }

        //保存到文件并指定当前时间
        public bool Log2File(string strFileName, bool blnAllWaysNew, string strText, string strTime)
        {
            // Writes regardless of the log setting; the calling overloads do that check.
            StreamWriter sw = null;
            try
            {
                FileInfo fileInfo = new FileInfo(strFileName);
                if (fileInfo.Exists)
                {
                   
                    //如文件大于2M自动创建并清空文件
                    if (fileInfo.Length >= 2000000)
                    {

                        // A file of 2,000,000 bytes or more is recreated empty before writing. For
                        // example, at 2,100,000 bytes the old content is dropped and only this
                        // entry remains.
                        sw = fileInfo.CreateText();
                    }
                    else if (blnAllWaysNew)
                    {
                        sw = fileInfo.CreateText();
                    }
                    else
                    {
                        sw = fileInfo.AppendText();
                    }

                }
                else
                {
                    // A missing folder is created first so that CreateText can succeed.
                    if (!Directory.Exists(fileInfo.DirectoryName))
                    {
                        Directory.CreateDirectory(fileInfo.DirectoryName);
                    }
                    sw = fileInfo.CreateText();
                }

                // Each entry is the bracketed time, a space and the text, followed by a blank
                // line.
                sw.WriteLine("[" + strTime + "] " + strText);
                sw.WriteLine();
            }
            catch (IOException e)
            {
                // Only IOException is caught here. Its message goes to logfile.txt, resolved
                // against the process's current directory, and the method returns false. Other
                // exception types leave the method after the finally block has run.
                logthis(e);

                return false;
            }
            finally
            {
                // The writer is closed on every path, including after a failed write.
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return true;
        }


        //保存到文件
        public bool Log2File(string strFileName, string strText, string strTime)
        {
            if (m_intLogFileSetting != (int)EnumLog.Open) return false;
            return Log2File(strFileName, false, strText, strTime);
        }

        //保存到文件并指定当前时间
        public bool Log2File(string strFileName, bool blnAllWaysNew, string strText)
        {
            if (m_intLogFileSetting != (int)EnumLog.Open) return false;
            return Log2File(strFileName, blnAllWaysNew, strText, DateTime.Now.ToString());
        }

        //保存到文件并指定当前时间
        public bool Log2File(string strFileName, string strText)
        {
            bool result = false;
            try
            {
                // Takes the static m_obj lock, and any exception becomes a false result. WriteLog
                // and WriteErrorLog call this while already holding m_obj; Monitor locks are
                // reentrant on the same thread, so this does not block.
                lock (m_obj)
                {
                    if (m_intLogFileSetting != (int)EnumLog.Open) return false;

                    result = Log2File(strFileName, false, strText, DateTime.Now.ToString());
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        //保存到文件并指定当前时间
        public bool Log2File(string strFileName, string strText, bool p_blnEventLogFlag)
        {
            bool result = false;
            //如果是保存到系统事件中
            if (!p_blnEventLogFlag)
            {
                // When p_blnEventLogFlag is true, the entry goes to the event log with strFileName
                // used as the source name. In that case the file setting is not checked, and the
                // result stays false even when the write succeeds.
                if (m_intLogFileSetting != (int)EnumLog.Open) return false;

                result = Log2File(strFileName, false, strText, DateTime.Now.ToString());
            }
            else
            {
                EventLog.WriteEntry(strFileName, strText);
            }
            return result;
        }

        //保存到文件
        public bool Log2File(string p_strText)
        {
            // The default target is log\errcode.txt under the application base directory.
            string p_strFileName = AppDomain.CurrentDomain.BaseDirectory + "log\\errcode.txt";
            if (m_intLogFileSetting != (int)EnumLog.Open) return false;

            return Log2File(p_strFileName, false, p_strText, DateTime.Now.ToString());
        }

        //保存到LogError(Exception objEx)
        public bool LogError(System.Exception objEx)
        {
            bool result = false;
            // Writes under either DetailsError or Open. The text chains Message, StackTrace and
            // Source for the exception and then for each inner exception, down to the innermost.
            if (m_intLogFileSetting == (int)EnumLog.DetailsError || m_intLogFileSetting == (int)EnumLog.Open)
            {
                string exMessage = objEx.Message + System.Environment.NewLine + objEx.StackTrace + System.Environment.NewLine + objEx.Source + System.Environment.NewLine; ;
                for (System.Exception tmp = objEx.InnerException; tmp != null; tmp = tmp.InnerException)
                    exMessage += tmp.Message + System.Environment.NewLine + tmp.StackTrace + System.Environment.NewLine + tmp.Source + System.Environment.NewLine;

                // logerror.txt is a relative path, so the file lands in the current directory. The
                // text carries its own yyyy-MM-dd hh:mm:ss stamp, where hh is a 12-hour clock
                // (15:04 shows as 03:04), in addition to the bracketed time.
                result = Log2File("logerror.txt", false, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "|" + exMessage, DateTime.Now.ToString());
            }
            return result;
        }

        public bool LogDetailError(Exception objEx,bool p_blnIsThrowException)
        {
            bool result = false;

            if (m_intLogFileSetting == (int)EnumLog.DetailsError || m_intLogFileSetting == (int)EnumLog.Open)
            {
                string exMessage = objEx.Message + System.Environment.NewLine + objEx.StackTrace + System.Environment.NewLine + objEx.Source + System.Environment.NewLine; ;
                for (System.Exception tmp = objEx.InnerException; tmp != null; tmp = tmp.InnerException)
                    exMessage += tmp.Message + System.Environment.NewLine + tmp.StackTrace + System.Environment.NewLine + tmp.Source + System.Environment.NewLine;

                result = Log2File("logerror.txt", false, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "|" + exMessage, DateTime.Now.ToString());
            }

            // Logging happens first, so the exception is recorded even when it is then rethrown.
            if (p_blnIsThrowException)
            {
                throw objEx;
            }

            return result;
        }

        //保存到LogError(Exception objEx)
        public bool LogError(string p_strMessage)
        {
            bool result = false;
            if (m_intLogFileSetting == (int)EnumLog.DetailsError || m_intLogFileSetting == (int)EnumLog.Open)
            {
                result = Log2File("logerror.txt", false, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "|" + p_strMessage, DateTime.Now.ToString());
            }
            return result;
        }


        //错误时写自定义出错日志
        private void logthis(IOException e)
        {

            // Recreates logfile.txt on each call, so the file holds only the latest IOException
            // message.
            StreamWriter sw = System.IO.File.CreateText("logfile.txt");
            sw.WriteLine(e.Message);
            sw.Close();
        }


        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="MethodName">日志记录信息</param>
        /// <param name="LogText">日志记录信息</param>
        /// <param name="HasLog">由客户端负责判断是否记录</param>
        public void WriteLog(string MethodName, string LogText, bool HasLog)
        {
            // The caller decides through HasLog, and the static setting is still checked inside
            // Log2File.
            if (HasLog)
            {
                lock (m_obj)
                {
                    try
                    {
                        //这是记录运行过程的日志对象
                        string filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log\\RunLog.txt");
                        Log2File(filePath, "Function Called in  " + MethodName + ": \r\n " + LogText);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// 写日志
        /// </summary>  
        /// <param name="LogText">日志信息</param>
        /// <param name="HasLog">由客户端负责判断是否记录</param>
        public void WriteLog(string LogText, bool HasLog)
        {
            if (HasLog)
            {
                lock (m_obj)
                {

                    //这是堆栈
                    StackTrace MyTrace = new StackTrace();
                    //这是上一层堆栈的方法名字
                    string MethodName = MyTrace.GetFrame(1).GetMethod().Name;

                    // Frame 1 is the method that called this one, which gives a label such as
                    // ClassName.MethodName().
                    string ClassName = MyTrace.GetFrame(1).GetMethod().DeclaringType.Name;

                    string Message = ClassName + "." + MethodName + "()";
                    try
                    {
                        //这是记录运行过程的日志对象
                        string filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log\\RunLog.txt");

                        Log2File(filePath, "Function Called in  " + Message + ": \r\n " + LogText);
                    }
                    catch { }
                }
            }
        }



        /// <summary>
        /// 写系统错误日志
        /// </summary>
        /// <param name="MethodName">日志记录信息</param>
        /// <param name="LogText">日志记录信息</param>
        /// <param name="HasLog">是否记录日志</param>
        public void WriteErrorLog(string MethodName, string LogText, bool HasLog)
        {
            if (HasLog)
            {
                lock (m_obj)
                {
                    try
                    {
                        //这是记录错误日志的日志对象
                        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log\\ErrorLog.txt");

                        // Error entries go to log\ErrorLog.txt with an ErrorMessage: prefix, using
                        // the same locking and exception swallowing as WriteLog.
                        Log2File(filePath, "Function Called in  " + MethodName + ": \r\n ErrorMessage:" + LogText);
                    }
                    catch { }
                }
            }
        }



        /// <summary>
        /// 写系统错误日志
        /// </summary>
        /// <param name="LogText">日志信息</param>
        /// <param name="HasLog">是否记录日志</param>
        public void WriteErrorLog(string LogText, bool HasLog)
        {
            if (HasLog)
            {
                lock (m_obj)
                {

                    //这是堆栈
                    StackTrace MyTrace = new StackTrace();
                    //这是上一层堆栈的方法名字
                    string MethodName = MyTrace.GetFrame(1).GetMethod().Name;

                    string ClassName = MyTrace.GetFrame(1).GetMethod().DeclaringType.Name;

                    string Message = ClassName + "." + MethodName + "()";
                    try
                    {
                        //这是记录错误日志的日志对象
                        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log\\ErrorLog.txt");

                        Log2File(filePath, "Function Called in  " + Message + ": \r\n ErrorMessage:" + LogText);
                    }
                    catch
                    {
                    }
                }
            }
        }
        //日志文件设置
        private static int m_intLogFileSetting = (int)EnumLog.Open;

        /// <summary>
        /// Static, so one lock covers all instances and every file written through the locked
        /// paths.
        /// </summary>
        private static readonly object m_obj = new object();
    }
}
