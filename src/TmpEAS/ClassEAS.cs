/*
 * Wraps the vbAES library's AES component so callers can encrypt and decrypt strings and turn byte
 * arrays into strings. Each method creates its own Albelia_AESClass instance, so calls share no
 * state and may come in any order. Encryption returns the library's result string as UTF-8 bytes,
 * and decryption decodes the bytes as UTF-8 before passing them to DecryptAES.
 */
namespace TmpEAS
{
    /// <summary>
    /// 描述：调用C#的加解密算法(Dll接口调用)
    /// 引用：vbAES
    /// http://msdn.microsoft.com/zh-cn/library/dd380824.aspx
    /// http://msdn.microsoft.com/zh-cn/library/dd380849.aspx
    /// </summary>
    public class ClassEAS
    {
        /// <summary>
        /// The class holds no state, so the constructor has nothing to set up.
        /// </summary>
        public ClassEAS()
        { 
            
        }

        /// <summary>
        /// 使用AES加密字符串，结果按UTF8编码为字节数组返回。
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sStr"></param>
        /// <returns></returns>
        public byte[] bGetEncryptAES(string sKey, string sStr)
        {
            byte[] bReturn = null;
            vbAES.Albelia_AES sClassAES = new vbAES.Albelia_AESClass();
            string sEncrypt = "";

            // The library takes the key and text by ref, so the method's own parameter copies are
            // passed, and only its string result is encoded to bytes.
            sEncrypt = sClassAES.EncryptAES(ref sKey, ref sStr);
            bReturn = System.Text.Encoding.UTF8.GetBytes(sEncrypt);

            return bReturn;
        }

        /// <summary>
        /// 将字节数组按UTF8解码为字符串后，使用AES解密。
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="bEncrypt"></param>
        /// <returns></returns>
        public string bGetDncryptAES(string sKey, byte[] bEncrypt)
        {
            string sReturn = "";
            string sChanges = "";

            vbAES.Albelia_AES sClassAES = new vbAES.Albelia_AESClass();

            // The input should be the UTF-8 bytes from bGetEncryptAES, so that decoding gives back
            // the same encrypted string.
            sChanges = System.Text.Encoding.UTF8.GetString(bEncrypt);
            sReturn = sClassAES.DecryptAES(ref sKey, ref sChanges);

            return sReturn;
        }

        /// <summary>
        /// 用于ASP.Net和C#交互-ArrayBuffer
        /// </summary>
        /// <param name="bEncrypt"></param>
        /// <returns></returns>
        public string sGetEncrypt(byte[] bEncrypt)
        {
            string sReturn = "";
            // The library method takes a System.Array by ref, so the byte array is assigned to
            // that type first.
            System.Array bGetDncry = bEncrypt;
            vbAES.Albelia_AES sClassAES = new vbAES.Albelia_AESClass();

            sReturn = sClassAES.GetEncryptStr(ref bGetDncry);

            return sReturn;
        }

        /// <summary>
        /// 用于ASP.Net和C#交互-ArrayBuffer
        /// </summary>
        /// <param name="bDecrypt"></param>
        /// <returns></returns>
        public string sGetDecrypt(byte[] bDecrypt)
        {
            string sReturn = "";
            // The bytes are converted to System.Array in the same way as in sGetEncrypt before the
            // library call.
            System.Array bGetDncry = bDecrypt;
            vbAES.Albelia_AES sClassAES = new vbAES.Albelia_AESClass();
         
            sReturn = sClassAES.GetEncryptStr(ref bGetDncry);

            return sReturn;
        }
    }
}
