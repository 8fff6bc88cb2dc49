/*
 * Checks whether a host answers, in two ways, and reads the system's internet connection state.
 * PingHost builds one ICMP echo request by hand. It serializes the packet with a zero checksum,
 * computes the checksum over those bytes, serializes again with it, sends it on a raw socket and
 * waits for a single receive, reporting the outcome through its out parameter. StartConsolePing
 * uses the framework Ping class for four echoes and formats a summary in the style of a
 * command-line ping. IsOffline and GetConnectionState both read the flags returned by wininet's
 * InternetGetConnectedState.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using System.Runtime.InteropServices;

namespace quaveTia.Common.Net
{

    /// <summary>
    /// Fields are in ICMP header order. Serialize writes them as 1+1+2+2+2 = 8 header bytes,
    /// followed by Data.
    /// </summary>
    public class IcmpPacket
    {
        public byte Type;
        public byte SubCode;
        public UInt16 CheckSum;
        public UInt16 Identifier;
        public UInt16 SequenceNumber;
        public byte[] Data;
    }

    public class CPing : CBaseManager, IPing
    {
        /// <summary>
        /// Serialize returns this value when the bytes written do not match the expected size, and
        /// socket call results are compared against it below.
        /// </summary>
        private const int SOCKET_ERROR = -1;
        private const int ICMP_ECHO = 8;

        #region "IPing members"

        /// <summary>
        /// Returns true when a receive completes within 3000 ms of sending. Every outcome,
        /// including errors, is described in AResultString, which starts empty.
        /// </summary>
        public bool PingHost(string host, out string AResultString)										
        {
            bool Result = false;

            AResultString = string.Empty;

            IPHostEntry IpHost;
            IPHostEntry fromHost;
            int PacketSize = 0;
            int PingTime = 0;
            int ReleaseTime = 0;

            // Raw ICMP socket. A send waits up to 1000 ms and a receive up to 2000 ms before the
            // call throws.
            Socket SocketPing = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);  
            SocketPing.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 1000);
            SocketPing.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 2000);   
            try
            {
                // Only the first resolved address is pinged. A failed lookup or an empty address
                // list falls through to the outer catch.
                IpHost = Dns.GetHostByName(host);															 
                IPEndPoint ipepHost = new IPEndPoint(IpHost.AddressList[0], 0);
                EndPoint ep = ipepHost;																	 

                // epRev starts as the first local address, and ReceiveFrom overwrites it with the
                // sender of the packet it reads.
                fromHost = Dns.GetHostByName(Dns.GetHostName());										
                IPEndPoint ipLocEP = new IPEndPoint(fromHost.AddressList[0], 0);
                EndPoint epRev = ipLocEP;

                int nLen = 0;
                IcmpPacket IcmpSender = new IcmpPacket();
                IcmpSender.Type = ICMP_ECHO;       //类型，8为ICMP,0为响应ICMP
                IcmpSender.SubCode = 0;             //子代码，回显请求和应答的子代码为
                IcmpSender.CheckSum = UInt16.Parse("0");
                IcmpSender.Identifier = UInt16.Parse("45");
                IcmpSender.SequenceNumber = UInt16.Parse("0");

                int DataSize = 32;
                IcmpSender.Data = new byte[DataSize];
                for (int i = 0; i < DataSize; i++)
                {
                    IcmpSender.Data[i] = (byte)'#';
                }

                // 8 header bytes plus 32 data bytes gives 40.
                nLen = DataSize + 8;

                byte[] buffer = new byte[nLen];

                // Serialize packet to the buffer.
                int Return = Serialize(
                    IcmpSender
                    , buffer
                    , nLen
                    , DataSize);

                // With nLen 40 and DataSize 32, Serialize writes exactly 40 bytes, so this branch
                // is reached only if one of those sizes is changed without the other.
                if (Return == SOCKET_ERROR)
                    AResultString = "Error Creating Packet";
                else
                {
                    // The 40 bytes are split into ceil(40/2) = 20 words, each read two bytes at a
                    // time by BitConverter in the machine's byte order.
                    double doublelength = Convert.ToDouble(Return);
                    double dcalculate = Math.Ceiling(doublelength / 2);
                    Int32 shortcount = Convert.ToInt32(dcalculate);
                    UInt16[] ipacket_alt = new UInt16[shortcount];
                    int FOffset = 0;
                    for (int FI = 0; FI < shortcount; FI++)
                    {
                        ipacket_alt[FI] = BitConverter.ToUInt16(buffer, FOffset);
                        FOffset = FOffset + 2;
                    }
                    UInt16 uIcmpCheckSum;
                    // The checksum is computed over the packet with its CheckSum field still 0, as
                    // the ICMP checksum rule requires.
                    uIcmpCheckSum = checksum(ipacket_alt, shortcount);
                    IcmpSender.CheckSum = uIcmpCheckSum;
                    //Serialize again with the now correct checksum field.
                    byte[] sendbuf = new byte[nLen];
                    Return = Serialize(
                         IcmpSender,
                         sendbuf,
                         nLen,
                         DataSize);
                    //Send buffer.
                    if (Return == SOCKET_ERROR)
                        AResultString = "Error Creating Packet";
                    else
                    {
                        // TickCount counts milliseconds, so both time differences below are in ms.
                        PingTime = System.Environment.TickCount;
                        if ((Return = SocketPing.SendTo(sendbuf, nLen, 0, ep)) == SOCKET_ERROR)
                            AResultString = "Socket Error: cannot send Packet";
                        else
                        {
                            byte[] recvbuf = new byte[256];
                            Return = 0;
                            bool flag = false;
                            int ReceiveTime = 0;
                            // Every path through the body ends in a break, so only one ReceiveFrom
                            // is made. Any packet read ends the wait, because its contents are not
                            // checked.
                            while (!flag)
                            {
                                try
                                {
                                    DateTime LocalBeginTime = System.DateTime.Now;
                                    LocalBeginTime = LocalBeginTime.ToLocalTime();

                                    #region ···
                                    Return = SocketPing.ReceiveFrom(recvbuf, 256, 0, ref epRev);
                                    switch (Return)
                                    {
                                        case SOCKET_ERROR:
                                            AResultString = CCommonOperation.LanguageConvert("主机没有响应");
                                            break;
                                        default:
                                            if (Return > 0)
                                            {//Serialize the bytes received and recreate the packet receivedPacket.

                                                // Example: a send at tick 1000 and a receive at tick
                                                // 1023 give 23 ms.
                                                ReleaseTime = System.Environment.TickCount - PingTime;

                                                AResultString = "Reply from " + ep.ToString()
                                                        + " in " + ReleaseTime + "ms.  Received: " + Return + " Bytes.";




                                            }

                                            // Measured again after the reply text is built, so a
                                            // receive that ends past 3000 ms replaces that text
                                            // with the time-out message and returns false.
                                            ReceiveTime = System.Environment.TickCount - PingTime;

                                            if (ReceiveTime > 3000)
                                            {
                                                AResultString = CCommonOperation.LanguageConvert("超时");
                                                Result = false;
                                                break;
                                            }
                                            else
                                            {
                                                Result = true;
                                                break;
                                            }
                                    }

                                    break;

                                    #endregion
                                }
                                catch (Exception ex)
                                {
                                    // Any exception from the receive, including its 2000 ms
                                    // time-out, ends the loop with the exception's message and
                                    // false.
                                    AResultString = ex.Message;
                                    Result = false;
                                    break;
                                }
                            }

                        }//Send OK

                    }//Seriize OK

                }//Create Packet OK

            }
            catch (Exception)
            {
                // Failures before or around the send, such as a failed lookup or a throwing
                // SendTo, end here, and this message replaces any earlier text.
                AResultString = GetLocalString("没有发现主机");
            }

            // Reached after the outer catch as well, so the socket is closed whether or not the
            // ping worked.
            SocketPing.Close();
            return Result;


        }

        /// <summary>
        /// Writes Type, SubCode, CheckSum, Identifier and SequenceNumber, then PingData bytes of
        /// Data, into Buffer from offset 0. It returns the byte count, or -1 when that differs from
        /// PacketSize. Multi-byte fields use BitConverter and so follow the machine's byte order.
        /// Buffer must hold 8 + PingData bytes and Data PingData bytes, or Array.Copy throws.
        /// Example: PingData 32 with PacketSize 40 returns 40, while PacketSize 41 returns -1 after
        /// the bytes are already written.
        /// </summary>
        public static int Serialize(IcmpPacket packet, byte[] Buffer,
                                    int PacketSize, int PingData)
        {
            int cbReturn = 0;
            int iOffset = 0;

            //Create a type of byte array for easy serialization
            //of TYPE's data.
            byte[] btType = new byte[1];
            btType[0] = packet.Type;

            //Create a subcode component
            byte[] btSubCode = new byte[1];
            btSubCode[0] = packet.SubCode;

            //Create a byte array to store checksum data (short).
            byte[] btCheckSum = BitConverter.GetBytes(packet.CheckSum);

            //Create identifier type (short).
            byte[] btIdentifier = BitConverter.GetBytes(packet.Identifier);

            //Create sequenceNumber type (short).
            byte[] btSeqNumber = BitConverter.GetBytes(packet.SequenceNumber);

            //Order and copy the serialized data into the buffer.
            Array.Copy(btType, 0, Buffer, iOffset, btType.Length);
            iOffset = iOffset + btType.Length;
            Array.Copy(btSubCode, 0, Buffer, iOffset, btSubCode.Length);
            iOffset = iOffset + btSubCode.Length;
            Array.Copy(btCheckSum, 0, Buffer, iOffset, btCheckSum.Length);
            iOffset = iOffset + btCheckSum.Length;
            Array.Copy(btIdentifier, 0, Buffer, iOffset, btIdentifier.Length);
            iOffset = iOffset + btIdentifier.Length;
            Array.Copy(btSeqNumber, 0, Buffer, iOffset, btSeqNumber.Length);
            iOffset = iOffset + btSeqNumber.Length;
            Array.Copy(packet.Data, 0, Buffer, iOffset, PingData);
            iOffset = iOffset + PingData;

            //return the data size to caller.
            if (iOffset != PacketSize)
            {
                cbReturn = -1;
                return cbReturn;
            }
            cbReturn = iOffset;
            return cbReturn;
        }

        /// <summary>
        /// Internet checksum. It adds the first size words into an int, folds the carries above bit
        /// 15 back in, and returns the one's complement of the low 16 bits. Example: 0xFFFF plus
        /// 0x0002 is 0x10001, which folds to 0x0002, and ~0x0002 cast to ushort is 0xFFFD. size
        /// must not exceed buffer.Length, and an int holds the sum without overflow for up to 32768
        /// words.
        /// </summary>
        public static ushort checksum(ushort[] buffer, int size)
        {
            int cksum = 0;
            int Foffset = 0;

            while (size > 0)
            {
                cksum += Convert.ToInt32(buffer[Foffset++]);
                size--;
            }

            // The first fold can carry again: 0x1FFFF becomes 0xFFFF + 0x1 = 0x10000, and the next
            // line adds that carry to give 0x10001. The cast then keeps only the low 16 bits,
            // 0x0001, so the result is 0xFFFE.
            cksum = (cksum >> 16) + (cksum & 0xffff);
            cksum += (cksum >> 16);

            return (ushort)(~cksum);
        }



        /// <summary>
        /// Only the flag bits written by the call decide the result. The call's own bool return is
        /// not looked at.
        /// </summary>
        public bool IsOffline()
        {
            // Starting at 0 means that, if the call leaves the flags unchanged, IsOffline returns
            // false and GetConnectionState returns 0.
            EConnectionState LFlag = 0;
            InternetGetConnectedState(ref LFlag, 0);
            if ((EConnectionState.INTERNET_CONNECTION_OFFLINE & LFlag) != 0)
            {
                return true;
            }
            return false;
        }

        public EConnectionState GetConnectionState()
        {
            EConnectionState nState = 0;
            InternetGetConnectedState(ref nState, 0);
            return nState;
        }

        /// <summary>
        /// P/Invoke into wininet. lpdwFlags receives the connection flags as an EConnectionState,
        /// and both callers pass 0 for dwReserved.
        /// </summary>
        [DllImport("wininet", CharSet = CharSet.Auto)]
        private extern static bool InternetGetConnectedState(ref EConnectionState lpdwFlags, Int32 dwReserved);

        /// <summary>
        /// Resolves AHostName and pings its first address four times. When it finishes, it returns
        /// true with the reply lines and a statistics block in AResultString. Only SocketException,
        /// such as a failed lookup, is caught here, and it leaves false with an empty string.
        /// </summary>
        public bool StartConsolePing(string AHostName
            , out string AResultString)
        {
            bool Result = false;
            string FResultString = string.Empty;
            AResultString = FResultString;

            System.Text.StringBuilder LStringBuilder = new StringBuilder();
            IPAddress LIPAddresss = null;
            try
            {
                IPHostEntry LIPHostEntry = Dns.GetHostEntry(AHostName);
                LIPAddresss = LIPHostEntry.AddressList[0];
                // TTL 128 with don't-fragment set. The 32-byte payload is all zeros, the default
                // for a new byte array.
                PingOptions LOptions = new PingOptions(128, true);
                System.Net.NetworkInformation.Ping FPing = new System.Net.NetworkInformation.Ping();
                byte[] LBuffer = new byte[32];
                int FSuccessCount = 0;
                List<long> FList = new List<long>();
                //Ping 4 次
                for (int i = 0; i < 4; i++)
                {

                    // Each send blocks for up to 1000 ms, so four time-outs take about four
                    // seconds.
                    PingReply reply = FPing.Send(LIPAddresss, 1000, LBuffer, LOptions); //超时时间为1000毫秒
                    if (reply != null)
                    {
                        switch (reply.Status)
                        {
                            case IPStatus.Success:
                                LStringBuilder.Append(string.Format("Reply from {0}: bytes={1} time={2}ms TTL={3}"
                                    , reply.Address, reply.Buffer.Length, reply.RoundtripTime, reply.Options.Ttl));
                                FSuccessCount++;
                                // Only successful round-trip times are kept, so the minimum,
                                // maximum and average below cover replies alone.
                                FList.Add(reply.RoundtripTime);
                                break;
                            case IPStatus.TimedOut:
                                LStringBuilder.Append("Request timed out.");
                                break;
                            default:
                                LStringBuilder.Append(string.Format("Ping failed {0}"
                                    , reply.Status.ToString()));
                                break;
                        }
                    }
                    else
                        LStringBuilder.Append("Ping failed for an unknown reason");
                }
                //最将结果通过输出
                long sum = 0;
                long maxTime = 0;
                long minTime = 0;
                // The first kept time seeds both the minimum and the maximum. For times 12, 9 and
                // 15 the result is min 9, max 15 and sum 36.
                for (int i = 0; i < FList.Count; i++)
                {
                    if (i == 0)
                    {
                        minTime = FList[i];
                        maxTime = FList[i];
                    }
                    else
                    {
                        if (FList[i] > maxTime)
                            maxTime = FList[i];

                        if (FList[i] < minTime)
                            minTime = FList[i];
                    }
                    sum += FList[i];
                }
                System.Text.StringBuilder LResultBuilder = new StringBuilder();
                LResultBuilder.AppendFormat("Ping statistics for {0}:", LIPAddresss.ToString());
                LResultBuilder.AppendLine();
                // Loss uses integer arithmetic: 3 received gives 1 lost and 1*100/4 = 25%, and 0
                // received gives 100%.
                LResultBuilder.AppendFormat("      Packets: Sent = 4, Received = {0}, Lost = {1} <{2}% loss>,"
                    , FSuccessCount, 4 - FSuccessCount
                    , Convert.ToInt32((4 - FSuccessCount) * 100 / 4));
                LResultBuilder.AppendLine();
                LResultBuilder.Append("Approximate round trip times in milli-seconds:");
                LResultBuilder.AppendLine();
                // Skipped when nothing came back, which also avoids dividing by zero. The average
                // is truncated, so 36/3 and 37/3 both give 12.
                if (FSuccessCount > 0)
                {
                    LResultBuilder.AppendFormat("       Minimum = {0}ms, Maximum = {1}ms, Average = {2}ms"
                        , minTime
                        , maxTime
                        , sum / FSuccessCount);
                }
                // The summary is appended directly after the reply lines in the same string.
                LStringBuilder.Append(LResultBuilder.ToString());
                AResultString = LStringBuilder.ToString();    //返回信息
                Result = true;
            }
            catch (SocketException)
            {

            }
            return Result;
        }
        #endregion
    }

}
