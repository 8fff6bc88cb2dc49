/*
 * Converts between strings and byte arrays through StreamWriter and StreamReader, which default to
 * UTF-8.
 */
using System.IO;

namespace quaveTia.Common
{
    public static class StringHelper
    {
        /// <summary>
        /// 将一个字符串转换为一个字节数组
        /// </summary>
        public static byte[] ToByteArray(string text)
        {
            MemoryStream s = new MemoryStream();
            StreamWriter sr = new StreamWriter(s);

            sr.Write(text);
            sr.Flush();
            s.Position = 0;

            // ToArray returns every byte written. StreamWriter on a stream writes UTF-8 without a
            // byte-order mark, and a null string gives an empty array.
            return s.ToArray();
        }
        /// <summary>
        /// 将一个字节数组转换为字符串
        /// </summary>
        public static string ToString(byte[] buffer)
        {
            string ret = string.Empty;

            if (buffer!=null)
            {
                MemoryStream s = new MemoryStream(buffer);
                // StreamReader honours a leading byte-order mark and otherwise reads UTF-8. A null
                // buffer skips this block and yields an empty string.
                StreamReader sr = new StreamReader(s);

                s.Position = 0;
                ret = sr.ReadToEnd();
            }
            return ret;
        }
    }
}
