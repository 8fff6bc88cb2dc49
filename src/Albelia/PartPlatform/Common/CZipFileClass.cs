/*
 * Compresses data with GZip into a target file; one overload also returns the compressed bytes.
 * The input can be a file path, a stream or a byte array. Every overload holds the whole input in
 * memory and creates the target's directory when the path names one. It then writes through a
 * GZipStream over a FileStream opened with FileMode.Create, which overwrites an existing file.
 * Errors while writing the compressed data become false. Opening the target happens outside the
 * try, however, so an error there is not caught.
 */
using System.IO;
using System.IO.Compression;

namespace Albelia.PartPlatform.Common
{
	/// <summary>
	/// 压缩类
	/// </summary>
	public class CZipFileClass
	{
		/// <summary>
		/// 提供文件的压缩功能
		/// </summary>
		/// <param name="AFileToZip">需要压缩的文件</param>
		/// <param name="ASaveZipFile">压缩后的文件</param>
		/// <returns>压缩是否成功</returns>
        public static bool ZipFile(string AFileToZip, string ASaveZipFile)
        {
            bool bOK = true;
            // A missing source file returns false, and no target is created.
            if (File.Exists(AFileToZip))
            {
                byte[] bBuffer = null;
                //读入源数据
                using (FileStream fileStream = new FileStream(AFileToZip, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The whole file is read with a single Read call. If that call returns fewer
                    // bytes than the file length, bOK becomes false and nothing is written.
                    bBuffer = new byte[fileStream.Length];
                    int totalBytes = fileStream.Read(bBuffer, 0, bBuffer.Length);
                    if (totalBytes != bBuffer.Length)
                    {
                        fileStream.Close();
                        bOK = false;
                    }
                    fileStream.Close();
                }
                if (bOK == true)
                {
                    // GetDirectoryName gives an empty string for a bare name such as "out.gz". In
                    // that case no directory is created, and the file is written to the current
                    // directory.
                    string sSavePath = Path.GetDirectoryName(ASaveZipFile);
                    if (!string.IsNullOrEmpty(sSavePath) && !Directory.Exists(sSavePath))
                    {
                        Directory.CreateDirectory(sSavePath);
                    }

                    //目的数据流
                    using (FileStream fsWrite = new FileStream(ASaveZipFile, FileMode.Create))
                    {
                        try
                        {
                            // With leaveOpen true, closing the GZipStream flushes the compressed
                            // data and the GZip trailer into fsWrite without closing it. It has to
                            // be closed before fsWrite so that the trailer reaches the file.
                            GZipStream compressedzipStream = new GZipStream(fsWrite, CompressionMode.Compress, true);
                            compressedzipStream.Write(bBuffer, 0, bBuffer.Length);
                            compressedzipStream.Close();
                            fsWrite.Close();
                        }
                        catch
                        {
                            bOK = false;
                        }
                    }
                }
            }
            else
            {
                bOK = false;
            }
            return bOK;
        }
		/// <summary>
		/// 提供文件流的压缩功能
		/// </summary>
		/// <param name="AStreamToZip">需要压缩的数据流</param>
		/// <param name="ASaveZipFile">压缩后的文件</param>
		/// <returns>压缩是否成功</returns>
		public static bool ZipFile( Stream AStreamToZip, string ASaveZipFile)
		{
			bool bOK = true;
			//读入源数据
			byte[] bBuffer = new byte[AStreamToZip.Length];
			// Rewinding makes the whole stream be compressed, whatever the caller's position was,
			// and leaves the stream at its end afterwards. Both Length and Position need a
			// seekable stream.
			AStreamToZip.Position = 0;
			int totalBytes = AStreamToZip.Read(bBuffer, 0, bBuffer.Length);
			// As in the file overload, a single Read that comes up short returns false without
			// touching the target.
			if (totalBytes != bBuffer.Length)
			{
				bOK = false;
			}
			if (bOK == true)
			{
				string sSavePath = Path.GetDirectoryName(ASaveZipFile);
				if (!string.IsNullOrEmpty(sSavePath) && !Directory.Exists(sSavePath))	
				{
					Directory.CreateDirectory(sSavePath); 
				}

                //目的数据流
                using (FileStream fsWrite = new FileStream(ASaveZipFile, FileMode.Create))
                {
                    try
                    {
                        GZipStream compressedzipStream = new GZipStream(fsWrite, CompressionMode.Compress, true);
                        compressedzipStream.Write(bBuffer, 0, bBuffer.Length);
                        compressedzipStream.Close();
                        fsWrite.Close();
                    }
                    catch
                    {
                        bOK = false;
                    }
                }    
			}
		
			return bOK;
		}

		/// <summary>
		/// 提供字节流的压缩功能
		/// </summary>
		/// <param name="ABuffer">需要压缩的字节流</param>
		/// <param name="ASaveZipFile">压缩后的文件</param>
		/// <returns>压缩是否成功</returns>
        public static bool ZipFile(byte[] ABuffer, string ASaveZipFile)
        {
            bool bOK = true;
            // The byte array is compressed as it is; there is no source file to check first.
            string sSavePath = Path.GetDirectoryName(ASaveZipFile);
            if (!string.IsNullOrEmpty(sSavePath) && !Directory.Exists(sSavePath))
            {
                Directory.CreateDirectory(sSavePath);
            }
            
            //目的数据流
            using(FileStream fsWrite = new FileStream(ASaveZipFile, FileMode.Create))
            {
                try
                {
                    GZipStream compressedzipStream = new GZipStream(fsWrite, CompressionMode.Compress, true);
                    compressedzipStream.Write(ABuffer, 0, ABuffer.Length);
                    compressedzipStream.Close();
                    fsWrite.Close();
                }
                catch
                {
                    // On failure, the target created by FileMode.Create stays on disk with
                    // whatever had been written to it.
                    fsWrite.Close();
                    bOK = false;
                }
            }    
            return bOK;
        }
        /// <summary>
        /// 提供字节流的压缩功能
        /// </summary>
        /// <param name="ABuffer">需要压缩的字节流</param>
        /// <param name="ASaveZipFile">压缩后的文件</param>
        /// <param name="AZipFileData">压缩后的数据</param>
        /// <returns>压缩是否成功</returns>
        public static bool ZipFile(byte[] ABuffer, string ASaveZipFile, out byte[] AZipFileData)
        {
            bool bOK = true;
            AZipFileData = null;
            string sSavePath = Path.GetDirectoryName(ASaveZipFile);
            if (!string.IsNullOrEmpty(sSavePath) && !Directory.Exists(sSavePath))
            {
                Directory.CreateDirectory(sSavePath);
            }

            //目的数据流
            using (FileStream fsWrite = new FileStream(ASaveZipFile, FileMode.Create))
            {
                try
                {
                    // fsWrite was opened with FileMode.Create and no explicit access, which gives
                    // read/write access. So once the GZipStream has flushed into it, the file can
                    // be rewound and read back.
                    GZipStream compressedzipStream = new GZipStream(fsWrite, CompressionMode.Compress, true);
                    compressedzipStream.Write(ABuffer, 0, ABuffer.Length);
                    compressedzipStream.Close();

                    // The returned bytes are exactly what was written to the target, including the
                    // GZip header and trailer.
                    AZipFileData = new byte[fsWrite.Length ];
                    fsWrite.Position = 0;
                    fsWrite.Read(AZipFileData, 0, AZipFileData.Length);

                    fsWrite.Close();
                }
                catch
                {
                    fsWrite.Close();
                    // Any failure clears the out data, so a false result always comes with a null
                    // buffer.
                    AZipFileData = null;
                    bOK = false;
                }
            }
            return bOK;
        }
	}
}
