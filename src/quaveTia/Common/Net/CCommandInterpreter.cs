/*
 * Frames network messages and dispatches them by command index. Serialize puts one row (serial
 * number, command index, payload) into m_DataPack, takes its byte form and prefixes a 4-byte
 * length. Deserialize loads bytes back into the table and reads the first row. Execute
 * deserializes, looks the index up in m_CommandList, and then either decodes the payload as text
 * for the callback, invokes a public method of this class by name, or hands unknown commands to
 * the callback.
 */
using System;
using System.Reflection;

using System.Data;
using System.Collections.Generic;
using System.Text;

using quaveTia.Common.Data;
namespace quaveTia.Common.Net
{
    /// <summary>
    /// 命令解释器
    /// </summary>
    public class CCommandInterpreter : ICommandInterpreter
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CCommandInterpreter()
        {

            // Command 0 is registered as ReceiveMessage. The packet table needs its columns before
            // Serialize or Deserialize run.
            CreateCommandList();
            CreateDataPackFormat();
        }
        #region 接口 ICommandInterpreter
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="ANetMessages">网络数据包</param>
        /// <returns>字节数组数据包</returns>
        public byte[] Serialize(CNetMessage ANetMessages)
        {
            byte[] result = null;
            // Clears the previous row so that the pack holds exactly this message.
            InitDataPack();
            DataRow dr = m_DataPack.NewRow();
            dr["m_sn"] = m_DataPack.GetNewID("m_sn");
            dr["m_CommandIndex"] = ANetMessages.CommandIndex;
            dr["m_Data"] = ANetMessages.Data;
            m_DataPack.Rows.Add(dr);
            m_DataPack.AcceptChanges();

            byte[] packData = m_DataPack.Vdata;
            // The length prefix uses BitConverter's machine byte order. For example, a 100-byte
            // pack gives a 104-byte array whose first 4 bytes encode 100.
            result = new byte[packData.Length + 4];
            BitConverter.GetBytes(packData.Length).CopyTo(result, 0);
            packData.CopyTo(result, 4);

            return result;
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="ANetMessages">网络数据包</param>
        public void Deserialize(CNetMessage ANetMessages)
        {
            InitDataPack();
            m_DataPack.Vdata = ANetMessages.NetDataPack;
            // Only the first row is read. An empty pack gives Data null and CommandIndex -1, and
            // -1 matches no registered command.
            if (m_DataPack.Rows.Count > 0)
            {
                DataRow dr = m_DataPack.Rows[0];
                ANetMessages.Data = (byte[])dr["m_Data"];
                ANetMessages.CommandIndex = Convert.ToInt16(dr["m_CommandIndex"].ToString());
            }
            else
            {
                ANetMessages.Data = null;
                ANetMessages.CommandIndex = -1;
            }

        }
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="ANetMessage">网络数据包</param>
        /// <param name="AExecuteBackCall">执行回调函数</param>
        /// <returns>出错返回false, 否则返回true</returns>
        public bool Execute(CNetMessage ANetMessage, ExecuteBackCall AExecuteBackCall)
        {

            bool result = false;
            Deserialize(ANetMessage);
            string methodName = string.Empty;
            if (CheckCommandType(ANetMessage, out methodName))
            {
                // ReceiveMessage is handled here rather than by reflection. The payload is decoded
                // into Message, and the callback's result is returned, or false when there is no
                // callback.
                if (methodName.Equals("ReceiveMessage", StringComparison.OrdinalIgnoreCase))
                {
                    ANetMessage.Message = StringHelper.ToString(ANetMessage.Data);
                    if (AExecuteBackCall != null) result = AExecuteBackCall(ANetMessage);
                }
                else
                {
                    // Other registered names are called on this instance as public methods with
                    // ANetMessage.Params, and the return value is converted to bool.
                    result = Convert.ToBoolean(GetType().InvokeMember(
                                                        methodName,
                                                        BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod,
                                                        null,
                                                        this,
                                                        ANetMessage.Params));
                }

            }
            else if (AExecuteBackCall != null)
            {
                // Unregistered indexes, including -1 from an empty pack, go straight to the
                // callback.
                result = AExecuteBackCall(ANetMessage);
            }

            return result;
        }

        #endregion
         #region 私有成员

        private bool CheckCommandType(CNetMessage ANetMessage,out string ACommandText)
        {

            ACommandText = string.Empty;
            string str = "{0} = {1}";
            // Builds a DataTable filter such as "m_CommandIndex = 0" and returns the method name
            // from the first matching row.
            string strExpresion = string.Format(str, "m_CommandIndex", ANetMessage.CommandIndex.ToString());
            DataRow[] drList = m_CommandList.Select(strExpresion);
            if (drList.Length > 0)
            {
                ACommandText = drList[0]["m_MethodName"].ToString();
                return true;
            }
            else
            {
                return false;
            }
        }



        /// <summary>
        /// 初始化命令类型列表
        /// </summary>
        private void CreateCommandList()
        {
            m_CommandList.Columns.Add("m_sn", typeof(int));
            m_CommandList.Columns.Add("m_CommandIndex", typeof(int));
            m_CommandList.Columns.Add("m_MethodName", typeof(string));


            #region 初始化命令类型
            SetCommand(0, "ReceiveMessage");
            #endregion
        }


        /// <summary>
        /// 设置命令方法 
        /// </summary>
        /// <param name="AMethodName">命令具体的方法名</param>
        private void SetCommand(short ACommandIndex, string AMethodName)
        {


            DataRow dr = m_CommandList.NewRow();
            dr["m_sn"] = m_CommandList.GetNewID("m_sn");
            dr["m_CommandIndex"] = ACommandIndex;
            dr["m_MethodName"] = AMethodName;
            m_CommandList.Rows.Add(dr);
            m_CommandList.AcceptChanges();
        }

        /// <summary>
        /// 初始化数据包格式
        /// </summary>
        private void CreateDataPackFormat()
        {
            m_DataPack.Columns.Add("m_sn", typeof(int));
            m_DataPack.Columns.Add("m_CommandIndex", typeof(Int16));
            m_DataPack.Columns.Add("m_Data", typeof(byte[]));
        }


        /// <summary>
        /// 初始化数据包 (清除数据)
        /// </summary>
        private void InitDataPack()
        {
            // Recreates the columns if they are missing, then drops all rows.
            if (m_DataPack.Columns.Count == 0) CreateDataPackFormat();
            m_DataPack.Rows.Clear();
        }

        private bool Ping(string ARemoteIP)
        {



            return false;
        }
        #endregion

        /// <summary>
        /// Both tables belong to the instance and are reused by every call, so each Serialize or
        /// Deserialize replaces the previous row.
        /// </summary>
        private ExDataTable m_CommandList = new ExDataTable();
        private ExDataTable m_DataPack = new ExDataTable();
    }
}
