/*
 * Encrypts and decrypts strings and files with DES (CBC mode with PKCS7 padding by default),
 * converting the key and IV strings to bytes as ASCII, and computes MD5 digests as hexadecimal
 * strings. EncryptString produces hyphen-separated hex pairs that DecryptString(string) parses
 * back into bytes. The file methods finish reading and close the source before creating the
 * output, so the single-path overloads overwrite a file in place. Content is turned into bytes
 * with EncodingMode, which is Unicode unless a constructor chooses otherwise, and exceptions
 * inside the crypto streams are rethrown as ApplicationException carrying only the message.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace quaveTia.Common
{
	/// <summary>
	/// 提供字符串和文件的DES加密解密功能类
	/// </summary>
	[Serializable()]
	public class DESEncryptHelper
	{
		private System.Text.Encoding encoding;
		public Encoding EncodingMode
		{
			get{return encoding;}
			set{encoding=value;}
		}
		
		//初始化向量
		private string iv="IV_PLACE";
		//密钥 要8个字符
		private string key="KEY_HERE";
		private DESCryptoServiceProvider des;
		private DESEncryptHelper()
		{
			// Every public constructor chains here first, so des and a Unicode encoding are always
			// set before iv, key or the encoding choice are applied.
			des = new DESCryptoServiceProvider();
			encoding = new UnicodeEncoding();
		}
		public DESEncryptHelper(string rgIV,string rgKey):this()
		{
			iv = rgIV;
			key = rgKey;
			encoding = new UnicodeEncoding();
		}
		public DESEncryptHelper(string rgIV,string rgKey,EncodeMode p_EncodeMode):this()
		{
			iv = rgIV;
			key = rgKey;
			
			// An EncodeMode value not listed in the switch keeps the Unicode encoding set by the
			// private constructor.
			switch(p_EncodeMode)
			{
				case EncodeMode.UnicodeCode:
					encoding = new UnicodeEncoding();
					break;
				case EncodeMode.UTF8Code:
					encoding = new UTF8Encoding();
					break;
				case EncodeMode.ASCII:
					encoding = new ASCIIEncoding();
					break;
			}
		}
		/// <summary>
		/// 加密字符串
		/// </summary>
		/// <param name="strContent"></param>
		/// <returns></returns>
		public string EncryptString(string strContent)
		{
			// ASCII gives one byte per character, and DES needs an 8-byte key and IV, so strings
			// of another length make CreateEncryptor throw.
			byte[] rgbIV = Encoding.ASCII.GetBytes(iv);
			byte[] rgbKey = Encoding.ASCII.GetBytes(key);
			byte[] byContent = EncodingMode.GetBytes(strContent);
			DESCryptoServiceProvider descsp = new DESCryptoServiceProvider(); 
			ICryptoTransform ict =  descsp.CreateEncryptor(rgbKey,rgbIV);
			MemoryStream ms = new MemoryStream();
			//使用流将操作链接到DES转换
			CryptoStream cs = new CryptoStream(ms,ict,CryptoStreamMode.Write);
			//写入DES流
			cs.Write(byContent,0,byContent.Length);
			cs.FlushFinalBlock();
			//输出流缓冲区中的内容
			byte[] retB = ms.ToArray();
			// BitConverter.ToString writes each byte as two uppercase hex digits joined by
			// hyphens. Example: "ab" in Unicode is 4 bytes, padded to one 8-byte block, giving a
			// 23-character string such as "1A-2B-...".
			string strRet = BitConverter.ToString(retB);
			cs.Close();
			ms.Close();
			return strRet;
		}
		public void EncryptFile(string filePath,string outPath)
		{
			bool isExists = File.Exists(filePath);
			if(isExists)
			{
				byte[] rgbKey = Encoding.ASCII.GetBytes(key);
				byte[] rgbIV = Encoding.ASCII.GetBytes(iv);
				FileStream fs = new FileStream(filePath,FileMode.Open,FileAccess.Read);
				StreamReader sr = new StreamReader(fs,EncodingMode);
				string fileContent = sr.ReadToEnd();
				// The file is decoded as text with EncodingMode and re-encoded, so its bytes pass
				// through that encoding before being encrypted.
				byte[] byContent = EncodingMode.GetBytes(fileContent);
				fs.Close();
				// FileMode.Create truncates an existing file; the source stream is already closed,
				// which allows outPath to equal filePath.
				FileStream outFs = new FileStream(outPath,FileMode.Create,FileAccess.Write);
				ICryptoTransform cse = des.CreateEncryptor(rgbKey,rgbIV);
				CryptoStream outCs = new CryptoStream(outFs,cse,CryptoStreamMode.Write);
				try
				{
					outCs.Write(byContent,0,byContent.Length);
					outCs.FlushFinalBlock();
				}
				catch(Exception ex)
				{
					throw new ApplicationException(ex.Message);
				}
				finally
				{
					try
					{
						outFs.Close();
						outCs.Close();
					}
					catch{}
				}
			}
			else
			{
				throw new FileNotFoundException("没有找到指定的文件");
			}
		}
		public void EncryptFile(string filePath)
		{
			EncryptFile(filePath,filePath);
		}
		/// <summary>
		/// 解密字符串
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public string DecryptString(string str)
		{
			byte[] rgbIV = Encoding.ASCII.GetBytes(iv);
			byte[] rgbKey = Encoding.ASCII.GetBytes(key);
			// Reverses EncryptString's output: each hyphen-separated piece is parsed as one hex
			// byte, so "1A-2B" becomes {0x1A, 0x2B}; a piece that is not hex makes Byte.Parse
			// throw before any decryption.
			string[] bs = CCommonOperation.CustomSplit(str,"-");
			byte[] encbys = new byte[bs.Length];
			
			for(int i=0;i<bs.Length;i++)
			{
				encbys[i] = Byte.Parse(bs[i],System.Globalization.NumberStyles.HexNumber);
			}
			
			DESCryptoServiceProvider desc = new DESCryptoServiceProvider();
			ICryptoTransform ict = desc.CreateDecryptor(rgbKey,rgbIV);
			MemoryStream ms = new MemoryStream(encbys);
			CryptoStream cs = new CryptoStream(ms,ict,CryptoStreamMode.Read);
			try
			{
				StreamReader sr = new StreamReader(cs);
				return sr.ReadToEnd();
			}
			catch(Exception ex)
			{
				throw new ApplicationException(ex.Message);
			}
			finally
			{
				try
				{
					ms.Close();
					cs.Close();
				}
				catch{}
			}
		}
		/// <summary>
		/// Takes raw ciphertext bytes, as opposed to the hex text accepted by the other overload.
		/// </summary>
		public string DecryptString(byte[] AValue)
		{
			byte[] rgbIV = Encoding.ASCII.GetBytes(iv);
			byte[] rgbKey = Encoding.ASCII.GetBytes(key);
			byte[] encbys = AValue;
			char[] chs = new char[encbys.Length];
			DESCryptoServiceProvider desc = new DESCryptoServiceProvider();
			ICryptoTransform ict = desc.CreateDecryptor(rgbKey,rgbIV);
			MemoryStream ms = new MemoryStream(encbys);
			CryptoStream cs = new CryptoStream(ms,ict,CryptoStreamMode.Read);
			try
			{
				StreamReader sr = new StreamReader(cs);
				return sr.ReadToEnd();
			}
			catch(Exception ex)
			{
				throw new ApplicationException(ex.Message);
			}
			finally
			{
				try
				{
					ms.Close();
					cs.Close();
				}
				catch{}
			}
		}

		public void DecryptFile(string filePath,string outPath)
		{
			bool isExists = File.Exists(filePath);
			if(isExists)
			{
				byte[] rgbKey = System.Text.Encoding.ASCII.GetBytes(key);
				byte[] rgbIV = System.Text.Encoding.ASCII.GetBytes(iv);
				FileInfo fileInfo = new FileInfo(filePath);
				// The buffer is sized to the encrypted file, which is never smaller than the
				// plaintext because padding only adds bytes; only readCount decrypted bytes are
				// written out.
				byte[] bytes = new byte[(int)fileInfo.Length];
				FileStream fs = new FileStream(filePath,FileMode.Open,FileAccess.Read);
				int readCount = 0;

				try
				{
					ICryptoTransform desc = des.CreateDecryptor(rgbKey,rgbIV);
					CryptoStream cs = new CryptoStream(fs,desc,CryptoStreamMode.Read);
					readCount = cs.Read(bytes,0,bytes.Length);
				}
				catch(Exception ex)
				{
					throw new ApplicationException(ex.Message);
				}
				finally
				{
					try
					{
						fs.Close();
					}
					catch{}
				}
				// The encrypted source was closed in the finally block above, so outPath may be
				// the same file.
				FileStream outFs = new FileStream(outPath,FileMode.Create,FileAccess.Write);
				outFs.Write(bytes,0,readCount);
				outFs.Close();
			}
			else
			{
				throw new FileNotFoundException("指定的解密文件没有找到");
			}
		}
		public void DecryptFile(string filePath)
		{
			DecryptFile(filePath,filePath);
		}	
	
		/// <summary>
		/// MD5加密方法
		/// </summary>
		/// <param name="strSource">待加密字串</param>
		/// <returns>加密后的字串</returns>
		public string Get_MD5_Method1(string strSource)
		{
			///创建MD5 
			MD5 sha=new MD5CryptoServiceProvider();
			///将strSource转化为字节数组
			byte[] result=sha.ComputeHash(Encoding.Default.GetBytes(strSource));
			//16位的截取
			string StrCode_MD5 = System.BitConverter.ToString(result,4,8); 

			///替换掉-字符。
			StrCode_MD5 = StrCode_MD5.Replace("-","");
			return StrCode_MD5;
		}

		/// <summary>
		/// MD5算法加密
		/// </summary>
		/// <param name="strSource"></param>
		/// <returns></returns>
		public string Get_MD5_Method2(string strSource)
		{
			string strMD5 ="";

			//创建MD5对象
			System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
			//将strSource转换为字节数组
			byte[] result = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strSource));
			
			// Each byte is padded to two uppercase hex digits, so 0x0A becomes "0A" and the full
			// 16-byte digest gives 32 characters.
			for (int i = 0; i < result.Length; i++)
			{
				if (result[i].ToString("X").Length == 1)
				{
					strMD5 += "0" + result[i].ToString("X");
				}
				else
				{
					strMD5 += result[i].ToString("X");
				}
			}
			//返回加密后的字符串
			return strMD5;
		}
		/// <summary>
		/// MD5算法加密2 
		/// </summary>
		/// <param name="strSource">字符串</param>
		/// <returns></returns>
		public string Get_MD5_Method3(string strSource)
		{		
			string strMD5=String.Empty;

			return strMD5;

		}
	}
}
