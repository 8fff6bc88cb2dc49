// Stand-in for the COM library vbAES (class Albelia_AESClass), which 024 TmpEAS.ClassEAS wraps.
// The COM server cannot be had here; this does real AES (Rijndael, 256-bit key, CBC, PKCS7) with
// System.Security.Cryptography. The key text is taken as UTF-8, padded with zeros or cut to
// 32 bytes; the IV is the first 16 bytes of that key. Cipher text travels as Base64 text.
using System;
using System.Security.Cryptography;
using System.Text;

namespace vbAES
{
    public interface Albelia_AES
    {
        string EncryptAES(ref string sKey, ref string sStr);

        string DecryptAES(ref string sKey, ref string sStr);

        string GetEncryptStr(ref Array bData);
    }

    public class Albelia_AESClass : Albelia_AES
    {
        private static Rijndael CreateAlgorithm(string sKey)
        {
            byte[] key = new byte[32];
            byte[] keyText = Encoding.UTF8.GetBytes(sKey ?? string.Empty);
            Array.Copy(keyText, key, Math.Min(keyText.Length, key.Length));
            byte[] iv = new byte[16];
            Array.Copy(key, iv, iv.Length);
            Rijndael aes = Rijndael.Create();
            aes.Key = key;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public string EncryptAES(ref string sKey, ref string sStr)
        {
            using (Rijndael aes = CreateAlgorithm(sKey))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(sStr ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string DecryptAES(ref string sKey, ref string sStr)
        {
            using (Rijndael aes = CreateAlgorithm(sKey))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(sStr);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        /// <summary>
        /// The text form of bytes that bGetEncryptAES returned (UTF-8).
        /// </summary>
        public string GetEncryptStr(ref Array bData)
        {
            return Encoding.UTF8.GetString((byte[])bData);
        }
    }
}
