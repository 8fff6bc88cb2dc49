/*
 * Computes MD5 digests of a string or of a file's text and returns them as uppercase hex with no
 * separators; both paths hash the UTF-16 (Encoding.Unicode) bytes of the text, not raw file bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace quaveTia.Common
{
	/// <summary>
	/// 提供MD5运算的帮助类
	/// </summary>
	/// 
	[Serializable()]
	public class MD5EncryptHelper
	{
		private MD5 md5;
		public MD5EncryptHelper()
		{
			md5 = new MD5CryptoServiceProvider();
		}
		public string GetMD5FromString(string str)
		{
			
			byte[] buffer = System.Text.Encoding.Unicode.GetBytes(str);
			byte[] newBuffer = md5.ComputeHash(buffer,0,buffer.Length);
			return BitConverter.ToString(newBuffer).Replace("-", "");
		}
		public string GetMD5FromFile(string filePath)
		{
			bool isExists = File.Exists(filePath);
			if(isExists)
			{
				FileStream fs = new FileStream(filePath,FileMode.Open,FileAccess.Read);
				StreamReader sr = new StreamReader(fs,Encoding.Unicode);
				// The file is read as Unicode text and re-encoded, so a file in another encoding
				// is hashed after that conversion, and a missing file raises
				// FileNotFoundException.
				string fileContent = sr.ReadToEnd();
				byte[] Buf = Encoding.Unicode.GetBytes(fileContent);
				byte[] NewBuf = md5.ComputeHash(Buf,0,Buf.Length);
				fs.Close();
				return BitConverter.ToString(NewBuf).Replace("-", "");
			}
			else
			{
				throw new FileNotFoundException("指定的文件没有找到");
			}
		}
	}
}
