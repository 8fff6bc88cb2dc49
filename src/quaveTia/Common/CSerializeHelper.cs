/*
 * Converts objects to and from byte arrays with the BinaryFormatter held by each helper instance,
 * using a new MemoryStream for every call.
 */
using System;
using System.IO;

namespace quaveTia.Common
{
    /// <summary>
    /// C#序列化和反序列化
    /// </summary>
    [Serializable]
    public class CSerializeHelper
    {
        /// <summary>
        /// 二进制格式转换器
        /// </summary>
        System.Runtime.Serialization.IFormatter iBinFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

        /// <summary>
        /// 构造函数
        /// </summary>
        public CSerializeHelper()
        {
            }
        
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="p_obj">对象</param>
        public byte [] Serialize(object p_obj)
        {
            MemoryStream msm = new MemoryStream();
            // Throws SerializationException if the object graph contains a type not marked
            // [Serializable].
            iBinFormatter.Serialize(msm, p_obj);
            byte[] bytes = msm.ToArray();        
            msm.Close();
            return bytes ;
        }
        
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="p_Obj">字节数组</param>
        public object Deserialize(byte[] p_Obj)
        {
            object obj = null;        
            // A null array makes the MemoryStream constructor throw ArgumentNullException.
            MemoryStream  msm = new MemoryStream(p_Obj);        
            obj = iBinFormatter.Deserialize(msm);    
            msm.Close();
            return obj;
       }
    }
}
