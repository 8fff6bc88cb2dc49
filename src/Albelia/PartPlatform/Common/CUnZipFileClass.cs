/*
 * Decompresses GZip data into memory. The input can be a file path, a byte array or a stream, and
 * the output is a byte array or a MemoryStream. The path and byte-array overloads open their input
 * as a stream and pass it to the Stream overload, which does all the reading. The Stream-returning
 * overload builds on the path overload. Each overload sets its out value to null before any work
 * and returns a bool for success. CResourceFileTag is a separate holder that pairs a resource file
 * path with a success flag.
 */
using System;
using System.IO;

using System.IO.Compression;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Common
{
	/// <summary>
	/// 解压缩类
	/// </summary>
	public class CUnZipFileClass
	{
		/// <summary>
		/// 提供文件的解压缩功能
		/// </summary>
		/// <param name="AFileToUnZip">需要解压缩的文件</param>
		/// <param name="AUpZipStream">解压缩后的数据流</param>
		/// <returns>解压缩是否成功</returns>
        public static bool UnZipFile(string AFileToUnZip, out Stream AUpZipStream)
        {
            bool bOK = true;
            AUpZipStream = null;
            byte[] bUpzipBuffer;
            bOK = UnZipFile(AFileToUnZip, out bUpzipBuffer);
            if (bOK)
            {
                // After Write, the MemoryStream's Position sits at its end, so a caller must set
                // Position to 0 before reading the data back.
                AUpZipStream = new MemoryStream();
                AUpZipStream.Write(bUpzipBuffer, 0, bUpzipBuffer.Length);
            }
            return bOK;
        }

        public static bool UnZipFile(string AFileToUnZip, out byte[] AUpZipBuffer)
        {
            bool bOK = true;
            AUpZipBuffer = null;
            // A missing file returns false without opening anything, and the out buffer stays
            // null.
            if (File.Exists(AFileToUnZip))
            {
                // FileShare.Read lets other readers keep the file open while it is being
                // decompressed.
                using (FileStream fileStream = new FileStream(AFileToUnZip, FileMode.Open, FileAccess.Read, FileShare.Read) )
                {
                    bOK = UnZipFile(fileStream, out AUpZipBuffer);
                    fileStream.Close();
                }
            }
            else
            {
                bOK = false;
            }
            return bOK;
        }

        /// <summary>
        /// 压缩数据解压缩
        /// </summary>
        /// <param name="AZipData">压缩数据</param>
        /// <param name="AUpZipBuffer">解压缩缓冲区</param>
        /// <returns>解压缩是否成功</returns>
        public static bool UnZipFile(byte[] AZipData, out byte[] AUpZipBuffer)
        {
            bool bOK = true;
            AUpZipBuffer = null;
            using (MemoryStream fileStream = new MemoryStream())
            {
                // Copying the compressed bytes into a seekable MemoryStream lets the Stream
                // overload rewind it. The Position that Write leaves at the end does not matter,
                // because that overload resets it.
                fileStream.Write(AZipData, 0, AZipData.Length);
                bOK = UnZipFile(fileStream, out AUpZipBuffer);
                fileStream.Close();
            }
            return bOK;
        }

        public static bool UnZipFile(Stream AUnZipFileStream, out byte[] AUpZipBuffer)
        {
            bool bOK = true;

            AUpZipBuffer = null;
            // Decompression always starts at the beginning of the stream, not at the caller's
            // position, so the stream must support seeking.
            AUnZipFileStream.Position = 0;
            // leaveOpen is true, so disposing of the GZipStream does not close the caller's
            // stream, which stays owned by the caller.
            GZipStream uncompressedzipStream = new GZipStream(AUnZipFileStream, CompressionMode.Decompress, true);
            try
            {
                //参照.net 类 System.IO.Stream.CopyTo(Stream destination, int bufferSize)
                List<byte[]> UnZipedBufferList = new List<byte[]>(10);
                // Output is collected in 1000-byte blocks. Each Read asks for at most 100 bytes
                // and never reads past the end of the current block. For 2500 decompressed bytes,
                // the list ends with two full blocks and a third holding 500 bytes, with
                // nCurrentReadPos at 500.
                int nTmpBufferBlockSize = 1000;
                int nReadCountPerTime = 100;
                
                byte[] btTmpBuffer = new byte[nTmpBufferBlockSize];
                UnZipedBufferList.Add(btTmpBuffer);
                int nCurrentReadPos = 0;
                int nUnZipDataLen = 0;
                int nReadTmp;
                while (true)
                {
                    nReadTmp = uncompressedzipStream.Read(btTmpBuffer, nCurrentReadPos, Math.Min(nReadCountPerTime, nTmpBufferBlockSize - nCurrentReadPos));
                    if (nReadTmp == 0)
                    {
                        break;
                    }
                    nCurrentReadPos += nReadTmp;
                    nUnZipDataLen += nReadTmp;
                    // A full block immediately gets a fresh successor. So an output that is an
                    // exact multiple of 1000, such as 2000 bytes, leaves an empty last block and
                    // nCurrentReadPos at 0.
                    if (nCurrentReadPos == nTmpBufferBlockSize)
                    {
                        btTmpBuffer = new byte[nTmpBufferBlockSize];
                        UnZipedBufferList.Add(btTmpBuffer);
                        nCurrentReadPos = 0;
                    }
                }
                // The result is sized to the exact total. Every block but the last is full, and
                // the last contributes only nCurrentReadPos bytes. Empty output gives a
                // zero-length array and true.
                AUpZipBuffer = new byte[nUnZipDataLen];
                nUnZipDataLen = 0;
                for(int i=0; i<UnZipedBufferList.Count -1;i++)
                {
                    System.Array.Copy(UnZipedBufferList[i], 0, AUpZipBuffer, nUnZipDataLen, nTmpBufferBlockSize);
                    nUnZipDataLen += nTmpBufferBlockSize;
                }
                System.Array.Copy(UnZipedBufferList[UnZipedBufferList.Count-1], 0, AUpZipBuffer, nUnZipDataLen, nCurrentReadPos);
            }
            catch
            {
                bOK = false;
            }
            return bOK;
        }
	}

    /// <summary>
    /// 资源文件tag
    /// </summary>
    public class CResourceFileTag
    { 
        private string m_DownLoadFile;
        private bool m_IsSucc;

        public CResourceFileTag()
        {
        }

        public CResourceFileTag(string AResourceFile,bool AIsSucc)
        {
            m_DownLoadFile = AResourceFile;
            m_IsSucc = AIsSucc;
        }

        public string ResourceFile
        {
            get
            {
                return m_DownLoadFile;
            }
            set
            {
                m_DownLoadFile = value;
            }
        }

        public bool IsSucc
        {
            get
            {
                return m_IsSucc;
            }
            set
            {
                m_IsSucc = value;
            }
        }
    }
}
