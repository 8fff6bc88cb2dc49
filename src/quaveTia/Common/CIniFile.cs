using System;
using System.Text;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// ini配置文件处理类
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CIniFile
    {
        /// <summary>
        /// 配置文件名
        /// </summary>
        private string FFileName;
        /// <summary>
        /// 读函数
        /// </summary>
        /// <param name="lpAppName"></param>
        /// <param name="lpKeyName"></param>
        /// <param name="nDefault"></param>
        /// <param name="lpFileName"></param>
        /// <returns></returns>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileInt")]
        static extern int GetPrivateProfileInt(
            string lpAppName,
            string lpKeyName,
            int nDefault,
            string lpFileName);

        /// <summary>
        /// The buffer is a byte array, and DllImport marshals as ANSI by default, so results come
        /// back in the system ANSI code page. That is why readers decode with
        /// Encoding.GetEncoding(0).
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private extern static int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            byte[] lpReturnedString, 
            int nSize,
            string lpFileName);
        /// <summary>
        /// 写函数
        /// </summary>
        /// <param name="lpAppName"></param>
        /// <param name="lpKeyName"></param>
        /// <param name="lpString"></param>
        /// <param name="lpFileName"></param>
        /// <returns></returns>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName,
            string lpString, string lpFileName);

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="filename"></param>
        public CIniFile(string filename)
        {

            // A name without a directory is looked up by the Windows profile functions in the
            // Windows directory, not the working directory.
            FFileName = filename;
        }

        /// <summary>
        /// 读Int
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="intDefault"></param>
        /// <returns></returns>
        public int ReadInt(string section, string key, int intDefault)
        {
            // Returns intDefault when the section or key is missing.
            return GetPrivateProfileInt(section, key, intDefault, FFileName);

        }
        /// <summary>
        /// 读string
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="strDefault"></param>
        /// <returns></returns>
        public string ReadString(string section, string key, string strDefault)
        {

            byte[] vReturnStr = new byte[65535];//缓冲区已提到足够大,不用担心装不下(一般配置文件没有这么大. 
            // The size passed is GetUpperBound(0), 65534, one less than the buffer. The return
            // count is in bytes, so Substring cuts at the first null, dropping the terminator and
            // the trailing zero bytes.
            int vk = GetPrivateProfileString(section, key, strDefault, vReturnStr, vReturnStr.GetUpperBound(0), FFileName);
            string vStr = System.Text.Encoding.GetEncoding(0).GetString(vReturnStr);
            vStr = vStr.Substring(0, vStr.IndexOf('\0'));//把string截断;
            // Trim removes surrounding spaces, so "  abc " reads back as "abc"; a missing key
            // yields the trimmed default.
            return vStr.Trim();


        }

        /// <summary>
        /// 写Int
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="intVal"></param>
        public void WriteInt(string section, string key, int iVal)
        {
            WritePrivateProfileString(section, key, iVal.ToString(), FFileName);

        }
        /// <summary>
        /// 写string
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="strVal"></param>
        public void WriteString(string section, string key, string strVal)
        {
            WritePrivateProfileString(section, key, strVal, FFileName);

        }
        /// <summary>
        /// 删除键值
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Ident"></param>
        public void DelKey(string section, string key)
        {
            
            // Passing null as the value deletes the key.
            WritePrivateProfileString(section, key, null, FFileName);
        }
        /// <summary>
        /// 删除节
        /// </summary>
        /// <param name="section"></param>
        public void DelSection(string section)
        {
            // Passing null as the key deletes the whole section.
            WritePrivateProfileString(section, null, null, FFileName);
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="AIniFile"></param>
        /// <param name="ASection"></param>
        /// <param name="AIdent"></param>
        /// <param name="AValue"></param>
        public static void StaticWriteString(string AIniFile, string ASection, string AIdent, string AValue)
        {
            WritePrivateProfileString(ASection, AIdent, AValue, AIniFile);
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="AIniFile"></param>
        /// <param name="ASection"></param>
        /// <param name="AIdent"></param>
        /// <param name="ADefaultValue"></param>
        /// <returns></returns>
        public static string StaticReadString(string AIniFile, string ASection, string AIdent, string ADefaultValue)
        {
            // a file that is not there gives the default, as GetPrivateProfileString does (and kernel32, which Mono lacks, is not called)
            if (!System.IO.File.Exists(AIniFile)) return (ADefaultValue ?? string.Empty).Trim();
            byte[] vReturnStr = new byte[65535];//缓冲区已提到足够大,不用担心装不下(一般配置文件没有这么大. 
            int vk = GetPrivateProfileString(ASection, AIdent, ADefaultValue, vReturnStr, vReturnStr.GetUpperBound(0), AIniFile);
            string vStr = System.Text.Encoding.GetEncoding(0).GetString(vReturnStr);
            vStr = vStr.Substring(0, vStr.IndexOf('\0'));//把string截断;
            return vStr.Trim();
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="AIniFile"></param>
        /// <param name="ASection"></param>
        /// <param name="AIdent"></param>
        /// <param name="AValue"></param>
        public static void StaticWriteBool(string AIniFile, string ASection, string AIdent, bool AValue)
        {
            WritePrivateProfileString(ASection, AIdent, AValue.ToString(), AIniFile);
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="AIniFile"></param>
        /// <param name="ASection"></param>
        /// <param name="AIdent"></param>
        /// <param name="ADefaultValue"></param>
        /// <returns></returns>
        public static bool StaticReadBool(string AIniFile, string ASection, string AIdent, bool ADefaultValue)
        {
            // The default is passed as "True" or "False", so a missing key reads back as the
            // default.
            string vStr = StaticReadString(AIniFile, ASection, AIdent, ADefaultValue.ToString());
            bool vResult = false;
            try
            {
                // Convert.ToBoolean accepts only "True" and "False", case-insensitive. "T" and "1"
                // are handled below. "yes", "0" and an empty value all read as false, not as the
                // default.
                vResult = System.Convert.ToBoolean(vStr);
            }
            catch (Exception)
            {
                vResult = false;
                if (!string.IsNullOrEmpty(vStr))
                {
                    vStr = vStr.Trim();
                    if (string.Equals(vStr, "True", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(vStr, "T", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(vStr, "1", StringComparison.OrdinalIgnoreCase))
                    {
                        vResult = true;
                    }
                    else
                    {
                        vResult = false;
                    }

                }

            }

            return vResult;

        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="AIniFile"></param>
        /// <param name="ASection"></param>
        /// <param name="AIdent"></param>
        /// <param name="AValue"></param>
        public static void StaticWriteInt(string AIniFile, string ASection, string AIdent, int AValue)
        {
            WritePrivateProfileString(ASection, AIdent, AValue.ToString(), AIniFile);
        }
        /// <summary>
        /// 读Int
        /// </summary>
        /// <param name="AIniFile"></param>
        /// <param name="ASection"></param>
        /// <param name="AIdent"></param>
        /// <param name="ADefValue"></param>
        /// <returns></returns>
        public static int StaticReadInt(string AIniFile, string ASection, string AIdent, int ADefValue)
        {
            string vStr = StaticReadString(AIniFile, ASection, AIdent, ADefValue.ToString());
            Int32 vResult = 0;
            try
            {
                // A missing key yields the default, but a present value that is not a valid Int32,
                // such as "12a" or "", gives 0 instead.
                vResult = Convert.ToInt32(vStr);
            }
            catch (Exception)
            {
                vResult = 0;

            }

            return vResult;


        }

        /// <summary>
        /// 获取ini文件内所有section到数组中。
        /// 各section之间以\0分隔
        /// </summary>
        /// <returns></returns>
        public string[] GetSectionArray()
        {
            string[] vResult = null;
            // With a null section and key, the buffer receives section names separated by \0. For
            // "id\0name\0\0" the result is ["id","name"].
            int intstringLen = 16384; // 分配16K内存。（具备足够的能力）
            // 结尾用两个\0表示。
            byte[] mybyte = new byte[intstringLen];

            // 最后生成的buffer:id\0name\0address\0\0
            int vLength = GetPrivateProfileString(null, null, null, mybyte, intstringLen, FFileName);
            // Null, not an empty array, when the file has no sections or does not exist.
            if (vLength != 0)
            {
                string vSectionStr = System.Text.Encoding.GetEncoding(0).GetString(mybyte, 0, vLength);
                vResult = vSectionStr.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            }

            return vResult;
        }
    }
}
